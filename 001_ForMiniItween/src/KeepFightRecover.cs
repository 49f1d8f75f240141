// HP healed on one pet by a skill between turns.

public class KeepFightRecover
{
    public int skillId;
    public int casterIndex;
    public EveryRound_Recover recover;
    public KeepFightRecover(int skillId, int casterIndex, EveryRound_Recover recover)
    {
        this.skillId = skillId;
        this.casterIndex = casterIndex;
        this.recover = recover;
    }
}
