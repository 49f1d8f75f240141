using System;
using System.Collections.Generic;

// The battle core of a pet in TechBattle: its normal attack, the hits it takes, and the steps run for it when a round is over.
public partial class Pet
{
    /// <summary>Rarity colours (PetData.rarity) that earn a battery when the pet is drawn.</summary>
    public const int PET_COL_BLUE = 3;
    public const int PET_COL_PURPLE = 4;
    public const int PET_COL_GOLD = 5;

    /// <summary>
    /// Normal attack of this pet for the gems cleared in its colour. The attack is this pet's
    /// processed attack (for a PVE enemy, its attack in the boss's violent state) times the combo
    /// multiple, raised by the combo, rune, critical, rage and energy rules. With the group-attack
    /// rune and enough gems it hits every living enemy; otherwise one target chosen by the target
    /// selector (taunt first, then the locked target, then the best damage for HP). Each hit goes
    /// through the target's SufferAttack, where defence and restraint apply.
    /// </summary>
    public void calculateAttack(PetTeam selfTeam, PetTeam enemyTeam, AttackParameter param, AttackParameter eparam,
        ref Action attackInfo, ref int curTarget, float multiple, int wipeOffCount, bool bePvpBattle, List<Pet> attackPriority)
    {
        // A pet gathering energy this round does not attack.
        if (hasInFocoEnergia_SufferDamage())
        {
            return;
        }
        attackInfo.attacker_index = pveIndex;
        attackInfo.type = (Property_Type)attribute;

        bool capSkill = false;
        float attack;
        if (bePetEnemy && !bePvpBattle)
        {
            attack = BattleUtility.bossInViolentStatus(AttackTimeInRound, BossViolentRound, this, violent, selfTeam, attackInfo);
            bossBecomeViolent(BossViolentRound, AttackTimeInRound, this, ref attackInfo);
        }
        else
        {
            attack = processAttack(selfTeam, this, BattleUtility.getSelfDeadCount(selfTeam), ref attackInfo, ref capSkill);
        }
        attack = attack * multiple;
        attack = comboEnhanceAttack(param, selfTeam, attack);
        attack = GiftBattle.improveFireIceWoodAttack(attack, (Property_Type)attribute, selfTeam);
        attack = GiftBattle.ImproveAttackByCombo(attack, param, selfTeam);
        attack = criticalAttack(attack, ref attackInfo);
        Weaken(ref attack, ref attackInfo);
        if (capSkill)
        {
            Pet leader = selfTeam.getLeader();
            if (leader != null)
            {
                attackInfo.triggerCapSkill = leader.lSkill;
            }
        }
        attackInfo.leftHp = curHp;

        Dgift group = null;
        if (BattleUtility.launchGroupAttack(wipeOffCount, ref group, selfTeam))
        {
            List<TempClass> selecteds = null;
            BattleUtility.selectGroupTarget(this, attack, out selecteds, enemyTeam.team, group);
            int count = selecteds.Count - 1;
            bool soul = false;
            foreach (TempClass selected in selecteds)
            {
                if (selected.pet != null && selected.pet.isAlive)
                {
                    debuffAttack(selected.pet, ref attackInfo, attackPriority);
                    TastBlood(attack, selected.pet, selfTeam, ref attackInfo);
                    float hit = violent_rage(attack, multiple, count, selfTeam, ref attackInfo);
                    if (!soul)
                    {
                        soul = true;
                        hit = focoEnergiaByAttack(hit, ref attackInfo, selfTeam);
                    }
                    count--;
                    selected.pet.SufferAttack(this, hit, enemyTeam, eparam, ref attackInfo, null);
                    doIcePiece(multiple, selected.pet, enemyTeam.team, false, ref attackInfo);
                }
            }
        }
        else
        {
            attack = violent_rage(attack, multiple, 0, selfTeam, ref attackInfo);
            attack = focoEnergiaByAttack(attack, ref attackInfo, selfTeam);

            // The double-attack rune repeats the hit; the last repeat is scaled by its factor.
            int times = 1;
            float factor = 1f;
            GiftBattle.doubleAttackByPearl((Property_Type)attribute, param, ref times, ref factor, selfTeam);
            for (int i = 0; i < times; i++)
            {
                float hit = (i == times - 1 && i > 0) ? attack * factor : attack;
                List<TempClass> targets = null;
                BattleUtility.selectDamageTargetForNoPVE(this, hit, out targets, enemyTeam.team, ref curTarget);
                if (targets.Count == 0)
                {
                    break;
                }
                Pet target = targets[0].pet;
                if (target != null && target.isAlive)
                {
                    debuffAttack(target, ref attackInfo, attackPriority);
                    TastBlood(hit, target, selfTeam, ref attackInfo);
                    target.SufferAttack(this, hit, enemyTeam, eparam, ref attackInfo, null);
                    doIcePiece(multiple, target, enemyTeam.team, false, ref attackInfo);
                }
            }
        }
        attackInfo.primitiveAttack = MathHelper.MidpointRounding(attack);
        attackInfo.leftHp = curHp;
    }

