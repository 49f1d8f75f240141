using UnityEngine;

namespace Launch
{
    public static partial class Scenes
    {
        /// <summary>
        /// "Game", the gem battle: the main camera, the 3D camera of the pets, the battle manager with
        /// its inspector objects, the battle UI, the stage and the sound player. Manager.Awake then makes the PvpManager,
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
            // the sound player (the pets' hits and deaths play their sounds on it)
            Root<Music>("Music");
            // the arena fight's side of the board (its skills, the start screen)
            BanPvpBattle pvp = Root<BanPvpBattle>("BanPvpBattle");
            // Unity's serializer creates the [Serializable] field and the inspector's arrays
            manager.myPetManager = new PetManager();
            manager.myPetManager.myBattleEffect.Prefab_SkillEffect = Inspector.Asset("Prefab_SkillEffect");
            manager.myPetManager.myBattleEffect.prefab_GuangBo = Inspector.Asset("prefab_GuangBo");
            manager.myPetManager.myBattleEffect.prefab_ShanDian = Inspector.Asset("prefab_ShanDian");
            manager.myPetManager.myBattleEffect.prefab_ShanGuang = Inspector.Asset("prefab_ShanGuang");
            manager.CubeWeight = new float[Inspector.LIST_LENGTH];
            // the board: six gems across the portrait screen's 6.4 units (a gem is a unit), five down
            manager.I_Lie = 6;
            manager.I_Hang = 5;
            // the tutorial's floors' board (GamingUI.NotBeginner): the three kinds of the first pets,
            // fire, water and wood (attributes 1, 2, 3 at their places, BanTools.TypeConvert)
            manager.CubeWeightThree = new float[] { 0, 0, 1, 0, 1, 1 };
            manager.prefab_PvpManager = Inspector.Asset<PvpManager>("PvpManager").gameObject;
            manager.gamingUI = gamingUI;
            manager.camera3D = camera3D;
            stage.camera3D = camera3D;
            Inspector.FillObjects(manager);
            Inspector.Fill(manager);
            Inspector.FillObjects(gamingUI);
            Inspector.Fill(gamingUI);
            Inspector.Fill(stage);
            Inspector.FillObjects(pvp);
            Inspector.Fill(pvp);
            pvp.text_PercentPromote = Inspector.Child(pvp.gameObject, "text_PercentPromote").AddComponent<TextMesh>();
            pvp.text_SkillValue = Inspector.Child(pvp.gameObject, "text_SkillValue").AddComponent<TextMesh>();
            Carries<BanPvpBegin>(pvp.prefab_BanPvpBegin);
            Carries<RalsalixRoundEffect>(pvp.prefab_RoundEffect);
            // the prefabs the scene file points at and the components they carry: the gems are
            // sprites, the floating texts labels
            for (int i = 0; i < manager.prefab_Cubes.Length; i++)
            {
                Inspector.Asset<UISprite>("prefab_Cubes" + i);
                Inspector.Asset<Gem>("prefab_Cubes" + i);
            }
            Inspector.Asset<UILabel>("prefab_Text");
            PBMStateView stateView = Carries<PBMStateView>(manager.prefab_PBMStateView);
            Carries<EnemyHealthBar>(stateView.prefab_EnemyHealthBar);
            Carries<HealthBar>(stateView.prefab_OurHealthBar);
            Carries<UILabel>(stateView.prefab_HpText);
            Inspector.Child(stateView.prefab_skillProcess, "fill");
            Carries<SkillIcons>(stateView.prefab_SkillOrigin);
            Carries<UILabel>(stateView.prefab_SkillRoundCountText);
            Carries<UILabel>(Carries<Number>(stateView.prefab_DamageText).gameObject);
            // the skill icons, the numbers and the dots that fly from the gems to the pets
            Carries<SkillIcons>(manager.prefab_SkillIcon);
            Carries<UILabel>(Carries<Number>(manager.prefab_Number_Power).gameObject);
            Carries<UILabel>(manager.prefab_Number_Combo);
            foreach (GameObject dot in manager.prefab_Dian)
            {
                Carries<BanCurveLine>(dot);
            }
            Carries<BanSkillAttack>(manager.prefab_SkillAttack);
            // the auto button is a sprite (BanSpriteForNGUI keeps its size)
            gamingUI.autoButtonSprite.gameObject.AddComponent<UISprite>();
            Carries<BanBattleWaveAlert>(manager.prefab_BattleWaveAlert).mySpriteText.gameObject.AddComponent<MeshRenderer>();
            // the camera's step as the stage scrolls: up and back down
            stage.myCurve.curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
            // a number's hop up and back down (Number.Effect)
            manager.numberMoveCurve.curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            manager.numberMoveDownCurve.curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            // the auto button's sprite is cut from an atlas (BanSpriteForNGUI.UpdateScaleSize)
            Cut(gamingUI.autoButtonSprite.uISprite);
            // the combo banner (Manager.TotalComboEffect): its label, its sprite and its star,
            // shown on the battle's panel over the gems
            BanComboInspire combo = Root<BanComboInspire>("BanComboInspire");
            Inspector.FillObjects(combo);
            combo.mainPanel = manager.go_MainPanel;
            Carries<UILabel>(combo.prefab_label);
            Cut(Carries<UISprite>(combo.prefab_sprite));
            Carries<BanSpriteForNGUI>(combo.prefab_sprite);
            // the mask the pause fades in over the battle (GamingUI.ParseFunc): drawn
            Carries<MeshRenderer>(manager.go_MaskAll);
            // the effects a pet's state shows (PBMStateView: stun, rage …) are prefabs of their own that
            // scale to the pet; they hold no particles or models
            stateView.prefab_StunFX = Effect("prefab_StunFX");
            stateView.prefab_WineHazeFX = Effect("prefab_WineHazeFX");
            stateView.prefab_FrozenDeepFX = Effect("prefab_FrozenDeepFX");
            stateView.prefab_BramblesFX = Effect("prefab_BramblesFX");
            stateView.prefab_BlindFX = Effect("prefab_BlindFX");
            stateView.prefab_CrippleFX = Effect("prefab_CrippleFX");
            stateView.prefab_RageFX = Effect("prefab_RageFX");
            stateView.prefab_SuperFireFX = Effect("prefab_SuperFireFX");
        }

