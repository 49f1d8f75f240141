/*
 * Exercises the UI framework's dialogs, panels, text field, help pointer and texture cache
 * directly. Time is advanced with EngineHost.Frame in 0.05 s steps, so tweens and delayed calls
 * can finish. Each test builds its own GameObjects. The constructor clears game state and reopens
 * touch, and Dispose stops the game, so every test in the shared "engine" collection starts from
 * the same state. Dialog tests attach a Listener, which records each behaviour and tag and closes
 * the dialog the way callers do, so the asserted sequences cover the whole show, press, hide and
 * destroy cycle.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the menus rest on: a dialog tells its listener what happens to it (shown, a button
/// pressed, hidden), the listener hides it on a press and destroys it once hidden; a panel lays its
/// cells out from what was added last; a text field keeps what is typed within its length.
/// </summary>
[Collection("engine")]
public class UiFrameworkTests : System.IDisposable
{
    /// <summary>
    /// The listener every caller of a dialog writes: OK or cancel hides the dialog, and the dialog is
    /// destroyed once it has finished hiding.
    /// </summary>
    private class Listener
    {
        /// <summary>
        /// Behaviours in the order they arrived. Tests compare the whole list, so an extra or
        /// missing event fails them.
        /// </summary>
        public List<MDAlertBehaviour> heard = new List<MDAlertBehaviour>();
        /// <summary>
        /// The alertTag for each event, kept parallel to heard, showing that every event came from
        /// the dialog the listener was attached to.
        /// </summary>
        public List<int> tags = new List<int>();

        public void Handle(MDAlertBehaviour ab, MDBaseAlertView alertView)
        {
            heard.Add(ab);
            tags.Add(alertView.alertTag);
            // Only OK and cancel start the hide. The finished hide later reports VIEW_DID_HIDDEN
            // and comes back through this method to be destroyed, so one press ends with the
            // dialog gone.
            if (ab == MDAlertBehaviour.CLICK_OK || ab == MDAlertBehaviour.CLICK_CANCEL)
            {
                alertView.hiddenView();
            }
            else if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
            {
                // Destroying on VIEW_DID_HIDDEN rather than on the press lets the hide tween run
                // to its end before the object goes.
                Object.Destroy(alertView.gameObject);
            }
        }
    }

    public UiFrameworkTests()
    {
        // Clearing first keeps state from an earlier test in the collection out of this one.
        // CanTouch is reset because tests assert on it and showing a dialog can leave it false.
        GameBoot.Clear();
        SQYUIController.CanTouch = true;
    }

    public void Dispose()
    {
        GameBoot.Stop();
    }

    private static void Run(float seconds)
    {
        // Runs about seconds / 0.05 frames: six or seven for 0.3, as float rounding of t decides.
        // Tests only assert once their tweens should be over.
        for (float t = 0; t < seconds; t += 0.05f)
        {
            EngineHost.Frame(0.05f);
        }
    }

    /// <summary>
    /// The standard dialog with its two buttons, as its prefab holds it.
    /// </summary>
    private static TALVENOAlertView MakeAlertView(int tag, out MDSQYButton ok, out MDSQYButton cancel)
    {
        // GameObject.Find later looks up this name to prove the dialog was destroyed.
        GameObject go = new GameObject("TALVENOBaseAlertView");
        go.transform.position = new Vector3(0, 0, -25f);
        TALVENOAlertView alertView = go.AddComponent<TALVENOAlertView>();
        alertView.alertTag = tag;
        // The buttons are children of the dialog and send their message to it, so a press reaches
        // the dialog's OnBtnOk or OnBtnCancel handler.
        ok = MakeButton(go, "btn_Ok", "OnBtnOk");
        cancel = MakeButton(go, "btn_Cancel", "OnBtnCancel");
        return alertView;
    }

    private static MDSQYButton MakeButton(GameObject dialog, string name, string send)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = dialog.transform;
        MDSQYButton button = go.AddComponent<MDSQYButton>();
        // go_Receive and str_Send give the target object and the message name. The tests check
        // through the listener that a press arrives at the dialog.
        button.go_Receive = dialog;
        button.str_Send = send;
        return button;
    }

    [Fact]
    public void AnAlertsOkReachesItsListenerWhichHidesAndThenDestroysIt()
    {
        Listener listener = new Listener();
        MDSQYButton ok, cancel;
        TALVENOAlertView alertView = MakeAlertView(3, out ok, out cancel);
        alertView.myAlertViewBehaviour += new TALVENOAlertView.AlertViewBehaviour(listener.Handle);

        // Cleared first, so the check after the show tween proves that showing the dialog turned
        // touch back on.
        SQYUIController.CanTouch = false;
        alertView.showView();
        Run(0.3f);
        Assert.Equal(new[] { MDAlertBehaviour.VIEW_DID_SHOW }, listener.heard);
        // Full scale shows the grow tween finished before VIEW_DID_SHOW was checked.
        Assert.Equal(Vector3.one, alertView.transform.localScale);
        Assert.True(SQYUIController.CanTouch);

        // The press on OK, as the touch dispatcher hands it to the button.
        ok.OnRedMouseDown(Vector3.zero);
        // CLICK_OK is already recorded after down and up, with no frame in between, and the
        // listener has started the hide.
        ok.OnRedMouseUp(Vector3.zero);
        Assert.Equal(MDAlertBehaviour.CLICK_OK, listener.heard[1]);
        // OK sets message. The cancel test checks that it stays null, so this value marks only the
        // OK path.
        Assert.Equal("conten", alertView.message);

        // The hide tween runs, and its end reports VIEW_DID_HIDDEN. The listener then destroys the
        // object, so Find no longer returns it.
        Run(0.3f);
        Assert.Equal(new[] { MDAlertBehaviour.VIEW_DID_SHOW, MDAlertBehaviour.CLICK_OK, MDAlertBehaviour.VIEW_DID_HIDDEN }, listener.heard);
        Assert.Equal(new[] { 3, 3, 3 }, listener.tags);
        Assert.True(GameObject.Find("TALVENOBaseAlertView") == null);
    }

    [Fact]
    public void ADialogGrowsAlongItsTweenAndIsShownOnlyWhenTheTweenEnds()
    {
        Listener listener = new Listener();
        GetDSView view = new GameObject("GetDSView").AddComponent<GetDSView>();
        view.myAlertViewBehaviour += listener.Handle;
        view.showView();

        // 0.2 s wait, then a 0.2 s linear grow (MiniItween.ScaleTo), whose end calls showViewEnd.
        Run(0.3f);
        // After 0.3 s, 0.2 s of waiting and 0.1 s of the 0.2 s grow have run, so the scale should
        // be near 0.5. The range 0.25 to 0.75 leaves room for frame rounding.
        float halfway = view.transform.localScale.x;
        Assert.InRange(halfway, 0.25f, 0.75f);
        Assert.DoesNotContain(MDAlertBehaviour.VIEW_DID_SHOW, listener.heard);

        // Another 0.2 s passes the end of the grow: the scale is exactly one, and showViewEnd has
        // reported VIEW_DID_SHOW just once.
        Run(0.2f);
        Assert.Equal(Vector3.one, view.transform.localScale);
        Assert.Equal(new[] { MDAlertBehaviour.VIEW_DID_SHOW }, listener.heard);
    }

    [Fact]
    public void CancelReachesTheListenerWithoutTheOkMessage()
    {
        Listener listener = new Listener();
        MDSQYButton ok, cancel;
        TALVENOAlertView alertView = MakeAlertView(20, out ok, out cancel);
        alertView.myAlertViewBehaviour += listener.Handle;
        alertView.showView();
        Run(0.3f);

        // Only the down event is sent, yet the listener still receives CLICK_CANCEL and hides the
        // dialog.
        cancel.OnRedMouseDown(Vector3.zero);
        Run(0.3f);

        Assert.Equal(new[] { MDAlertBehaviour.VIEW_DID_SHOW, MDAlertBehaviour.CLICK_CANCEL, MDAlertBehaviour.VIEW_DID_HIDDEN }, listener.heard);
        // Cancel leaves message untouched.
        Assert.Null(alertView.message);
        // The hide tween ends at zero scale.
        Assert.Equal(Vector3.zero, alertView.transform.localScale);
    }

    [Fact]
    public void ADialogParkedOffScreenComesBackAFrameLaterAndThenTakesTouches()
    {
        Listener listener = new Listener();
        GameObject go = new GameObject("QQShopAlertView");
        go.transform.position = new Vector3(0, 0, -25f);
        QQShopAlertView view = go.AddComponent<QQShopAlertView>();
        view.myAlertViewBehaviour += listener.Handle;
        // Starts at -1, so reading 0 later shows the count callback was called.
        int counted = -1;
        view.myQQShopAlertViewCount += delegate(int count) { counted = count; };

        view.showView();
        Assert.False(SQYUIController.CanTouch);
        Assert.Equal(1000f, view.transform.position.x);

        // A single frame brings the dialog back from x 1000 to its position, reopens touch and
        // reports VIEW_DID_SHOW.
        EngineHost.Frame(0.05f);
        Assert.Equal(new Vector3(0, 0, -25f), view.transform.position);
        Assert.True(SQYUIController.CanTouch);
        Assert.Equal(new[] { MDAlertBehaviour.VIEW_DID_SHOW }, listener.heard);

        // SendMessage calls OnBtnOk the way a button would. That reports 0 to the count callback
        // and CLICK_OK to the listener.
        go.SendMessage("OnBtnOk");
        Assert.Equal(0, counted);
        Assert.Equal(MDAlertBehaviour.CLICK_OK, listener.heard[1]);
    }

    [Fact]
    public void TheMailReplyDialogIsMadeFromItsPrefabAndReportsEachStepInOrder()
    {
        Listener listener = new Listener();
        // Built from its prefab with tag 2 and the given title and button texts.
        EditAlertView alertView = EditAlertView.CreateTitleAlertView(2, "Reply to Ann", "Send", "Cancel");
        alertView.myAlertViewBehaviour += listener.Handle;
        alertView.showView();
        Run(0.3f);
        // Sent as a message to the dialog's object, the way its cancel button sends it.
        alertView.gameObject.SendMessage("OnBtnCancel");
        Run(0.3f);

        // Unlike the standard dialog, this one also reports the will-show and will-hide steps,
        // each in its place in the sequence.
        Assert.Equal(new[] { MDAlertBehaviour.VIEW_WILL_SHOW, MDAlertBehaviour.VIEW_DID_SHOW, MDAlertBehaviour.CLICK_CANCEL,
            MDAlertBehaviour.VIEW_WILL_HIDDEN, MDAlertBehaviour.VIEW_DID_HIDDEN }, listener.heard);
        Assert.Equal(new[] { 2, 2, 2, 2, 2 }, listener.tags);
        // Unity's overloaded equality makes a destroyed component compare equal to null, which is
        // how the listener's destroy shows here.
        Assert.True(alertView == null);
    }

    private static MDPanelViewCell MakeCell(float width, float height)
    {
        MDPanelViewCell cell = new GameObject("cell").AddComponent<MDPanelViewCell>();
        cell.f_Width = width;
        cell.f_Height = height;
        return cell;
    }

    /// <summary>
    /// A reward icon as the reward windows make it: put on the panel, then added.
    /// </summary>
    private static MDPanelViewCell AddOnPanel(MDPanelView panel, float width, float height)
    {
        // Parented and zeroed before addHorizontalCell, as the reward windows do.
        // updateUIWithHorizontal then moves the cell into place.
        MDPanelViewCell cell = MakeCell(width, height);
        cell.transform.parent = panel.transform;
        cell.transform.localPosition = Vector3.zero;
        panel.addHorizontalCell(cell);
        return cell;
    }

    [Fact]
    public void APanelCentresItsRowAndFollowsTheCellsAddedSinceItWasCleared()
    {
        MDPanelView panel = new GameObject("csPanelView").AddComponent<MDPanelView>();
        panel.transform.position = new Vector3(5, 1, -20);
        panel.InitPanelView();

        MDPanelViewCell[] first = { AddOnPanel(panel, 2, 2), AddOnPanel(panel, 2, 2), AddOnPanel(panel, 2, 2) };
        // Three cells of width 2 make a row 6 wide, centred on the panel's x of 5. Their centres
        // fall at 5 - 3 + 1 = 3, then 5 and 7, and y and z come from the panel.
        panel.updateUIWithHorizontal();
        Assert.Equal(new Vector3(3, 1, -20), first[0].transform.position);
        Assert.Equal(new Vector3(5, 1, -20), first[1].transform.position);
        Assert.Equal(new Vector3(7, 1, -20), first[2].transform.position);

        // A refresh with fewer rewards: the row is laid out again from the new cells only.
        panel.clearHorizontalCell();
        MDPanelViewCell wide = AddOnPanel(panel, 3, 1);
        MDPanelViewCell narrow = AddOnPanel(panel, 1, 1);
        // The new row is 3 + 1 = 4 wide and runs from 3 to 7. The wide cell's centre is 3 + 1.5 =
        // 4.5 and the narrow one's is 6 + 0.5 = 6.5. The first cells keep their old places, so
        // cleared cells are no longer moved.
        panel.updateUIWithHorizontal();
        Assert.Equal(new Vector3(4.5f, 1, -20), wide.transform.position);
        Assert.Equal(new Vector3(6.5f, 1, -20), narrow.transform.position);
        Assert.Equal(new Vector3(3, 1, -20), first[0].transform.position);
    }

    [Fact]
    public void AVerticalPanelStacksRowsDownFromTheTopKeepingEachRowsDepth()
    {
        MDPanelView panel = new GameObject("ver_Panel").AddComponent<MDPanelView>();
        panel.InitPanelView();
        MDPanelViewCell row1 = MakeCell(4, 1);
        MDPanelViewCell row2 = MakeCell(4, 1);
        MDPanelViewCell close = MakeCell(2, 0.5f);
        panel.addVerticalCell(row1);
        row1.transform.localPosition = new Vector3(0, 0, -1);
        panel.addVerticalCell(row2);
        row2.transform.localPosition = new Vector3(0, 0, -1);
        panel.addVerticalCell(close);
        // Rows stack down from local y 0. Row1 spans 0 to -1, centre -0.5. Row2 spans -1 to -2,
        // centre -1.5. The 0.5-high close cell spans -2 to -2.5, centre -2.25. Each z set after
        // adding is kept, so the rows stay at -1 and close stays at 0.
        panel.updateUIWithVertical(0);

        Assert.Equal(new Vector3(0, -0.5f, -1), row1.transform.localPosition);
        Assert.Equal(new Vector3(0, -1.5f, -1), row2.transform.localPosition);
        Assert.Equal(new Vector3(0, -2.25f, 0), close.transform.localPosition);
        // The test never parented close, so addVerticalCell is what put it under the panel.
        Assert.Same(panel.transform, close.transform.parent);
    }

    [Fact]
    public void ATextFieldKeepsWhatIsTypedWithinItsMaxLength()
    {
        new GameObject("TALVENOFontController").AddComponent<TALVENOFontController>();
        GameObject go = new GameObject("inputText");
        MDInputArea input = go.AddComponent<MDInputArea>();
        input.Content = new GameObject("Content").AddComponent<MDSQYText>();
        input.MaxLength = 5;
        // One frame lets the field start up before text is set.
        EngineHost.Frame(0.05f);

        input.Content.text = "123456789";
        input.OnRedMouseDown(Vector3.zero);
        EngineHost.Frame(0.05f);
        // Nine characters were set past a MaxLength of 5. After the press and a frame, the field
        // has cut them to the first five.
        Assert.Equal("12345", input.Content.text);
    }

    [Fact]
    public void TheHelpPointerSitsOnItsTargetAndIsMadeAgainAfterDestroy()
    {
        GameObject target = new GameObject("go_Icon");
        target.transform.position = new Vector3(2, 3, 0);

        BanHelpTool.Instance.SetLayer(8);
        BanHelpTool.Instance.f_Zoffset = -5f;
        BanHelpTool.Instance.SetTarget(target, false);
        Assert.True(BanHelpTool.Active());
        // The pointer takes the target's x and y, and z 0 plus an f_Zoffset of -5.
        Assert.Equal(new Vector3(2, 3, -5), BanHelpTool.Instance.transform.position);
        Assert.Equal(8, BanHelpTool.Instance.gameObject.layer);

        BanHelpTool.Instance.DefaultParam();
        BanHelpTool.Instance.SetTarget(target, false);
        // DefaultParam resets the offset, so the same target now gives z -1.
        Assert.Equal(new Vector3(2, 3, -1), BanHelpTool.Instance.transform.position);

        BanHelpTool old = BanHelpTool.Instance;
        // Destroy clears the singleton. Reading Instance afterwards makes a new pointer, so the
        // help tool can be used again.
        old.Destroy();
        Assert.False(BanHelpTool.HasInstance);
        Assert.False(BanHelpTool.Active());
        Assert.NotSame(old, BanHelpTool.Instance);
    }

    [Fact]
    public void UnloadingPicturesKeepsOnlyThoseStillShown()
    {
        SXImage.ReadyLoadTexture2D("Pack/Pet/", "101", SXLoadType.Country);
        SXImage.ReadyLoadTexture2D("Pack/Pet/", "102", SXLoadType.Country);
        Object shownBefore = Resources.Load("Pack/Pet/101");
        Object unusedBefore = Resources.Load("Pack/Pet/102");
        SXImage icon = new GameObject("ps_PetIcon").AddComponent<SXImage>();
        icon.PlayAnim("101");

        SXImage.UnloadUnusedTexture2D();

        // Resources.Load returning the same object shows that the shown picture 101 stayed loaded.
        // A different object for 102 shows that it was unloaded and loaded afresh.
        Assert.Same(shownBefore, Resources.Load("Pack/Pet/101"));
        Assert.NotSame(unusedBefore, Resources.Load("Pack/Pet/102"));
        Assert.Equal("101", icon.imageName);
    }
}
