// Kind of a passive buff (effect.parameter.ability).
public enum BufType
{
    angry = 1,
}