    /// <summary>
    /// This pet takes a hit of the given attack from attacker. selfTeam is this pet's team and
    /// param its own gems (a cleared heart lowers the hit through the rune). Damage = attack raised
    /// by vulnerability and element restraint, minus defence (never below 1); then the leader's
    /// defence skills, damage reductions, taunt, roar, rescue, the soul-sharing rune, shields,
    /// reflection and sacrifice. The hit is written as a Suffer: into attackInfo for a normal
    /// attack (sufAtt null), or, for a skill (sufAtt with its cast record), into a new Action put
    /// on that record's sufferList; attackInfo then refers to that Action. Returns the damage
    /// taken.
    /// </summary>
    public float SufferAttack(Pet attacker, float attack, PetTeam selfTeam, AttackParameter param, ref Action attackInfo, SufferAtt sufAtt)
    {
        if (!isAlive || attacker == null)
        {
            return 0;
        }
        Action record = attackInfo;
        if (sufAtt != null && sufAtt.enemySkill != null)
        {
            record = new Action();
            record.attacker_index = attacker.pveIndex;
            record.type = (Property_Type)attacker.attribute;
            sufAtt.enemySkill.sufferList.Add(record);
        }
        else if (record == null)
        {
            record = new Action();
            record.attacker_index = attacker.pveIndex;
            record.type = (Property_Type)attacker.attribute;
        }
        attackInfo = record;

        // Empire defence sends part of the attack back and lowers what this pet takes.
        doEmpireDefend(attacker, ref attack, ref record);

        float primitiveDamage = 0f;
        float finalDamage = 0f;
        if (skips(skill.SKIP_DEFENSE, sufAtt))
        {
            primitiveDamage = BattleUtility.calculateDamage(attack, 0);
            float hit = reduceBySheep(vulnerable(attack, attacker.attribute));
            if (!attacker.bePetEnemy)
            {
                hit = GameUtils.restrainAttack(hit, GameUtils.isRestriction((Property_Type)attacker.attribute, (Property_Type)attribute));
            }
            finalDamage = BattleUtility.calculateDamage(hit, 0);
        }
        else
        {
            BattleUtility.calculateDamageS(attacker, this, attack, ref primitiveDamage, ref finalDamage);
        }

        bool capSkill = false;
        List<TrigglerInfo> triggerInfos = null;
        if (!skips(skill.SKIP_REDUCE_DAMAGE, sufAtt))
        {
            int beTaunted;
            if (beExistBufOrDeBufWithEffectOp((int)op.TauntSkill, out beTaunted, true))
            {
                finalDamage = reduceDamageByTaunts(finalDamage, attacker.attribute);
            }
            finalDamage = processDamage(selfTeam, this, finalDamage, attacker.attribute, ref capSkill, ref triggerInfos);
            finalDamage = focoEnergiaByDamage(finalDamage);
            finalDamage = GiftBattle.reduceDamageByPearl(finalDamage, param, selfTeam);
            finalDamage = aboRoarDefend(finalDamage, ref record);
            finalDamage = vulnerableInCrazy(finalDamage);
            finalDamage = dealDamageInDamageAffect(finalDamage);
            finalDamage = processDamageWhenAttributeChgSkill(attacker.attribute, finalDamage);

            Pet leader = selfTeam.getLeader();
            if (leader != null && leader.isAlive)
            {
                finalDamage = leader.getRescue(this, selfTeam.getCaptainSkill(), finalDamage, attacker.attribute, ref record);
            }
            Pet aimPet = selfTeam.getAimPet();
            if (aimPet != null && aimPet.isAlive && selfTeam.beAimPetIsFriend())
            {
                finalDamage = aimPet.getRescue(this, selfTeam.getAimCaptainSkill(), finalDamage, attacker.attribute, ref record);
            }
        }

        // The soul rune moves part of the hit onto the other living teammates.
        float sharedDamage = 0f;
        int selfAlive = BattleUtility.getSelfAliveCount(selfTeam);
        bool soul = selfAlive > 1 && selfTeam.getTeamGift(1) != null && !skips(skill.SKIP_SOUL, sufAtt);
        if (soul)
        {
            getSoulDamage(ref finalDamage, ref sharedDamage, finalDamage, selfAlive, selfTeam);
        }

        if (!skips(skill.SKIP_PROTECTION_SHIELD, sufAtt))
        {
            finalDamage = reduceDamageByShield(finalDamage);
        }
        finalDamage = doGodFarmProtect(finalDamage);
        reflectDamage(finalDamage, attacker, ref record);

        bool shared = false;
        Scrifice_Skill_Cast hitted = null;
        Pet before = (Pet)Clone();
        Pet tank = sacrifice(selfTeam, this, finalDamage, attacker.pveIndex, ref record, ref shared, ref hitted);
        tank.curHp -= MathHelper.MidpointRounding(finalDamage);
        tank.checkAlive(selfTeam, ref record);

        Suffer suf;
        if (shared && hitted != null)
        {
            hitted.hitted = new Suffer(tank.pveIndex, tank.curHp, MathHelper.MidpointRounding(primitiveDamage), MathHelper.MidpointRounding(finalDamage), triggerInfos, tank.protectShield, tank.getCurGodFarmPro());
            suf = new Suffer(before.pveIndex, before.curHp, -1, -1, triggerInfos, before.protectShield, before.getCurGodFarmPro());
        }
        else
        {
            suf = new Suffer(tank.pveIndex, tank.curHp, MathHelper.MidpointRounding(primitiveDamage), MathHelper.MidpointRounding(finalDamage), triggerInfos, tank.protectShield, tank.getCurGodFarmPro());
        }
        suf.attackType = attacker.attribute;
        record.sufferAttack.Add(suf);

        if (soul)
        {
            foreach (Pet pet in selfTeam.team)
            {
                if (pet != null && pet.isAlive && pet.pveIndex != tank.pveIndex)
                {
                    bool reinforced = false;
                    float other = pet.processDamage(selfTeam, pet, sharedDamage, -1, ref reinforced);
                    other = pet.reduceDamageByShield(other);
                    other = pet.doGodFarmProtect(other);
                    pet.curHp -= MathHelper.MidpointRounding(other);
                    pet.checkAlive(selfTeam, ref record);
                    record.sharedAttack.Add(SharedDamage.createInstance(pet.pveIndex, pet.curHp, MathHelper.MidpointRounding(other), pet.protectShield, pet.getCurGodFarmPro()));
                }
            }
            record.sharedDamage = MathHelper.MidpointRounding(sharedDamage);
        }
        return finalDamage;
    }

