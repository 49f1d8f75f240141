
/// <summary>
/// Ties one floating Number to a pet and a type. Its multiplier f_BeiShu gives the shown value: pet
/// attack, or our average recover, times f_BeiShu times the manager's current comboBeiShu.
/// </summary>
public class AttackMessage
{
    public enum Type
    {
        Attack,
        Recover
    }

    public Number number; //攻击或回血的文字
    public float f_BeiShu;
    public PetBattleModel pbm;
    public Type myType;


    public AttackMessage(Number number, PetBattleModel pbm, float beiShu, Type type)
    {
        this.number = number;
        this.pbm = pbm;
        this.f_BeiShu = beiShu;
        this.myType = type;
    }

    // 由最终数值反推倍数; 对「攻击」/「回复」
    public AttackMessage(Number number, PetBattleModel pbm, float finalNum, Type type, bool b)
    {
        this.number = number;
        this.pbm = pbm;
        if (type == Type.Attack)
        {
            f_BeiShu = finalNum / pbm.attack / Manager.St_Self.myAttackManager.comboBeiShu;
        }
        else if (type == Type.Recover)
        {
            f_BeiShu = finalNum / Manager.St_Self.myPetManager.i_OurAverageRecover / Manager.St_Self.myAttackManager.comboBeiShu;
        }
        this.myType = type;
    }

    public float GetAttackNumber()
    {
        return pbm.attack * f_BeiShu * Manager.St_Self.myAttackManager.comboBeiShu;
    }

    public float GetRecoverNumber()
    {
        return Manager.St_Self.myPetManager.i_OurAverageRecover * f_BeiShu * Manager.St_Self.myAttackManager.comboBeiShu;
    }

}
