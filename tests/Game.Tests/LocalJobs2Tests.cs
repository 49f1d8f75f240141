using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The version gate: every request carries the client's version (Request.toJson), the stand-in
/// server started with a minimum version refuses an older client with CLIENT_VERSION_OLD, and the
/// login screen (Menu, as the "Menu" scene holds it) shows its update alert through its own handler.
/// Each test starts the first scene anew against a server of its own.
/// </summary>
public class VersionGateTests : IDisposable
{
    private readonly GameServer.Server server;

    public VersionGateTests()
    {
        server = new GameServer.Server(NetworkFixture.FreePort(),
            GameServer.Tables.Load(Path.Combine(GameBoot.Root, GameServer.Tables.DEFAULT_RELATIVE_FOLDER)));
        server.Start();
        Environment.SetEnvironmentVariable(HttpThread.SERVER_URL_VARIABLE, server.Url);
        GameBoot.Clear();
    }

    public void Dispose()
    {
        GameBoot.Stop();
        server.Stop();
        Environment.SetEnvironmentVariable(HttpThread.SERVER_URL_VARIABLE, null);
    }

    /// <summary>The first scene as the Launch host creates it; frames until done holds.</summary>
    private static void RunMenuUntil(Func<bool> done)
    {
        Launch.Scenes.Create("Menu");
        LocalJobsTests.FramesUntil(done);
    }

    /// <summary>
    /// The player taps LOGIN, then "play as guest" in the first launch's account window, as the
    /// Launch host's player does.
    /// </summary>
    private static void TapLoginAsGuest()
    {
        // the screen takes the server list in first (its tasks run one a frame)
        for (int i = 0; i < 5; i++)
        {
            EngineHost.Frame(0.05f);
        }
        Menu menu = (Menu)UnityEngine.Object.FindObjectOfType(typeof(Menu));
        menu.gameObject.SendMessage("onButtonClick", 0, SendMessageOptions.RequireReceiver);
        LocalJobsTests.FramesUntil(() => UnityEngine.Object.FindObjectOfType(typeof(BindThirdPartyAccount)) != null);
        ((BindThirdPartyAccount)UnityEngine.Object.FindObjectOfType(typeof(BindThirdPartyAccount))).OnBtnGuest();
    }

    private static TALVENOAlertView Alert()
    {
        return (TALVENOAlertView)UnityEngine.Object.FindObjectOfType(typeof(TALVENOAlertView));
    }

    private static string AlertText(TALVENOAlertView alert)
    {
        return alert.transform.Find("lab_Message").GetComponent<BanTextView>().targetString;
    }

    [Fact]
    public void AnOlderClientIsToldToUpdateOnTheLoginScreen()
    {
        server.MinVersion = NoticeController.NOTICE_VERSION + 1;
        // the server list is open to every client
        RunMenuUntil(() => PartitionServerController.getInstance().serverList.Count > 0);
        Menu menu = (Menu)UnityEngine.Object.FindObjectOfType(typeof(Menu));
        TapLoginAsGuest();
        LocalJobsTests.FramesUntil(() => Alert() != null);

        TALVENOAlertView alert = Alert();
        Assert.Equal(StringsController.GetString(57) + StringsController.GetString(158), AlertText(alert));
        Assert.Same(menu, ShowNetworkError.csDelegate);
        Assert.Empty(server.State.Players);

        // OK: the screen clears the device's account and logs in again, which is refused again
        alert.OnBtnOk();
        Assert.Null(ShowNetworkError.csDelegate);
        Assert.True(TemporyData.getInstance().requiredBind);
        LocalJobsTests.FramesUntil(() => Alert() != null && Alert() != alert);
        Assert.Same(menu, ShowNetworkError.csDelegate);
        Assert.Empty(server.State.Players);
        Assert.False(onApplicationLaunched.hasLoggedIn);
    }

    [Fact]
    public void AClientOfTheMinimumVersionGoesOnToTheDeviceCheck()
    {
        server.MinVersion = NoticeController.NOTICE_VERSION;
        RunMenuUntil(() => PartitionServerController.getInstance().serverList.Count > 0);
        Assert.Equal(server.Url, PartitionServerController.getInstance().serverList[0].url);
        TapLoginAsGuest();
        // a new device: the server's answer leads to the register screen
        LocalJobsTests.FramesUntil(() => TemporyData.getInstance().checkMacResp != null);
        Assert.Equal(Response.OK, TemporyData.getInstance().checkMacResp.status);
        Assert.False(TemporyData.getInstance().checkMacResp.hasRegisteredBefore);
        for (int i = 0; i < 10; i++)
        {
            EngineHost.Frame(0.05f);
        }
        Assert.Null(Alert());
    }