    /// <summary>
    /// A skill hit of sufAtt.damage (defence already taken off by the caster) reaches this pet.
    /// Returns true when the hit lands: the caster then takes the HP off and records it. Returns
    /// false when this pet's shields (the protection shield, then the god-farm shield) absorb the
    /// whole hit: the shields are spent, and the covered hit is written as an Action with a Suffer
    /// of 0 damage on the sufferList of sufAtt's cast record, so the caster can show it.
    /// </summary>
    public bool SufferAttackFromPas(SufferAtt sufAtt)
    {
        if (!isAlive || sufAtt == null)
        {
            return false;
        }
        int damage = MathHelper.MidpointRounding(sufAtt.damage);
        if (damage <= 0)
        {
            return true;
        }
        bool shieldCovers = protectShield > damage && !skips(skill.SKIP_PROTECTION_SHIELD, sufAtt);
        int godFarm = getCurGodFarmPro();
        bool godFarmCovers = !shieldCovers && godFarm >= damage;
        if (!shieldCovers && !godFarmCovers)
        {
            return true;
        }
        if (shieldCovers)
        {
            reduceDamageByShield(damage);
        }
        else
        {
            // The god-farm shield lets part of a hit through by its usage, so it covers only a hit
            // it takes whole: its capacity is spent by the full amount.
            foreach (Buff buff in ownedBuffArray)
            {
                if (buff != null && buff.effect.operation == skill.GOD_FARM_SHIELD && buff.duration >= 0)
                {
                    GodFarmShieldBuff gfdef = buff as GodFarmShieldBuff;
                    if (gfdef != null)
                    {
                        gfdef.defendValue -= damage;
                        gfdef.arg2 = gfdef.defendValue;
                    }
                    else
                    {
                        buff.arg2 -= damage;
                    }
                    break;
                }
            }
        }
        if (sufAtt.enemySkill != null)
        {
            Action record = new Action();
            record.attacker_index = sufAtt.attacker != null ? sufAtt.attacker.pveIndex : -1;
            record.type = sufAtt.attcker_type != Property_Type.NONE ? sufAtt.attcker_type
                : (sufAtt.attacker != null ? (Property_Type)sufAtt.attacker.attribute : Property_Type.All);
            Suffer suf = new Suffer(pveIndex, curHp, damage, 0, null, protectShield, getCurGodFarmPro());
            suf.attackType = (int)record.type;
            record.sufferAttack.Add(suf);
            sufAtt.enemySkill.sufferList.Add(record);
        }
        return false;
    }

