using System.Collections.Generic;
using Xunit;

/// <summary>
/// The battle playback rules: how one round's results (ActionParameter from TechBattle) become
/// BattleProcess's timed actions, which fighters it counts as dead, and how a hit's element is
/// coloured. These go through BattleProcess.HandleResult as PetManager calls it.
/// </summary>
public class BattlePlaybackTests
{
    static Action NormalAttack(int attacker, int target, int primitive, int final, int leftHp)
    {
        Action a = new Action();
        a.attacker_index = attacker;
        a.type = Property_Type.WATER;
        a.leftHp = 100;
        a.primitiveAttack = primitive;
        a.sufferAttack.Add(new Suffer(target, leftHp, primitive, final));
        return a;
    }

    [Fact]
    public void KilledTargetIsCountedDeadAndTheAttackIsQueued()
    {
        ActionParameter ap = new ActionParameter();
        ap.appendAction(NormalAttack(0, 6, 120, 90, 0));
        BattleProcess.Instance.list.Clear();
        BattleProcess.Instance.HandleResult(ap);

        Assert.Equal(new List<int> { 6 }, BattleProcess.Instance.list_DeadPetIndex);
        BattleActionNormalAttack attack = null;
        foreach (BattleAction ba in BattleProcess.Instance.list)
        {
            if (ba.type == BattleAction.Type.NormalAttack)
            {
                attack = (BattleActionNormalAttack)ba;
            }
        }
        Assert.NotNull(attack);
        Assert.Equal(0, attack.i_SelfID);
        Assert.Equal(6, attack.targetHurt.i_TargetID);
        Assert.Equal(120, attack.targetHurt.i_PrimitiveHurtHp);
        Assert.Equal(90, attack.targetHurt.i_FinalHurtHp);
        Assert.Equal(BattleActionOnceHurt.Type.Water, attack.targetHurt.myType);
    }

    [Fact]
    public void SurvivingTargetIsNotCountedDead()
    {
        ActionParameter ap = new ActionParameter();
        ap.appendAction(NormalAttack(1, 7, 50, 30, 20));
        BattleProcess.Instance.list.Clear();
        BattleProcess.Instance.HandleResult(ap);
        Assert.Empty(BattleProcess.Instance.list_DeadPetIndex);
    }

    [Theory]
    [InlineData(1, BattleActionOnceHurt.Type.Fire)]
    [InlineData(2, BattleActionOnceHurt.Type.Water)]
    [InlineData(3, BattleActionOnceHurt.Type.Leaf)]
    [InlineData(4, BattleActionOnceHurt.Type.Light)]
    [InlineData(5, BattleActionOnceHurt.Type.Dark)]
    [InlineData(6, BattleActionOnceHurt.Type.Others)]
    public void HitIsColouredByTheAttackersAttribute(int attribute, BattleActionOnceHurt.Type expected)
    {
        BattleActionOnceHurt hurt = new BattleActionOnceHurt(3, 10, 8, 40, 0, 0, attribute);
        Assert.Equal(expected, hurt.myType);
    }

    [Fact]
    public void SkillTagsNeverShareAValue()
    {
        // PetManager dispatches on skillType with ==, so two tags with one value would play one
        // skill as the other.
        BattleAction.SkillType[] tags =
        {
            BattleAction.SkillType.Attack, BattleAction.SkillType.Recover, BattleAction.SkillType.Taunt,
            BattleAction.SkillType.JustShow, BattleAction.SkillType.Suck, BattleAction.SkillType.Sacrifice,
            BattleAction.SkillType.Underwing, BattleAction.SkillType.GodLess, BattleAction.SkillType.Reflect,
            BattleAction.SkillType.GodFarm, BattleAction.SkillType.EnemyDisable, BattleAction.SkillType.DamageReduce,
            BattleAction.SkillType.Scorpion, BattleAction.SkillType.Strong, BattleAction.SkillType.DamageAdd,
            BattleAction.SkillType.Shiled, BattleAction.SkillType.Speacial, BattleAction.SkillType.RoundPrompt,
        };
        HashSet<int> seen = new HashSet<int>();
        foreach (BattleAction.SkillType t in tags)
        {
            Assert.True(seen.Add((int)t), t.ToString());
        }
    }
}
