// The buff rounds left on one enemy, saved with an interrupted battle and put back by PetBattleModel.

public class EnemyPetInfomation
{
    public int pvpIndex;
    public int calmLeftRound;
    public int addAttackRound;
    public int bareRound;
    public int continueRecoverRounds;
    public int damageAddRounds;
    public int damageReduceRounds;

    public EnemyPetInfomation()
    {
    }

    public EnemyPetInfomation(int pvpIndex, int calmLeftRound, int addAttackRound, int bareRound, int continueRecoverRounds, int damageAddRounds, int damageReduceRounds)
    {
        this.pvpIndex = pvpIndex;
        this.calmLeftRound = calmLeftRound;
        this.addAttackRound = addAttackRound;
        this.bareRound = bareRound;
        this.continueRecoverRounds = continueRecoverRounds;
        this.damageAddRounds = damageAddRounds;
        this.damageReduceRounds = damageReduceRounds;
    }
}
