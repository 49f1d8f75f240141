// One row of the effect table: what a skill does (operation), to whom (target), how often (probability in tenths of a percent after x10) and its numbers.

public class Effect
{
    public int id;
    public int operation;
    public int target;
    public int probability;
    public EffectParameter parameter = new EffectParameter();
}
