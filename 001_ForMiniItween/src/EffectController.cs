/*
 * Turns effect configuration and pet stats into the numbers the battle code applies. A lazily
 * created single instance loads the bundled effect asset once, with one JSON object per line, into
 * effectConfig keyed by id, and getEffect serves lookups from that dictionary. The remaining
 * methods are stateless formulas. Most scale a value by a percentage given as X or Y, where 10
 * means 10%, and often only when a kind or property matches the pet; a code of 6 or Kind_Type.ALL
 * matches every pet. Several floor raw damage at 1 before scaling and report through a ref flag
 * whether the bonus applied.
 */
using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

public class EffectController
{
    /// <summary>
    /// Created on the first getInstance call; construction runs the asset load, so that first call
    /// pays for parsing every effect line.
    /// </summary>
    private static EffectController _controller;

    /// <summary>
    /// Keyed by Effect.id and filled by loadFromFile during construction, so it is complete once
    /// getInstance returns.
    /// </summary>
    public Dictionary<int, Effect> effectConfig = new Dictionary<int, Effect>();

    //此数组表示队长技能改善血
    public int[] CAP_IMPROVE_HP = { 2, 3 };

    private EffectController() {
        loadFromFile();
    }

    public static EffectController getInstance() {
        if (_controller == null) {
            _controller = new EffectController();
        }

        return _controller;
    }

    private void loadFromFile() {
        Console.WriteLine("Load Effect Configure data here..");
        // The asset bytes are read from memory line by line, and each line must hold one complete
        // JSON Effect.
        using (StreamReader count_mining_fileIterator = new StreamReader(new MemoryStream(InstanceOnce.St_Self.config_Effect_Bytes))) {
            string effect_Config_TxtLineIterator;
            while ((effect_Config_TxtLineIterator = count_mining_fileIterator.ReadLine()) != null) {
                // Each line has its own try. A line that fails to parse, or whose id is already
                // present (Dictionary.Add throws), is logged with its text and skipped. The first
                // entry for an id wins and loading continues.
                try {
                    Effect effect = fastJSON.JSON.Instance.ToObject<Effect>(effect_Config_TxtLineIterator);
                    effectConfig.Add(effect.id, effect);
                } catch (Exception ex) {
                    Debug.LogError(ex.ToString() + "\n" + effect_Config_TxtLineIterator);
                }
            }
        }
    }


    /// <summary>
    /// Returns null for an unknown id rather than throwing, so callers must check the result.
    /// </summary>
    public Effect getEffect(int effectId) {
        bool tag = effectConfig.ContainsKey(effectId);

        if (tag) {
            return effectConfig[effectId];
        }

        return null;
    }

    /// <summary>
    /// Linear scan in which a null array counts as no match.
    /// </summary>
    private bool idInArray(int id, int[] array) {
        if (array == null) {
            return false;
        }

        foreach (int capID in array) {
            if (capID == id) {
                return true;
            }
        }

        return false;
    }

    /**
     * 判断self属性是否可以
     */
    public bool CaptainImprove(Effect effect, int measure) {
        // Applies only when the effect's operation is listed in CAP_IMPROVE_HP. Measure 6 then
        // matches any ability, and measures 1 to 5 match only when parameter.ability equals the
        // measure: measure 4 with ability 4 gives true, with ability 2 false. Any other measure,
        // or a null effect, yields false.
        bool tag = false;

        if (effect != null && idInArray(effect.operation, this.CAP_IMPROVE_HP)) {

            switch (measure) {
                case 6:
                    tag = true;
                    break;

                case 2:
                    if (effect.parameter.ability == 2) {
                        tag = true;
                    }
                    break;

                case 4:
                    if (effect.parameter.ability == 4) {
                        tag = true;
                    }
                    break;

                case 1:
                    if (effect.parameter.ability == 1) {
                        tag = true;
                    }
                    break;

                case 3:
                    if (effect.parameter.ability == 3) {
                        tag = true;
                    }
                    break;

                case 5:
                    if (effect.parameter.ability == 5) {
                        tag = true;
                    }
                    break;
            }
        }

        return tag;
    }

    /// <summary>
    /// Raises baseValue by Y percent when property is 6 or equals the pet's attribute, and
    /// otherwise returns it unchanged; a null pet gives 0. Example: Y 20, baseValue 500 and a
    /// matching property give 600.
    /// </summary>
    public float improveBWH(int property, float baseValue, float Y, Pet pet) {

        if (pet == null) {
            return 0;
        }

        if (property == 6) {
            baseValue = (1 + Y * 0.01f) * baseValue;
        } else if (pet.attribute == property) {
            baseValue = (1 + Y * 0.01f) * baseValue;
        }

        return baseValue;
    }