    /// <summary>
    /// Over-round captain skills of this pet when it leads its team (or is the friend's aim pet):
    /// the squid strike on the enemies (not at the start of a wave), the leader's heal and the
    /// blood sucking. Their records go into action.
    /// </summary>
    public void castCapSkillWRO(PetTeam selfTeam, PetTeam enemyTeam, ref KeepFighting action, bool beRoundBegin)
    {
        bool beLeader = false;
        if (!isAlive || !isLeaderOrAimFri(selfTeam, ref beLeader))
        {
            return;
        }
        skill capSkill = beLeader ? selfTeam.getCaptainSkill() : selfTeam.getAimCaptainSkill();
        if (!beRoundBegin)
        {
            scorpion(selfTeam, BattleUtility.getSelfDeadCount(selfTeam), enemyTeam.team, ref action);
        }
        doRecovery(selfTeam, capSkill, ref action);
        int enemyShowTime = 0;
        suckBlood(selfTeam, capSkill, enemyTeam.team, ref action, ref enemyShowTime);
    }

    /// <summary>
    /// Over-round effects of this pet's learned skills: the heal by percent of its HP and the
    /// extra regeneration on its recovery, each recorded in action.NegRecover.
    /// </summary>
    public void castNegetiveSkillWRO(PetTeam selfTeam, ref KeepFighting action)
    {
        if (!isAlive)
        {
            return;
        }
        skill negSkill = null;
        float recover = RecoveryHpNeg(processHp(selfTeam, this), ref negSkill);
        if (recover > 0 && negSkill != null)
        {
            addNegRecover(selfTeam, recover, negSkill, ref action);
        }
        negSkill = null;
        bool reinforced = false;
        recover = RecoveryHpEveryRound(processRecoery(selfTeam, this, ref reinforced), ref negSkill);
        if (recover > 0 && negSkill != null)
        {
            addNegRecover(selfTeam, recover, negSkill, ref action);
        }
    }

    private void addNegRecover(PetTeam selfTeam, float recover, skill negSkill, ref KeepFighting action)
    {
        curHp += MathHelper.MidpointRounding(recover);
        checkOverFlow(selfTeam);
        EveryRound_Recover everyRound = new EveryRound_Recover(pveIndex, MathHelper.MidpointRounding(recover), curHp);
        action.NegRecover.Add(new KeepFightRecover(negSkill.id, pveIndex, everyRound));
    }

    /// <summary>
    /// A round is over: every buff and debuff of this pet loses one round. Those below 0 are
    /// removed; the rest are listed in action (buffs with the pet they benefit).
    /// </summary>
    public void updateBuffAndDeBuffWRO(ref KeepFighting action)
    {
        for (int i = ownedBuffArray.Count - 1; i >= 0; i--)
        {
            Buff buff = ownedBuffArray[i];
            if (buff == null)
            {
                ownedBuffArray.RemoveAt(i);
                continue;
            }
            buff.duration--;
            if (buff.duration < 0)
            {
                ownedBuffArray.RemoveAt(i);
            }
            else
            {
                buff.benifitToWho = pveIndex;
                action.BuffRound.Add(buff);
            }
        }
        for (int i = ownedDebuffArray.Count - 1; i >= 0; i--)
        {
            Debuff debuff = ownedDebuffArray[i];
            if (debuff == null)
            {
                ownedDebuffArray.RemoveAt(i);
                continue;
            }
            debuff.duration--;
            if (debuff.duration < 0)
            {
                ownedDebuffArray.RemoveAt(i);
            }
            else
            {
                action.DebuffRound.Add(debuff);
            }
        }
    }

    /// <summary>
    /// Whether the skill of a skill hit skips a phase of taking damage (a normal attack skips none).
    /// </summary>
    private static bool skips(int phase, SufferAtt sufAtt)
    {
        return sufAtt != null && sufAtt.whatSkill != null && skill.skipPhase(phase, sufAtt);
    }
}
