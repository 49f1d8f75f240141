using UnityEngine;

namespace Launch
{
    /// <summary>
    /// The prefabs the game loads by path and then asks for a component it does not add itself: the
    /// stand-in Resources hands out a blank object per path, so here each such path gets the component
    /// its prefab carries and the objects its inspector sets. Registered before the game runs; the
    /// game's own Load of the path returns this object.
    /// </summary>
    public static class Prefabs
    {
        /// <summary>
        /// At each scene load (the paths of the language folders are known once InstanceOnce has run).
        /// </summary>
        public static void Register()
        {
            // one rule for the prefabs named after the class they carry
            EngineHost.PlaceholderMade -= NamedAfterItsClass;
            EngineHost.PlaceholderMade += NamedAfterItsClass;
            // the login screen (Menu.initUIText)
            Carries<LoginUI>(ABConstant.ALLEN_PATH_PRE + "/Login_UI");
            // the standard dialog (ShowNetworkError: the login screen's error and version alerts): its
            // buttons have titles and send their taps to the dialog
            TALVENOAlertView alert = Carries<TALVENOAlertView>(TALVENO.YELocalObject("TALVENOBaseAlertView"));
            foreach (MDSQYButton button in alert.GetComponentsInChildren<MDSQYButton>())
            {
                if (button.go_Receive == null)
                {
                    button.go_Receive = alert.gameObject;
                    button.str_Send = button.name == "btn_ok" ? "OnBtnOk" : "OnBtnCancel";
                    Inspector.Fill(button);
                }
            }

            // the register screen (Menu.showServerFullorRegister): name, sex, head and first pet; the
            // pictures the markers are placed on are drawn objects
            RegisterController register = Carries<RegisterController>(ABConstant.ALLEN_PATH_PRE + "/RegisterPanel");
            Drawn(register.Go_Male, register.Go_Female, register.Go_Fire, register.Go_Ice, register.Go_Wood,
                register.Select, register.BigSelect, register.Cover);
            Drawn(register.Go_Heads);

            // the main menu: Part 1's home screen and Part 3's buy-gems view
            Carries<TALVENOMainView>(TALVENO.YEObject("TALVENOMainView"));
            Carries<QQShopBuyStoneView>(PrefabLoader.getPrefab("Pack/XQ/XQShopBuyView", LoadType.GAMEOBJECT));

            // the main menu's team on show (TALVENOMainView.didShowView, back from a fight)
            Inspector.Fill(Carries<ShowFamilyController>(PrefabLoader.getCommonPrefab("Pack/RalsalixResources/Family02", LoadType.GAMEOBJECT)).showFamily);

            // the gem battle ("Game"): a pet's icon on the board (PetManager.ReadPets), the useless
            // pearl gem (a sprite like the others), the stages with their scrolling pieces
            // (StageManager.allStage)
            Carries<SXImage>(PrefabLoader.getPrefab("Pack/Ban/PetIconOrigin", LoadType.GAMEOBJECT));
            Carries<UISprite>(Carries<Gem>("UnPack/Ban/UselessPearl").gameObject);
            // the battle's hints (Manager.myBanBattleHelp, per language; no hint items here)
            Carries<BanBattleHelp>(PrefabLoader.getPrefab("Pack/Ban/BanBattleHelp_JP", LoadType.GAMEOBJECT));
            Carries<BanBattleHelp>("Prefabs/BanBattleHelp_US");
            // the result screens (Manager.Win / Lose): a view controller with its own UI camera and
            // the views it slides in, whose texts are text meshes
            Carries<Camera>(Carries<RedUICamera>(Carries<BanWinController>(PrefabLoader.getPrefab("Pack/BanWinController", LoadType.GAMEOBJECT)).gameObject).gameObject);
            TipsView(Carries<BanWinController>(PrefabLoader.getPrefab("Pack/BanWinController", LoadType.GAMEOBJECT)).prefab_TipsView);
            BanFailedController failed = Carries<BanFailedController>(PrefabLoader.getPrefab("Pack/BanFailedController", LoadType.GAMEOBJECT));
            Carries<Camera>(Carries<RedUICamera>(failed.gameObject).gameObject);
            TipsView(failed.prefab_TipsView);
            BanFailedView failedView = Carries<BanFailedView>(failed.prefab_FailedView);
            Text(failedView.prefab_TextCommon);
            Text(failedView.prefab_TextSmall);
            Text(failedView.prefab_TextCommonLeftUp);
            Carries<EzSpriteText>(failedView.prefab_TextBig);
            BanAlertView giveUp = Carries<BanAlertView>(failed.prefab_AlertView);
            Text(giveUp.prefab_TitleText);
            Text(giveUp.prefab_ContentText);
            Drawn(failedView.prefab_TextBig);
            // the win screen of a floor (TALVENOPart1Controller.ResponseCompeleteDungeons): its
            // labels, the pets and stones it shows, the share card
            TALVENOFightWin win = Carries<TALVENOFightWin>(TALVENO.YEObject("TALVENOFightWin"));
            foreach (Component part in win.gameObject.GetComponentsInChildren<Component>(true))
            {
                if (part is TALVENOFight_Pets || part is TALVENOFight_Stone || part is TALVENOShouFaView)
                {
                    Inspector.Fill(part);
                }
            }
            // the auto battle (BanAutoBattleManager.Instance): how many gems of a colour one move
            // gathers, each count with its weight (hearts, then each colour)
            BanAutoBattleManager auto = Carries<BanAutoBattleManager>(PrefabLoader.getPrefab("Pack/AutoBattleManager", LoadType.GAMEOBJECT));
            auto.healthPowers = new BanAutoBattleManager.Power[]
            {
                new BanAutoBattleManager.Power { Value = 0, Wieght = 1f },
                new BanAutoBattleManager.Power { Value = 3, Wieght = 1f },
            };
            auto.powers = new BanAutoBattleManager.Power[]
            {
                new BanAutoBattleManager.Power { Value = 0, Wieght = 1f },
                new BanAutoBattleManager.Power { Value = 3, Wieght = 2f },
                new BanAutoBattleManager.Power { Value = 4, Wieght = 1f },
                new BanAutoBattleManager.Power { Value = 5, Wieght = 1f },
            };
            for (int i = 0; i < StageManager.I_AllStageCount; i++)
            {
                StagePrefabInfo stage = Carries<StagePrefabInfo>(PrefabLoader.getPrefab("Pack/SceneObj/SceneObj" + i, LoadType.OTHER_RES));
                Carries<StageRepeatObject>(stage.prefab_Normal);
                Carries<StageRepeatObject>(stage.prefab_Boss);
            }
            Home();
            Dungeons();
            Pets();
            Shops();
            Social();
            Tasks();
            Account();
        }

