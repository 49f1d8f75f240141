/*
 * Routes every battle query and command to either the PvP manager or the PvE manager of
 * Manager.St_Self, chosen by b_IsTechBattle at the moment of each call. Player actions such as
 * attacks, skill casts and target locks are not applied here. Each is wrapped in a BaseEvent and
 * passed to onApplicationLaunched.eventCenter.notifyUserInput. The class is not a MonoBehaviour,
 * so MyAwake and Update run only when some caller invokes them. It also loads effect prefabs from
 * Resources and keeps per-user tutorial state in PlayerPrefs, keyed by userID: the help-arrow flag
 * and a death counter.
 */
using System;
using UnityEngine;

public class BanBattle
{
    /// <summary>
    /// Besides its name, this value is also the depth offset that pulls the help arrow toward the
    /// camera in SetArrowOnIcon and RestoreArrowOnIcon.
    /// </summary>
    public const float F_PvpRecoverRate = 0.1f;

    public static EnemyPetInfomation[] myEnemyPetInfomation;
    /// <summary>
    /// Cache for ralsalix_SoulConnect, filled on first access and then reused.
    /// </summary>
    private static CyreVik_LookAt_System _ralsalix_SoulConnect;
    /// <summary>
    /// The single help-arrow instance, or null when there is none. RestoreArrowOnIcon tests it so
    /// that it never builds a second arrow. Unity's overloaded == also reports a destroyed object
    /// as null.
    /// </summary>
    public static GameObject go_SoltemexArrow;

    /// <summary>
    /// True by default. When false, the battle runs in the touch-driven PvP style: MyAwake spawns
    /// the PvP scene objects, Update forwards the mouse to BanPvpBattle, CanShowArrowOnIcon always
    /// fails and FirstFloorReset always clears the death count.
    /// </summary>
    public static bool g_B_UseBall = true;

    public static bool pvp_Key
    {
        get
        {
            return !g_B_UseBall;
        }
    }

    /// <summary>
    /// Does nothing in ball mode. Otherwise it places the PvpBattle prefab at x = 0, z = 0, at a
    /// height offset below the pet start position. BlackFade keeps the position stored in its own
    /// prefab.
    /// </summary>
    public static void MyAwake()
    {
        if (!g_B_UseBall)
        {
            float y = Manager.St_Self.v3_MyPetStartPos.y - 2.058564f;
            UnityEngine.Object.Instantiate(Resources.Load("US/UnPack/Ban/PvpBattle"), new Vector3(0f, y, 0f), Quaternion.identity);
            UnityEngine.Object.Instantiate(Resources.Load("UnPack/Ban/BlackFade"));
        }
    }

    /// <summary>
    /// The read and the write each pick a manager at call time. A value set during a PvE battle is
    /// not what the getter returns once b_IsTechBattle is true, and the reverse also holds.
    /// </summary>
    public static KeepFighting curKeepFighting
    {
        get
        {
            if (Manager.St_Self.b_IsTechBattle)
            {
                return Manager.St_Self.myPvpManager.curKeepFighting;
            }
            return Manager.St_Self.myPveManager.curKeepFighting;
        }
        set
        {
            if (Manager.St_Self.b_IsTechBattle)
            {
                Manager.St_Self.myPvpManager.curKeepFighting = value;
            }
            else
            {
                Manager.St_Self.myPveManager.curKeepFighting = value;
            }
        }
    }

    public static int i_AverageRecover
    {
        get
        {
            if (Manager.St_Self.b_IsTechBattle)
            {
                return Manager.St_Self.myPvpManager.i_AverageRecover;
            }
            return Manager.St_Self.myPveManager.i_AverageRecover;
        }
    }

    public static DungeonsInformation getCurDungeonsInfo()
    {
        if (Manager.St_Self.b_IsTechBattle)
        {
            return Manager.St_Self.myPvpManager.techBattle.getCurDungeonsInfo();
        }
        return Manager.St_Self.myPveManager.battle.getCurDungeonsInfo();
    }

    public static OurPetInfomation[] myOurPetInfomation
    {
        get
        {
            if (Manager.St_Self.b_IsTechBattle)
            {
                return Manager.St_Self.myPvpManager.myOurPetInfomation;
            }
            return Manager.St_Self.myPveManager.myOurPetInfomation;
        }
        set
        {
            if (Manager.St_Self.b_IsTechBattle)
            {
                Manager.St_Self.myPvpManager.myOurPetInfomation = value;
            }
            else
            {
                Manager.St_Self.myPveManager.myOurPetInfomation = value;
            }
        }
    }

