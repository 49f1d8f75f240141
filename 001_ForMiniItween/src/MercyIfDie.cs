// A dying pet saved by a protecting friend.

public class MercyIfDie : NegativeEffect
{
    public const int SKILL_NINJA_DYING_PROTECT = 9;
    public int skillId;
    public int who_cast;
    public int who_suffer;
    public int times;
    /// <summary>
    /// op goes to NegativeEffect rather than being fixed, so callers choose the operation code; the
    /// other arguments are copied into the matching fields.
    /// </summary>
    public MercyIfDie(int op, int skillId, int who_cast, int who_suffer, int times) : base(op)
    {
        this.skillId = skillId;
        this.who_cast = who_cast;
        this.who_suffer = who_suffer;
        this.times = times;
    }
}
