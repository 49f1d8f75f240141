// Battle playback record: one heal on one fighter.

/// <summary>A heal of i_RecoverHp on fighter i_TargetID, leaving it at i_FinalHp.</summary>
public class BattleActionOnceRecover
{
    public int i_TargetID;
    public int i_RecoverHp;
    public int i_FinalHp;

    public BattleActionOnceRecover(int targetID, int recoverHp, int finalHp)
    {
        i_TargetID = targetID;
        i_RecoverHp = recoverHp;
        i_FinalHp = finalHp;
    }
}
