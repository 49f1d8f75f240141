using System.Collections.Generic;

/// <summary>
/// The client's own prices and rules: what each lottery, revive, quick win and box extension
/// costs in gems (ur_stone) or friend points (ur_fvalue), what a battle with a helper gives, the
/// element restraint of battle damage, and lookups of a skill's pearl effects. The server stand-in
/// charges the same prices; the client only subtracts them locally until the next sync.
/// </summary>
public static class GameUtils
{
    //价格 (gems)
    public const int EGG_LOTTERY = 30;
    public const int SUPER_BOOK_LOTTERY = 300;
    public const int REVIVE = 10;
    public const int QUICK_WIN_FEE = 5;
    public const int EXTEND_PET_BOX = 10;

    //友情点
    public const int FP_LOTTERY = 200;
    public const int GAIN_FROM_FRIEND = 10;
    public const int GAIN_FROM_STRANGER = 5;

    //吃技能书的金币
    public const int SKILL_BOOK_LEVEL_1_FEE = 100;
    public const int SKILL_BOOK_LEVEL_2_FEE = 500;
    public const int SKILL_BOOK_LEVEL_3_FEE = 1000;

    //VIP
    public const int VIP_FROM_LEVEL = 20;
    public const int FD_NUM_FROM_VIP = 5;

    /// <summary>
    /// Counts above this show as "99+".
    /// </summary>
    public const int MAX_NUM = 99;

    /// <summary>
    /// A twelve-egg draw costs eleven single draws (PetDataController charges 11 * getFpLottery
    /// for "12FdEgg").
    /// </summary>
    public const int TWELVE_DRAW_PRICE_IN_SINGLE_DRAWS = 11;

    /// <summary>
    /// Effect operations of active skills that act on the pearl board: turn pearls of one colour
    /// into another (pearlfrom, pearlto, ability pearls), power up pearls of a colour, refresh the
    /// board.
    /// </summary>
    public const int OP_PEARL_CHANGE = 20;
    public const int OP_PEARL_ENHANCE = 21;
    public const int OP_PEARL_REFRESH = 22;

    /// <summary>
    /// Restraint: the attacker's element beats the defender's (RESTRAIN), is beaten by it
    /// (RESTRAINED) or neither.
    /// </summary>
    public const int RESTRAIN = 1;
    public const int NO_RESTRAIN = 0;
    public const int RESTRAINED = -1;

    public const float RESTRAIN_RATE = 1.5f;
    public const float RESTRAINED_RATE = 0.5f;

    public static int getEggLottery()
    {
        return EGG_LOTTERY;
    }

    public static int getSuperEggLottery()
    {
        return TWELVE_DRAW_PRICE_IN_SINGLE_DRAWS * EGG_LOTTERY;
    }

    public static int getSuperBookLottery()
    {
        return SUPER_BOOK_LOTTERY;
    }

    /// <summary>
    /// The festival draw's price: the login's festival entry (fname[2]), as Lottery.drawFeastLottery
    /// reads it; 0 without one.
    /// </summary>
    public static int getHollwenStore()
    {
        string[] fname = onApplicationLaunched.playerController.fname;
        return fname != null && fname.Length > 2 ? int.Parse(fname[2]) : 0;
    }

    public static int getFpLottery()
    {
        return FP_LOTTERY;
    }

    public static int getSuperFriendLottery()
    {
        return TWELVE_DRAW_PRICE_IN_SINGLE_DRAWS * FP_LOTTERY;
    }

    public static int getRevive()
    {
        return REVIVE;
    }

    public static int getQuickWinFee()
    {
        return QUICK_WIN_FEE;
    }

    public static int getExtendPetBox()
    {
        return EXTEND_PET_BOX;
    }

    public static int gainFromFriend()
    {
        return GAIN_FROM_FRIEND;
    }

    public static int gainFromStranger()
    {
        return GAIN_FROM_STRANGER;
    }

    public static int getSkillBookLevel1()
    {
        return SKILL_BOOK_LEVEL_1_FEE;
    }

    public static int getSkillBookLevel2()
    {
        return SKILL_BOOK_LEVEL_2_FEE;
    }

    public static int getSkillBookLevel3()
    {
        return SKILL_BOOK_LEVEL_3_FEE;
    }

    /// <summary>
    /// The player level at which a player without VIP becomes VIP 1.
    /// </summary>
    public static int getVipFromLevel()
    {
        return VIP_FROM_LEVEL;
    }

    /// <summary>
    /// The extra friend places (ur_expand_friend) of VIP 1.
    /// </summary>
    public static int getFdNumFromVip()
    {
        return FD_NUM_FROM_VIP;
    }

    public static int getMaxNum()
    {
        return MAX_NUM;
    }

    /// <summary>
    /// Egg shown on the slot machine for a draw: petNum is the pet's rarity (1 to 5), or an item
    /// number from 3000 up (a skill book), which shows as a power egg.
    /// </summary>
    public static SlotMachine.EggType toEggType(int petNum)
    {
        if (petNum >= 3000)
        {
            return SlotMachine.EggType.SmallPower;
        }
        if (petNum <= 1)
        {
            return SlotMachine.EggType.Cabbage;
        }
        if (petNum == 2)
        {
            return SlotMachine.EggType.stripe;
        }
        if (petNum == 3)
        {
            return SlotMachine.EggType.Copper;
        }
        if (petNum == 4)
        {
            return SlotMachine.EggType.Silver;
        }
        return SlotMachine.EggType.Gold;
    }

