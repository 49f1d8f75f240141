/*
 * Drives the menu hub SQYUIController over six RecordingPart parts. A shared log records the order
 * in which the hub calls each part's show, hide, reset, back and rank hooks, and which
 * part-specific entries it sends by message. The constructor builds the hub inactive, adds the
 * parts as its children, then activates it and runs one frame, so the hub finds its parts and
 * opens part one before any test runs. Switches slide over several frames, so tests advance the
 * engine with Run before checking the end state.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// A part of the menu that writes down what the hub asks of it ("2:willShow" …), and the entries
/// special to one part that the hub sends by message.
/// </summary>
public class RecordingPart : TALVENOPartBaseController
{
    /// <summary>
    /// Static so every part writes to one list, which keeps the order of calls across parts. The
    /// test constructor clears it.
    /// </summary>
    public static List<string> log = new List<string>();
    /// <summary>
    /// Counts from 1, one more than the hub's part index for this part.
    /// </summary>
    public int number;

    void Log(string what)
    {
        log.Add(number + ":" + what);
    }

    public override string getTitle()
    {
        return "Part " + number;
    }

    public override string getRankTitle()
    {
        return "Rank " + number;
    }

    public override void uiWillShowPart() { Log("willShow"); }
    public override void uiDidShowPart() { Log("didShow"); }
    public override void uiWillHiddenPart() { Log("willHide"); }
    public override void uiDidHiddenPart() { Log("didHide"); }
    public override int uiResetPart() { Log("reset"); return 0; }
    public override int OnBack() { Log("back"); return 0; }
    public override void OnBtnRank() { Log("rank"); }

    /// <summary>
    /// These have no override. The hub reaches them by name as messages. The team entry records
    /// mUIMoveStatus as it is at the moment of the call.
    /// </summary>
    void ViewToTeamWithOutEffect() { Log("team " + SQYUIController.uiCtrlInstance.mUIMoveStatus); }
    void ChangeState(int index) { Log("state " + index); }
    void ViewToShowNoEffect(int index) { Log("page " + index); }
    void OnClickIndex(int index) { Log("egg " + index); }
}

[Collection("engine")]
public class UiHubTests : System.IDisposable
{
    private readonly SQYUIController hub;
    /// <summary>
    /// Sized from PART_COUNT, so the constructor creates exactly as many parts as the hub expects.
    /// </summary>
    private readonly RecordingPart[] parts = new RecordingPart[SQYUIController.PART_COUNT];

    /// <summary>
    /// The "Menu2_" scene as the scene file has it: the hub with its six parts under it; the
    /// first frame opens the home screen.
    /// </summary>
    public UiHubTests()
    {
        GameBoot.Clear();
        RecordingPart.log.Clear();
        GameObject ui = new GameObject("UIController");
        // An inactive object does not start its components, so the hub waits until all six parts
        // are its children.
        ui.SetActive(false);
        hub = ui.AddComponent<SQYUIController>();
        for (int i = 0; i < parts.Length; i++)
        {
            GameObject go = new GameObject("Part_" + (i + 1));
            go.transform.parent = ui.transform;
            parts[i] = go.AddComponent<RecordingPart>();
            parts[i].number = i + 1;
        }
        ui.SetActive(true);
        // One frame runs the hub's start, which opens part one, so every test begins on the home
        // screen.
        EngineHost.Frame(0.02f);
    }

    public void Dispose()
    {
        GameBoot.Stop();
    }

    private void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.05f)
        {
            EngineHost.Frame(0.05f);
        }
    }

    [Fact]
    public void TheMenuOpensOnPartOneThroughItsShowHooks()
    {
        Assert.Same(hub, SQYUIController.uiCtrlInstance);
        Assert.Equal(0, hub.CurrentPartIndex);
        Assert.Equal(new[] { "1:willShow", "1:didShow" }, RecordingPart.log);
        Assert.Equal(hub.transform.position, parts[0].transform.position);
        Assert.NotEqual(hub.transform.position, parts[1].transform.position);
        Assert.Equal("Part 1", hub.TitleName);
        Assert.True(hub.bCanClickButtons);
    }

    [Fact]
    public void ABottomButtonHidesThePartOnShowAndSlidesTheOtherIn()
    {
        RecordingPart.log.Clear();
        // Index 2 is the third part, so part 1 starts hiding and part 3 starts showing. The
        // did-hooks wait for the slide to end.
        hub.OnBtnPartWithIndex(2);

        Assert.Equal(new[] { "1:willHide", "3:willShow" }, RecordingPart.log);
        Assert.True(hub.IsSwitching);
        Assert.Equal("Part 3", hub.TitleName);
        // while the parts slide, the bottom bar does nothing
        hub.OnBtnPartWithIndex(4);
        // The count stays at two, so the tap during the slide called no hook.
        Assert.Equal(2, RecordingPart.log.Count);

        // 0.6 s lets the slide finish. The old part then sits at the hub's position plus
        // v3_PartOutLocalPos, and the new part at the hub's position.
        Run(0.6f);
        Assert.Equal(new[] { "1:willHide", "3:willShow", "1:didHide", "3:didShow" }, RecordingPart.log);
        Assert.False(hub.IsSwitching);
        Assert.Equal(2, hub.CurrentPartIndex);
        Assert.Equal(hub.transform.position, parts[2].transform.position);
        Assert.Equal(hub.transform.position + hub.v3_PartOutLocalPos, parts[0].transform.position);
    }

    [Fact]
    public void TheButtonOfThePartOnShowBringsItBackToItsTop()
    {
        RecordingPart.log.Clear();
        // Tapping the part already on show does not switch. The hub only calls uiResetPart on it.
        hub.OnBtnPartWithIndex(0);
        Assert.Equal(new[] { "1:reset" }, RecordingPart.log);
        Assert.Equal(0, hub.CurrentPartIndex);
    }

    [Fact]
    public void NoSwitchWhileTouchIsLocked()
    {
        RecordingPart.log.Clear();
        // LockTouch and a cleared CanTouch each block the tap on their own. Each flag is restored
        // straight away, so the other check runs alone.
        SQYUIController.LockTouch = true;
        hub.OnBtnPartWithIndex(1);
        SQYUIController.LockTouch = false;
        SQYUIController.CanTouch = false;
        hub.OnBtnPartWithIndex(1);
        SQYUIController.CanTouch = true;
        Assert.Empty(RecordingPart.log);
        Assert.Equal(0, hub.CurrentPartIndex);
    }

    [Fact]
    public void TheTeamFromHomeJumpsToPartTwoAndTheNextTapIsAPlainMove()
    {
        RecordingPart.log.Clear();
        // The switch completes at once, with no frames run. Only after didShow is the team entry
        // sent, logging the move status P1_P2 at that point.
        hub.ViewToTeam();

        Assert.Equal(new[] { "1:willHide", "2:willShow", "1:didHide", "2:didShow", "2:team P1_P2" }, RecordingPart.log);
        Assert.Equal(1, hub.CurrentPartIndex);
        Assert.Equal(hub.transform.position, parts[1].transform.position);

        // The team jump left the move status at P1_P2, and the next ordinary tap sets it back to
        // NONE.
        hub.OnBtnPartWithIndex(0);
        Assert.Equal(SQYUIController.UIMOVE.NONE, hub.mUIMoveStatus);
    }

    [Fact]
    public void AShopPageIsOpenedFromTheShopsMenu()
    {
        RecordingPart.log.Clear();
        hub.ViewToShop(1);
        // The shop is part 3. Once it is shown, it is sent the state and then the page, both with
        // the given index.
        Assert.Equal(new[] { "1:willHide", "3:willShow", "1:didHide", "3:didShow", "3:state 1", "3:page 1" }, RecordingPart.log);

        RecordingPart.log.Clear();
        hub.ViewToEgg(4);
        // Starting from part 3 this time, ViewToEgg hides part 3, opens part 4, then passes 4 to
        // OnClickIndex.
        Assert.Equal(new[] { "3:willHide", "4:willShow", "3:didHide", "4:didShow", "4:egg 4" }, RecordingPart.log);
    }

    [Fact]
    public void BackAndRankGoToThePartOnShowUnlessTheRankButtonIsTaken()
    {
        RecordingPart.log.Clear();
        // No one is subscribed to myOnBtnRank yet, so both buttons go to the part on show.
        hub.OnBtnBack();
        hub.OnBtnRank();
        Assert.Equal(new[] { "1:back", "1:rank" }, RecordingPart.log);

        int next = 0;
        SQYUIController.OnBtnRankDelegate showNext = delegate { next++; };
        // A subscriber takes the rank tap. It is called once and the part's OnBtnRank is not, so
        // the log stays at two entries.
        hub.myOnBtnRank += showNext;
        hub.OnBtnRank();
        hub.myOnBtnRank -= showNext;
        Assert.Equal(1, next);
        Assert.Equal(2, RecordingPart.log.Count);
    }

    [Fact]
    public void TheTitleBarOnShowCarriesTheTitleAndTheRankButton()
    {
        // the home screen has no title bar
        Assert.Null(hub.CurrentTitle);
        Assert.False(hub.cs_SuperTitle.bActive);
        Assert.False(hub.cs_SubTitle.bActive);

        // Title_Cur2Super makes the top bar current. The name, rank button and rank text set
        // afterwards go to the current bar, and the rank text comes from part 1's getRankTitle.
        hub.Title_Cur2Super();
        hub.SetTitleName("Shop", false);
        hub.showRankButton(true);
        hub.freshCurrentSubTitleRank();
        Assert.True(hub.cs_SuperTitle.bActive);
        Assert.Equal("Shop", hub.cs_SuperTitle.TitleName);
        Assert.Equal("Rank 1", hub.cs_SuperTitle.RankName);
        Assert.True(hub.cs_SuperTitle.bRankActive);

        // a sub view: the bar with the back button takes over the same title
        hub.Title_Cur2Sub();
        Assert.False(hub.cs_SuperTitle.bActive);
        Assert.True(hub.cs_SubTitle.bActive);
        Assert.Equal("Shop", hub.cs_SubTitle.TitleName);
        Assert.True(hub.cs_SubTitle.bRankActive);

        // SetCurTitleActive affects only the current bar. Making the top bar current again leaves
        // it off until SetCurTitleActive(true).
        hub.SetCurTitleActive(false);
        Assert.False(hub.cs_SubTitle.bActive);
        hub.Title_Cur2Super();
        Assert.False(hub.cs_SuperTitle.bActive);
        hub.SetCurTitleActive(true);
        Assert.True(hub.cs_SuperTitle.bActive);

        // Moves the current bar to the entry of v3_TitlePositions at the given index.
        hub.Title_Position(1);
        Assert.Equal(hub.v3_TitlePositions[1], hub.cs_SuperTitle.transform.localPosition);
    }

    [Fact]
    public void ADelayedEaseHoldsTouchUntilTheViewHasArrived()
    {
        GameObject view = new GameObject("view");
        // Touch stays blocked through the 0.2 s delay and the ease. At 0.3 s the view has not
        // arrived, and by 0.8 s it has arrived and touch is back.
        hub.ObjectEaseDelay(view, new Vector3(3f, 0f, 0f), 0.2f);
        Assert.False(SQYUIController.CanTouch);
        Run(0.3f);
        Assert.False(SQYUIController.CanTouch);
        Run(0.5f);
        Assert.True(SQYUIController.CanTouch);
        Assert.Equal(new Vector3(3f, 0f, 0f), view.transform.position);
    }

    [Fact]
    public void TheTutorialHandGoesOnABottomButton()
    {
        hub.showButtonHelp(3);
        // Only x and y are compared, because the pointer adds its own z offset.
        Assert.Equal(hub.go_PartButtons[3].transform.position.x, BanHelpTool.Instance.transform.position.x);
        Assert.Equal(hub.go_PartButtons[3].transform.position.y, BanHelpTool.Instance.transform.position.y);
    }
}
