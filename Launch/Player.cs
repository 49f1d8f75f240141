using System;
using UnityEngine;

namespace Launch
{
    /// <summary>
    /// The player's part where the game waits for a tap (there is no touch input here): each frame,
    /// what is on the screen decides the tap, made through the handler the button would call.
    /// First launch: login, "play as guest", the guide girl's messages, a name and ENTER_NAME, then
    /// ENTER_PET for the pet the game picked. A known device is logged in by the game itself.
    /// </summary>
    public static class Player
    {
        /// <summary>
        /// The name typed on the register screen.
        /// </summary>
        public static string Name = "Newcomer";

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
            Register();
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
            loginTapped = true;
            Console.WriteLine("player: taps LOGIN");
            menu.gameObject.SendMessage("onButtonClick", 0, SendMessageOptions.RequireReceiver);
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

        private static bool TALVENOHelpWomanShowing()
        {
            TALVENOHelpWoman woman = UnityEngine.Object.FindObjectOfType(typeof(TALVENOHelpWoman)) as TALVENOHelpWoman;
            return woman != null && woman.isShowing;
        }
    }
}
