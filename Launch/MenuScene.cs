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
            // account: the scene's main camera, which the server list's scroll list measures
            // itself with
            Camera camera = Root<Camera>("Main Camera");
            camera.gameObject.tag = "MainCamera";
            camera.transform.position = new Vector3(0f, 0f, -50f);
            camera.orthographic = true;
            camera.orthographicSize = 4.8f;
            // the activities' keeper (ExcessDataManager.Instance, kept on load), made here on the main
            // thread: the login's EXCESS_LIST reply reaches it on the reply thread (EventCenter)
            Object.DontDestroyOnLoad(ExcessDataManager.Instance);
        }
    }
}
