using UnityEngine;

namespace Launch
{
    public static partial class Scenes
    {
        /// <summary>
        /// "Menu", the first scene: the bootstrapper (tables, controllers), the network alerts and the
        /// login screen with its inspector prefabs.
        /// </summary>
        private static void Menu()
        {
            InstanceOnce instanceOnce = Root<InstanceOnce>("InstanceOnce");
            Root<HandleNetwork>("HandleNetwork");
            Root<TALVENOFontController>("TALVENOFontController");
            Menu menu = Root<Menu>("Menu");
            menu.instanceOnce = instanceOnce;
            menu.WaitingPrefab = Inspector.Asset<LoginProgress>("Waiting").gameObject;
            menu.LoginTipsPrefab = Inspector.Asset<LoginTips>("LoginTips").gameObject;
            menu.ServerListPrefab = Inspector.Asset("ServerList");
            menu.go_TextUI = Inspector.Asset("TextUI");
        }
    }
}