    [Fact]
    public void OnlyTheServerListIsOpenToAnOlderClient()
    {
        server.MinVersion = NoticeController.NOTICE_VERSION;
        Request check = RequestFactory.instanceHttpRequest(RequestType.CHECK_MACADDRESS, new CheckMacRequestParam("device-1"));
        Assert.Contains("\"version\":" + NoticeController.NOTICE_VERSION + ",", check.toJson());
        Assert.Equal(Response.OK, Status(server.Handle(check.toJson())));

        // the same requests from a client that sends no version (as before it did)
        Response refused = ResponseFactory.HandleResponse(RequestType.CHECK_MACADDRESS,
            server.Handle("{\"type\":" + (int)RequestType.CHECK_MACADDRESS + ",\"uid\":-1,\"param\":{\"mac\":\"device-1\"}}"));
        Assert.IsType<CheckMacResponse>(refused);
        Assert.Equal(Response.ERROR, refused.status);
        Assert.Equal((int)ResponseErrorCode.CLIENT_VERSION_OLD, refused.errorCode);
        Assert.Equal(Response.OK, Status(server.Handle("{\"type\":" + (int)RequestType.GET_PARTITION_SERVER + ",\"uid\":-1,\"param\":{}}")));
    }

    private static int Status(string reply)
    {
        return (int)System.Text.Json.Nodes.JsonNode.Parse(reply)["status"];
    }
}

/// <summary>
/// The app-rating prompt, built from its prefab as the scene's prefab files hold it.
/// </summary>
public class LocalJobs2Tests : IClassFixture<NetworkFixture>
{
    private readonly NetworkFixture fixture;

    public LocalJobs2Tests(NetworkFixture fixture)
    {
        this.fixture = fixture;
    }

    [Fact]
    public void TheRatingPromptShowsItsButtonsAndKeepsTheAnswer()
    {
        // the prompt's prefab: its text and three buttons, each button sending to the prompt
        GameObject prefab = (GameObject)TALVENO.YEObject("TALVENOAppraisalView");
        if (prefab.GetComponent<TALVENOAppraisalView>() == null)
        {
            TALVENOAppraisalView carried = prefab.AddComponent<TALVENOAppraisalView>();
            Field(carried, "lab_Content", new GameObject("lab_Content").AddComponent<MDSQYText>());
            foreach (string[] b in new[] { new[] { "btn_Cancel", "OnBtnCancel" }, new[] { "btn_Other", "OnBtnOther" }, new[] { "btn_Ok", "OnBtnOk" } })
            {
                MDSQYButton button = new GameObject(b[0]).AddComponent<MDSQYButton>();
                button.transform.parent = prefab.transform;
                button.go_Receive = prefab;
                button.str_Send = b[1];
                button.title = new GameObject("title").AddComponent<MDSQYText>();
                button.title.transform.parent = button.transform;
                Field(carried, b[0], button);
            }
            ((MDSQYText)Field(carried, "lab_Content")).transform.parent = prefab.transform;
        }
        TALVENOPart1Controller part1 = TALVENOPart1Controller.part1Instance;
        GameObject made = null;
        if (part1 == null)
        {
            made = new GameObject("Part_1");
            part1 = made.AddComponent<TALVENOPart1Controller>();
        }
        try
        {
            // two answers: "other" (later) keeps 1, OK (rated) keeps 2
            int[] kept = new int[2];
            string[] answers = { "OnBtnOther", "OnBtnOk" };
            for (int a = 0; a < answers.Length; a++)
            {
                TALVENOAppraisalView view = TALVENOAppraisalView.CreateAppraisalView();
                view.alertTag = 30;
                // no first-commit file opens the prompt; its answers go to Part 1's alert handler,
                // as for the other login-chain dialogs
                view.myAlertViewBehaviour += (MDBaseAlertView.AlertViewBehaviour)Delegate.CreateDelegate(typeof(MDBaseAlertView.AlertViewBehaviour),
                    part1, typeof(TALVENOPart1Controller).GetMethod("AlertViewWithBehaviourEnd", BindingFlags.Instance | BindingFlags.NonPublic));
                view.showButtons(2);
                Assert.Equal(StringsController.GetString(1296), ((MDSQYText)Field(view, "lab_Content")).text);
                Assert.Equal(StringsController.GetString(1299), ((MDSQYButton)Field(view, "btn_Ok")).title.text);
                Assert.False(((MDSQYButton)Field(view, "btn_Other")).gameObject.activeSelf);
                view.showView();
                LocalJobsTests.FramesUntil(() => view.transform.localScale == Vector3.one);

                PlayerPrefs.SetInt("AppraisalStateKey", 0);
                // what the button does on a tap (MDSQYButton: go_Receive, str_Send)
                view.SendMessage(answers[a], SendMessageOptions.RequireReceiver);
                // hidden (the prompt shrinks), then destroyed
                LocalJobsTests.FramesUntil(() => view == null);
                kept[a] = PlayerPrefs.GetInt("AppraisalStateKey", 0);
            }
            Assert.Equal(new[] { 1, 2 }, kept);
        }
        finally
        {
            if (made != null)
            {
                UnityEngine.Object.DestroyImmediate(made);
            }
        }
    }

    private static object Field(object target, string name)
    {
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    private static void Field(object target, string name, object value)
    {
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
