using System;
using System.Reflection;
using UnityEngine;

namespace Launch
{
    /// <summary>
    /// With --pvp, the player's taps into an arena fight once the main menu is up: the arena button
    /// of the main view (TALVENOPart1Controller.OnBtnMainView(2), which checks level 20 and the
    /// extended team and sends PVP_BASE_INFO), the search button of the arena (PVP_SEARCH_INFO), and
    /// the fight button of the ready view that shows the opponent (PVPSystem.GotoBattle: "Game" with
    /// BanBattle.g_B_UseBall false against the opponent's team). The fight is played as the PVE one
    /// (Battle); back in "Menu2_" the menu sends PVP_CALC_INFO and the arena shows the result. A
    /// new player's first fight is the arena's guided one, which the client ends itself (PVP_FINISH):
    /// then OK on its result and a second search and fight, which the server scores.
    /// </summary>
    public static class Pvp
    {
        /// <summary>
        /// The arena is to be entered (false: not asked, or already entered).
        /// </summary>
        public static bool Wanted;

        private enum Step
        {
            Menu,
            Arena,
            Ready,
            Fight,
            Again,
            Calc,
            Done,
        }

        private static Step step = Step.Menu;

        /// <summary>
        /// The fight entered is the arena's guided first one (PVPDataManager.IsPvPHelp); the
        /// "Game" scene was played.
        /// </summary>
        private static bool guided;
        private static bool played;

        /// <summary>
        /// The menu (its Part 1) the arena's prefabs were given their components for.
        /// </summary>
        private static TALVENOPart1Controller registered;

        public static void Frame()
        {
            if (step != Step.Menu || Wanted)
            {
                Prefabs();
            }
            switch (step)
            {
                case Step.Menu:
                    Menu();
                    break;
                case Step.Arena:
                    if (PVPSystem.Instance != null && PVPDataManager.Instance.baseInfo != null)
                    {
                        PVPBaseInfo info = PVPDataManager.Instance.baseInfo;
                        Console.WriteLine("player: in the arena (score " + info.score + ", " + info.totalCount + " fights), taps search");
                        step = Step.Ready;
                        Battle.Tap(() => PVPSystem.Instance.OnPrimaryClicked((int)EPVPViewState.Searching));
                    }
                    break;
                case Step.Ready:
                    Ready();
                    break;
                case Step.Fight:
                    if (EmptyLoad.str_LoadedLevelName == "Game")
                    {
                        played = true;
                        Battle.Auto();
                        Battle.Results();
                    }
                    else if (played && EmptyLoad.str_LoadedLevelName == "Menu2_" && PVPSystem.Instance != null && PVPDataManager.Instance.calcInfo != null)
                    {
                        played = false;
                        Console.WriteLine("player: back from the arena fight, " + (PVPDataManager.Instance.calcInfo.win ? "won" : "lost"));
                        step = guided ? Step.Again : Step.Calc;
                    }
                    break;
                case Step.Again:
                    Again();
                    break;
                case Step.Calc:
                    Calc();
                    break;
            }
        }

        /// <summary>
        /// The arena's prefabs (Pack/galbelixPrefabs), which the game loads by name and then asks
        /// for their component: the arena, its main view, the search screen, the ready view and
        /// the pets' view;
        /// once per load of the menu (Prefabs.Register's way: the stand-in keeps a loaded prefab).
        /// </summary>
        private static void Prefabs()
        {
            if (EmptyLoad.str_LoadedLevelName != "Menu2_" || registered == TALVENOPart1Controller.part1Instance)
            {
                return;
            }
            registered = TALVENOPart1Controller.part1Instance;
            Carries<PVPSystem>("PVPSystem");
            Carries<PVPPrimary>("PVPPrimary");
            Carries<Searching>("Searching");
            Carries<PVPReady>("PVPReady");
            // the pets of the teams the main view and the ready view show
            TALVENOPetView pet = Carries<TALVENOPetView>((GameObject)TALVENO.YEObject("TALVENOPetView"));
            // its texts and pictures are drawn
            foreach (Component part in pet.GetComponentsInChildren<Component>())
            {
                if ((part is EzSpriteText || part is SXImage || part is SXSprite) && part.GetComponent<MeshRenderer>() == null)
                {
                    part.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
                }
            }
        }

