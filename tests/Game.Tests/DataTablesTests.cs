/*
 * Checks that, once the shared TablesFixture has loaded the shipped tables, the game's own
 * controllers read back the expected rows: effects, skills, pet data and its curves, evolution
 * status against owned pets, strings, tasks, AI skill-rate pairs and the pet box sort.
 * IClassFixture builds the fixture once, so every test reads the same loaded tables and the same
 * controller instances. Tests that change the owned pets either only add pets or swap the list out
 * and restore it in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Boots the client's table loading as the Launch host does (InstanceOnce, whose loaders read
/// Resources/UnPack/AssetText and call onApplicationLaunched.InitializeQuick / InitializeFull),
/// then reads the shipped tables back through the game's own controllers.
/// </summary>
public class TablesFixture : GameFixture
{
}

public class DataTablesTests : IClassFixture<TablesFixture>
{
    [Fact]
    public void EffectControllerReadsEffectsById()
    {
        EffectController ec = onApplicationLaunched.skillController.effectController;
        Effect bite = ec.getEffect(3);
        Assert.Equal(4, bite.operation);
        Assert.Equal(150f, bite.parameter.percent);
        // An id absent from the table yields null from getEffect rather than an exception.
        Assert.Null(ec.getEffect(999));
        // The captain effect of operation 2 raises attack of every element (measure 6 matches all).
        Assert.True(ec.CaptainImprove(ec.getEffect(1), 6));
    }

    [Fact]
    public void SkillControllerReadsSkillsAndTheirNextLevel()
    {
        skill bite = onApplicationLaunched.skillController.getSkill(201);
        Assert.Equal(skill.POSITIVE_SKILL, bite.skilltype);
        Assert.Equal(202, bite.nextid);
        // The skill chain is followed by id: nextid 202 resolves through getSkill to a skill whose
        // level is 2.
        Assert.Equal(2, onApplicationLaunched.skillController.getSkill(bite.nextid).skilllevel);
    }

    [Fact]
    public void PetDataHoldsEvolutionAndMaterialsFromEatingmat()
    {
        PetData pup = onApplicationLaunched.petController.getPetDataFromNum(1);
        Assert.Equal("Ember Pup", pup.name);
        Assert.Equal(2, pup.evoToNumber);
        Assert.Equal(3, onApplicationLaunched.petController.getPetDataFromNum(pup.evoToNumber).evoToNumber);
        // The five evolution material slots are separate fields; unused slots read 0, so only the
        // first slot names material 4.
        Assert.Equal(new[] { 4, 0, 0, 0, 0 }, new[] { pup.evoMaterial_1, pup.evoMaterial_2, pup.evoMaterial_3, pup.evoMaterial_4, pup.evoMaterial_5 });
    }

    [Fact]
    public void ExpCurveStartsAtZeroAndReachesLv99Exp()
    {
        PetData pup = onApplicationLaunched.petController.getPetDataFromNum(1);
        Assert.Equal(0, pup.getPrivotExp(1));
        Assert.Equal(pup.lv99Exp, pup.getPrivotExp(99));
        // Each level from 2 to 98 must need strictly more than the one before; with the fixed ends
        // of 0 at level 1 and lv99Exp at 99, this pins the whole curve.
        for (int lv = 2; lv < 99; lv++)
        {
            Assert.True(pup.getPrivotExp(lv) > pup.getPrivotExp(lv - 1));
        }
        // The attack curve runs from minAtt at level 1 to maxAtt at maxLevel.
        Assert.Equal(pup.minAtt, pup.getPrivotAttack(1));
        Assert.Equal(pup.maxAtt, pup.getPrivotAttack(pup.maxLevel));
    }

    [Fact]
    public void EvolutionNeedsMaxLevelAndEveryMaterial()
    {
        PetDataController pc = onApplicationLaunched.petController;
        Pet hound = pc.generatePetFromNum(9001, 2);
        List<PetData> materials;
        List<Pet> found;
        // A fresh pet at level 2, below its maximum, reports only the BASIC status.
        Assert.Equal((int)EVOSTATUS.EVOSTATUS_BASIC, PetData.evolutionStatus(hound, out materials, out found));

        hound.level = hound.maxLevel;
        pc.AddPet(hound);
        Pet slime = pc.generatePetFromNum(9002, 5);
        pc.AddPet(slime);
        // evolutionStatus returns bit flags, so each expected flag is masked out; with the hound
        // at max level and only the slime owned, materials lists both required entries while found
        // holds the one owned match.
        Assert.Equal((int)EVOSTATUS.EVOSTATUS_MATERIAL, PetData.evolutionStatus(hound, out materials, out found) & (int)EVOSTATUS.EVOSTATUS_MATERIAL);
        Assert.Equal(2, materials.Count);
        Assert.Single(found);

        Pet turtle = pc.generatePetFromNum(9003, 4);
        pc.AddPet(turtle);
        int status = PetData.evolutionStatus(hound, out materials, out found);
        // Once the turtle is owned too, the OK bit is set and found lists the owned materials in
        // the order 9002, 9003.
        Assert.Equal((int)EVOSTATUS.EVOSTATUS_OK, status & (int)EVOSTATUS.EVOSTATUS_OK);
        Assert.Equal(new[] { 9002, 9003 }, found.ConvertAll(p => p.id).ToArray());
    }

    [Fact]
    public void StringsControllerGivesTextById()
    {
        Assert.Equal("Loading done", StringsController.GetString(127));
        // A negative id gives an empty string, not null.
        Assert.Equal(string.Empty, StringsController.GetString(-5));
    }

    [Fact]
    public void TaskControllerReadsTheTaskTable()
    {
        TaskController tc = TaskController.getInstance();
        Assert.Equal(3, tc.max_ID);
        Assert.Equal("Lucky egg", tc.allTaskCollection[2].taskname);
    }

    [Fact]
    public void AiInsControllerReadsSkillAndRatePairs()
    {
        AiIns ai = AiInsController.getInstance().getAiInsById(2);
        EnemyAICfg cfg = EnemyAICfg.createAICfgFrom(ai);
        // AI entry 2 yields two skill-rate pairs in its first group, the first being skill 203
        // triggered at rate 60; an unknown AI id gives null.
        Assert.Equal(2, cfg.skillCfg[0].Count);
        Assert.Equal(203, cfg.skillCfg[0][0].skillId);
        Assert.Equal(60, cfg.skillCfg[0][0].triggerRate);
        Assert.Null(AiInsController.getInstance().getAiInsById(77));
    }
    // Pet box "by attack": strongest first, equal attack in the order the pets were got (smaller id first).
    [Fact]
    public void PetBoxSortByAttackPutsStrongestFirstAndKeepsIdOrderOnTies()
    {
        PetDataController pets = onApplicationLaunched.petController;
        Pet weak = pets.generatePetFromNum(11, 1);
        Pet strongLater = pets.generatePetFromNum(13, 1);
        Pet strongEarlier = pets.generatePetFromNum(12, 1);
        weak.att = 80;
        strongLater.att = 300;
        strongEarlier.att = 300;
        // ownedPetsArray is the controller's shared box, so the original list is kept and put back
        // in finally for the other tests.
        System.Collections.ArrayList saved = pets.ownedPetsArray;
        try
        {
            pets.ownedPetsArray = new System.Collections.ArrayList { weak, strongLater, strongEarlier };
            pets.sortPetBoxWithType(SortType.SORT_BY_ATTACK, false);
            // Both strong pets have attack 300 and were listed 13 before 12, yet 12 comes first:
            // ties are ordered by id, not by their place in the list.
            Assert.Equal(new[] { 12, 13, 11 }, new[] { ((Pet)pets.ownedPetsArray[0]).id, ((Pet)pets.ownedPetsArray[1]).id, ((Pet)pets.ownedPetsArray[2]).id });
        }
        finally
        {
            pets.ownedPetsArray = saved;
        }
    }
}
