// One row of the petData table: a pet's fixed data, its level curve and stats, its evolution, and the prices of feeding, evolving and selling.
using System;
using System.Collections.Generic;

public class PetData
{
    public int number;
    public string name;
    public int rarity;
    public int type;
    public int attribute;
    public int maxLevel;
    public int teamOverload;
    //captain skill id
    public int lSkill;
    //active skill id
    public int pSkill;
    public int size;
    //number of the pet it evolves into, 0 when it does not evolve
    public int evoToNumber;
    //pet_materialid of its row in the eatingmat table
    public int evoEating;
    //total exp at level 99 (the top of the curve)
    public int lv99Exp;
    //power of the exp curve
    public double exp1;
    //stats at level 1 and at maxLevel
    public int minHP;
    public int minAtt;
    public int minCure;
    public int maxHP;
    public int maxAtt;
    public int maxCure;
    public int speed;
    //exp given when eaten, per level of the eaten pet
    public int feedExp;
    //coin per level of a sold pet
    public int price;

    //filled from the eatingmat table when the table loads
    public int evoMaterial_1;
    public int evoMaterial_2;
    public int evoMaterial_3;
    public int evoMaterial_4;
    public int evoMaterial_5;

    //coin per level of the fed pet, for each pet eaten
    public const int EAT_COST_PER_LEVEL = 10;
    //coin per max level of the pet, for each material of an evolution
    public const int EVO_FEE_PER_LEVEL = 100;
    //coin per skill level, for each item fed to a skill
    public const int UPGRADE_COST_PER_LEVEL = 100;

    /// <summary>
    /// Total exp at the start of a level: (level-1)/98 raised to exp1, times lv99Exp. Level 1 is 0,
    /// level 99 is lv99Exp.
    /// </summary>
    public int getPrivotExp(int level)
    {
        if (level <= 1)
        {
            return 0;
        }
        return (int)(Math.Pow((level - 1) / 98d, exp1) * lv99Exp);
    }

    public int getPrivotAttack(int level)
    {
        return statAtLevel(minAtt, maxAtt, level);
    }

    public int getPrivoteHp(int level)
    {
        return statAtLevel(minHP, maxHP, level);
    }

    public int getPriovteRecovery(int level)
    {
        return statAtLevel(minCure, maxCure, level);
    }

    public int getSpeed(int level)
    {
        return speed;
    }

    /// <summary>
    /// Grows in a straight line from the level-1 value to the maxLevel value.
    /// </summary>
    private int statAtLevel(int min, int max, int level)
    {
        if (maxLevel <= 1 || level <= 1)
        {
            return min;
        }
        if (level >= maxLevel)
        {
            return max;
        }
        return MathHelper.MidpointRounding(min + (max - min) * (level - 1) / (float)(maxLevel - 1));
    }

    private static PetData dataOf(Pet pet)
    {
        return pet == null ? null : onApplicationLaunched.petController.getPetDataFromNum(pet.number);
    }

    /// <summary>
    /// Exp one food gives: its feedExp times its level.
    /// </summary>
    public static int eatMaterialExp(Pet pet, Pet food)
    {
        PetData data = dataOf(food);
        return data == null ? 0 : data.feedExp * food.level;
    }

    public static int eatMaterialExp(Pet pet, Pet[] foods)
    {
        int exp = 0;
        if (foods != null)
        {
            foreach (Pet food in foods)
            {
                exp += eatMaterialExp(pet, food);
            }
        }
        return exp;
    }

    /// <summary>
    /// Coin for feeding: EAT_COST_PER_LEVEL times the fed pet's level, for each food.
    /// </summary>
    public static int eatMaterialCost(Pet pet, Pet[] foods)
    {
        int count = 0;
        if (foods != null)
        {
            foreach (Pet food in foods)
            {
                if (food != null)
                {
                    count++;
                }
            }
        }
        return pet == null ? 0 : EAT_COST_PER_LEVEL * pet.level * count;
    }

    /// <summary>
    /// Coin for an evolution: EVO_FEE_PER_LEVEL times the pet's max level, for each material.
    /// </summary>
    public static int Evo_Fee(int maxLevel, int materialCount)
    {
        return EVO_FEE_PER_LEVEL * maxLevel * materialCount;
    }

    /// <summary>
    /// Checks an evolution. BASIC alone when the pet does not evolve or is below its max level.
    /// Otherwise the materials are looked for among the other pets in the box that are not in a team
    /// or favourites (each pet used once): OK (16) when all are there, MATERIAL when some are not;
    /// COIN is added when the fee is more than the player's coin. materials gets the PetData of
    /// every required material, pets the pets found for them.
    /// </summary>
    public static int evolutionStatus(Pet pet, out List<PetData> materials, out List<Pet> pets)
    {
        materials = new List<PetData>();
        pets = new List<Pet>();
        PetDataController controller = onApplicationLaunched.petController;
        PetData data = dataOf(pet);
        if (data == null || data.evoToNumber <= 0 || pet.level < pet.maxLevel)
        {
            return (int)EVOSTATUS.EVOSTATUS_BASIC;
        }

        int status = (int)EVOSTATUS.EVOSTATUS_OK;
        int[] need = new int[] { data.evoMaterial_1, data.evoMaterial_2, data.evoMaterial_3, data.evoMaterial_4, data.evoMaterial_5 };
        foreach (int num in need)
        {
            if (num <= 0)
            {
                continue;
            }
            materials.Add(controller.getPetDataFromNum(num));
            Pet found = null;
            foreach (Pet p in controller.ownedPetsArray)
            {
                if (p != pet && p.number == num && !p.isInTeam && !p.isPreference && !pets.Contains(p))
                {
                    found = p;
                    break;
                }
            }
            if (found != null)
            {
                pets.Add(found);
            }
            else
            {
                status = (int)EVOSTATUS.EVOSTATUS_MATERIAL;
            }
        }

        if (status == (int)EVOSTATUS.EVOSTATUS_OK || status == (int)EVOSTATUS.EVOSTATUS_MATERIAL)
        {
            int fee = Evo_Fee(pet.maxLevel, materials.Count);
            if (onApplicationLaunched.playerController != null && fee > onApplicationLaunched.playerController.ur_coin)
            {
                status |= (int)EVOSTATUS.EVOSTATUS_COIN;
            }
        }
        return status;
    }

    /// <summary>
    /// Coin for selling pets: each pet's price times its level.
    /// </summary>
    public static int getSellPriceWithPets(Pet[] pets)
    {
        int sum = 0;
        if (pets != null)
        {
            foreach (Pet p in pets)
            {
                PetData data = dataOf(p);
                if (data != null)
                {
                    sum += data.price * p.level;
                }
            }
        }
        return sum;
    }

    /// <summary>
    /// Coin for selling skill books: each book's skill price.
    /// </summary>
    public static int getSellPriceWithSkillBook(SkillBook[] books)
    {
        int sum = 0;
        if (books != null)
        {
            foreach (SkillBook b in books)
            {
                skill sk = b == null ? null : onApplicationLaunched.skillController.getSkill(b.number);
                if (sk != null)
                {
                    sum += sk.price;
                }
            }
        }
        return sum;
    }

    /// <summary>
    /// Coin for feeding items to a skill of the given level.
    /// </summary>
    public static int getUpgradePriceWithPet(int skillLevel, int count)
    {
        return UPGRADE_COST_PER_LEVEL * skillLevel * count;
    }

    public static int getUpgradePriceWithSb(skill sk, int count)
    {
        return sk == null ? 0 : UPGRADE_COST_PER_LEVEL * sk.skilllevel * count;
    }
}
