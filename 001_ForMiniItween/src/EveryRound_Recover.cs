// HP healed on one pet, and its HP after it.

public class EveryRound_Recover : Skill_Cast
{
    public int pve_index;
    public int recovery;
    public int curHp;
    public EveryRound_Recover() : base(0)
    {
    }
    public EveryRound_Recover(int pve_index, int recovery, int curHp) : base(0)
    {
        this.pve_index = pve_index;
        this.recovery = recovery;
        this.curHp = curHp;
    }
}
