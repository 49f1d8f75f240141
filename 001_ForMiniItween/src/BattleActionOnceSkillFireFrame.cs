// Battle playback record: a super-fire skill attack (PetBattleModel shows it with the fire-frame effect).

/// <summary>A skill attack that also burns each target for i_Count rounds.</summary>
public class BattleActionOnceSkillFireFrame : BattleActionOnceSkillAttack
{
    public int i_Count;

    public BattleActionOnceSkillFireFrame(int skillID, int count) : base(skillID, BattleAction.PropertyType.SuperFire)
    {
        i_Count = count;
    }
}
