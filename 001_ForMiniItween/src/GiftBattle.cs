/*
 * Applies rune effects to battle numbers through static helpers. Each helper looks up a rune by
 * its type id, from the PetTeam when one is passed and otherwise from the player's gift
 * controller. When no such rune exists, the input is returned unchanged. Most effects scale by
 * level * arg * 0.01, so level 3 with an argument of 5 gives a 15 percent change. The getter
 * methods return that percentage part alone.
 */
using System;


public class GiftBattle
{
    public GiftBattle()
    {
    }

    /// <summary>
    /// 符文火冰木增加攻击力
    /// </summary>
    /// <param name="property"></param>
    public static float improveFireIceWoodAttack(float attack, Property_Type property, PetTeam petTeam = null)
    {
        Dgift gift = null;

        if (petTeam == null)
        {
            gift = onApplicationLaunched.playerController.giftController.getGift(Dgift.IMPROVE_FIRE_ICE_WOOD_DAMAGE);
        }
        else
        {
            gift = petTeam.getTeamGift(Dgift.IMPROVE_FIRE_ICE_WOOD_DAMAGE);
        }

        // Skipped in PvP battles. FIRE uses arg1, WATER arg2 and WOOD arg3; any other property
        // keeps factor 1. Example: level 3, arg1 5, attack 200 gives 1.15 * 200 = 230.
        if (gift != null && !TechBattle.beCurBattlePvp)
        {
            float factor = 1.0f;
            switch (property)
            {
                case Property_Type.FIRE:
                    factor = factor + gift.level * gift.arg1 * 0.01f; //攻击力增加
                    break;
                case Property_Type.WOOD:
                    factor = factor + gift.level * gift.arg3 * 0.01f;
                    break;
                case Property_Type.WATER:
                    factor = factor + gift.level * gift.arg2 * 0.01f;
                    break;
            }
            attack = factor * attack;
        }
        return attack;
    }

    /// <summary>
    /// 增加同时消除1个以上宝珠移动速度
    /// </summary>
    /// <param name="property"></param>
    /// <returns></returns>
    public static float improveSpeedByCombo(float speed, AttackParameter param, PetTeam petTeam = null)
    {

        Dgift gift = null;

        if (petTeam == null)
        {
            gift = onApplicationLaunched.playerController.giftController.getGift(Dgift.IMPROVE_SPEED);
        }
        else
        {
            gift = petTeam.getTeamGift(Dgift.IMPROVE_SPEED);
        }

        if (gift != null && param != null && param.combos != null && !TechBattle.beCurBattlePvp)
        {
            int typeCount = 0;
            // Marks each combo type index below 6 once, so repeats of a type count once. Example:
            // combos of types 1, 1 and 3 give a count of 2.
            int[] types = new int[6];

            foreach (ComboX combo in param.combos)
            {
                if (combo != null)
                {
                    int typeIndex = (int)combo.type;
                    if (typeIndex < 6)
                    {
                        types[typeIndex] = 1;
                    }
                }
            }

            foreach (int type in types)
            {
                typeCount += type;
            }

            // Speed rises only when the number of distinct types reaches arg1. Example: arg1 2,
            // level 4, arg2 10 multiplies speed by 1.4.
            if (typeCount >= gift.arg1)
            {
                speed *= gift.level * gift.arg2 * 0.01f + 1;
            }
        }

        return speed;
    }

    /// <summary>
    /// 贪念，计算变化的时间
    /// </summary>
    /// <returns></returns>
    public static float getIncreasedPearlTime()
    {
        // Always uses the player's rune, with no team variant, and returns 0 without one.
        float extraTime = 0;
        Dgift gift = onApplicationLaunched.playerController.giftController.getGift(Dgift.GREED_TIME);
        if (gift != null)
        {
            extraTime = gift.level * gift.arg1;
        }
        return extraTime;
    }

    /// <summary>
    /// 增加伤命技能攻击力
    /// </summary>
    /// <param name="attack"></param>
    /// <param name="param"></param>
    /// <returns></returns>
    public static float ImproveAttackByCombo(float attack, AttackParameter param, PetTeam petTeam = null)
    {
        Dgift gift = null;

        if (petTeam == null)
        {
            gift = onApplicationLaunched.playerController.giftController.getGift(Dgift.IMPROVE_DAMAGE_BY_COMBO);
        }
        else
        {
            gift = petTeam.getTeamGift(Dgift.IMPROVE_DAMAGE_BY_COMBO);
        }

        // Unlike the two helpers above, this does not check for PvP; it applies when the total
        // combo count reaches arg1.
        if (gift != null && param != null && param.combos != null && param.allComboCount >= gift.arg1)
        {
            attack = attack * (1 + gift.level * gift.arg2 * 0.01f);
        }
        return attack;
    }

