using UnityEngine;

namespace Launch
{
    public static partial class Scenes
    {
        /// <summary>
        /// "Menu2_", the main menu: the UI camera and the menu's managers, the network controller,
        /// the player bar, and the hub SQYUIController with the six Part controllers as its children.
        /// </summary>
        private static void Menu2()
        {
            // the UI camera is the scene's main camera: orthographic, looking at the menu's plane
            RedUICamera uiCamera = Root<RedUICamera>("RedUICamera");
            uiCamera.gameObject.tag = "MainCamera";
            uiCamera.transform.position = new Vector3(0f, 0f, -50f);
            Camera camera = uiCamera.gameObject.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 4.8f;
            Root<TALVENOFontController>("TALVENOFontController");
            Root<Music>("Music");
            Root<TALVENOPrefabsManager>("TALVENOPrefabsManager");
            Root<TALVENONetController>("TALVENONetController");
            Root<HandleNetwork>("HandleNetwork");
            Root<TALVENOHelpManager>("HelpManager");

            SQYUIPlayer bar = Root<SQYUIPlayer>("PlayerBar");
            bar.cs_Avatar = Child<TALVENOAvatarController>(bar, "Avatar");
            Inspector.Fill(bar.cs_Avatar);
            bar.cs_TopInfo = Child<TALVENOTopInfoController>(bar, "TopInfo");

            SQYUIController ui = Root<SQYUIController>("UIController");
            Child<TALVENOPart1Controller>(ui, "Part_1");
            Child<TALVENOPart2Controller>(ui, "Part_2");
            Child<TALVENOPart3Controller>(ui, "Part_3");
            TALVENOPart4Controller part4 = Child<TALVENOPart4Controller>(ui, "Part_4");
            part4.uiCtrl = ui;
            part4.AnimationObj = new GameObject[5];
            Child<TALVENOPart5Controller>(ui, "Part_5").uiCtrl = ui;
            Child<TALVENOPart6Controller>(ui, "Part_6").uiCtrl = ui;
            // account: the platform account binding's answers (HandleThirdPartyAccount.instance,
            // Part6Index1)
            Root<HandleThirdPartyAccount>("HandleThirdPartyAccount");

            // the store's purchase logic (BuyStone.Instance): the gem shop's store callbacks hand
            // their orders to it
            Root<BuyStone>("BuyStone");

            // the Parts' lists have drawn scroll bars (TALVENOScrollView.CalculateMaxOffset)
            foreach (TALVENOScrollView list in ui.gameObject.GetComponentsInChildren<TALVENOScrollView>(true))
            {
                if (list.processBar != null && list.processBar.GetComponent<MeshRenderer>() == null)
                {
                    list.processBar.gameObject.AddComponent<MeshRenderer>();
                }
            }

            // the bottom bar's buttons, each sending its Part's index to the hub, and the top bar's
            // XQ button (the talents), where the tutorial's hand points at them; the adventure
            // button (Part 1) is the tutorial's GT_AdventureBtn
            ui.go_PartButtons = new GameObject[SQYUIController.PART_COUNT];
            for (int i = 0; i < ui.go_PartButtons.Length; i++)
            {
                ui.go_PartButtons[i] = Inspector.Child(ui.gameObject, i == 0 ? GUIDE_TARGET.GT_AdventureBtn.ToString() : "PartButton" + (i + 1));
                HubButton(ui, ui.go_PartButtons[i], "OnBtnPartWithIndex").value = i;
            }
            ui.go_XQButton = Inspector.Child(ui.gameObject, "XQButton");
            HubButton(ui, ui.go_XQButton, "OnBtnXQ").b_SendValue = false;
        }

        private static TALVENOButton HubButton(SQYUIController ui, GameObject go, string send)
        {
            TALVENOButton button = go.AddComponent<TALVENOButton>();
            button.go_Receive = ui.gameObject;
            button.str_Send = send;
            button.b_SendValue = true;
            return button;
        }
    }
}
