// Battle playback record: a stunning skill attack (PetBattleModel shows it with the stun effect).

/// <summary>A skill attack that also stuns each target for i_Count rounds.</summary>
public class BattleActionOnceSkillStum : BattleActionOnceSkillAttack
{
    public int i_Count;

    public BattleActionOnceSkillStum(int skillID, int count) : base(skillID, BattleAction.PropertyType.Stum)
    {
        i_Count = count;
    }
}