    /// <summary>
    /// 消除几个
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    public static bool doubleAttackByPearl(Property_Type property, AttackParameter param, ref int loop, ref float factor, PetTeam petTeam = null)
    {
        Dgift gift = null;

        if (petTeam == null)
        {
            gift = onApplicationLaunched.playerController.giftController.getGift(Dgift.ATTACK_TWICE_BY_COMBO);
        }
        else
        {
            gift = petTeam.getTeamGift(Dgift.ATTACK_TWICE_BY_COMBO);
        }

        bool hasPearl = false;
        // loop and factor are reset before the search, so the caller gets 1 and 1 when the method
        // returns false.
        loop = 1;
        factor = 1f;

        if (gift != null && param != null && param.combos != null)
        {
            foreach (ComboX combo in param.combos)
            {
                // The first combo of the given property with at least arg1 cleared decides. arg2
                // is truncated to a whole number of attacks, and factor is level * arg3 * 0.01
                // with no 1 added; for example, level 2 and arg3 25 give 0.5.
                if (combo != null && property == combo.type && combo.wipeOffCount >= gift.arg1)
                {
                    hasPearl = true;
                    loop = (int)gift.arg2;
                    factor = gift.level * gift.arg3 * 0.01f;
                    break;
                }
            }
        }
        return hasPearl;
    }


    /// <summary>
    /// 恢复宝珠消除减伤率，伤害减半
    /// </summary>
    /// <returns></returns>
    public static float reduceDamageByPearl(float damage, AttackParameter param, PetTeam petTeam = null)
    {
        if (param == null)
        {
            return damage;
        }

        Dgift gift = null;

        if (petTeam == null)
        {
            gift = onApplicationLaunched.playerController.giftController.getGift(Dgift.REDUCE_DAMAGE_BY_RECOVERY_PEARL);
        }
        else
        {
            gift = petTeam.getTeamGift(Dgift.REDUCE_DAMAGE_BY_RECOVERY_PEARL);
        }

        if (gift != null && param != null && param.combos != null)
        {
            bool hasPearl = false;
            foreach (ComboX combo in param.combos)
            {
                // Only combos of type index 0 count here.
                if (combo != null && (int)combo.type == 0 && combo.wipeOffCount >= gift.arg1)
                {
                    hasPearl = true;
                    break;
                }
            }

            if (hasPearl)
            {
                // The absolute value keeps a negative arg2 from turning the reduction into an
                // increase. Example: arg2 10, level 3 gives damage * 0.7.
                damage *= 1 - System.Math.Abs(gift.arg2 * gift.level * 0.01f);
            }
        }

        return damage;
    }

    public static float getIncSpeedFactor()
    {
        float factor = 0;
        Dgift gift = onApplicationLaunched.playerController.giftController.getGift(Dgift.IMPROVE_SPEED);
        if (gift != null)
        {
            // Returns only the added fraction; improveSpeedByCombo multiplies by 1 plus this
            // value.
            factor = gift.arg2 * gift.level * 0.01f;
        }
        return factor;
    }


    public static float getIncAttackFactorByCombo()
    {
        float factor = 0;
        // 6 is IMPROVE_DAMAGE_BY_COMBO in Dgift.
        Dgift gift = onApplicationLaunched.playerController.giftController.getGift(6);
        if (gift != null)
        {
            factor = gift.arg2 * gift.level * 0.01f;
        }
        return factor;
    }

    public static float getSecondAttackFactor()
    {
        float factor = 0f;
        // 9 is ATTACK_TWICE_BY_COMBO; this is the same factor that doubleAttackByPearl returns.
        Dgift gift = onApplicationLaunched.playerController.giftController.getGift(9);
        if (gift != null)
        {
            factor = gift.arg3 * gift.level * 0.01f;
        }
        return factor;
    }

    public static float getReduceDamageFactor()
    {
        float factor = 0;
        // 7 is REDUCE_DAMAGE_BY_RECOVERY_PEARL.
        Dgift gift = onApplicationLaunched.playerController.giftController.getGift(7);
        if (gift != null)
        {
            factor = gift.arg2 * gift.level * 0.01f;
        }
        return factor;
    }
    //十级符文
    public static bool castBigArea()
    {
        bool ret = false;
        // 10 is JUSTICS_ATTACK; owning the rune at any level is enough.
        Dgift gift = onApplicationLaunched.playerController.giftController.getGift(10);
        if (gift != null)
        {
            ret = true;
        }
        return ret;
    }

    public static bool openFivePet()
    {
        // Depends on the player's level alone, not on a rune.
        bool ret = onApplicationLaunched.playerController.ur_level >= 80;
        return ret;
    }

}
