/*
 * Describes one rune: its type id, text, level bounds, upgrade links, three numeric arguments
 * whose meaning depends on the type, a show flag and a GS value. Other code compares gift_id and
 * is_show against the SHOW/HIDE and type-id constants, and clone gives a separate object holding
 * the same values.
 */
using System;


public class Dgift
{
    /**
     * 符文当前的状态
     */
    public const int SHOW = 1;
    public const int HIDE = 0;

    //符文类型定义
    public const int SOUL_RELA_ID = 1;                  /* 灵魂共鸣 Begin*/
    public const int IMPROVE_FIRE_ICE_WOOD_DAMAGE = 2;  /* 增加火冰木属性攻击力 Begin*/
    public const int GREED_TIME = 3;                    /* 贪念 Begin*/
    public const int CRITICAL_DAMAGE = 4;               /* 消除五个以上伤害翻倍 Begin*/
    public const int IMPROVE_SPEED = 5;                 /* 增加同时消除1个以上移动速度 Begin*/
    public const int IMPROVE_DAMAGE_BY_COMBO = 6;       /* 增加伤命技能攻击力 Begin*/
    public const int REDUCE_DAMAGE_BY_RECOVERY_PEARL = 7;  /* 恢复宝珠消除减伤率 Begin*/
    public const int MIRACLE = 8;                       /* 神迹 Begin*/
    public const int ATTACK_TWICE_BY_COMBO = 9;         /* 消5个以上攻击2次 Begin*/
    public const int JUSTICS_ATTACK = 10;               /* 正义攻击 Begin*/

    public int gift_id;
    public String name;
    public String description;
    public int max_level;

    public int[] upgrade_id;
    public int previous_id;

    public int level;
    public float arg1;
    public float arg2;
    public float arg3;

    public int is_show;

    public float GS;

    public Dgift()
    {
    }

    /**
     * 获得一个副本，让其与gift_bag不指向一个内存地址.
     */
    public Dgift clone()
    {
        Dgift temp = new Dgift();
        temp.gift_id = gift_id;

        temp.name = string.Copy(name);
        temp.description = string.Copy(description);

        temp.max_level = max_level;
        // The upgrade_id array is not copied, so the clone and the source share one array;
        // string.Copy above throws on a null name or description.
        temp.upgrade_id = upgrade_id;
        temp.previous_id = previous_id;

        temp.level = level;
        temp.arg1 = arg1;
        temp.arg2 = arg2;
        temp.arg3 = arg3;

        temp.is_show = is_show;
        temp.GS = GS;
        return temp;
    }
}
