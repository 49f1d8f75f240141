// Codes of battle messages (BaseParameter.Op) and effect operation codes (Effect.operation) of enemy passive skills.
public static class Operation
{
    /// <summary>
    /// The first six alias the BaseParameter message codes, so both names always hold the same
    /// value.
    /// </summary>
    public const int ACTIONPARAMETER = BaseParameter.OP_ACTION_PARAMETER;
    public const int MATCHBEGIN = BaseParameter.OP_MATCH_BEGIN;
    public const int ROUNDBEGIN = BaseParameter.OP_ROUND_BEGIN;
    public const int MATCHEND = BaseParameter.OP_MATCH_END;
    public const int KEEPFIGHTING = BaseParameter.OP_KEEP_FIGHTING;
    public const int MATCHREVIVE = BaseParameter.OP_MATCH_REVIVE;
    /// <summary>
    /// Pet's skill checks pass these as the wanted Effect.operation, for example daze to
    /// castDazeSkill's lookup and devote to findNegativeSkill. Renumbering one changes which table
    /// effects match.
    /// </summary>
    public const int buff = 401;
    public const int crazy = 402;
    public const int rage = 403;
    public const int seal = 404;
    public const int stun = 405;
    public const int daze = 406;
    public const int torture = 407;
    public const int arrTorture = 408;
    public const int healing = 409;
    public const int relive = 410;
    public const int directAttack = 411;
    public const int combo = 412;
    public const int romp = 413;
    public const int kDamage = 414;
    public const int oDef = 415;
    public const int cri = 416;
    public const int devote = 417;
    /// <summary>
    /// addPearlTime and icePearlTime look for these two codes and take the added time from the
    /// matched effect's pearlTimeAdd.
    /// </summary>
    public const int chgPearltimeAdd = 418;
    public const int icePearltimeAdd = 419;
}
