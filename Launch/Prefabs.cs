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
            // the Part 2 menu (TALVENOPart2Controller.uiWillShowPart): one cell per menu type, its
            // list with a drawn scroll bar
            TALVENOMenuCells cells = Carries<TALVENOMenuCells>(TALVENO.YEObject("TALVENOMenuCells"));
            if (cells.goList.Count == 0 || cells.goList[0].GetComponent<TALVENOMenuCellController>() == null)
            {
                cells.goList = new System.Collections.Generic.List<GameObject>();
                foreach (TALVENOMenuCellController.MENU_TYPE type in System.Enum.GetValues(typeof(TALVENOMenuCellController.MENU_TYPE)))
                {
                    TALVENOMenuCellController cell = Inspector.Child(cells.gameObject, type.ToString()).AddComponent<TALVENOMenuCellController>();
                    cell.mMenuType = type;
                    Inspector.Fill(cell);
                    cells.goList.Add(cell.gameObject);
                }
            }
            TALVENOScrollView menu = Carries<TALVENOMenuViewController>(TALVENO.YENotLanguageObj("TALVENOMenuViewController")).menuList;
            List(menu);
            // a column of cells
            menu.I_Lie = 1;
            // the buy-gems view under the main menu (Part 3's, made at login): its list's scroll bar
            // is drawn (TALVENOScrollView.CalculateMaxOffset), as every scroll list's in the pet screens
            List(Carries<QQShopBuyStoneView>(PrefabLoader.getPrefab("Pack/XQ/XQShopBuyView", LoadType.GAMEOBJECT)).buyStoneList);
            // back on Part 1 from Part 2: the main menu's team on show writes the player's id on
            // its text meshes (ShowFamily.UserIDShow) and places its cameras after the team (NewTeam)
            ShowFamily family = Carries<ShowFamilyController>(PrefabLoader.getCommonPrefab("Pack/RalsalixResources/Family02", LoadType.GAMEOBJECT)).showFamily;
            foreach (GameObject id in family.USERIDOBJ)
            {
                Text(id);
            }
            if (family.MyCamear == null)
            {
                family.MyCamear = Carries<Camera>(Inspector.Child(family.gameObject, "MyCamear"));
            }
            Carries<Camera>(family.gameObject);

            // the pet box (TALVENOPetBoxController) and its cells: a pet, a skill book, the empty
            // one and the extend one, whose labels and pictures are drawn
            Shown(Carries<TALVENOPetBoxController>(TALVENO.YEObject("TALVENOPetBoxController")));
            // and the pet screens named after their class (each carries it by the name rule)
            foreach (string screen in new[]
            {
                "TALVENOPetView", "TALVENOBookView", "TALVENONoneView", "TALVENOExtendView", "TALVENOPetOperatView",
                "TALVENOMergeController", "TALVENOEvolutionController", "SQYUISkillController", "TALVENOCellsSkillLearned",
                "TALVENOCellsSkillNoLearned", "TALVENOSkillView", "TALVENOStudyBookView", "TALVENOStudySkillAlertView",
                "TALVENOSellAlertView", "TALVENOExtendPetBoxNumberView", "TALVENOSkillDescriptionView", "TALVENOPetInformation",
                "TALVENOPetIllustrations",
            })
            {
                Shown(((GameObject)TALVENO.YEObject(screen)).transform);
            }

            // the team (TALVENOPart2Controller.petETeamView)
            Shown(Carries<TALVENOPetTeamEController>(TALVENO.YEObject("TALVENOPetTeamView")));

            // super evolution: its list of targets and the view of one
            SuperEVOManager superEvo = (SuperEVOManager)Shown(Carries<SuperEVOManager>(GalbelixLoadPrefab.GetPrefab("SuperEVOManager")));
            // the start button is touched on its collider
            if (superEvo.view._start == null)
            {
                superEvo.view._start = superEvo.view.start.AddComponent<BoxCollider>();
            }

            // the evolution's and a learned skill's animations (FixedPointFX.CreateFixedPointFX,
            // TALVENOSkillMergeAnimation.CreateSkillMerge)
            Carries<FixedPointFX>(PrefabLoader.getCommonPrefab("Pack/RalsalixResources/JinHuanAnimation_nl", LoadType.GAMEOBJECT));
            TALVENOSkillMergeAnimation skillMerge = Carries<TALVENOSkillMergeAnimation>(PrefabLoader.getPrefab("Pack/RalsalixResources/SkillMerge_nl", LoadType.GAMEOBJECT));
            // its effect cues: one per success type after the first two (no effect prefabs here)
            SMEvent cues = skillMerge.gameObject.GetComponentsInChildren<SMEvent>()[0];
            while (cues.list_Generate.Count < 5)
            {
                cues.list_Generate.Add(new SMEventGenerateInfo());
            }

            // a pet's data (QGPetInformation.CreatePetInfo: the pet book, super evolution's targets)
            Shown(Carries<QGPetInformation>(PrefabLoader.getPrefab("Pack/QG/Panel_PetInfo2", LoadType.GAMEOBJECT)));
            // its background with the pet book's words on its first child (CreateBackground)
            GameObject background = (GameObject)PrefabLoader.getPrefab("Pack/QG/background", LoadType.GAMEOBJECT);
            if (background.transform.childCount == 0)
            {
                Shown(Inspector.Child(background, "describe").AddComponent<MDSQYText>());
            }

            // the 3D stages that show one pet (ShowOne.CreateShowOne), each with its camera
            foreach (string stage in new[] { "OneCharacterShow_nl", "ShowOneCompound_nl", "ShowOneEvolution_nl", "OneCharacterShowMeger_nl", "OneCharacterShow_NewEgg_nl" })
            {
                ShowOne show = Carries<ShowOne>(PrefabLoader.getCommonPrefab("Pack/RalsalixResources/" + stage, LoadType.GAMEOBJECT));
                if (show.C_Camera == null)
                {
                    show.C_Camera = Carries<Camera>(Inspector.Child(show.gameObject, "C_Camera"));
                }
            }
        }

        /// <summary>
        /// A view whose every object is drawn (its labels, sprites and pictures have a renderer and a
        /// material).
        /// </summary>
        private static Component Shown(Component view)
        {
            foreach (Transform t in view.gameObject.GetComponentsInChildren<Transform>(true))
            {
                Drawn(t.gameObject);
                if (t.renderer.sharedMaterial == null)
                {
                    t.renderer.sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
                }
                // a sprite is drawn by its SmoothMoves sprite
                if (t.GetComponent<TALVENOSprite>() != null && t.GetComponent<SmoothMoves.Sprite>() == null)
                {
                    t.gameObject.AddComponent<SmoothMoves.Sprite>();
                }
            }
            return view;
        }

        /// <summary>
        /// A scroll list whose scroll bar is drawn.
        /// </summary>
        private static void List(TALVENOScrollView list)
        {
            if (list.processBar != null)
            {
                Drawn(list.processBar.gameObject);
            }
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
