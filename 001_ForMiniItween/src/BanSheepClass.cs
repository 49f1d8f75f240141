// One polymorph ("sheep") debuff PetBattleModel.CastSheep puts on a target.

public class BanSheepClass
{
    public int round;
    public int target;
    public int skill;

    public BanSheepClass(int round, int target, int skill)
    {
        this.round = round;
        this.target = target;
        this.skill = skill;
    }
}
