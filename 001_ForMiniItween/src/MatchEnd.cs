// End of a match: won or lost.

public class MatchEnd : BaseParameter
{
    public bool isWin;
    public MatchEnd() : base(OP_MATCH_END)
    {
    }
}