    public static float getAddPearlTime()
    {
        if (Manager.St_Self.b_IsTechBattle)
        {
            return Manager.St_Self.myPvpManager.techBattle.getAddPearlTime();
        }
        return Manager.St_Self.myPveManager.battle.getAddPearlTime();
    }

    public static Property_Type getHighestAttack()
    {
        if (Manager.St_Self.b_IsTechBattle)
        {
            return Manager.St_Self.myPvpManager.techBattle.getHighestAttack();
        }
        return Manager.St_Self.myPveManager.battle.getHighestAttack();
    }

    /// <summary>
    /// Tears down only the battle of the current mode. The other manager's battle is left as it is.
    /// </summary>
    public static void Destory()
    {
        if (Manager.St_Self.b_IsTechBattle)
        {
            Manager.St_Self.myPvpManager.techBattle.Destory();
        }
        else
        {
            Manager.St_Self.myPveManager.battle.Destory();
        }
    }

    /// <summary>
    /// Makes two passes over the powers. The first counts the positive ones so that AttackParameter
    /// is built for the exact number of combos. The second appends them in a fixed order: fire,
    /// water, wood, bright, dark, then heart. A power of zero or less drops that element, together
    /// with its count. For example, firePower 3 and heartPower 1.5 with all others 0 give num = 2,
    /// then FIRE followed by HEART.
    /// </summary>
    public static void AttackButton(float heartPower, float firePower, float waterPower, float leafPower, float lightPower, float darkPower, int heartNum = 0, int fireNum = 0, int waterNum = 0, int leafNum = 0, int lightNum = 0, int darkNum = 0, int allComboCount = 0)
    {
        int num = 0;
        if (firePower > 0f)
        {
            num++;
        }
        if (waterPower > 0f)
        {
            num++;
        }
        if (leafPower > 0f)
        {
            num++;
        }
        if (lightPower > 0f)
        {
            num++;
        }
        if (darkPower > 0f)
        {
            num++;
        }
        if (heartPower > 0f)
        {
            num++;
        }
        BaseEvent baseEvent = new BaseEvent(Event_Type.EVENT_ATTACK);
        AttackParameter attackParameter = new AttackParameter(num);
        attackParameter.allComboCount = allComboCount;
        if (firePower > 0f)
        {
            attackParameter.appendCombo(new ComboX(Property_Type.FIRE, firePower, fireNum));
        }
        if (waterPower > 0f)
        {
            attackParameter.appendCombo(new ComboX(Property_Type.WATER, waterPower, waterNum));
        }
        if (leafPower > 0f)
        {
            attackParameter.appendCombo(new ComboX(Property_Type.WOOD, leafPower, leafNum));
        }
        if (lightPower > 0f)
        {
            attackParameter.appendCombo(new ComboX(Property_Type.BRIGHT, lightPower, lightNum));
        }
        if (darkPower > 0f)
        {
            attackParameter.appendCombo(new ComboX(Property_Type.DARK, darkPower, darkNum));
        }
        if (heartPower > 0f)
        {
            attackParameter.appendCombo(new ComboX(Property_Type.HEART, heartPower, heartNum));
        }
        baseEvent.para = attackParameter;
        // Only posts the event. Damage comes from whatever handles EVENT_ATTACK.
        onApplicationLaunched.eventCenter.notifyUserInput(baseEvent);
    }

    public static BattleData GetBattleDataCopy()
    {
        if (Manager.St_Self.b_IsTechBattle)
        {
            return Manager.St_Self.myPvpManager.techBattle.getBattleDataCopy();
        }
        return Manager.St_Self.myPveManager.battle.getBattleDataCopy();
    }

    /// <summary>
    /// Sends one caster per event. The index is taken as given, with no range check.
    /// </summary>
    public static void CastSkill(int ourPetIndex)
    {
        BaseEvent baseEvent = new BaseEvent(Event_Type.EVENT_CAST_SKILL);
        CastSkillParameter castSkillParameter = new CastSkillParameter();
        castSkillParameter.Spellcaster.Add(ourPetIndex);
        baseEvent.para = castSkillParameter;
        onApplicationLaunched.eventCenter.notifyUserInput(baseEvent);
    }

    /// <summary>
    /// Uses &gt;=, so a wave past the total also counts as final. With totalWave 3, waves 3 and 4
    /// return true and wave 2 returns false.
    /// </summary>
    public static bool IsFinalWave()
    {
        DungeonsInformation dungeonsInformation = BanBattle.getCurDungeonsInfo();
        if (dungeonsInformation.curWave >= dungeonsInformation.totalWave)
        {
            return true;
        }
        return false;
    }