    /// <summary>
    /// Egg of one reel of the twelve-reel machine (gem and book draws).
    /// </summary>
    public static SlotMachine2.EggType toEggType2(int petNum)
    {
        // SlotMachine2.EggType has the same faces, in the same order, as SlotMachine.EggType.
        return (SlotMachine2.EggType)(int)toEggType(petNum);
    }

    /// <summary>
    /// Egg of one reel of the twelve-reel machine (friend-point draw).
    /// </summary>
    public static SlotMachine2.EggType toEggType3(int petNum)
    {
        return (SlotMachine2.EggType)(int)toEggType(petNum);
    }

    public static bool inArray(int value, int[] array)
    {
        if (array == null)
        {
            return false;
        }
        foreach (int item in array)
        {
            if (item == value)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The file name at the end of a url ("http://host/a/b.png" gives "b.png"), under which a
    /// downloaded notice picture is kept in the document folder.
    /// </summary>
    public static string getFileName(string url)
    {
        int slash = url.LastIndexOf('/');
        return slash < 0 ? url : url.Substring(slash + 1);
    }

    /// <summary>
    /// True when the last battle was left in the middle (the preference is still set) and its
    /// data was saved, so it can be resumed.
    /// </summary>
    public static bool isBattleNeedRecovery()
    {
        PlayerController player = onApplicationLaunched.playerController;
        if (player == null || player.prefs == null || !player.prefs.isBattleInterrupt)
        {
            return false;
        }
        return BattleDataController.loadBattleData() != null;
    }

    /// <summary>
    /// Element restraint: fire beats wood, wood beats water, water beats fire; bright and dark
    /// beat each other. Heart and All neither beat nor are beaten.
    /// </summary>
    public static int isRestriction(Property_Type attacker, Property_Type defender)
    {
        if (beats(attacker, defender))
        {
            return RESTRAIN;
        }
        if (beats(defender, attacker))
        {
            return RESTRAINED;
        }
        return NO_RESTRAIN;
    }

    private static bool beats(Property_Type a, Property_Type b)
    {
        switch (a)
        {
            case Property_Type.FIRE:
                return b == Property_Type.WOOD;
            case Property_Type.WOOD:
                return b == Property_Type.WATER;
            case Property_Type.WATER:
                return b == Property_Type.FIRE;
            case Property_Type.BRIGHT:
                return b == Property_Type.DARK;
            case Property_Type.DARK:
                return b == Property_Type.BRIGHT;
        }
        return false;
    }

    /// <summary>
    /// The attack after restraint: ×1.5 when restraining, ×0.5 when restrained.
    /// </summary>
    public static float restrainAttack(float attack, int restriction)
    {
        if (restriction == RESTRAIN)
        {
            return attack * RESTRAIN_RATE;
        }
        if (restriction == RESTRAINED)
        {
            return attack * RESTRAINED_RATE;
        }
        return attack;
    }

    /// <summary>
    /// The target of a single-target attack: the enemy at index when it lives, else the one the
    /// attack hurts most (BattleUtility.selectDamageTarget). damage is the hurt after restraint and
    /// defense, primitiveDamage the hurt without restraint; index becomes the chosen enemy's.
    /// </summary>
    public static void findSingleTarget(Pet attacker, ref int index, float attack, ref Pet target, List<Pet> enemies,
        ref float damage, ref float primitiveDamage)
    {
        BattleUtility.selectDamageTarget(attacker, attack, ref target, enemies, ref index, ref damage, ref primitiveDamage, Property_Type.All);
        if (target != null)
        {
            index = target.pveIndex;
        }
    }

    /// <summary>
    /// The living pets of a team, in team order.
    /// </summary>
    public static void findPetIfAlive(List<Pet> pets, out List<Pet> alive)
    {
        alive = new List<Pet>();
        if (pets == null)
        {
            return;
        }
        foreach (Pet pet in pets)
        {
            if (pet != null && pet.isAlive)
            {
                alive.Add(pet);
            }
        }
    }

    public static bool findPearlChange(int skillId, out List<Effect> effects)
    {
        return findSkillEffects(skillId, OP_PEARL_CHANGE, out effects);
    }

    public static bool findPearlEnhance(int skillId, out List<Effect> effects)
    {
        return findSkillEffects(skillId, OP_PEARL_ENHANCE, out effects);
    }

    public static bool findPearlReflash(int skillId, out List<Effect> effects)
    {
        return findSkillEffects(skillId, OP_PEARL_REFRESH, out effects);
    }

    /// <summary>
    /// The effects of the skill with the given operation; true when it has at least one.
    /// </summary>
    private static bool findSkillEffects(int skillId, int operation, out List<Effect> effects)
    {
        effects = new List<Effect>();
        skill sk = onApplicationLaunched.skillController.getSkill(skillId);
        if (sk == null || sk.effect == null)
        {
            return false;
        }
        foreach (int effectId in sk.effect)
        {
            Effect effect = onApplicationLaunched.skillController.effectController.getEffect(effectId);
            if (effect != null && effect.operation == operation)
            {
                effects.Add(effect);
            }
        }
        return effects.Count > 0;
    }
}
