using System;
using System.Collections.Generic;
using UnityEngine;

namespace Launch
{
    /// <summary>
    /// The gem battle's part of the player. With --battle FLOOR, the taps into that floor's fight
    /// (as Launch/taps/dungeons.txt taps them) once the main menu is up: the dungeon list, the
    /// floor's city and the floor (twice: a new player's first tap asks for the helpers), the first
    /// helper, then OK on the fight confirmation (its own OnBtnOK: its load and colour checks, then
    /// FightConfirmOK, which sends GET_BATTLE_INFO and loads "Game" on the reply). In a PVE fight
    /// the auto button is taken and the game's own auto battle makes the moves (where it offers
    /// none, the player drags the gems);
    /// the result screens are tapped through; back in "Menu2_" the menu reports the result
    /// (WIN_BATTLE).
    /// </summary>
    public static class Battle
    {
        /// <summary>
        /// The floor to fight on (-1: none, or its taps already given).
        /// </summary>
        public static int Floor = -1;

        public static void Frame()
        {
            if (EmptyLoad.str_LoadedLevelName == "Game" && BanBattle.g_B_UseBall)
            {
                Auto();
                Results();
                return;
            }
            if (Floor < 0 || EmptyLoad.str_LoadedLevelName != "Menu2_" || !onApplicationLaunched.hasLoggedIn)
            {
                return;
            }
            int floor = Floor;
            Floor = -1;
            List<string> taps = Taps(floor);
            if (taps == null)
            {
                Console.WriteLine("player: floor " + floor + " is not open");
                return;
            }
            Launch.Taps.Load(taps);
        }

        /// <summary>
        /// The taps from the main menu into the fight on a floor of the normal dungeons, null when
        /// the floor is not open.
        /// </summary>
        public static List<string> Taps(int floor)
        {
            DungeonsController dungeons = onApplicationLaunched.dungeonsController;
            List<DungeonsUI> cities = dungeons.getCommDungoneList();
            for (int city = 0; city < cities.Count; city++)
            {
                List<SubDungeons> floors = dungeons.getCommSubDungoneList(cities[city].dungeons.cityid);
                int row = floors.FindIndex(f => f.floorid == floor);
                if (row >= 0)
                {
                    return new List<string>
                    {
                        "TALVENOPart1Controller OnBtnMainView 4",
                        "row TALVENODungeonsListView " + city,
                        "row TALVENOSubDungeonsListView " + row,
                        "row TALVENOSubDungeonsListView " + row,
                        "row TALVENOHelperListView 0",
                        "TALVENOFightConfirmation OnBtnOK",
                    };
                }
            }
            return null;
        }

        /// <summary>
        /// Said once: the game offers no auto battle.
        /// </summary>
        private static bool noAuto;

        /// <summary>
        /// The auto button, once the board waits for the player's move and the game offers auto
        /// battle (GamingUI.IsAutoBattleEnable): BanAutoBattleManager then makes a move each time
        /// the board waits for one. Where it offers none (the tutorial's floors, no auto battles
        /// left) the player moves by hand (Move).
        /// </summary>
        internal static void Auto()
        {
            Manager manager = Manager.St_Self;
            if (manager == null || GamingUI.St_Self == null || manager.GetState() != Manager.State.Input || BanAutoBattleManager.InUse())
            {
                busy = Time.time;
                return;
            }
            if (!GamingUI.St_Self.IsAutoBattleEnable())
            {
                if (!noAuto)
                {
                    noAuto = true;
                    Console.WriteLine("player: no auto battle offered (level " + onApplicationLaunched.playerController.ur_level
                        + ", " + onApplicationLaunched.playerController.autoBattleCount + " auto battles): moves by hand");
                }
                Move(manager);
                return;
            }
            Console.WriteLine("player: taps AUTO");
            Tap(() => BanAutoBattleManager.Instance.Show());
        }

