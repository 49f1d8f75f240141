/*
 * Polls the game's global state each time Frame is called, and prints a line the first time each
 * milestone holds: tables loaded, server list known, logged in, a fight set up, and the main menu
 * showing. Every milestone has its own flag, so each line prints once. SceneLoaded stores the
 * scene name and re-arms only the fight and menu lines, the two that test that name. Frame never
 * waits for anything, so it must be called repeatedly.
 */
using System;
using System.Text;

namespace Launch
{
    /// <summary>
    /// Prints the steps of the start as the game's own state shows them: tables loaded, server list,
    /// login with the replies that follow it, the main menu on show, a fight's floor and helper.
    /// </summary>
    public static class Watch
    {
        private static bool tables;
        private static bool servers;
        private static bool loggedIn;
        private static bool menuShown;
        private static bool fightShown;
        private static string scene;

        public static void SceneLoaded(string name)
        {
            scene = name;
            menuShown = false;
            fightShown = false;
        }

        public static void Frame()
        {
            // The main task controller is checked as well as the config flag because the printed
            // line reads its task collection.
            if (!tables && onApplicationLaunched.hasLocalConfigReady && onApplicationLaunched.mainTaskController != null)
            {
                tables = true;
                Console.WriteLine("tables loaded: " + onApplicationLaunched.petController.petDataArray.Count + " pets, "
                    + onApplicationLaunched.mainTaskController.allMainTaskCollection.Count + " main tasks");
            }
            if (!servers && onApplicationLaunched.partitionServer != null && onApplicationLaunched.partitionServer.serverList.Count > 0)
            {
                servers = true;
                StringBuilder list = new StringBuilder();
                foreach (PartitionServer s in onApplicationLaunched.partitionServer.serverList.ToArray())
                {
                    // This builds "name (url), name (url)". The separator is skipped for the first
                    // entry because the builder is still empty then.
                    list.Append(list.Length > 0 ? ", " : "").Append(s.name).Append(" (").Append(s.url).Append(")");
                }
                Console.WriteLine("server list: " + list);
            }
            if (!loggedIn && onApplicationLaunched.hasLoggedIn)
            {
                loggedIn = true;
                PlayerController player = onApplicationLaunched.playerController;
                PetDataController pets = onApplicationLaunched.petController;
                int teams = 0;
                // Only teams holding at least one non-null pet are counted. For example, three
                // teams of which just one has a pet give 1.
                foreach (PetTeam team in pets.myTeams)
                {
                    // a team the server filled (the others stay empty)
                    teams += team.team.Exists(p => p != null) ? 1 : 0;
                }
                // The extra line prints only when Player.Registered is set at the moment login is
                // first seen.
                if (Player.Registered)
                {
                    Console.WriteLine("registered: new player " + player.ur_id + " " + player.ur_name);
                }
                Console.WriteLine("logged in as " + player.ur_id + " " + player.ur_name);
                Console.WriteLine("after login: level " + player.ur_level + ", coin " + player.ur_coin + ", stone " + player.ur_stone
                    + "; " + pets.ownedPetsArray.Count + " pets, " + teams + " teams, "
                    + onApplicationLaunched.taskController.todayTaskList.Count + " tasks today, "
                    + onApplicationLaunched.mainTaskController.todayMainTaskList.Count + " main tasks, "
                    + player.friendCtrl.FdList.Count + " friends");
            }
            // The fight is looked up only in the "Game" scene, while BanBattle.g_B_UseBall holds
            // and before the fight line was printed. The line waits until both the sub-dungeon and
            // the friend helper are set, so an earlier frame simply tries again.
            TALVENODataManager fight = scene == "Game" && !fightShown && BanBattle.g_B_UseBall ? TALVENODataManager.getInstance() : null;
            if (fight != null && fight.mSubDungones != null && fight.curFriendHelper != null)
            {
                // the floor and helper that the menu reports the result for
                fightShown = true;
                Console.WriteLine("fight: floor " + fight.mSubDungones.floorid + ", helper " + fight.curFriendHelper.id + " " + fight.curFriendHelper.name);
            }
            // Part index 0 is reported as "Part 1". Both the UI controller and the net controller
            // instances must exist before this line prints.
            if (!menuShown && scene == "Menu2_" && SQYUIController.uiCtrlInstance != null
                && SQYUIController.uiCtrlInstance.CurrentPartIndex == 0 && TALVENONetController.netCtrlInstance != null)
            {
                menuShown = true;
                Console.WriteLine("main menu: Part 1 on show (" + TALVENOPart1Controller.part1Instance.csMainView.name + "), TALVENONetController listening");
            }
        }
    }
}
