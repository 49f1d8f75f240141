// Enemy skill that turns gems of several colours into others.

public class EnemyChangPearlArr : EnemyChangPearl
{
    public int[] pearlfromArr;
    public int[] pearltoArr;
    public EnemyChangPearlArr(int op) : base(op)
    {
    }
}