        /// <summary>
        /// A move by hand under way: the place the finger goes to, and the frame of its last step;
        /// the last time the board was not waiting for a move (the player looks at it a moment
        /// first, as the round's start still has its effects to play).
        /// </summary>
        private static Vector3 dragTo;
        private static int dragStep;
        private static float dragTime = -1f;
        private static float busy;
        private const float LOOK_SECONDS = 1f;

        /// <summary>
        /// The player's move on the board (Manager.data, row by column): a gem dragged onto its
        /// neighbour's place where that makes a line of three (else the first gem one place right),
        /// as a finger put down on it, moved and lifted, one step a frame.
        /// </summary>
        private static void Move(Manager board)
        {
            if (Time.time == dragTime || dragStep == 0 && Time.time - busy < LOOK_SECONDS)
            {
                return;
            }
            dragTime = Time.time;
            if (dragStep == 1)
            {
                EngineHost.PointAt(dragTo);
                dragStep = 2;
                return;
            }
            if (dragStep == 2)
            {
                EngineHost.Release();
                dragStep = 0;
                return;
            }
            int[] move = { 0, 0, 0, 1 };
            for (int i = 0; i < board.I_Hang; i++)
            {
                for (int j = 0; j < board.I_Lie; j++)
                {
                    if (j + 1 < board.I_Lie && Lines(board, i, j, i, j + 1))
                    {
                        move = new[] { i, j, i, j + 1 };
                    }
                    else if (i + 1 < board.I_Hang && Lines(board, i, j, i + 1, j))
                    {
                        move = new[] { i, j, i + 1, j };
                    }
                }
            }
            Console.WriteLine("player: drags the gem at " + move[0] + "," + move[1] + " to " + move[2] + "," + move[3]);
            EngineHost.Press(Camera.mainCamera.WorldToScreenPoint(board.GetPos(move[0], move[1])));
            dragTo = Camera.mainCamera.WorldToScreenPoint(board.GetPos(move[2], move[3]));
            dragStep = 1;
        }

        /// <summary>
        /// The two gems swapped make a line of three through one of them (a gem's kind is its
        /// number of the six kinds; 10000, the useless pearl, is a kind of its own).
        /// </summary>
        private static bool Lines(Manager board, int i, int j, int i2, int j2)
        {
            int[][] data = new int[board.I_Hang][];
            for (int r = 0; r < data.Length; r++)
            {
                data[r] = Array.ConvertAll(board.data[r], v => v == 10000 ? -1 : v % Manager.I_AllPearlCount);
            }
            int kept = data[i][j];
            data[i][j] = data[i2][j2];
            data[i2][j2] = kept;
            return Line(data, i, j) || Line(data, i2, j2);
        }

        private static bool Line(int[][] data, int i, int j)
        {
            int left = j, right = j, up = i, down = i;
            while (left > 0 && data[i][left - 1] == data[i][j])
            {
                left--;
            }
            while (right + 1 < data[i].Length && data[i][right + 1] == data[i][j])
            {
                right++;
            }
            while (up > 0 && data[up - 1][j] == data[i][j])
            {
                up--;
            }
            while (down + 1 < data.Length && data[down + 1][j] == data[i][j])
            {
                down++;
            }
            return right - left >= 2 || down - up >= 2;
        }

        /// <summary>
        /// The view a result screen slid in last, tapped once.
        /// </summary>
        private static Component tapped;

        /// <summary>
        /// The result screens: "Yes" on the tips of a win (back to the menu) or a loss, and on a
        /// loss, unless the next tap is on a result screen (the taps file chooses: "BanFailedView
        /// ButtonMessage Yes" revives, "... No" then "BanAlertView ButtonMessage Yes" gives up),
        /// "No" on the revive offer, then "Yes" on the alert that asks to give up.
        /// </summary>
        internal static void Results()
        {
            Tap("Yes", Shown<BanTipsView>(BanWinController._Instance));
            Tap("Yes", Shown<BanTipsView>(BanFailedController._Instance));
            if (Launch.Taps.Next != null && Launch.Taps.Next.StartsWith("Ban", StringComparison.Ordinal))
            {
                return;
            }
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
