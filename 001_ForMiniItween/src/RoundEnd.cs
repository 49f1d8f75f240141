// End of a battle round.

public class RoundEnd : BaseParameter
{
    public RoundEnd() : base(OP_ROUND_END)
    {
    }
}
