using UnityEngine;

/// <summary>
/// Google+ sign-in on top of the game's own account logic. No Google sign-in is available here,
/// so no profile is ever set: the player is reported as not signed in and plays on the game's own
/// account. Also holds what the login screen passes on (country, device, chosen server's
/// download addresses) and sends the game's analytics events.
/// </summary>
public class GooglePlusAccountManager
{
    public class GooglePlusProfile
    {
        public string id;
        public string name;
        public string photo_url;
    }

    //analytics event names
    public static class PANGEA_EVENTS
    {
        public const string DT_FINAL_BOSS = "DT_FINAL_BOSS";
        public const string DT_GOOGLE_PLUS_SIGN_IN_SUCCESS = "DT_GOOGLE_PLUS_SIGN_IN_SUCCESS";
        public const string DT_TAP_BATTLE = "DT_TAP_BATTLE";
        public const string DT_TAP_BUY_PACKAGE = "DT_TAP_BUY_PACKAGE";
        public const string DT_TAP_COMBINE = "DT_TAP_COMBINE";
        public const string DT_TAP_DUNGEON = "DT_TAP_DUNGEON";
        public const string DT_TAP_EVOLVE = "DT_TAP_EVOLVE";
        public const string DT_TAP_GIFTS = "DT_TAP_GIFTS";
        public const string DT_TAP_GITFTS_RECEIVE = "DT_TAP_GITFTS_RECEIVE";
        public const string DT_TAP_INVITE = "DT_TAP_INVITE";
        public const string DT_TAP_NORMAL_PVP = "DT_TAP_NORMAL_PVP";
        public const string DT_TAP_PVP_OPPONENT_SEARCH = "DT_TAP_PVP_OPPONENT_SEARCH";
        public const string DT_TAP_PVP_SHOP = "DT_TAP_PVP_SHOP";
        public const string DT_TAP_QUEST = "DT_TAP_QUEST";
        public const string DT_TAP_SOCIAL = "DT_TAP_SOCIAL";
        public const string DT_TUTORIAL_PART1_END = "DT_TUTORIAL_PART1_END";
        public const string DT_TUTORIAL_PART1_START = "DT_TUTORIAL_PART1_START";
        public const string DT_TUTORIAL_PART2_END = "DT_TUTORIAL_PART2_END";
        public const string DT_TUTORIAL_PART2_START = "DT_TUTORIAL_PART2_START";
        public const string DT_TUTORIAL_PART3_END = "DT_TUTORIAL_PART3_END";
        public const string DT_TUTORIAL_PART3_START = "DT_TUTORIAL_PART3_START";
        public const string DT_TUTORIAL_TEST_POINT1 = "DT_TUTORIAL_TEST_POINT1";
        public const string DT_TUTORIAL_TEST_POINT10 = "DT_TUTORIAL_TEST_POINT10";
        public const string DT_TUTORIAL_TEST_POINT2 = "DT_TUTORIAL_TEST_POINT2";
        public const string DT_TUTORIAL_TEST_POINT3 = "DT_TUTORIAL_TEST_POINT3";
        public const string DT_TUTORIAL_TEST_POINT4 = "DT_TUTORIAL_TEST_POINT4";
        public const string DT_TUTORIAL_TEST_POINT5 = "DT_TUTORIAL_TEST_POINT5";
        public const string DT_TUTORIAL_TEST_POINT9 = "DT_TUTORIAL_TEST_POINT9";
    }

    private static GooglePlusAccountManager _instance;

    //the signed-in Google profile; null: not signed in
    public GooglePlusProfile profile;
    //the profile of the previous sign-in, shown until a new one arrives
    public GooglePlusProfile previousProfile;

    public string CountryCode;
    public string DeviceType;
    public bool isTutorialStarted;
    public bool mHasRegisteredBefore;
    public bool mBundleDownloadStatus;
    public string selectedServer_cdn;
    public string selectedServer_up;

    private GooglePlusAccountManager()
    {
    }

    public static GooglePlusAccountManager getInstance()
    {
        if (_instance == null)
        {
            _instance = new GooglePlusAccountManager();
        }
        return _instance;
    }

    /// <summary>
    /// Records an analytics event (no analytics service here: the event goes to the log).
    /// </summary>
    public static void doSendPangeaEvent(string eventName, string value1 = null, string value2 = null)
    {
        Debug.Log("event " + eventName + (value1 != null ? " " + value1 : string.Empty) + (value2 != null ? " " + value2 : string.Empty));
    }

    /// <summary>
    /// Records a purchase event with its count and price.
    /// </summary>
    public static void doSendIAPPangeaEvent(string eventName, string count, string price)
    {
        Debug.Log("purchase event " + eventName + " x" + count + " at " + price);
    }
}
