// A message from the battle logic to the battle screen; Op names its kind.

public class BaseParameter
{
    public const int OP_ACTION_PARAMETER = 1;
    public const int OP_MATCH_BEGIN = 2;
    public const int OP_ROUND_BEGIN = 3;
    public const int OP_ROUND_END = 4;
    public const int OP_MATCH_END = 5;
    public const int OP_KEEP_FIGHTING = 6;
    public const int OP_MATCH_REVIVE = 10;
    public int Op;
    public BaseParameter(int op)
    {
    Op = op;
    }
    public string dump()
    {
    return GetType().Name + " op=" + Op;
    }
}
