// HP lost by one pet over rounds; round -1 when it is not counted.

public class EveryRound_Hurt_Ex : EveryRound_Hurt
{
    public int round;
    public EveryRound_Hurt_Ex(int pve_index, int hurt, int curHp, int round)
    {
    this.pve_index = pve_index;
    this.hurt = hurt;
    this.curHp = curHp;
    this.round = round;
    }
}
