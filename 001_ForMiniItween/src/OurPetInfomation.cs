// The battle state of one of our pets (shield, buff and debuff rounds, skill charge), saved with an interrupted battle and put back by PetBattleModel.

public class OurPetInfomation
{
    public int pveIndex;
    /// <summary>0 none, 1 shield, 2 god farm (ShieldType).</summary>
    public int shieldType;
    public int continueRecoverRounds;
    public int tauntRounds;
    public int brokenRounds;
    /// <summary>The skill bar's fill; -1 when unknown.</summary>
    public float skillProcess;
    /// <summary>The active skill whose icon shows; -1 for none.</summary>
    public int castSkillID;
    public int chargeCount;
    public int icePieceLeftRound;
    public int enhanceBWHLeftRound;
    public int mercyRounds;
    public int roarLeftRound;
    public int empireDefendLeftRound;
    public int stunRound;
    public int enemyDisableRound;
    public int weakenRound;
    public int strongRound;
    public int scorpionRound;

    public OurPetInfomation()
    {
    }

    public OurPetInfomation(int pveIndex, int shieldType, int continueRecoverRounds, int tauntRounds, int brokenRounds,
        float skillProcess, int castSkillID, int chargeCount, int icePieceLeftRound, int enhanceBWHLeftRound,
        int mercyRounds, int roarLeftRound, int empireDefendLeftRound, int stunRound, int enemyDisableRound,
        int weakenRound, int strongRound, int scorpionRound)
    {
        this.pveIndex = pveIndex;
        this.shieldType = shieldType;
        this.continueRecoverRounds = continueRecoverRounds;
        this.tauntRounds = tauntRounds;
        this.brokenRounds = brokenRounds;
        this.skillProcess = skillProcess;
        this.castSkillID = castSkillID;
        this.chargeCount = chargeCount;
        this.icePieceLeftRound = icePieceLeftRound;
        this.enhanceBWHLeftRound = enhanceBWHLeftRound;
        this.mercyRounds = mercyRounds;
        this.roarLeftRound = roarLeftRound;
        this.empireDefendLeftRound = empireDefendLeftRound;
        this.stunRound = stunRound;
        this.enemyDisableRound = enemyDisableRound;
        this.weakenRound = weakenRound;
        this.strongRound = strongRound;
        this.scorpionRound = scorpionRound;
    }
}
