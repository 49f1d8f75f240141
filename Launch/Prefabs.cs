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
            Dialog(Carries<TALVENOAlertView>(TALVENO.YELocalObject("TALVENOBaseAlertView")));

            // the register screen (Menu.showServerFullorRegister): name, sex, head and first pet; the
            // pictures the markers are placed on are drawn objects
            RegisterController register = Carries<RegisterController>(ABConstant.ALLEN_PATH_PRE + "/RegisterPanel");
            // the name field shows what is typed in it: one label (ENTER_NAME reads sc_Input)
            register.csInputArea.Content = register.sc_Input;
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
            Dialog(Carries<TALVENOAlertView>(TALVENO.YELocalObject("TALVENOAlertViewWithTitle")));
            // the share prompt back from a won fight (red header)
            Dialog(Carries<TALVENOAlertView>(TALVENO.YENotLanguageObj("TALVENORedHeaderAlertView")));
            // a city's adventure page (its row after the raiders, AdventureInfo): the titles' text,
            // the boss card (its texts under its first child, the portrait's place its second) and
            // a loot row (name, rarity, description under its first child; under its second the
            // icon's place and its animation)
            GameObject title = (GameObject)PrefabLoader.getPrefab("Pack/QG/LootTitle", LoadType.GAMEOBJECT);
            if (title.transform.childCount == 0)
            {
                Carries<MDSQYText>(Inspector.Child(title, "text"));
                GameObject boss = (GameObject)PrefabLoader.getPrefab("Pack/QG/BossAward", LoadType.GAMEOBJECT);
                GameObject texts = Inspector.Child(boss, "texts");
                for (int i = 0; i < 8; i++)
                {
                    Carries<MDSQYText>(Inspector.Child(texts, "text" + i));
                }
                Inspector.Child(boss, "portrait");
                GameObject loot = (GameObject)PrefabLoader.getPrefab("Pack/QG/BossChildAward", LoadType.GAMEOBJECT);
                texts = Inspector.Child(loot, "texts");
                foreach (string name in new[] { "name", "rarity", "description" })
                {
                    Carries<MDSQYText>(Inspector.Child(texts, name));
                }
                GameObject icon = Inspector.Child(loot, "icon");
                Inspector.Child(icon, "view");
                Carries<TALVENOSprite>(Inspector.Child(icon, "anim"));
            }
            // the loss screens' buttons (the revive offer and its give-up alert): ButtonMessage with
            // the button tapped, by its name
            BanFailedController failed = Carries<BanFailedController>(PrefabLoader.getPrefab("Pack/BanFailedController", LoadType.GAMEOBJECT));
            foreach (GameObject view in new[] { failed.prefab_FailedView, failed.prefab_AlertView })
            {
                if (view.transform.Find("Yes") == null)
                {
                    Inspector.Child(view, "Yes");
                    Inspector.Child(view, "No");
                }
            }
            // the pause (GamingUI.ParseFunc, BanOptionController.Instance): its UI camera, the pause
            // view with text-mesh labels and its buttons Blue (options), Red (quit), Green (continue),
            // and the quit alert with its Yes and No
            BanOptionController options = Carries<BanOptionController>(PrefabLoader.getPrefab("Pack/BanOptionController", LoadType.GAMEOBJECT));
            Carries<Camera>(Carries<RedUICamera>(options.gameObject).gameObject);
            BanPauseView pause = Carries<BanPauseView>(options.prefab_PauseView);
            if (pause.transform.Find("Green") == null)
            {
                Text(pause.prefab_Text);
                Inspector.Child(pause.gameObject, "Blue");
                Inspector.Child(pause.gameObject, "Red");
                Inspector.Child(pause.gameObject, "Green");
                BanAlertView quit = Carries<BanAlertView>(options.prefab_AlertView);
                Text(quit.prefab_TitleText);
                Text(quit.prefab_ContentText);
                Inspector.Child(quit.gameObject, "Yes");
                Inspector.Child(quit.gameObject, "No");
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
            ScrollBars(placeholder);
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
            ScrollBars(menu.gameObject);
            // a column of cells
            menu.I_Lie = 1;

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
        /// The prefabs of the shops, purchases and lottery (Part 3, Part 4).
        /// </summary>
        private static void Shops()
        {
            // Part 3: the shop's menu, the gem offers and their cells (sprites are SmoothMoves sprites)
            Sprites(Carries<QQShopMenuView>(PrefabLoader.getPrefab("Pack/XQ/XQShopMenu", LoadType.GAMEOBJECT)));
            Sprites(Carries<QQShopBuyStoneView>(PrefabLoader.getPrefab("Pack/XQ/XQShopBuyView", LoadType.GAMEOBJECT)));
            Sprites(Carries<QQShopBuyStoneCells>(PrefabLoader.getPrefab("Pack/XQ/QQShopBuyStoneCells", LoadType.GAMEOBJECT)));
            // the skill-book shop's list
            Sprites(Carries<TALVENOBuyBookShopView>(TALVENO.YEObject("TALVENOBuyBookShopView")));
            // the use-stone shop, its dialogs (the dialog with a title, the count dialog)
            Sprites(Carries<QQShopUseStoneView>(PrefabLoader.getPrefab("Pack/XQ/XQShopUseView", LoadType.GAMEOBJECT)));
            Buttons(Carries<TALVENOAlertView>(TALVENO.YELocalObject("TALVENOAlertViewWithTitle")));
            Buttons(Carries<QQShopAlertView>(PrefabLoader.getPrefab("Pack/XQ/QQShopAlertViewTitle", LoadType.GAMEOBJECT)));
            Buttons(Carries<QQShopAlertView>(PrefabLoader.getPrefab("Pack/XQ/QQShopAlertViewEnergy", LoadType.GAMEOBJECT)));
            Sprites(Carries<TALVENOPetViewTemp>(TALVENO.YEObject("TALVENOPetViewTemp")));
            // VIP info, the VIP shop (its list's root and the shop's screen)
            Sprites(Carries<QQVipInfoView>(PrefabLoader.getPrefab("Pack/XQ/XQVipInfoView", LoadType.GAMEOBJECT)));
            ScrollRoot("Pack/QG/part2");
            Sprites(Carries<VIPShop>(PrefabLoader.getPrefab("Pack/QG/VipShopScene", LoadType.GAMEOBJECT)));
            // the mystical merchant: its list's root, the notice with the refresh button, and a
            // row: [0] count, price, -, name labels; [1] the buy button with its label; [3] the
            // place of the pet's or book's icon
            ScrollRoot("Pack/QG/part3Item");
            Carries<OnBtnIndex>(PrefabLoader.getPrefab("Pack/QG/mysticalHelp", LoadType.GAMEOBJECT));
            // the auction: its list's root, its rows, a pet's panel, the bid dialog
            ScrollRoot("Pack/QG/shoplist");
            AuctionShop auction = Carries<AuctionShop>(PrefabLoader.getPrefab("Pack/QG/AuctionChild", LoadType.GAMEOBJECT));
            Sprites(auction);
            // its type names (pet, book) and time bands (its Start fills them from the strings)
            auction.TypeName = new string[2];
            auction.TimeState = new string[3];
            Sprites(Carries<ShowPetAndBook>(PrefabLoader.getPrefab("Pack/QG/Shop_Pet", LoadType.GAMEOBJECT)));
            AuctionBuy bid = Carries<AuctionBuy>(PrefabLoader.getPrefab("Pack/QG/buy", LoadType.GAMEOBJECT));
            Buttons(bid);
            // the bid typed in the field is the number the dialog reads
            bid.inputText.Content = bid.Num;
            // the pets' and books' icons in the lists
            Sprites(Carries<TALVENOPetView>(TALVENO.YEObject("TALVENOPetView")));
            Sprites(Carries<TALVENOBookView>(TALVENO.YEObject("TALVENOBookView")));
            // the merchant's row (its fields' labels moved to the places its code reads)
            MysticalMerchant row = Carries<MysticalMerchant>(PrefabLoader.getPrefab("Pack/QG/MysticalMerchant", LoadType.GAMEOBJECT));
            if (row.transform.Find("info") == null)
            {
                row.gameObject.AddComponent<OnBtnIndex>();
                row.Price_font.transform.SetParent(null);
                row.Btn_font.transform.SetParent(null);
                row.temp.transform.SetParent(null);
                GameObject labels = Inspector.Child(row.gameObject, "info");
                Inspector.Child(labels, "count").AddComponent<MDSQYText>();
                row.Price_font.transform.SetParent(labels.transform);
                Inspector.Child(labels, "icon");
                Inspector.Child(labels, "name").AddComponent<MDSQYText>();
                TALVENOButton buy = Inspector.Child(row.gameObject, "Button").AddComponent<TALVENOButton>();
                buy.go_Receive = row.gameObject;
                buy.str_Send = "OnBtnClickIndex";
                buy.b_SendValue = true;
                row.Btn_font.name = "font";
                row.Btn_font.transform.SetParent(buy.transform);
                Inspector.Child(row.gameObject, "bg");
                row.temp.transform.SetParent(row.transform);
            }

            // Part 4: the lottery's menu, a scroll list as the first child of its root, and its items
            ScrollRoot("Pack/QG/lotterparent");
            Sprites(Carries<FriendPoint>(PrefabLoader.getPrefab("Pack/QG/FriendPoint", LoadType.GAMEOBJECT)));
            Label(PrefabLoader.getPrefab("Pack/QG/FriendPoint12", LoadType.GAMEOBJECT), "CountText12");
            // the stone egg's menu item is found by its name (ResetPos) and counts down its free draw
            GameObject stoneEgg = (GameObject)PrefabLoader.getPrefab("Pack/QG/Stone", LoadType.GAMEOBJECT);
            stoneEgg.name = "pbStone";
            Sprites(Carries<LotterTime>(stoneEgg));
            // an egg's entry with its draw button (its pictures are FBX sprites)
            LotterBtnIndex entry = Carries<LotterBtnIndex>(PrefabLoader.getPrefab("Pack/QG/lotterMessage", LoadType.GAMEOBJECT));
            Sprites(entry);
            foreach (GameObject go in new[] { entry.ItemObj, entry.background, entry.StartBtn })
            {
                if (go.GetComponent<SQYFBXSprite>() == null)
                {
                    go.AddComponent<SQYFBXSprite>();
                }
            }
            // the Taobao code's panel (Part6Index9, the options' row 8 when the login's tbflag is
            // set): [0] with its send button second, [1] the code typed
            GameObject code = (GameObject)PrefabLoader.getPrefab("Pack/QG/reward", LoadType.GAMEOBJECT);
            if (code.transform.childCount == 0)
            {
                GameObject buttons = Inspector.Child(code, "buttons");
                Inspector.Child(buttons, "bg");
                Inspector.Fill(Inspector.Child(buttons, "btn_Send").AddComponent<MDSQYButton>());
                Inspector.Child(code, "lab_Code").AddComponent<MDSQYText>();
            }
            // stamina: the bar's "+" dialog, one cell per potion (three kinds), and recovered with gems
            TALVENOUsePowerBottleView bottles = Carries<TALVENOUsePowerBottleView>(PrefabLoader.getPrefab("Pack/TALVENOResources/TALVENOUsePowerPowerView", LoadType.GAMEOBJECT));
            Buttons(bottles);
            System.Collections.Generic.List<TALVENOUsePowerCell> cells = (System.Collections.Generic.List<TALVENOUsePowerCell>)typeof(TALVENOUsePowerBottleView)
                .GetField("list_UseCells", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(bottles);
            while (cells.Count > 3)
            {
                cells[3].gameObject.SetActive(false);
                cells.RemoveAt(3);
            }
            Buttons(Carries<TALVENORecoverPowerView>(PrefabLoader.getPrefab("Pack/TALVENOResources/TALVENORecoverPowerView", LoadType.GAMEOBJECT)));
            // the arena's honour shop (the arena's prefabs load by name, as Pvp.cs gives them)
            foreach (System.Type arena in new[] { typeof(PVPSystem), typeof(PVPPrimary), typeof(PVPShop), typeof(PVPShopItem), typeof(PVPShopBuyOne), typeof(PVPShopBuyArray) })
            {
                GameObject prefab = GalbelixLoadPrefab.GetPrefab(arena.Name);
                if (prefab.GetComponent(arena) == null)
                {
                    Inspector.Fill(prefab.AddComponent(arena));
                }
                Sprites(prefab.transform);
            }
            // the reward window's pet and book cells (a dragon-soul exchange's pet)
            Sprites(Carries<TALVENOMsRewardView>(TALVENO.YENotLanguageObj("TALVENOMsRewardView_Pet")));
            Sprites(Carries<TALVENOMsRewardView>(TALVENO.YENotLanguageObj("TALVENOMsRewardView_book")));
            // a rare pet's hatch effects, by rarity (TALVENOPart4Controller.AnimationObj)
            foreach (string rare in new[] { "pb11Rare", "pb12VeryRare", "pb13SuperRare", "pb14SuperRare", "pb15SuperRare" })
            {
                Carries<PlayRareEggAnimation>("Rare/" + rare);
            }
            // the stages a drawn pet (and a shop's pet) is shown on
            Stage(Carries<ShowOne>(PrefabLoader.getCommonPrefab("Pack/RalsalixResources/OneCharacterShow_NewEgg_nl", LoadType.GAMEOBJECT)));
            Stage(Carries<ShowOne>(PrefabLoader.getCommonPrefab("Pack/RalsalixResources/OneCharacterShow_nl", LoadType.GAMEOBJECT)));
            // the slot machine that shows a draw (and the daily slot's): its own camera, the
            // machine's look per egg, its wheels and their delays
            SlotMachine(Carries<SlotMachine>(PrefabLoader.getPrefab("Pack/SlotMachine", LoadType.GAMEOBJECT)));
            SlotMachine(Carries<SlotMachine>("DailySlot/pbSlotMachineDaily"));
        }

        /// <summary>
        /// A pet's stage: its camera, and its eggs that hatch with an animation.
        /// </summary>
        private static void Stage(ShowOne stage)
        {
            Sprites(stage);
            if (stage.C_Camera == null)
            {
                stage.C_Camera = Inspector.Child(stage.gameObject, "C_Camera").AddComponent<Camera>();
            }
            for (int i = 0; i < stage.EggObj.Length; i++)
            {
                // an egg prefab the stage points at, out of the stage (a copy is made each showcase)
                GameObject egg = stage.EggObj[i] = Inspector.Asset("EggObj" + i);
                if (egg.GetComponent<OneAminPlay>() == null)
                {
                    // the egg plays its animation and goes, which ends the showcase (ShowOne.OverEggAnimation)
                    OneAminPlay play = egg.AddComponent<OneAminPlay>();
                    Inspector.Fill(play);
                    play.Main_Key = true;
                    play.Delete_Key = true;
                    egg.AddComponent<Animation>();
                }
            }
        }

        private static void SlotMachine(SlotMachine machine)
        {
            Sprites(machine);
            if (machine.camera == null)
            {
                machine.camera = Inspector.Child(machine.gameObject, "camera").AddComponent<Camera>();
                machine.textures = new Texture2D[4];
                machine.textures_JP = new Texture2D[4];
                machine.tex_backgrounds = new Texture2D[0];
                // three wheels of each size
                machine.go_Wheel = new[] { machine.go_Wheel[0], machine.go_Wheel[1], machine.go_Wheel[2] };
                machine.go_SmallWheel = new[] { machine.go_SmallWheel[0], machine.go_SmallWheel[1], machine.go_SmallWheel[2] };
                machine.rotateDelay = new float[3];
                machine.rotateEndDelay = new float[3];
                machine.curve = new AnimationCurve();
                Drawn(machine.go_Appearence, machine.go_White);
                machine.go_Appearence.renderer.sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
                machine.go_White.renderer.sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
            }
        }

        /// <summary>
        /// A dialog's buttons send their taps to the dialog (btn_ok OnBtnOk, the others OnBtnCancel).
        /// </summary>
        private static void Buttons(Component alert)
        {
            Sprites(alert);
            Dialog(alert);
        }

        /// <summary>
        /// A list screen's root: its first child carries the scroll list.
        /// </summary>
        private static TALVENOScrollView ScrollRoot(string path)
        {
            GameObject root = (GameObject)PrefabLoader.getPrefab(path, LoadType.GAMEOBJECT);
            if (root.transform.childCount == 0)
            {
                Inspector.Fill(Inspector.Child(root, "ScrollView").AddComponent<TALVENOScrollView>());
            }
            TALVENOScrollView list = root.transform.GetChild(0).GetComponent<TALVENOScrollView>();
            Sprites(list);
            return list;
        }

        /// <summary>
        /// A child label of that name on the prefab.
        /// </summary>
        private static MDSQYText Label(Object prefab, string name)
        {
            GameObject go = (GameObject)prefab;
            Transform child = go.transform.Find(name);
            if (child == null)
            {
                child = Inspector.Child(go, name).transform;
            }
            return child.GetComponent<MDSQYText>() != null ? child.GetComponent<MDSQYText>() : child.gameObject.AddComponent<MDSQYText>();
        }

        /// <summary>
        /// Each TALVENOSprite in the prefab draws through the SmoothMoves sprite beside it; each
        /// scroll list's bar is drawn.
        /// </summary>
        private static void Sprites(Component prefab)
        {
            foreach (TALVENOSprite sprite in prefab.gameObject.GetComponentsInChildren<TALVENOSprite>(true))
            {
                if (sprite.GetComponent<SmoothMoves.Sprite>() == null)
                {
                    sprite.gameObject.AddComponent<SmoothMoves.Sprite>();
                }
            }
            foreach (Component part in prefab.gameObject.GetComponentsInChildren<Component>(true))
            {
                if (part is BanProcessBar || part is EzSpriteText || part is SXImage || part is SXSprite)
                {
                    Drawn(part.gameObject);
                    if (part.renderer.sharedMaterial == null)
                    {
                        part.renderer.sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
                    }
                }
            }
        }

        /// <summary>
        /// The prefabs of friends, mail, ranking and PVP (Part 5).
        /// </summary>
        private static void Social()
        {
            // the main menu's home screen is made again on the way back from a fight: its lists'
            // scroll bars are drawn
            ScrollBars((GameObject)TALVENO.YEObject("TALVENOMainView"));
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
            // the places of the recruit grid and the senior's place are tapped (their colliders)
            foreach (string view in new[] { "RecruitInfo", "RecruitDetail" })
            {
                foreach (RecruitPlayerGridInfo place in GalbelixLoadPrefab.GetPrefab(view).GetComponentsInChildren<RecruitPlayerGridInfo>(true))
                {
                    if (place.GetComponent<Collider>() == null)
                    {
                        place.gameObject.AddComponent<BoxCollider>();
                    }
                }
            }
            // a reward row's level state takes the tap that claims the level's reward (its collider)
            GameObject levelState = GalbelixLoadPrefab.GetPrefab("RecruitRewardItem").GetComponent<RecruitRewardItem>().levelState;
            if (levelState.GetComponent<Collider>() == null)
            {
                levelState.AddComponent<BoxCollider>();
            }
            // the invitations: a list of rows it holds itself (no delegate), which does not scroll;
            // an accepted one's egg prize is shown by its ShowSpoils (RecruitInviteInfo.StartLottery)
            GalbelixLoadPrefab.GetPrefab("RecruitInviteInfo").GetComponent<RecruitInviteInfo>().list.b_MoveEnable = false;
            Carries<ShowSpoils>(GalbelixLoadPrefab.GetPrefab("RecruitInviteInfo"));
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
        private static void Dialog(Component alert)
        {
            foreach (MDSQYButton button in alert.gameObject.GetComponentsInChildren<MDSQYButton>(true))
            {
                if (button.go_Receive == null)
                {
                    button.go_Receive = alert.gameObject;
                    button.str_Send = button.name == "btn_ok" ? "OnBtnOk" : "OnBtnCancel";
                    Inspector.Fill(button);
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
            // the day mission (OnBtnMainView 15): its list's scroll bar is drawn
            ScrollBars(Carries<DayMissionManager>(GalbelixLoadPrefab.GetPrefab("DayMissionManager")).gameObject);
            // the new-level rewards (OnBtnMainView 20): the list and its rows, each row's prizes
            NewLevelRewardUIManager levels = Carries<NewLevelRewardUIManager>(PrefabLoader.getCommonPrefab("Pack/robin/NewLevelList", LoadType.GAMEOBJECT));
            ScrollBars(levels.gameObject);
            Carries<NewlevelRewardItem>(PrefabLoader.getCommonPrefab("Pack/robin/NewLevelReward", LoadType.GAMEOBJECT));
            // the daily tasks (Mission OnBtnIndex 0): their list
            ScrollBars(Carries<TALVENOMissionView>(TALVENO.YEObject("TALVENOMissionView")).gameObject);
            // the wish wheel (ExcessManager's first activity): its eight places, one for each
            // prize the server lists (WishManager.StartMove stops on the place drawn)
            WishGridList wheel = Carries<WishManager>(TALVENO.YEObject("WishManager")).list;
            while (wheel.list.Count < 8)
            {
                wheel.list.Add(Carries<WishGirdItem>(Inspector.Child(wheel.gameObject, "list" + wheel.list.Count)));
            }
            // the daily sign-in (its button sends DailyRewardViewDelegate 9 to Part 1), with a place
            // for the prize of each of its seven milestones, marked by a sprite once reached
            QQDailyRewardView signIn = Carries<QQDailyRewardView>(PrefabLoader.getPrefab("Pack/XQ/QQDailyReward", LoadType.GAMEOBJECT));
            while (signIn.list_imgdayup.Count < 7)
            {
                signIn.list_imgdayup.Add(Inspector.Child(signIn.gameObject, "list_imgdayup" + signIn.list_imgdayup.Count));
            }
            foreach (GameObject day in signIn.list_imgdayup)
            {
                Carries<TALVENOSprite>(day);
            }
            Sprites(signIn);
            // a prize in the reward window (RewardWindow.ShowReward): its icons are sprites
            foreach (string name in new string[] { "TALVENOMsRewardView", "TALVENOMsRewardView_Pet", "TALVENOMsRewardView_book" })
            {
                Sprites(Carries<TALVENOMsRewardView>(TALVENO.YENotLanguageObj(name)));
            }
            // the tutorial's hand targets (TALVENOHelpManager finds them by name): the main view's
            // dungeons button, the win screen's close
            GuideButton(Carries<TALVENOMainView>(TALVENO.YEObject("TALVENOMainView")), "GT_CommonDungeon", "ButtonOnClick", TALVENOMainView.BTN_Dungones);
            GuideButton(Carries<TALVENOFightWin>(TALVENO.YEObject("TALVENOFightWin")), "GT_FightWin", "OnBtnClose", -1);
            // the feeding's add-material and OK, the box's OK (its material picked), the pet's popup's
            // select, the evolution's OK
            TALVENOMergeController merge = Carries<TALVENOMergeController>(TALVENO.YEObject("TALVENOMergeController"));
            GuideButton(merge, "GT_WillAddMerge", "OnBtnAddMore", -1);
            GuideButton(merge, "GT_MergeOKBtn", "OnBtnOk", -1);
            GuideButton(Carries<TALVENOPetBoxController>(TALVENO.YEObject("TALVENOPetBoxController")), "GT_PetBoxOKBtn", "OnBtnSellOk", -1);
            GuideButton(Carries<TALVENOPetOperatView>(TALVENO.YEObject("TALVENOPetOperatView")), "GT_SelectPet", "OnBtnAddPreference", -1);
            GuideButton(Carries<TALVENOEvolutionController>(TALVENO.YEObject("TALVENOEvolutionController")), "GT_EvoOKBtn", "OnBtnOk", -1);
            // the talent screen (SQYUIController.OnBtnXQ), once: its gifts with the guide's first gift,
            // its card with the guide's learn, its points bar
            GameObject talent = Carries<TALVENOTalentController>(TALVENO.YEObject("TALVENOTalentController")).gameObject;
            if (talent.transform.Find("Card") == null)
            {
                GuideButton(Carries<TALVENOTalentGiftViews>(Inspector.Child(talent, "Gifts")), "GT_Talent_Talent", "OnBtnGift", TALVENOTalentInfoView.FIRST_GIFT);
                GuideButton(Carries<TALVENOTalentInfoView>(Inspector.Child(talent, "Card")), "GT_Talent_TalentConfirm", "OnBtnLearn", -1);
                Carries<SQYTF_BottomCtrl>(Inspector.Child(talent, "Bottom"));
            }
            // and Part 2's menu cells of the team, feeding and evolution
            foreach (GameObject go in Carries<TALVENOMenuCells>(TALVENO.YEObject("TALVENOMenuCells")).goList)
            {
                TALVENOMenuCellController cell = go.GetComponent<TALVENOMenuCellController>();
                switch (cell.mMenuType)
                {
                    case TALVENOMenuCellController.MENU_TYPE.MT_PET_TEAM: cell.name = "GT_WillToTeam"; break;
                    case TALVENOMenuCellController.MENU_TYPE.MT_MERGE: cell.name = "GT_WillMerge"; break;
                    case TALVENOMenuCellController.MENU_TYPE.MT_EVOLUTION: cell.name = "GT_WillEvolution"; break;
                }
            }
        }

        /// <summary>
        /// A button child of that name sending the message to the view (with the value unless -1).
        /// </summary>
        private static void GuideButton(Component view, string name, string message, int value)
        {
            if (view.transform.Find(name) == null)
            {
                TALVENOButton button = Carries<TALVENOButton>(Inspector.Child(view.gameObject, name));
                button.go_Receive = view.gameObject;
                button.str_Send = message;
                button.value = value;
                button.b_SendValue = value >= 0;
            }
        }

        /// <summary>
        /// The prefabs of account, options and the rest (Part 6).
        /// </summary>
        private static void Account()
        {
            // the login screen's server list (Menu.showServerList, the scene's ServerListPrefab):
            // its scroll list and the row it makes for each pair of servers
            ServerListCtrl servers = Carries<ServerListCtrl>(Inspector.Asset("ServerList"));
            Carries<ServerItemCtrl>(servers.transform.Find("pb_ServerItem").gameObject);
            Drawn(servers.transform.Find("scrView").GetComponent<TALVENOScrollView>().processBar.gameObject);
            // Part 6's menu (TALVENOPart6Controller.uiWillShowPart): a list whose first child is
            // hidden, and its rows: a title, an icon under a frame
            List((GameObject)PrefabLoader.getPrefab("Pack/QG/part", LoadType.GAMEOBJECT));
            List((GameObject)PrefabLoader.getPrefab("Pack/QG/part2", LoadType.GAMEOBJECT));
            Row((GameObject)PrefabLoader.getPrefab("Pack/QG/Item", LoadType.GAMEOBJECT));
            // the credits (Part6Index10): their text is the third child
            GameObject credits = (GameObject)PrefabLoader.getPrefab("Pack/QG/Credits", LoadType.GAMEOBJECT);
            if (credits.transform.childCount == 0)
            {
                Inspector.Child(credits, "frame");
                Inspector.Child(credits, "title");
                Inspector.Child(credits, "text").AddComponent<MDSQYText>();
            }
            // the notice page (Part6Index2): its text view
            GameObject notice = (GameObject)PrefabLoader.getPrefab("Pack/QG/TexObj", LoadType.GAMEOBJECT);
            if (notice.transform.childCount == 0)
            {
                Inspector.Child(notice, "BanTextView").AddComponent<BanTextView>();
            }
            // the raiders guide (row 6, TALVENOGameRaidersView): its list's scroll bar is drawn
            Drawn(Carries<TALVENOGameRaidersView>(TALVENO.YEObject("TALVENOGameRaidersView")).gameObject.GetComponentsInChildren<TALVENOScrollView>(true)[0].processBar.gameObject);
            // the pet on show that leaving Part 6 clears (ShowOne.soInstance)
            Carries<ShowOne>(PrefabLoader.getCommonPrefab("Pack/RalsalixResources/OneCharacterShow_nl", LoadType.GAMEOBJECT));
            // the options (row 5, BanOptionController.Instance): a view stack with its own UI
            // camera, and the options view
            BanOptionController options = Carries<BanOptionController>(PrefabLoader.getPrefab("Pack/BanOptionController", LoadType.GAMEOBJECT));
            Carries<Camera>(Carries<RedUICamera>(options.gameObject).gameObject);
            options.prefab_OptionView = OptionView((GameObject)PrefabLoader.getPrefab("Pack/BanOptionView", LoadType.GAMEOBJECT));
            // the back key's quit prompt (BanQuitController.Instance): a view stack with its own UI
            // camera, and the alert with its texts and its Yes and No buttons
            BanQuitController quit = Carries<BanQuitController>(PrefabLoader.unPackLoader("UnPack/BanQuitController"));
            Carries<Camera>(Carries<RedUICamera>(quit.gameObject).gameObject);
            BanAlertView ask = Carries<BanAlertView>(Inspector.Asset("BanQuitAlertView"));
            if (quit.prefab_AlertView != ask.gameObject)
            {
                quit.prefab_AlertView = ask.gameObject;
                Text(ask.prefab_TitleText);
                Text(ask.prefab_ContentText);
                Inspector.Child(ask.gameObject, "Yes");
                Inspector.Child(ask.gameObject, "No");
            }
        }

        /// <summary>
        /// The options view (BanOptionView): its labels are text meshes, each toggle is the button
        /// its name tells ButtonMesssage, drawn by its first child; the volume sliders have knobs.
        /// </summary>
        private static GameObject OptionView(GameObject prefab)
        {
            BanOptionView view = Carries<BanOptionView>(prefab);
            if (view.slider_BG.go_Slider.name == "go_Slider")
            {
                Text(view.prefab_Text = Inspector.Asset("prefab_Text"));
                Text(view.prefab_RightText = Inspector.Asset("prefab_RightText"));
                foreach (GameObject toggle in new[] { view.go_ShuXingGuan, view.go_ShuXingKai, view.go_HuaMianCha, view.go_HuaMianHao,
                    view.go_SpeedNormal, view.go_SpeedAdd, view.go_TiShiKai, view.go_TiShiGuan, view.go_TouchKai, view.go_TouchGuan,
                    view.go_BGSoundDisable, view.go_FXSoundDisable })
                {
                    toggle.name = toggle.name.Substring("go_".Length);
                    Drawn(Inspector.Child(toggle, "picture"));
                }
                view.slider_BG.go_Slider.name = view.slider_FX.go_Slider.name = "knob";
                Inspector.Child(prefab, "Close");
            }
            return prefab;
        }

        /// <summary>
        /// A Part 6 list: the scroll list is the first child, whose own first child is hidden.
        /// </summary>
        private static void List(GameObject list)
        {
            if (list.transform.childCount == 0)
            {
                Inspector.Child(Inspector.Child(list, "list"), "bg").transform.parent.gameObject.AddComponent<TALVENOScrollView>();
            }
        }

        /// <summary>
        /// A row of a Part 6 list: its title (child 0) and its icon (child 1's child 0).
        /// </summary>
        private static void Row(GameObject row)
        {
            if (row.transform.childCount == 0)
            {
                Inspector.Child(row, "title").AddComponent<MDSQYText>();
                Inspector.Child(Inspector.Child(row, "frame"), "icon").AddComponent<SQYFBXSprite>();
            }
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
        internal static T Carries<T>(Object asset) where T : Component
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