    /// <summary>
    /// Same scaling as improveBWH, but matched on pet.type instead of attribute, and a null pet
    /// returns baseValue unchanged instead of 0.
    /// </summary>
    public float improveBWH2(int kind, float baseValue, float Y, Pet pet) {
        if (pet == null) {
            return baseValue;
        }

        if (kind == 6) {
            baseValue = (1 + Y * 0.01f) * baseValue;
        } else if (pet.type == kind) {
            baseValue = (1 + Y * 0.01f) * baseValue;
        }

        return baseValue;
    }

    /// <summary>
    /// Defender-side damage. The base comes from BattleUtility.calculateDamage against the pet's
    /// current defense and is floored at 1. It is multiplied by (1 + X%) when kind is ALL or equals
    /// the pet's type. Past the null check, trigger is written on every path.
    /// </summary>
    public float defenseDamage(Kind_Type kind, float X, float attack, Pet pet, PetTeam selfTeam, ref bool trigger) {
        if (pet == null) {
            return 0;
        }

        float orignalAttack = BattleUtility.calculateDamage(attack, pet.curDefense);
        // Floor at 1: with X 50, a fully blocked hit becomes 1.5 rather than 0.
        orignalAttack = orignalAttack > 0 ? orignalAttack : 1;

        if (kind == Kind_Type.ALL) {
            orignalAttack = (1 + X * 0.01f) * orignalAttack;
            trigger = true;
        } else if ((int)kind == pet.type) {
            orignalAttack = (1 + X * 0.01f) * orignalAttack;
            trigger = true;
        } else {
            trigger = false;
        }

        return orignalAttack;
    }

    /// <summary>
    /// Same rule as defenseDamage above, but it starts from an already computed damage value
    /// instead of attack and defense.
    /// </summary>
    public float defenseDamage2(Kind_Type kind, float X, float damage, Pet pet, ref bool trigger) {
        damage = damage > 0 ? damage : 1;

        if (kind == Kind_Type.ALL) {
            damage = (1 + X * 0.01f) * damage;
            trigger = true;
        } else if ((int)kind == pet.type) {
            damage = (1 + X * 0.01f) * damage;
            trigger = true;
        } else {
            trigger = false;
        }

        return damage;
    }

    /// <summary>
    /// Attribute-based variant that matches property 6 or member.attribute. Example: damage 0 is
    /// floored to 1, and X -40 with a match gives 0.6 and sets trigger true.
    /// </summary>
    public float defenseDamage(int property, float X, float damage, Pet member, ref bool trigger) {
        if (member == null) {
            return 0;
        }

        damage = damage > 0 ? damage : 1;
        if (property == 6) {
            damage *= (1 + X * 0.01f);
            trigger = true;
        } else if (property == member.attribute) {
            damage *= (1 + X * 0.01f);
            trigger = true;
        } else {
            trigger = false;
        }

        return damage;
    }

    /// <summary>
    /// Picks the alive teammate with the lowest ratio of current HP to the maximum from processHp
    /// and writes it to target. The returned amount is the caster's processRecoery value times X
    /// percent. With no alive pet, target is untouched and 0 is returned.
    /// </summary>
    public float doRecover(PetTeam selfTeam, float X, Pet whichCapCast, ref Pet target) {
        if (selfTeam == null || selfTeam.team == null) {
            return 0;
        }

        // The search starts just above 1.0 so a team at full health still yields a target. Ties
        // keep the earlier index because the comparison is strict.
        float lowestHp = 1.01f;
        int lowestIndex = -1;
        Pet lowestPet = null;
        for (int i = 0; i < selfTeam.team.Count; i++) {
            Pet itr = selfTeam.team[i];
            lowestPet = itr;
            if (lowestPet != null && lowestPet.isAlive) {
                float tmp = (lowestPet.curHp / lowestPet.processHp(selfTeam, lowestPet));
                if (tmp < lowestHp) {
                    lowestHp = tmp;
                    lowestIndex = i;
                }
            }
        }

        float cost = 0;
        float recover = 0;
        bool trigger_Gifts = false;//平分恢复值的元素刻印判断！
        if (lowestIndex != -1) {
            target = selfTeam.team[lowestIndex];            
            recover = whichCapCast.processRecoery(selfTeam,whichCapCast, ref trigger_Gifts);
            cost = recover * X * 0.01f;
        }

        return cost;
    }

