// A pet takes part of the hit meant for a friend.

public class TakeUnderOneWing : NegativeEffect
{
    public int trigger_lskill;
    public Suffer partHitted;
    public TakeUnderOneWing(int op) : base(op)
    {
    }
}