        private static T Carries<T>(string name) where T : Component
        {
            return Carries<T>(GalbelixLoadPrefab.GetPrefab(name));
        }

        private static T Carries<T>(GameObject prefab) where T : Component
        {
            return Launch.Prefabs.Carries<T>(prefab);
        }

        /// <summary>
        /// The arena button of the main view, once it is on show after the login.
        /// </summary>
        private static void Menu()
        {
            TALVENOPart1Controller part1 = TALVENOPart1Controller.part1Instance;
            if (!Wanted || part1 == null || EmptyLoad.str_LoadedLevelName != "Menu2_" || !onApplicationLaunched.hasLoggedIn
                || SQYUIController.uiCtrlInstance == null || SQYUIController.uiCtrlInstance.CurrentPartIndex != 0)
            {
                return;
            }
            Wanted = false;
            step = Step.Arena;
            Console.WriteLine("player: taps the arena (level " + onApplicationLaunched.playerController.ur_level
                + ", extended team " + onApplicationLaunched.petController.hasBeenExtendedTeam + ")");
            Battle.Tap(() => part1.OnBtnMainView(2));
        }

        /// <summary>
        /// The fight button of the ready view (its index 12), once the search found an opponent.
        /// </summary>
        private static void Ready()
        {
            PVPSystem arena = PVPSystem.Instance;
            if (arena == null || arena.currMode != EPVPViewState.Ready)
            {
                return;
            }
            PVPReadyData ready = PVPDataManager.Instance.readyInfo;
            PVPReady view = (PVPReady)Field(arena, "mReady");
            Console.WriteLine("player: opponent " + ready.otherName + " (" + ready.otherID + ", level " + ready.otherLevel + ", score "
                + ready.otherScore + ", " + ready.petList.Count + " pets), taps fight");
            step = Step.Fight;
            guided = PVPDataManager.Instance.IsPvPHelp;
            Battle.Tap(() => view.gameObject.SendMessage("OnClicked", 12, SendMessageOptions.RequireReceiver));
        }

        /// <summary>
        /// The guided first fight ends on the client (PVP_FINISH) with its result on show: OK on it
        /// (the result view's button 3, back to the arena's main view), then search again; the next
        /// fight is scored by the server.
        /// </summary>
        private static void Again()
        {
            PVPCalcView result = (PVPCalcView)Field(PVPSystem.Instance, "mCalc");
            if (result == null)
            {
                return;
            }
            Console.WriteLine("player: the guided first fight is over, taps OK and search again");
            step = Step.Ready;
            Battle.Tap(() => result.gameObject.SendMessage("OnBtnClick", 3, SendMessageOptions.RequireReceiver));
            Battle.Tap(() => PVPSystem.Instance.OnPrimaryClicked((int)EPVPViewState.Searching));
        }

        private static object Field(PVPSystem arena, string name)
        {
            return typeof(PVPSystem).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(arena);
        }

        /// <summary>
        /// The result the server sent for the fight (PVP_CALC_INFO), as the arena shows it.
        /// </summary>
        private static void Calc()
        {
            PVPBaseInfo info = PVPDataManager.Instance.baseInfo;
            PVPCalcData calc = PVPDataManager.Instance.calcInfo;
            if (calc.infoID <= 0)
            {
                return;
            }
            step = Step.Done;
            Console.WriteLine("arena result: " + (calc.win ? "won" : "lost") + " against " + calc.info.ur_name + ", report " + calc.infoID
                + ", score now " + info.score + ", honour " + info.honor);
        }
    }
}
