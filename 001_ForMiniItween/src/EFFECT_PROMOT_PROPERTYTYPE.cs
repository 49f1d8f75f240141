// Element an effect applies to (effect.parameter.type); ALL is every element, as Measurements.All.
public enum EFFECT_PROMOT_PROPERTYTYPE
{
    ALL = 6,
}
