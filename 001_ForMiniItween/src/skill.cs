/// <summary>
/// Row of the skill table. The numeric constants are codes compared against config data, so
/// changing a value breaks the data.
/// </summary>
public class skill
{

    /// <summary>
    /// This value equals CAPTAIN_SKILL but belongs to a separate code set.
    /// </summary>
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
    /// The SKIP_ values are bit flags meant to be ORed into Effect.parameter.skip. New ones must be
    /// unused powers of two.
    /// </summary>
    public const int SKIP_DEFAULT = 0;

    public const int SKIP_DEFENSE = 1;

    public const int SKIP_REDUCE_DAMAGE = 2;

    public const int SKIP_SOUL = 4;

    public const int SKIP_PROTECTION_SHIELD = 8;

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
            // One effect that allows the skip is enough, because the results are ORed.
            bool skip = false;
            Effect effect = null;
            EffectController effectController = onApplicationLaunched.skillController.effectController;
            foreach (int effect_id in suffAtt.whatSkill.effect) {
                // An effect id missing from the table returns null, and the next line would throw.
                effect = effectController.getEffect(effect_id);

                skip |= skipPhase(phase_id, effect.parameter.skip);
            }

            return skip;
        }

        return false;
    }

    public static bool skipPhase(int phase_id, int configSkip) {
        // 0 or a negative phase never skips, so SKIP_DEFAULT never matches.
        if (phase_id <= 0) {
            return false;
        }

        // Every bit of phase_id must be set. SKIP_DEFENSE|SKIP_SOUL (5) needs both.
        bool tf = (configSkip & phase_id ) == phase_id;
        return tf;
    }

    /// <summary>
    /// 设置该skill 可跳过指定效果
    /// </summary>
    public static void setSkipPhase(Effect effect, int phase_id) {
        if (effect != null) {
            // This changes the shared config Effect, so every later user of that effect id sees
            // the flag.
            effect.parameter.skip |= phase_id;
        }
    }

}
/// <summary>
/// Row of the skill-synthesis list; entries keep file order.
/// </summary>
public class SkillInfo
{
    public int number;
    public string name;
    public int booknum;//需要数量
    public int show;//显示类型 1 显示在合成页面  2 显示在页面下部
    public int price;
}