        /// <summary>
        /// The prefabs of the main menu's home screen (Part 1) and its team on show.
        /// </summary>
        private static void Home()
        {
        }

        /// <summary>
        /// The prefabs of dungeons, helpers, the fight confirmation and the gem battle's screens.
        /// </summary>
        private static void Dungeons()
        {
        }

        /// <summary>
        /// The prefabs of the pet screens (Part 2).
        /// </summary>
        private static void Pets()
        {
        }

        /// <summary>
        /// The prefabs of the shops, purchases and lottery (Part 3, Part 4).
        /// </summary>
        private static void Shops()
        {
        }

        /// <summary>
        /// The prefabs of friends, mail, ranking and PVP (Part 5).
        /// </summary>
        private static void Social()
        {
            // the main menu's first screens (home, buy gems) are made again on the way back from
            // a fight: their lists' scroll bars are drawn
            ScrollBars((GameObject)TALVENO.YEObject("TALVENOMainView"));
            ScrollBars((GameObject)PrefabLoader.getPrefab("Pack/XQ/XQShopBuyView", LoadType.GAMEOBJECT));
            // Part 5 (TALVENOPart5Controller.responesEnd): the friend screen, its mail list and the
            // mail bar over it (on the tool bar Go_Delete)
            GameObject friends = (GameObject)PrefabLoader.getPrefab("Pack/quavedex/FriendView/Panel_Friends", LoadType.GAMEOBJECT);
            Carries<FriendCtrl>(friends);
            Carries<MailView>(friends);
            Carries<DeleteInfo>(friends.transform.Find("Go_Delete").gameObject);
            ScrollBars(friends);
            // the menu holds its cells itself (no delegate): it does not scroll
            friends.transform.Find("cs_menuList").GetComponent<TALVENOScrollView>().b_MoveEnable = false;
            // the add-friend view: the friend's id is typed in its text field
            GameObject add = (GameObject)PrefabLoader.getPrefab("Pack/quavedex/FriendView/Panel_AddFriend", LoadType.GAMEOBJECT);
            ScrollBars(add);
            Field(add.transform.Find("txtFrindID").gameObject);
            // a mail opened (MailView.showSingleMsgDetail): the big dialog; a reply is typed in
            // EditAlertView's field
            Dialog(Carries<TALVENOAlertView>(PrefabLoader.getPrefab("Pack/member_a/FriendView/Panel_BigAlertView", LoadType.GAMEOBJECT)));
            // the rows: a friend, one asking to be a friend, a mail
            DrawnParts(Carries<FriendItemCtrl>(PrefabLoader.getPrefab("Pack/quavedex/FriendView/FriendItem", LoadType.GAMEOBJECT)).gameObject);
            Carries<AddFriendItemCtrl>(PrefabLoader.getPrefab("Pack/quavedex/FriendView/AddFriendItem", LoadType.GAMEOBJECT));
            Carries<MailItemCtrl>(PrefabLoader.getCommonPrefab("Pack/robin/MailItem", LoadType.GAMEOBJECT));
            // Part 6's menus (a list, then a row: its title and its icon) and its "summon comrade"
            // panel (Part6Index6.SendToUs): a title, a text, two buttons (send: onBtnClick 1,
            // back: 2) and the code typed; made here unless Part 6's prefabs are made already
            Part6Menu((GameObject)PrefabLoader.getPrefab("Pack/QG/part", LoadType.GAMEOBJECT),
                (GameObject)PrefabLoader.getPrefab("Pack/QG/Item", LoadType.GAMEOBJECT));
            GameObject comrade = (GameObject)PrefabLoader.getPrefab("Pack/QG/mail", LoadType.GAMEOBJECT);
            if (comrade.transform.childCount == 0)
            {
                Carries<MDSQYText>(Inspector.Child(comrade, "Font"));
                Carries<MDSQYText>(Inspector.Child(comrade, "content"));
                Inspector.Child(comrade, "back");
                for (int i = 1; i <= 2; i++)
                {
                    GameObject button = Inspector.Child(comrade, "btn" + i);
                    Carries<MDSQYText>(Inspector.Child(button, "Font"));
                    MDSQYButton tap = Carries<MDSQYButton>(Inspector.Child(button, "button"));
                    tap.str_Send = "onBtnClick";
                    tap.value = i;
                    tap.b_SendValue = true;
                }
                Carries<MDSQYText>(Inspector.Child(comrade, "code"));
            }
            // the ranking (Part 1's ranking button): its list and rows
            ScrollBars(GalbelixLoadPrefab.GetPrefab("RankManager"));
            Carries<RankItemBase>(GalbelixLoadPrefab.GetPrefab("RankItem"));
            // recruiting and the Kakao friends (Part 1's buttons): their lists
            foreach (string view in new[] { "RecruitSystem", "RecruitInfo", "RecruitDetail", "RecruitInviteInfo", "RecruitRewardDetail" })
            {
                ScrollBars(GalbelixLoadPrefab.GetPrefab(view));
            }
            // the places of the recruit grid are tapped (their colliders)
            foreach (RecruitPlayerGridInfo place in GalbelixLoadPrefab.GetPrefab("RecruitInfo").GetComponentsInChildren<RecruitPlayerGridInfo>(true))
            {
                if (place.GetComponent<Collider>() == null)
                {
                    place.gameObject.AddComponent<BoxCollider>();
                }
            }
            // the invitations: a list of rows it holds itself (no delegate), which does not scroll
            GalbelixLoadPrefab.GetPrefab("RecruitInviteInfo").GetComponent<RecruitInviteInfo>().list.b_MoveEnable = false;
            foreach (string view in new[] { "KKFriendListView", "KKRankFriendView", "KKInviteFriendView" })
            {
                ScrollBars((GameObject)TALVENO.YEObject(view));
            }
            // the arena (Part 1's PVP button): the pets of the teams it shows are drawn; its lists
            // (friends to challenge, ranking, reports) and their rows
            DrawnParts((GameObject)TALVENO.YEObject("TALVENOPetView"));
            foreach (string list in new[] { "PVPContest", "PVPRank", "PVPInformation", "PVPRankDetail", "PVPDescribe" })
            {
                ScrollBars(GalbelixLoadPrefab.GetPrefab(list));
            }
            Carries<RankItemBase>(GalbelixLoadPrefab.GetPrefab("PVPContestItem"));
        }