    public static void LockEnemy(int enemyPveIndex)
    {
        BaseEvent baseEvent = new BaseEvent(Event_Type.EVENT_LOCK_TARGET);
        baseEvent.arg0 = enemyPveIndex;
        onApplicationLaunched.eventCenter.notifyUserInput(baseEvent);
    }

    public static void Update()
    {
        // Mouse input is forwarded only in PvP mode, and only while neither the PBMInfo panel nor
        // the option panel is shown. The else-if chain sends Down on the press frame, Up on the
        // release frame, and Move on the frames between while the button is held.
        if (!g_B_UseBall && !PBMInfoController.IsInShow() && !BanOptionController.IsInShow())
        {
            if (Input.GetMouseButtonDown(0))
            {
                BanPvpBattle.Instance.OnMyButtonDown();
            }
            else if (Input.GetMouseButtonUp(0))
            {
                BanPvpBattle.Instance.OnMyButtonUp();
            }
            else if (Input.GetMouseButton(0))
            {
                BanPvpBattle.Instance.OnMyButtonMove();
            }
        }
        // These keys work in both modes and whether or not a panel is open. Alpha0 to Alpha9 cast
        // skills 0 to 9, Minus casts 10 and Plus casts 11. Each branch returns, so at most one
        // skill is cast per frame and the lowest matching key wins.
        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            BanBattle.CastSkill(0);
            UnityEngine.Debug.Log("CastSkill(0)");
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            BanBattle.CastSkill(1);
            UnityEngine.Debug.Log("CastSkill(1)");
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            BanBattle.CastSkill(2);
            UnityEngine.Debug.Log("CastSkill(2)");
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            BanBattle.CastSkill(3);
            UnityEngine.Debug.Log("CastSkill(3)");
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            BanBattle.CastSkill(4);
            UnityEngine.Debug.Log("CastSkill(4)");
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            BanBattle.CastSkill(5);
            UnityEngine.Debug.Log("CastSkill(5)");
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            BanBattle.CastSkill(6);
            UnityEngine.Debug.Log("CastSkill(6)");
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            BanBattle.CastSkill(7);
            UnityEngine.Debug.Log("CastSkill(7)");
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            BanBattle.CastSkill(8);
            UnityEngine.Debug.Log("CastSkill(8)");
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            BanBattle.CastSkill(9);
            UnityEngine.Debug.Log("CastSkill(9)");
            return;
        }
        if (Input.GetKeyDown(KeyCode.Minus))
        {
            BanBattle.CastSkill(10);
            UnityEngine.Debug.Log("CastSkill(10)");
            return;
        }
        if (Input.GetKeyDown(KeyCode.Plus))
        {
            BanBattle.CastSkill(11);
            UnityEngine.Debug.Log("CastSkill(11)");
        }
    }

    /// <summary>
    /// Returns the component on the loaded prefab asset itself, not on a scene instance. It is
    /// loaded once and then cached, unlike the prefab getters below.
    /// </summary>
    public static CyreVik_LookAt_System ralsalix_SoulConnect
    {
        get
        {
            if (_ralsalix_SoulConnect == null)
            {
                _ralsalix_SoulConnect = (Resources.Load("UnPack/RalsalixEffect/WakanLine_System") as GameObject).GetComponent<CyreVik_LookAt_System>();
            }
            return _ralsalix_SoulConnect;
        }
    }

    /// <summary>
    /// Like every prefab getter below, this calls Resources.Load on each access and returns the
    /// asset without instantiating it. The result is null when the path does not load as a
    /// GameObject.
    /// </summary>
    public static GameObject prefab_GuardBrokenLong
    {
        get
        {
            return Resources.Load("UnPack/RalsalixEffect/BF_GuardBroken_Long") as GameObject;
        }
    }

    public static GameObject prefab_GuardBroken
    {
        get
        {
            return Resources.Load("UnPack/RalsalixEffect/BF_GuardBroken") as GameObject;
        }
    }

    public static GameObject prefab_Mercy_3D
    {
        get
        {
            return Resources.Load("UnPack/RalsalixEffect/BF_AddPityHeart") as GameObject;
        }
    }

    public static GameObject prefab_GodFarm_3D
    {
        get
        {
            return Resources.Load("UnPack/RalsalixEffect/BF_AddBaiCaoGuard") as GameObject;
        }
    }

    public static GameObject prefab_PowerAttack
    {
        get
        {
            return Resources.Load("UnPack/RalsalixEffect/BF_PowerAttack") as GameObject;
        }
    }

    public static GameObject prefab_Taunt
    {
        get
        {
            return Resources.Load("UnPack/RalsalixEffect/BF_AddTaunt") as GameObject;
        }
    }

    public static GameObject prefab_Shield
    {
        get
        {
            return Resources.Load("UnPack/RalsalixEffect/BF_AddGuard") as GameObject;
        }
    }

    public static GameObject prefab_DefendEffect
    {
        get
        {
            return Resources.Load("UnPack/Ban/BF_Shield_B") as GameObject;
        }
    }

    public static GameObject prefab_GodFarm
    {
        get
        {
            return Resources.Load("UnPack/RalsalixEffect/XXX_LIFEshield") as GameObject;
        }
    }

    public static GameObject prefab_UselessPearl
    {
        get
        {
            return Resources.Load("UnPack/Ban/UselessPearl") as GameObject;
        }
    }

    public static GameObject prefab_Calm
    {
        get
        {
            return Resources.Load("UnPack/Ban/Calm") as GameObject;
        }
    }

    public static GameObject prefab_AddAttack
    {
        get
        {
            return Resources.Load("UnPack/Ban/AddAttack") as GameObject;
        }
    }

    public static GameObject prefab_Bare
    {
        get
        {
            return Resources.Load("UnPack/Ban/Bare") as GameObject;
        }
    }

    public static GameObject prefab_Stun
    {
        get
        {
            return Resources.Load("UnPack/Ban/GOLine_Vertigo") as GameObject;
        }
    }

    public static GameObject prefab_Bang
    {
        get
        {
            return Resources.Load("UnPack/Ban/GOLine_PowerAttack") as GameObject;
        }
    }

    public static GameObject prefab_Disable
    {
        get
        {
            return Resources.Load("UnPack/Ban/GOLine_Petrifaction") as GameObject;
        }
    }

    public static GameObject prefab_Weaken
    {
        get
        {
            return Resources.Load("UnPack/Ban/GoLine_Curse_Power_Down") as GameObject;
        }
    }

    public static GameObject prefab_Strong
    {
        get
        {
            return Resources.Load("UnPack/Ban/GoLine_Curse_Power_Up") as GameObject;
        }
    }

    public static GameObject prefab_Scorpion
    {
        get
        {
            return Resources.Load("UnPack/Ban/GOLine_Poison") as GameObject;
        }
    }

    public static GameObject prefab_Holy
    {
        get
        {
            return Resources.Load("UnPack/Ban/BF_Sanction") as GameObject;
        }
    }

    public static GameObject prefab_ZhuanZhu
    {
        get
        {
            return Resources.Load("UnPack/Ban/BF_Change") as GameObject;
        }
    }

    public static GameObject prefab_AddHpContinue
    {
        get
        {
            return Resources.Load("UnPack/Ban/AddHpContinue") as GameObject;
        }
    }

    /// <summary>
    /// Logs a warning on every access and returns the same asset as prefab_AddAttack.
    /// </summary>
    public static GameObject prefab_DamageAdd
    {
        get
        {
            UnityEngine.Debug.LogWarning("prefab_DamageAdd");
            return Resources.Load("UnPack/Ban/AddAttack") as GameObject;
        }
    }

    /// <summary>
    /// Also logs a warning on every access, and loads a different shield asset than
    /// prefab_DefendEffect.
    /// </summary>
    public static GameObject prefab_DamageReduce
    {
        get
        {
            UnityEngine.Debug.LogWarning("prefab_DamageReduce");
            return Resources.Load("UnPack/Ban/BF_Shield_M") as GameObject;
        }
    }

    public static GameObject prefab_RoundKuang
    {
        get
        {
            return Resources.Load("UnPack/RalsalixEffect/UI_HongKuang") as GameObject;
        }
    }

    /// <summary>
    /// Suffix for the PlayerPrefs keys, so each account keeps its own arrow flag and death count.
    /// </summary>
    public static int userID
    {
        get
        {
            return onApplicationLaunched.playerController.ur_id;
        }
    }

    /// <summary>
    /// Saves the arrow flag for this user so RestoreArrowOnIcon can bring the arrow back later, then
    /// places it on the icon of the pet with the highest index. Layer 8 and the collider are needed
    /// for the arrow to receive clicks the same way the icon does.
    /// </summary>
    public static void SetArrowOnIcon()
    {
        PlayerPrefs.SetInt("ArrowOnIconIndex" + userID, 1);
        BanBattle.go_SoltemexArrow = UnityEngine.Object.Instantiate(PrefabLoader.getPrefab("Pack/BanHelpArrow", LoadType.GAMEOBJECT)) as GameObject;
        BanBattle.go_SoltemexArrow.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 0f);
        foreach (Transform transform in BanBattle.go_SoltemexArrow.GetComponentsInChildren<Transform>())
        {
            transform.gameObject.layer = 8;
        }
        // The icon's world position is copied once. The arrow does not follow the icon if the icon
        // moves afterwards.
        PetBattleModel battleModelUsePvpIndex = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(BanBattle.i_RightPetIndex);
        BanBattle.go_SoltemexArrow.transform.position = battleModelUsePvpIndex.go_Icon.transform.position + Vector3.back * F_PvpRecoverRate;
    }

    /// <summary>
    /// Clears the flag before destroying the arrow, so a later RestoreArrowOnIcon will not rebuild
    /// it.
    /// </summary>
    public static void DestroyArrowOnIcon()
    {
        PlayerPrefs.SetInt("ArrowOnIconIndex" + userID, 0);
        UnityEngine.Object.Destroy(BanBattle.go_SoltemexArrow);
    }

    /// <summary>
    /// Returns the largest value in list_OurPetsIndex. The running maximum starts at 0, so an empty
    /// list gives 0. A list of {0, 2, 1} gives 2.
    /// </summary>
    public static int i_RightPetIndex
    {
        get
        {
            int num = 0;
            foreach (int num2 in Manager.St_Self.myPetManager.list_OurPetsIndex)
            {
                if (num < num2)
                {
                    num = num2;
                }
            }
            return num;
        }
    }

    /// <summary>
    /// True only in ball mode, and only when the current sub-dungeon id, compared as its decimal
    /// text, is neither 1001 nor 2001.
    /// </summary>
    public static bool CanShowArrowOnIcon()
    {
        if (g_B_UseBall)
        {
            DungeonsInformation dungeonsInformation = BanBattle.getCurDungeonsInfo();
            string a = dungeonsInformation.SubDungeonsId.ToString();
            if (a != "1001" && a != "2001")
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Rebuilds the arrow exactly as SetArrowOnIcon does, but only when the saved flag is 1 and no
    /// arrow exists. Repeated calls therefore leave at most one arrow, and the flag is left
    /// unchanged.
    /// </summary>
    public static void RestoreArrowOnIcon()
    {
        if (CanShowArrowOnIcon())
        {
            if (PlayerPrefs.GetInt("ArrowOnIconIndex" + userID, 0) == 1 && BanBattle.go_SoltemexArrow == null)
            {
                BanBattle.go_SoltemexArrow = UnityEngine.Object.Instantiate(PrefabLoader.getPrefab("Pack/BanHelpArrow", LoadType.GAMEOBJECT)) as GameObject;
                BanBattle.go_SoltemexArrow.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 0f);
                foreach (Transform transform in BanBattle.go_SoltemexArrow.GetComponentsInChildren<Transform>())
                {
                    transform.gameObject.layer = 8;
                }
                PetBattleModel battleModelUsePvpIndex = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(BanBattle.i_RightPetIndex);
                BanBattle.go_SoltemexArrow.transform.position = battleModelUsePvpIndex.go_Icon.transform.position + Vector3.back * F_PvpRecoverRate;
            }
        }
    }

    /// <summary>
    /// Points the separate BanHelpTool helper at the target on layer 8 with a z offset of -5. It
    /// does not use go_SoltemexArrow.
    /// </summary>
    public static void SetHelpArrowTarget(GameObject target)
    {
        BanHelpTool.Instance.SetLayer(8);
        BanHelpTool.Instance.f_Zoffset = -5f;
        BanHelpTool.Instance.SetTarget(target, false);
    }

    /// <summary>
    /// Per-user death counter stored in PlayerPrefs. It reads as 0 when it has never been saved.
    /// </summary>
    public static int i_DieTimes
    {
        get
        {
            return PlayerPrefs.GetInt("DieTimes" + userID, 0);
        }
        set
        {
            PlayerPrefs.SetInt("DieTimes" + userID, value);
        }
    }

    /// <summary>
    /// In PvP mode the death count is always reset to 0. In ball mode it is reset only on
    /// sub-dungeon 1001, so on 2001, for example, it is kept.
    /// </summary>
    public static void FirstFloorReset()
    {
        bool flag;
        if (g_B_UseBall)
        {
            DungeonsInformation dungeonsInformation = BanBattle.getCurDungeonsInfo();
            string a = dungeonsInformation.SubDungeonsId.ToString();
            if (a == "1001")
            {
                flag = true;
            }
            else
            {
                flag = false;
            }
        }
        else
        {
            flag = true;
        }
        if (flag)
        {
            BanBattle.i_DieTimes = 0;
        }
    }
}
