using System;
using System.Reflection;
using UnityEngine;

namespace Launch
{
    /// <summary>
    /// With --battle FLOOR, the player's taps into that floor's fight once the main menu is up and the
    /// helpers have arrived: the floor (as the mission view opens it), the first helper and the first
    /// team, then OK on the fight confirmation (TALVENOPart1Controller.FightConfirmOK, which sends
    /// GET_BATTLE_INFO and loads "Game" on the reply). In the fight there is no touch: the game's own
    /// auto battle makes the moves; back in "Menu2_" the menu reports the result (WIN_BATTLE).
    /// </summary>
    public static class Battle
    {
        /// <summary>
        /// The floor to fight on (-1: none, or already entered).
        /// </summary>
        public static int Floor = -1;

        /// <summary>
        /// A fight was entered through the taps above (the player takes the auto button in it).
        /// </summary>
        private static bool fighting;

        public static void Frame()
        {
            if (fighting && EmptyLoad.str_LoadedLevelName == "Game")
            {
                Auto();
                Results();
                return;
            }
            TALVENOPart1Controller part1 = TALVENOPart1Controller.part1Instance;
            if (Floor < 0 || part1 == null || EmptyLoad.str_LoadedLevelName != "Menu2_"
                || !onApplicationLaunched.playerController.assistantCtrl.getAssistantList(out var helpers))
            {
                return;
            }
            int floor = Floor;
            Floor = -1;
            DungeonsUI dungeonsUI = null;
            Dungeons dungeons = null;
            SubDungeons subDungeons = null;
            if (onApplicationLaunched.dungeonsController.isAvaliable(floor, ref dungeonsUI, ref dungeons, ref subDungeons) != 1)
            {
                Console.WriteLine("player: floor " + floor + " is not open");
                return;
            }
            Console.WriteLine("player: fights on floor " + floor + " (" + subDungeons.floorname + ") with helper " + helpers[0].name);
            Tap(() => part1.MissonViewToSelectHelperView(dungeonsUI, dungeons, subDungeons));
            // what the tap on the helper and OK on the confirmation set
            TALVENODataManager dm = TALVENODataManager.getInstance();
            dm.mHelperPet = onApplicationLaunched.petController.getPetObject(helpers[0].assisPet);
            dm.curFriendHelper = helpers[0];
            dm.mSubDungonesID = floor;
            dm.mSubDungones = subDungeons;
            dm.mPetTeamIndex = 1;
            FieldInfo confirmation = typeof(TALVENOPart1Controller).GetField("cs_fightConfirm", BindingFlags.NonPublic | BindingFlags.Instance);
            if (confirmation.GetValue(part1) == null)
            {
                confirmation.SetValue(part1, new GameObject("TALVENOFightConfirmation").AddComponent<TALVENOFightConfirmation>());
            }
            Tap(part1.FightConfirmOK);
            fighting = true;
        }

        /// <summary>
        /// The auto button, once the board waits for the player's move and the game offers auto
        /// battle (GamingUI.IsAutoBattleEnable): BanAutoBattleManager then makes the moves. It
        /// makes one in the Connecting state, so at each turn the board waits for a move the
        /// button hands it on (the game's sources hold no other step from Input to Connecting
        /// while the auto battle is in use).
        /// </summary>
        internal static void Auto()
        {
            Manager manager = Manager.St_Self;
            if (manager == null || GamingUI.St_Self == null || manager.GetState() != Manager.State.Input)
            {
                return;
            }
            if (BanAutoBattleManager.InUse())
            {
                // not once the match is decided (the last move's result still plays)
                if (!manager.b_HasWin && manager.myPetManager.list_OurPetsIndex.Count > 0 && manager.myPetManager.list_EnemyPetsIndex.Count > 0)
                {
                    Tap(() => manager.SetState(Manager.State.Connecting));
                }
                return;
            }
            if (!GamingUI.St_Self.IsAutoBattleEnable())
            {
                Console.WriteLine("player: no auto battle offered (level " + onApplicationLaunched.playerController.ur_level
                    + ", " + onApplicationLaunched.playerController.autoBattleCount + " auto battles)");
                fighting = false;
                return;
            }
            Console.WriteLine("player: taps AUTO");
            Tap(() => BanAutoBattleManager.Instance.Show());
        }

        /// <summary>
        /// The view a result screen slid in last, tapped once.
        /// </summary>
        private static Component tapped;

        /// <summary>
        /// The result screens: "Yes" on the tips of a win (back to the menu) or a loss, and on a
        /// loss "No" on the revive offer, then "Yes" on the alert that asks to give up.
        /// </summary>
        internal static void Results()
        {
            Tap("Yes", Shown<BanTipsView>(BanWinController._Instance));
            Tap("Yes", Shown<BanTipsView>(BanFailedController._Instance));
            Tap("No", Shown<BanFailedView>(BanFailedController._Instance));
            Tap("Yes", Shown<BanAlertView>(BanFailedController._Instance));
        }

        private static T Shown<T>(BanViewConroller screen) where T : Component
        {
            if (screen == null || screen.InMove)
            {
                return null;
            }
            T[] views = screen.GetComponentsInChildren<T>();
            return views.Length > 0 ? views[views.Length - 1] : null;
        }

        /// <summary>
        /// A tap on the view's button of that name (the button sends ButtonMessage with itself).
        /// </summary>
        private static void Tap(string button, Component view)
        {
            if (view == null || view == tapped)
            {
                return;
            }
            tapped = view;
            Console.WriteLine("player: taps " + button + " on " + view.GetType().Name);
            GameObject go = new GameObject(button);
            Tap(() => view.gameObject.SendMessage("ButtonMessage", go, SendMessageOptions.RequireReceiver));
        }

        /// <summary>
        /// A tap's handler; as in the Unity player, an exception in it is logged and the frames go on.
        /// </summary>
        internal static void Tap(System.Action handler)
        {
            try
            {
                handler();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e);
            }
        }
    }
}