        /// <summary>
        /// An effect prefab that scales to the pet it is shown on (FXAutoScale), with no particles or models.
        /// </summary>
        private static GameObject Effect(string name)
        {
            GameObject fx = Inspector.Asset(name);
            if (fx.GetComponent<FXAutoScale>() == null)
            {
                FXAutoScale scale = fx.AddComponent<FXAutoScale>();
                scale.MyPartInput = new ParticleInput[0];
                scale.MyModeInput = new ModelInput[0];
            }
            return fx;
        }

        /// <summary>
        /// A sprite of an atlas (its texture and the sprite of its name).
        /// </summary>
        private static void Cut(UISprite sprite)
        {
            if (sprite.atlas == null)
            {
                sprite.atlas = Inspector.Child(sprite.gameObject, "atlas").AddComponent<UIAtlas>();
            }
            // (an atlas the inspector filled has no picture yet)
            if (sprite.atlas.texture == null)
            {
                sprite.atlas.texture = new Drawing(64, 64);
            }
        }

        /// <summary>
        /// An atlas's picture: only its size is read.
        /// </summary>
        private class Drawing : Texture
        {
            public Drawing(int w, int h)
            {
                width = w;
                height = h;
            }
        }

        /// <summary>
        /// The component on a prefab the scene points at, with the objects its inspector sets.
        /// </summary>
        private static T Carries<T>(GameObject prefab) where T : Component
        {
            return Prefabs.Carries<T>(prefab);
        }
    }
}
