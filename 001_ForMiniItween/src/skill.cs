/// <summary>
/// Skill configuration record parsed from the skill asset, together with the integer codes the
/// battle code compares against: kinds, timing points, skip flags and operation codes. The static
/// skipPhase methods treat Effect.parameter.skip as a bit set. The SufferAtt overload looks up each
/// effect of the attacking skill through EffectController and reports whether any of them carries
/// every bit of the phase. setSkipPhase adds bits to an effect.
/// </summary>
public class skill
{

    public const int CRITIAL_DAMAGE_SUVIVE = 1;

    public const int CAPTAIN_SKILL = 1;
    public const int POSITIVE_SKILL = 2;
    public const int PASSIVE_SKILL = 3;

    public const int TM_NONE = 0;
    public const int TM_FIGHT_BEGIN = 1;
    public const int TM_ROUND_BEGIN = 2;
    public const int TM_ROUND_OVER = 3;
    public const int TM_FIGHT_OVER = 4;

    public const int TM_PET_TURN = 5;
    public const int TM_PET_TURN_OVER = 6;

    public const int TM_PET_ATTACK = 7;
    public const int TM_PET_BE_ATTACK = 8;
    public const int TM_PET_ATTACK_OVER = 9;
    public const int TM_PET_HP_CHANGE = 10;
    public const int TM_PET_GOT_BUF = 11;
    public const int TM_PET_DYING = 12;
    public const int TM_PET_DIE = 13;



    /// <summary>
    /// Powers of two, so several can be OR-ed into one skip mask. SKIP_DEFAULT is 0 and never
    /// matches in skipPhase.
    /// </summary>
    public const int SKIP_DEFAULT = 0;

    public const int SKIP_DEFENSE = 1;

    public const int SKIP_REDUCE_DAMAGE = 2;

    public const int SKIP_SOUL = 4;

    public const int SKIP_PROTECTION_SHIELD = 8;

    // Effect.operation codes of passive skills (the 7xx band; STUN, WEAKEN_VULNERABLE and the ice
    // piece share the codes the other pieces compare raw: 38, 35, 42). REDUCE_DEFEND is the debuff
    // that BWH leaves on enemies.
    public const int DAMAGE_AND_RECOVER = 701;
    public const int BWH = 702;
    public const int REDUCE_DEFEND = 702;
    public const int ABSORB_ROAR = 703;
    public const int EMPIRE_DEFEND = 704;
    public const int GOD_FARM_SHIELD = 705;
    public const int FIRE_FRAME_ATTACK = 706;
    public const int NINJA_DYING_PROTECT = 707;
    public const int ATTACK_COMBO = 708;
    public const int STUN = 38;
    public const int WEAKEN_VULNERABLE = 35;
    public const int ICE_PIECEA = 42;
    public const int ICE_PIECE_BUFF = 42;

    // Skill_Cast.op codes of the playback records, as BattleProcess reads them.
    public const int RECOVER_SKILL = 1;
    public const int WEAKEN_VULNERABLE_PLAY = 6;
    public const int ICE_PIECE_PLAY = 34;
    public const int SKILL_DMG = 36;
    public const int SKILL_GRT_ATTACK = 37;
    public const int NINJA_DYING_PROTECT_DEFENDING = 38;
    public const int GOD_FARM_SHIELD_PLAY = 39;
    public const int EMPIRE_DEFEND_NOTICE = 40;
    public const int EMPIRE_DEFEND_PLAY = 41;
    public const int EMPIRE_DEFEND_TRIGGER = 42;
    public const int ROAR = 43;
    public const int ROAR_TRIGGER = 44;
    public const int REDUCR_DEFEND_DEBUFF = 47;
    public const int FIRE_FRAME_ATTACK_PLAY = 72;
    public const int ATTACK_COMBO_PLAY = 73;

    public int id;
    public string name;
    public int skilltype;
    public int booktype;
    public int cooldown;
    public int skilllevel;
    public int skillrarity;
    public int[] effect;
    public string remark;
    public int price;

    /// <summary>
    /// A value of 0 means no further level (see SkillController.isSkillMaxLevel). A nextid of 0 or
    /// less ends the walk in SkillController.getMaxSkillBookCount.
    /// </summary>
    public int nextexp;
    public int nextid;
    public int needid;
    public int basicexp;
    public float GS;
    public int AI;

    /// <summary>
    /// 判断该skill 是否可以跳过指定效果
    /// </summary>
    public static bool skipPhase(int phase_id, SufferAtt suffAtt) {
        //判断该skill 是否可以跳过指定效果
        
        if (suffAtt != null) {
            // Results are OR-ed across effects, so one effect whose mask covers the phase is
            // enough.
            bool skip = false;
            Effect effect = null;
            EffectController effectController = onApplicationLaunched.skillController.effectController;
            foreach (int effect_id in suffAtt.whatSkill.effect) {
                effect = effectController.getEffect(effect_id);

                skip |= skipPhase(phase_id, effect.parameter.skip);
            }

            return skip;
        }

        return false;
    }

    public static bool skipPhase(int phase_id, int configSkip) {
        if (phase_id <= 0) {
            return false;
        }

        // Every bit of phase_id must be set: mask 5 with phase 4 gives true, with phase 2 false,
        // and phase 6 would need both bits 2 and 4.
        bool tf = (configSkip & phase_id ) == phase_id;
        return tf;
    }

    /// <summary>
    /// 设置该skill 可跳过指定效果
    /// </summary>
    public static void setSkipPhase(Effect effect, int phase_id) {
        if (effect != null) {
            // Bits are only added, never cleared, and the change stays on this Effect object for
            // later skipPhase checks. If the object came from EffectController.getEffect, every
            // later lookup of that id sees it.
            effect.parameter.skip |= phase_id;
        }
    }

}
public class SkillInfo
{
    public int number;
    public string name;
    public int booknum;//需要数量
    public int show;//显示类型 1 显示在合成页面  2 显示在页面下部
    public int price;
}