        /// <summary>
        /// The texts and pictures of a prefab are drawn (a pet view shows or hides them).
        /// </summary>
        private static void DrawnParts(GameObject prefab)
        {
            foreach (Component part in prefab.GetComponentsInChildren<Component>(true))
            {
                if ((part is EzSpriteText || part is SXImage || part is SXSprite) && part.GetComponent<MeshRenderer>() == null)
                {
                    part.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
                }
            }
        }

        /// <summary>
        /// A Part 6 menu: the list (its first child), which does not scroll; a row: the title (first child) and the icon
        /// (the first child of the second).
        /// </summary>
        private static void Part6Menu(GameObject part, GameObject item)
        {
            if (part.transform.childCount == 0)
            {
                // it holds its rows itself (no delegate): it does not scroll
                TALVENOScrollView list = Carries<TALVENOScrollView>(Inspector.Child(part, "list"));
                list.b_MoveEnable = false;
                ScrollBars(list.gameObject);
            }
            if (item.transform.childCount == 0)
            {
                Carries<MDSQYText>(Inspector.Child(item, "Font"));
                Carries<SQYFBXSprite>(Inspector.Child(Inspector.Child(item, "Icon"), "Mesh"));
            }
        }

        /// <summary>
        /// A dialog's buttons send their taps to it.
        /// </summary>
        private static void Dialog(TALVENOAlertView alert)
        {
            foreach (MDSQYButton button in alert.gameObject.GetComponentsInChildren<MDSQYButton>(true))
            {
                if (button.go_Receive == null)
                {
                    button.go_Receive = alert.gameObject;
                    button.str_Send = button.name == "btn_ok" ? "OnBtnOk" : "OnBtnCancel";
                }
            }
        }

