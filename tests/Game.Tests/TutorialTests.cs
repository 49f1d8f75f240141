using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Boots the tables as the Launch host does (InstanceOnce), and the player's controllers as the
/// login does.
/// </summary>
public class TutorialFixture : PlayerFixture
{
}

/// <summary>
/// The first tutorial's steps that answer themselves (UserGuide): the guide's helpers, its fights
/// and their rewards, the feeding, the evolution and the revive, each reply applied to the
/// controllers as EventCenter applies a server's.
/// </summary>
[Collection("engine")]
public class TutorialTests : IClassFixture<TutorialFixture>
{
    private static PetDataController Pets
    {
        get { return onApplicationLaunched.petController; }
    }

    private static PlayerController Player
    {
        get { return onApplicationLaunched.playerController; }
    }

    private static Pet Own(int number, int level)
    {
        int id = 0;
        foreach (Pet owned in Pets.ownedPetsArray)
        {
            id = Math.Max(id, owned.id);
        }
        Pet p = Pets.generatePetFromNum(id + 1, number);
        p.level = level;
        p.totalExp = Pets.getPetDataFromNum(number).getPrivotExp(level);
        Pets.AddPet(p, false);
        return p;
    }

    [Fact]
    public void HelpersLendTheStarterPetsNotChosen()
    {
        // the register screen offers the starters of string entries 10..12
        int[] offered = new int[3];
        for (int i = 0; i < 3; i++)
        {
            Assert.True(int.TryParse(StringsController.GetString(RegisterController.SELECT_HEAD3 + i), out offered[i]),
                "strings table lacks starter pet entry " + (RegisterController.SELECT_HEAD3 + i));
        }
        UserGuide guide = UserGuide.getInstance(true);
        guide.data.basicPetNum = offered[1];

        List<Player> helpers;
        Assert.True(guide.getAssistantList(out helpers));
        Assert.Equal(new int[] { offered[0], offered[2] }, helpers.ConvertAll(h => h.assisPet.petNum).ToArray());
        Assert.All(helpers, h => Assert.Equal(UserGuide.GUIDE_HELPER, h.isFriend));
        Assert.Equal(Pets.getPetDataFromNum(offered[0]).name, helpers[0].name);
        // the helper's pet as the fight takes it
        Pet lent = Pets.getPetObject(helpers[0].assisPet);
        Assert.Equal(Pets.getPetDataFromNum(offered[0]).minHP, lent.HP);
    }

    [Fact]
    public void FeedingRaisesThePetByItsExpRulesUpToItsMaxLevel()
    {
        Pet pup = Own(1, 1);
        Pet food = Own(1, 2);
        Pet slime2 = Own(5, 5);
        Pet slime3 = Own(5, 5);
        PetData data = Pets.getPetDataFromNum(1);
        Player.ur_coin = 5000;

        // one pup of level 2: its exp opens the levels whose start it reaches
        Request request = Pets.getPrepareUpgrade(pup.id, new int[] { food.id }, 1);
        PetUpgradeResponse resp = UserGuide.getInstance().getUpgradeResp(pup.number, request);
        int exp = data.feedExp * 2;
        int level = 1;
        while (data.getPrivotExp(level + 1) <= exp)
        {
            level++;
        }
        Assert.Equal(exp, resp.data[0].expValue);
        Assert.Equal(level, pup.level);
        Assert.Equal(exp, pup.totalExp);
        Assert.Null(Pets.getPetObjectFromID(food.id));
        Assert.Equal(5000 - PetData.EAT_COST_PER_LEVEL * 1, Player.ur_coin);
        // a plain feeding: the merge view's first label
        Assert.Equal(0, Mathf.FloorToInt(resp.data[0].flag * 2.0f - 0.2f) - 1);

        // more exp than the max level takes: the pet stops at its max level
        request = Pets.getPrepareUpgrade(pup.id, new int[] { slime2.id, slime3.id }, 1);
        resp = UserGuide.getInstance().getUpgradeResp(pup.number, request);
        Assert.Equal(data.maxLevel, pup.level);
        Assert.Equal(data.getPrivotExp(data.maxLevel), pup.totalExp);
    }

    [Fact]
    public void EvolutionTurnsThePetIntoItsTargetAndEatsTheMaterials()
    {
        PetData data = Pets.getPetDataFromNum(1);
        Pet pup = Own(1, data.maxLevel);
        pup.additionalAtt = 2;
        Pet turtle = Own(4, 1);
        Player.ur_coin = 5000;
        List<PetData> materials;
        List<Pet> found;
        Assert.Equal((int)EVOSTATUS.EVOSTATUS_OK, PetData.evolutionStatus(pup, out materials, out found));

        Request request = RequestFactory.instanceHttpRequest(RequestType.PET_EVOLUTION,
            new PetEvolutionParam(Player.ur_id, pup.id, new int[] { turtle.id }));
        PetEvolutionResponse resp = UserGuide.getInstance().getEvoResp(pup.number, request);

        Pet evolved = Pets.getPetObjectFromID(resp.data[0].ur_petid);
        Assert.Equal(data.evoToNumber, evolved.number);
        Assert.Equal(2, evolved.additionalAtt);
        Assert.Null(Pets.getPetObjectFromID(pup.id));
        Assert.Null(Pets.getPetObjectFromID(turtle.id));
        Assert.Equal(5000 - PetData.Evo_Fee(data.maxLevel, 1), Player.ur_coin);
    }
}
