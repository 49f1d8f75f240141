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
            // the team on show (ShowFamily.NewTeam, UserIDShow): the camera under its camera arm,
            // and the player's name as text meshes
            ShowFamily family = Carries<ShowFamilyController>(PrefabLoader.getCommonPrefab("Pack/RalsalixResources/Family02", LoadType.GAMEOBJECT)).showFamily;
            if (family.MyCamear == null)
            {
                family.MyCamear = Inspector.Child(family.Camear_R, "MyCamear").AddComponent<Camera>();
            }
            foreach (GameObject id in family.USERIDOBJ)
            {
                Text(id);
            }
            // the team's own camera, whose viewport the field of view allows for
            Carries<Camera>(family.gameObject);
            // the buy-gems view the home screen makes at once: its list's scroll bar is drawn
            DungeonScreens((GameObject)PrefabLoader.getPrefab("Pack/XQ/XQShopBuyView", LoadType.GAMEOBJECT));
        }

        /// <summary>
        /// The prefabs of dungeons, helpers, the fight confirmation and the gem battle's screens.
        /// </summary>
        private static void Dungeons()
        {
            // the screens named after their class, as the rule above makes them, plus what their
            // code reads besides
            EngineHost.PlaceholderMade -= DungeonScreens;
            EngineHost.PlaceholderMade += DungeonScreens;
            // the stage a held helper's pet is shown on (ShowOne.soInstance)
            ShowOne stage = Carries<ShowOne>(PrefabLoader.getCommonPrefab("Pack/RalsalixResources/OneCharacterShow_nl", LoadType.GAMEOBJECT));
            if (stage.C_Camera == null)
            {
                stage.C_Camera = Inspector.Child(stage.gameObject, "C_Camera").AddComponent<Camera>();
            }
            // the dialog with a title (the confirmation's quick win): a standard dialog whose
            // buttons send their taps to it
            TALVENOAlertView titled = Carries<TALVENOAlertView>(TALVENO.YELocalObject("TALVENOAlertViewWithTitle"));
            foreach (MDSQYButton button in titled.GetComponentsInChildren<MDSQYButton>())
            {
                if (button.go_Receive == null)
                {
                    button.go_Receive = titled.gameObject;
                    button.str_Send = button.name == "btn_ok" ? "OnBtnOk" : "OnBtnCancel";
                }
            }
        }

        /// <summary>
        /// What a dungeon screen's code reads of its prefab besides its inspector's objects: its
        /// texts and pictures are drawn (the code shows and hides their renderers), as is the
        /// scroll bar of its lists.
        /// </summary>
        private static void DungeonScreens(GameObject placeholder)
        {
            foreach (Component c in placeholder.GetComponentsInChildren<Component>(true))
            {
                // (the fight confirmation's red pulse on a team that lacks a colour)
                if (c is EzSpriteText || c is EzPackedSprite || c is SysFontText || c is TextMesh || c is SXImage
                    || c is SXSprite || c is TALVENOSprite || c.name == "go_RedAlert")
                {
                    Drawn(c.gameObject);
                    if (c.renderer.sharedMaterial == null)
                    {
                        c.renderer.sharedMaterial = new Material(Shader.Find("Diffuse"));
                    }
                }
            }
            foreach (TALVENOScrollView list in placeholder.GetComponentsInChildren<TALVENOScrollView>(true))
            {
                if (list.processBar != null)
                {
                    Drawn(list.processBar.gameObject);
                }
            }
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
