using UnityEngine;

namespace Launch
{
    public static partial class Scenes
    {
        /// <summary>
        /// "Game", the gem battle: the main camera, the 3D camera of the pets, the battle manager with
        /// its inspector objects, the battle UI and the stage. Manager.Awake then makes the PvpManager,
        /// which starts TechBattle on the battle the menu chose.
        /// </summary>
        private static void Game()
        {
            GameObject main = new GameObject("Main Camera");
            main.tag = "MainCamera";
            main.AddComponent<Camera>();
            main.transform.position = new Vector3(0f, 0f, -10f);
            roots.Add(main);
            Camera camera3D = Root<Camera>("Camera3D");

            Manager manager = Root<Manager>("Manager");
            GamingUI gamingUI = Root<GamingUI>("GamingUI");
            StageManager stage = Root<StageManager>("StageManager");
            // Unity's serializer creates the [Serializable] field and the inspector's arrays
            manager.myPetManager = new PetManager();
            manager.CubeWeight = new float[Inspector.LIST_LENGTH];
            manager.CubeWeightThree = new float[Inspector.LIST_LENGTH];
            manager.prefab_PvpManager = Inspector.Asset<PvpManager>("PvpManager").gameObject;
            manager.gamingUI = gamingUI;
            manager.camera3D = camera3D;
            stage.camera3D = camera3D;
            Inspector.FillObjects(manager);
            Inspector.Fill(manager);
            Inspector.Fill(gamingUI);
            Inspector.Fill(stage);
        }
    }
}
