/*
 * Drives the help woman, the adventure fail view, the strong item page, super evolution data and
 * the film player through their public calls. Tables come from TablesFixture, and the engine
 * advances in 0.05 s frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The adventure, raiders, tutorial and super evolution views, driven as the menu drives them.
/// </summary>
[Collection("engine")]
public class Views1Tests : IClassFixture<TablesFixture>
{
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineHost.Frame(0.05f);
        }
    }

    [Fact]
    public void HelpWomanGoesOnTapAndTheTutorialGoesOn()
    {
        int told = 0;
        TALVENOHelpWoman.self.message = "Tap the gem";
        TALVENOHelpWoman.self.myHelpDidHidden += delegate { told++; };
        TALVENOHelpWoman.self.showTextWithAnimation(true, 0.2f);
        // This tap comes while the text is still animating, so the help woman stays shown. Only
        // the tap after ten more frames hides her, and myHelpDidHidden fires just once.
        TALVENOHelpWoman.self.OnBtnHidden();
        Frames(2);
        Assert.True(TALVENOHelpWoman.self.isShowing);

        Frames(10);
        TALVENOHelpWoman.self.OnBtnHidden();
        Frames(10);
        Assert.False(TALVENOHelpWoman.self.isShowing);
        Assert.Equal(1, told);
        // The help woman is a shared static instance and is released so later tests start without
        // her.
        TALVENOHelpWoman.ReleaseHelpWoman();
    }

    [Fact]
    public void FailViewTellsWhichWayAndWhenHidden()
    {
        List<string> told = new List<string>();
        TALVENOAdventureFailVIew view = TALVENOAdventureFailVIew.CreateAdFailView();
        view.myFailViewEnd += delegate(MDAlertBehaviour ab, TALVENOAdventureFailVIew afv, int btn) { told.Add(ab + " " + btn); };
        view.showView();
        Frames(10);
        // OnBtnRaiders reports CLICK_OK with button 1, while the show and hide events carry 0.
        view.OnBtnRaiders();
        view.hiddenView();
        Frames(10);
        Assert.Equal(new[] { "VIEW_WILL_SHOW 0", "VIEW_DID_SHOW 0", "CLICK_OK 1", "VIEW_WILL_HIDDEN 0", "VIEW_DID_HIDDEN 0" }, told);
    }

    [Fact]
    public void StrongItemPageReadsTheAdviceOfItsItem()
    {
        PlayerPrefs.SetString("AssetText", "UnPack/AssetText/");
        SQYGRStrongItemView page = SQYGRStrongItemView.CreateStrongItemView();
        page.FreshUIWithRaiderItem(new RaidersItem { id = 2, name = "Water team" });
        Assert.Equal("Water team", page.TitleName());
        Assert.Equal(new[] { "Lead with a water pet." }, page.Lines);

        // An item with no advice leaves Lines empty instead of keeping the previous item's lines.
        page.FreshUIWithRaiderItem(new RaidersItem { id = 9, name = "None" });
        Assert.Empty(page.Lines);
    }

    [Fact]
    public void SuperEvolutionNeedsEveryFoodPetFreeOfTeams()
    {
        // The pet controller is shared, so the two food pets added here are removed again in
        // finally.
        PetDataController pets = onApplicationLaunched.petController;
        Pet food1 = new Pet();
        food1.number = 2;
        Pet food2 = new Pet();
        food2.number = 5;
        food2.isInTeam = true;
        pets.ownedPetsArray.Add(food1);
        pets.ownedPetsArray.Add(food2);
        try
        {
            // mDic holds, for each pet number the evolution uses, the owned pets that can be fed.
            // Pet 5 is in a team, so its list is empty and canEVO is false.
            SuperEVODataManager.Instance.InitData();
            SuperEVOItemData evo = SuperEVODataManager.Instance.listData[3];
            Assert.False(evo.canEVO);
            Assert.Empty(evo.mDic[5]);

            food2.isInTeam = false;
            // InitData runs again so the entry reflects the pet freed from its team.
            SuperEVODataManager.Instance.InitData();
            evo = SuperEVODataManager.Instance.listData[3];
            Assert.True(evo.canEVO);
            Assert.Same(food1, evo.mDic[2][0]);
            Assert.Equal("Inferno Wolf", evo.targetInfo.name);
        }
        finally
        {
            pets.ownedPetsArray.Remove(food1);
            pets.ownedPetsArray.Remove(food2);
        }
    }

    [Fact]
    public void FilmEndsOnceWithItsObject()
    {
        List<object> ended = new List<object>();
        TALVENOPlayCG cg = TALVENOPlayCG.CreatePlayCG("Kan.ogg");
        cg.myMovieFinish += ended.Add;
        Frames(3);
        // Skipping after three frames ends the film, and myMovieFinish receives the film's
        // GameObject exactly once.
        cg.OnBtnSkip();
        Assert.Equal(new object[] { cg.gameObject }, ended);
    }
}