    /// <summary>
    /// Same lowest-ratio search as doRecover, returning the pet instead of a heal amount.
    /// </summary>
    public Pet getHpEmpty(PetTeam selfTeam) {
        if (selfTeam == null) {
            return null;
        }

        float lowestHp = 1.01f;
        int lowestIndex = -1;
        Pet lowestPet = null;
        for (int i = 0; i < selfTeam.team.Count; i++) {
            Pet itr = selfTeam.team[i];
            lowestPet = itr;
            if (lowestPet != null && lowestPet.isAlive) {
                float tmp = (lowestPet.curHp / lowestPet.processHp(selfTeam, lowestPet));
                if (tmp < lowestHp) {
                    lowestHp = tmp;
                    lowestIndex = i;
                }
            }
        }

        if (lowestIndex != -1) {
            lowestPet = selfTeam.team[lowestIndex];
        }
        return lowestPet;
    }

    /// <summary>
    /// Example: HP 1000, additionalHP 5 and X -30 give (1000 + 100) × 0.7 = 770.
    /// </summary>
    public float changeEnemyHp(float X, Pet enemy) {
        if (enemy == null) {
            return 0;
        }

        float cost = 0;
        //天赋刻印改变 X 即百分比的时候， 应该使用加强后的值的百分比来变化hp。 20*附加hp
        cost = (enemy.HP + enemy.additionalHP * 20) * (1 + X * 0.01f);
        return cost;
    }

    /// <summary>
    /// X percent of the captain's processReco value; a null captain gives 0.
    /// </summary>
    public float suckBlood(float X, Pet captain) {
        if (captain == null) {
            return 0;
        }

        float cost = 0;
        cost = captain.processReco() * X * 0.01f;

        return cost;
    }

    /// <summary>
    /// Floors damage at 1, then takes X percent: damage 0 with X 50 gives 0.5.
    /// </summary>
    public float suckDamage(float X, float damage) {
        damage = damage > 0 ? damage : 1;

        damage = damage * X * 0.01f;

        return damage;
    }

    /// <summary>
    /// Returns X percent of attack, or 0 for a null member: attack 300 with X 150 gives 450.
    /// </summary>
    public float doAttack(float X, int property, Pet member, float attack) {
        if (member == null) {
            return 0;
        }

        attack = attack * X * 0.01f;

        return attack;
    }

    /// <summary>
    /// X percent of the pet's processReco value.
    /// </summary>
    public float doRecover(float X, Pet self) {
        if (self == null) {
            return 0;
        }

        float recover = 0;
        recover = self.processReco() * X * 0.01f;

        return recover;
    }

    /// <summary>
    /// X percent of the pet's maximum HP as computed by processHp for this team.
    /// </summary>
    public float doRecoverLimit(float X, Pet original, PetTeam selfTeam) {
        if (original == null) {
            return 0;
        }

        float recover = 0;
        recover = original.processHp(selfTeam, original) * X * 0.01f;

        return recover;
    }

    public float pushAttack() {
        return 0;
    }

    /// <summary>
    /// Attack minus current defense, floored at 1, then raised by X percent: attack 200, defense
    /// 150 and X 20 give 60.
    /// </summary>
    public float doAttack(float X, float attack, Pet member) {
        if (member == null) {
            return 0;
        }

        float baseDamage = attack - member.curDefense;
        baseDamage = baseDamage > 0 ? baseDamage : 1;

        baseDamage = (1 + X * 0.01f) * baseDamage;
        return baseDamage;
    }

    /// <summary>
    /// True when the predicted hit, computed like doAttack's base damage, exceeds current HP;
    /// damage exactly equal to HP returns false.
    /// </summary>
    public bool defenseCritical(float attack, Pet member) {
        if (member == null) {
            return false;
        }

        float damage = attack - member.curDefense;
        damage = damage > 0 ? damage : 1;
        if (damage > member.curHp) {
            return true;
        }

        return false;
    }

    //在原有血量的基础上，护盾增加一定比例的血量
    public float makeProtectionShell(float X, float hp, Pet member) {
        if (member == null) {
            return 0;
        }

        float blood = hp * X * 0.01f;

        return blood;
    }

    /// <summary>
    /// Example: X 2, Y 0.5 and attack 100 give 100 + 2 × 100 × 0.5 = 200.
    /// </summary>
    public float rageAttack(float X, float Y, float attack) {
        attack = attack + X * attack * Y;

        return attack;
    }

    /// <summary>
    /// Floors damage at 1, then returns X percent of it.
    /// </summary>
    public float feedBack(float X, float damage) {
        damage = damage > 0 ? damage : 1;

        float blood = damage * X * 0.01f;

        return blood;
    }