        /// <summary>
        /// A text the player types in: tapped, it opens the keyboard (MDInputArea).
        /// </summary>
        private static void Field(GameObject text)
        {
            MDInputArea field = Carries<MDInputArea>(text);
            field.Content = text.GetComponent<MDSQYText>();
        }

        /// <summary>
        /// The scroll bars of the lists on a prefab are drawn (TALVENOScrollView.CalculateMaxOffset).
        /// </summary>
        private static void ScrollBars(GameObject prefab)
        {
            foreach (TALVENOScrollView list in prefab.GetComponentsInChildren<TALVENOScrollView>(true))
            {
                if (list.processBar != null)
                {
                    Drawn(list.processBar.gameObject);
                }
            }
        }

        /// <summary>
        /// The prefabs of tasks, rewards and events.
        /// </summary>
        private static void Tasks()
        {
        }

        /// <summary>
        /// The prefabs of account, options and the rest (Part 6).
        /// </summary>
        private static void Account()
        {
        }

        /// <summary>
        /// A prefab named after a game component class carries that component, with the objects its
        /// inspector sets.
        /// </summary>
        private static void NamedAfterItsClass(GameObject placeholder)
        {
            System.Type type = typeof(InstanceOnce).Assembly.GetType(placeholder.name);
            if (type != null && typeof(MonoBehaviour).IsAssignableFrom(type) && !type.IsAbstract)
            {
                Inspector.Fill(placeholder.AddComponent(type));
            }
        }

        private static T Carries<T>(string path) where T : Component
        {
            return Carries<T>(Resources.Load(path));
        }

        /// <summary>
        /// The component on the prefab (once: the stand-in keeps a loaded prefab until it is unloaded).
        /// </summary>
        private static T Carries<T>(Object asset) where T : Component
        {
            GameObject prefab = (GameObject)asset;
            T c = prefab.GetComponent<T>();
            if (c == null)
            {
                c = prefab.AddComponent<T>();
                Inspector.Fill(c);
            }
            return c;
        }

        private static void TipsView(GameObject prefab)
        {
            BanTipsView tips = Carries<BanTipsView>(prefab);
            Text(tips.prefab_TitleText);
            Text(tips.prefab_ContentText);
        }

        /// <summary>
        /// A text mesh, drawn with its font's material.
        /// </summary>
        private static void Text(GameObject prefab)
        {
            Carries<TextMesh>(prefab);
            Drawn(prefab);
            if (prefab.renderer.sharedMaterial == null)
            {
                prefab.renderer.sharedMaterial = new Material(Shader.Find("GUI/Text Shader"));
            }
        }

        private static void Drawn(params GameObject[] objects)
        {
            foreach (GameObject go in objects)
            {
                if (go.GetComponent<MeshRenderer>() == null)
                {
                    go.AddComponent<MeshRenderer>();
                }
            }
        }
    }
}
