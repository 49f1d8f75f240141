using System;
using System.Reflection;
using UnityEngine;

namespace Launch
{
    /// <summary>
    /// The player's part where the game waits for a tap (there is no touch input here): each frame,
    /// what is on the screen decides the tap, made through the handler the button would call.
    /// First launch: login, "play as guest", the guide girl's messages, a name and ENTER_NAME, then
    /// ENTER_PET for the pet the game picked; the win screen of a tutorial fight where the guide's
    /// hand is. A known device is logged in by the game itself.
    /// </summary>
    public static class Player
    {
        /// <summary>
        /// The name typed on the register screen.
        /// </summary>
        public static string Name = "Newcomer";

        /// <summary>
        /// The server chosen on the login screen's list before LOGIN (null: the one the game
        /// selects).
        /// </summary>
        public static string Partition;

        private static bool listTapped;
        private static bool serverTapped;

        private static bool loginTapped;
        private static bool nameTyped;
        private static bool petTapped;

        /// <summary>
        /// True once the register screen has been sent (a new player).
        /// </summary>
        public static bool Registered
        {
            get { return petTapped; }
        }
        private static string guideSaid;
        private static int framesWithServers;

        public static void Frame()
        {
            TapLogin();
            TapGuest();
            TapGuide();
            TapWinScreen();
            Register();
        }

        private static int winScreenWait;

        /// <summary>
        /// The win screen of a tutorial fight, where the guide's hand is: tapped each time its
        /// replies are in (its level-up, its new pets) until it closes and the hand moves on.
        /// </summary>
        private static void TapWinScreen()
        {
            GameObject on = Taps.HandOn;
            RedUILisener button = on != null && on.name == GUIDE_TARGET.GT_FightWin.ToString() ? on.GetComponent<RedUILisener>() : null;
            if (button == null || ++winScreenWait < Taps.QUIET_FRAMES)
            {
                return;
            }
            winScreenWait = 0;
            Console.WriteLine("player: taps the win screen");
            Taps.Press(button);
        }

        /// <summary>
        /// The login button, once the server list is on the login screen (Menu.onButtonClick(BTN_LOGIN)).
        /// </summary>
        private static void TapLogin()
        {
            if (loginTapped || onApplicationLaunched.partitionServer == null || onApplicationLaunched.partitionServer.serverList.Count == 0)
            {
                return;
            }
            Menu menu = UnityEngine.Object.FindObjectOfType(typeof(Menu)) as Menu;
            if (menu == null || ++framesWithServers < 3)
            {
                return;
            }
            if (Partition != null && !ChooseServer(menu))
            {
                return;
            }
            loginTapped = true;
            Console.WriteLine("player: taps LOGIN");
            menu.gameObject.SendMessage("onButtonClick", 0, SendMessageOptions.RequireReceiver);
        }

        /// <summary>
        /// The server list (Menu.onButtonClick(BTN_SERVERLIST)), then the server of that name in it
        /// (ServerItemCtrl.OnButtonClick, left or right of its row); true once the list has closed.
        /// </summary>
        private static bool ChooseServer(Menu menu)
        {
            if (!listTapped)
            {
                listTapped = true;
                Console.WriteLine("player: taps SERVERLIST");
                menu.gameObject.SendMessage("onButtonClick", 1, SendMessageOptions.RequireReceiver);
                return false;
            }
            if (UnityEngine.Object.FindObjectOfType(typeof(ServerListCtrl)) == null)
            {
                return serverTapped;
            }
            if (serverTapped)
            {
                return false;
            }
            string shown = ShowModifyServerName.showModifiedServerName(Partition);
            foreach (ServerItemCtrl row in UnityEngine.Object.FindObjectsOfType(typeof(ServerItemCtrl)))
            {
                string[] sides = { "txtLeftServer", "txtRightServer" };
                for (int side = 0; side < sides.Length; side++)
                {
                    MDSQYText label = (MDSQYText)typeof(ServerItemCtrl).GetField(sides[side], BindingFlags.NonPublic | BindingFlags.Instance).GetValue(row);
                    if (row.gameObject.activeInHierarchy && label != null && label.text == shown)
                    {
                        serverTapped = true;
                        Console.WriteLine("player: taps server " + Partition);
                        row.gameObject.SendMessage("OnButtonClick", side, SendMessageOptions.RequireReceiver);
                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The first launch's account window: "play as guest".
        /// </summary>
        private static void TapGuest()
        {
            BindThirdPartyAccount bind = UnityEngine.Object.FindObjectOfType(typeof(BindThirdPartyAccount)) as BindThirdPartyAccount;
            if (bind != null)
            {
                Console.WriteLine("player: taps GUEST");
                bind.OnBtnGuest();
            }
        }

        /// <summary>
        /// The guide girl: her message is read, then she is tapped away once she is in.
        /// </summary>
        private static void TapGuide()
        {
            TALVENOHelpWoman woman = UnityEngine.Object.FindObjectOfType(typeof(TALVENOHelpWoman)) as TALVENOHelpWoman;
            if (woman == null || !woman.isShowing)
            {
                guideSaid = null;
                return;
            }
            if (guideSaid != woman.message)
            {
                guideSaid = woman.message;
                Console.WriteLine("guide: " + guideSaid);
            }
            woman.OnBtnHidden();
        }

        /// <summary>
        /// The register screen: the name typed and ENTER_NAME; then, once the game has picked the
        /// first pet, ENTER_PET.
        /// </summary>
        private static void Register()
        {
            RegisterController register = UnityEngine.Object.FindObjectOfType(typeof(RegisterController)) as RegisterController;
            // lstNames: the screen has started (Start hides it until the guide girl has spoken)
            if (register == null || register.lstNames == null || TALVENOHelpWomanShowing())
            {
                return;
            }
            if (!nameTyped)
            {
                nameTyped = true;
                register.sc_Input.text = Name;
                Console.WriteLine("player: types \"" + Name + "\", taps ENTER_NAME");
                register.OnButtonClick(RegisterController.ENTER_NAME);
            }
            else if (!petTapped && RegisterController.basicPetNum >= 0)
            {
                petTapped = true;
                PetData pet = onApplicationLaunched.petController.getPetDataFromNum(RegisterController.basicPetNum);
                Console.WriteLine("player: takes pet " + RegisterController.basicPetNum + " (" + (pet != null ? pet.name : "?") + "), taps ENTER_PET");
                register.OnButtonClick(RegisterController.ENTER_PET);
            }
        }

        internal static bool TALVENOHelpWomanShowing()
        {
            TALVENOHelpWoman woman = UnityEngine.Object.FindObjectOfType(typeof(TALVENOHelpWoman)) as TALVENOHelpWoman;
            return woman != null && woman.isShowing;
        }
    }
}
