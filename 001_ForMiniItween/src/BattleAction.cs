// Battle playback record: the base of every timed step BattleProcess queues and PetManager plays.
using UnityEngine;

/// <summary>
/// One timed step of a round's playback. PetManager waits f_StartDelay, plays the step by its
/// type on the fighter i_SelfID (a pve index, -1 for none), then waits f_EndDelay.
/// </summary>
public class BattleAction
{
    public enum Type
    {
        Normal,
        NormalAttack,
        Recover,
        AddAttack,
        AddRecover,
        Skill,
        SkillFull,
        Group,
    }

    /// <summary>
    /// Two uses share this enum. The values with a number are the op codes of the server's
    /// Skill_Cast and NegativeEffect records (BattleProcess compares skill.op with them); the
    /// others only tag a BattleActionOnceSkill. No two tags share a value.
    /// </summary>
    public enum SkillType
    {
        Attack = 0,
        Recover = 1,
        DealDebuff = 1,
        Shield = 2,
        Suck = 2,
        Poison = 3,
        JustShow = 3,
        Taunt = 4,
        JustShow2 = 4,
        Continue_Recover_InTurn = 5,
        Sacrifice = 6,
        Underwing = 7,
        Focus = 8,
        RepeatHit = 9,
        MercyIfDie = 9,
        StunDebuff = 12,
        GodLess = 14,
        Reflect = 15,
        ComboAttack = 36,
        DoubleFireFrame = 37,
        MercyHeart = 38,
        GodFarm = 39,
        Empire_Defend = 40,
        Empire_Defend_Cast = 41,
        Empire_Defend_EveryRound = 42,
        DamageRecover = 46,
        WishEvil_Hurt = 48,
        WishEvil_DebuffPoison = 49,
        EnemyChangePearl = 50,
        EnemyChangePearlArr = 51,
        EnemyDisable = 52,
        EnemyAddAttack = 54,
        EnemyCalm = 55,
        EnemyBare = 56,
        ReliveSk = 57,
        EnemyStun = 59,
        EnemyWeaken = 60,
        EnemyDazeSkill = 64,
        DamageReduce = 65,
        EnemyRecover = 67,
        Scorpion = 68,
        Strong = 69,
        DamageAdd = 75,

        CastOtherDebuff = 100,
        Speacial,
        CastDisease,
        CastFrozen,
        CastPoison,
        CastSeal,
        CastGood,
        Speak,
        RecieveDisease,
        RecieveFrozen,
        RecievePoison,
        RecieveSeal,
        RecieveGood,
        RecieveOtherDebuff,
        RecieveBrambles,
        RecieveCripple,
        RecieveStun,
        Shiled,
        DoMercy,
        ContinueRecover,
        Violentrage,
        Charge,
        Roar,
        EmpireDefend,
        EmpireDefendBuffer,
        ChangePearl,
        ChangePearlArr,
        CastCalm,
        AddAttack,
        Bare,
        Bang,
        Revive,
        SuperFire,
        AttackCombo,
        StunNew,
        Weaken,
        EntireAttack,
        Daze,
        DoubleHit,
        HolyDamage,
        GuardBroken,
        RoundPrompt,
        Pursue,
        ScorpionNew,
    }

    /// <summary>The element of a skill attack, which picks its effect.</summary>
    public enum PropertyType
    {
        Fire,
        Water,
        Wood,
        Light,
        Dark,
        Stum,
        SuperFire,
    }

    public Type type;
    public float f_StartDelay;
    public float f_EndDelay;
    public int i_SelfID;

    public BattleAction(Type type)
    {
        this.type = type;
    }

    public void Init(float startDelay, float endDelay, int selfID)
    {
        f_StartDelay = startDelay;
        f_EndDelay = endDelay;
        i_SelfID = selfID;
    }

    /// <summary>Logs the step about to play (PetManager calls it for keep-fighting steps).</summary>
    public void State()
    {
        Debug.Log("BattleAction " + type + " self " + i_SelfID + " delays " + f_StartDelay + "/" + f_EndDelay);
    }
}
