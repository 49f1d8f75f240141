// Battle playback record: a normal attack, built by BattleProcess and played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A normal attack of fighter i_SelfID: the main target's hurt, the splash hurts, the hurts shared
/// through a soul link, the attack status (1 or 2 lengthen it) and the life it steals.
/// </summary>
public class BattleActionNormalAttack : BattleAction
{
    public BattleActionOnceHurt targetHurt;
    public List<BattleActionOnceHurt> otherHurts;
    public List<BattleActionOnceHurt> soulHurts;
    public int i_State;
    public int i_SuckHp;
    public int i_FinalHp;
    public float f_ProcessTime;

    /// <summary>The first argument, a skill shown with the attack, is always null where it is built and is not kept.</summary>
    public BattleActionNormalAttack(BattleActionOnceSkill withSkill, BattleActionOnceHurt target, List<BattleActionOnceHurt> others, List<BattleActionOnceHurt> souls, int state) : base(Type.NormalAttack)
    {
        targetHurt = target;
        otherHurts = others;
        soulHurts = souls;
        i_State = state;
    }
}
