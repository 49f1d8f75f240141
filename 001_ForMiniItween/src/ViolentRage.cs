// Rage: the pet loses HP, gains attack and shields.

public class ViolentRage : Skill_Cast
{
    public int pveindex;
    public int trigger_skill_Id;
    public int addedAttack;
    public int loseHp;
    public int curHp;
    public int ProtectionShield;
    public int shieldGrass;
    public ViolentRage(int op) : base(op)
    {
    }
}