    /// <summary>
    /// Like suckDamage, but damage is first derived from attack minus the enemy's current defense:
    /// attack 500, defense 300 and X 10 give 20.
    /// </summary>
    public float suckBlood(float X, Pet enemy, float attack) {
        if (enemy == null) {
            return 0;
        }

        float damage = attack - enemy.curDefense;
        damage = damage > 0 ? damage : 1;

        float blood = damage * X * 0.01f;
        
        return blood;
    }

    /// <summary>
    /// Attack stat plus three per additionalAtt point, then Y percent of that: att 100,
    /// additionalAtt 10 and Y 50 give 65.
    /// </summary>
    public float doAttack(float Y, Pet member) {
        if (member == null) {
            return 0;
        }

        float baseAttack = member.att + member.additionalAtt * 3;
        baseAttack = baseAttack * Y * 0.01f;
        return baseAttack;
    }

    public void disable(int round, Pet enemy) {
       
        if (enemy != null) {
            enemy.enable = false;           
        }
    }

    /// <summary>
    /// Fires when the raw hit exceeds current HP; the hit is attack minus current defense, with no
    /// floor. recover is then set to Y percent of HP plus 20 per additionalHP. When it does not
    /// fire, recover keeps its incoming value.
    /// </summary>
    public bool doRecover(float Y, float attack, Pet member, ref float recover) {

        bool trigger = false;
        if (member == null) {
            return trigger;
        }

        float remainHp = attack - member.curDefense;
        if (remainHp > member.curHp) {
            trigger = true;
            recover = (member.additionalHP * 20 + member.HP) * Y * 0.01f;
        }

        return trigger;
    }

    public bool doAvoid() {
        return false;
    }

    /// <summary>
    /// Multiplies value by (1 + X%), so a negative X shrinks it.
    /// </summary>
    public float doImprove(float X, float value) {
        value = (1 + X * 0.01f) * value;

        return value;
    }

    /// <summary>
    /// Reads the stat chosen by measure through getMeasure and raises it by Y percent. An unknown
    /// measure reads 0, so the result is 0.
    /// </summary>
    public float change(int measure, float Y, int round, Pet member) {
        if (member == null) {
            return 0;
        }

        float value = getMeasure(measure, member);
        value *= (1 + Y * 0.01f);

        return value;
    }

    /// <summary>
    /// Returns only the bonus, Y percent of hp, when kind is 6 or the member's type. In every other
    /// case it returns 0, not hp.
    /// </summary>
    public float improveHp(int kind, float Y, float hp, Pet member) {
        float value = 0;

        if (kind == 6) {
            value = hp * Y * 0.01f;
        } else if (kind == member.type) {
            value = hp * Y * 0.01f;
        }

        return value;
    }

    public float vulnerable(float X, float value) {
        value = (1 + X * 0.01f) * value;

        return value;
    }

    /// <summary>
    /// cost is X percent of hp and is what gets returned, while attack grows by (cost + addtional)
    /// × multiple. Example: X 10 and hp 2000 give cost 200; addtional 50 and multiple 2 then add
    /// 500 to attack.
    /// </summary>
    public float violent_rage(float X, float hp, float multiple, float addtional, ref float attack) {

        float cost = X * 0.01f * hp;
        attack = attack + (cost + addtional) * multiple;
        return cost;
    }

    /// <summary>
    /// Cuts damage by X percent: X 30 leaves 70%.
    /// </summary>
    public float focoEnergia_damage(float damage, float X) {
        float value = damage * (1f - X * 0.01f);

        return value;
    }

    /// <summary>
    /// Adds X percent of the original attack, not of the current one, so repeated calls grow the
    /// value linearly.
    /// </summary>
    public float focoEnergia_attack(float attack, float oringinalAttack, float X) {
        float value = attack + X * 0.01f * oringinalAttack;

        return value;
    }

    /// <summary>
    /// Maps measure codes to the pet's current stat getters; codes outside 1 to 5 return 0.
    /// </summary>
    private float getMeasure(int measure, Pet pet) {
        float value = 0;

        switch (measure) {
            //hp
            case 1:
                value = pet.getHp();
                break;

            //attack
            case 2:
                value = pet.getAttack();
                break;

            //defense
            case 4:
                value = pet.getDefenseByGifts();
                break;
            //recover
            case 3:
                value = pet.getRecover();
                break;

            //speed
            case 5:
                value = pet.getSpeed();
                break;
        }

        return value;
    }
}
