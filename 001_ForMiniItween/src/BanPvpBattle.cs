/*
 * Runs the player's side of a PvP battle screen: pet skill icons, the start and speed buttons,
 * drag-to-aim lines from our pet icons to enemy models, and a global focus target. Pointer input
 * arrives through OnMyButtonDown, OnMyButtonMove and OnMyButtonUp, which share curPBM, targetPBM,
 * focusPBM and the live line and lock objects; a press on a pet icon sets curPBM, moves draw the
 * line, and the release commits the aim and clears that state. MyUpdate polls every 0.1 seconds to
 * fire armed skills and send the attack once per ChooseAttack phase. Every target change is
 * reported as a lock or unlock event through SendToTalleVia.
 */
using System.Collections.Generic;
using UnityEngine;

public class BanPvpBattle : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance, so only one battle screen is expected at a time.
    /// </summary>
    public static BanPvpBattle Instance = null;
    /// <summary>
    /// Z depth given to every point drawn on the 2D overlay by PosConvertToCamera2D.
    /// </summary>
    private const int LAYER = -8;

    public int i_PercentPromote = 120;
    public int i_SkillValue = 38000;
    public TextMesh text_PercentPromote;
    public TextMesh text_SkillValue;
    public GameObject prefab_Skill;

    [System.NonSerialized]
    public List<BanPvpSkill> list_Skill = new List<BanPvpSkill>();
    /// <summary>
    /// Added to a pet icon's position to place the skill object relative to that icon.
    /// </summary>
    private static Vector3 v3_SkillToIconOffset = new Vector3(0.05f, -1.4f, -1);

    public float f_ComeTime = 0.2f, f_LeaveTime = 0.2f, f_HoldTime = 0.6f;

    public BanPixelPerfect aBeginBattle, aAddSpeed;

    [System.NonSerialized]
    public bool b_CanBattle = false;

    public GameObject
        prefab_SkillIcon, prefab_BanPvpBegin;

    /// <summary>
    /// 战斗前界面
    /// </summary>
    private BanPvpBegin _banPvpBegin = null;
    /// <summary>
    /// Created from prefab_BanPvpBegin on first access and reused afterwards; its Can… checks gate
    /// each input action and its OnFinish… calls report that the action happened.
    /// </summary>
    public BanPvpBegin banPvpBegin
    {
        get
        {
            if (_banPvpBegin == null)
                _banPvpBegin = (Instantiate(prefab_BanPvpBegin) as GameObject).GetComponent<BanPvpBegin>();

            return _banPvpBegin;
        }
    }

    /// <summary>
    /// 暂停游戏前的timeScale
    /// </summary>
    private float f_OldTimeScale = 0;

    /// <summary>
    /// Only the first skill with this index is removed; removing its collider stops it from being
    /// hit by later raycasts while it shrinks to zero scale. The loop breaks right after RemoveAt
    /// so the shifted list is not walked further.
    /// </summary>
    public void OnPetIconDie(int pvpIndex)
    {
        for (int i = 0; i < list_Skill.Count; i++)
            if (list_Skill[i].i_PvpIndex == pvpIndex)
            {
                BanPvpSkill aBanPvpSkill = list_Skill[i];
                Destroy(aBanPvpSkill.collider);
                MiniItween.ScaleTo(aBanPvpSkill.gameObject, Vector3.zero, 0.3f, MiniItween.EasingType.Bounce3);
                list_Skill.RemoveAt(i);
                aBanPvpSkill.DistroyArrow();
                break;
            }
    }

    private int _roundSinceStart = 0;
    /// <summary>
    /// The setter ignores the value when we have no pets left. A round below 10 gets a leading zero
    /// (7 shows "07", 12 shows "12"), and rounds 10, 15, 20 and so on also spawn the goddess effect
    /// two seconds later.
    /// </summary>
    public int roundSinceStart
    {
        get { return _roundSinceStart; }
        set
        {
            if (Manager.St_Self.myPetManager.list_OurPetsIndex.Count > 0)
            {
                _roundSinceStart = value;
                RalsalixRoundEffect aRalsalixRoundEffect = EmptyLoad.CreateObj(prefab_RoundEffect).GetComponent<RalsalixRoundEffect>();
                aRalsalixRoundEffect.text_Round.Text = (_roundSinceStart >= 10 ? string.Empty : "0") + _roundSinceStart;

                if (_roundSinceStart >= 10 && _roundSinceStart % 5 == 0)
                {
                    Invoke("GoddessEffect", 2);
                }
            }
        }
    }
    private void GoddessEffect()
    {
        EmptyLoad.CreateObj(prefab_GoddessEffect);
    }

    /// <summary>
    /// Gives how long the round effect lasts, using the same rule as the setter: 6 on a goddess
    /// round, 2 otherwise, and 0 when we have no pets so no effect is shown.
    /// </summary>
    public float roundEffectTime
    {
        get
        {
            if (Manager.St_Self.myPetManager.list_OurPetsIndex.Count > 0)
            {
                if (_roundSinceStart >= 10 && _roundSinceStart % 5 == 0)
                    return 6;
                return 2;
            }
            return 0;
        }
    }
    /// <summary>
    /// Returns the first skill with a matching index, or logs a warning and returns null when none
    /// exists.
    /// </summary>
    public BanPvpSkill GetPvpSkill(int pvpIndex)
    {
        foreach (BanPvpSkill aBanPvpSkill in list_Skill)
            if (aBanPvpSkill.i_PvpIndex == pvpIndex)
                return aBanPvpSkill;

        Debug.LogWarning("can not find this pet;" + pvpIndex);
        return null;
    }

    private GameObject GetSkill(int skillID)
    {
        GameObject aGameObject = EmptyLoad.CreateObj(prefab_SkillIcon);
        SkillIcons aSkillIcons = aGameObject.GetComponent<SkillIcons>();
        aSkillIcons.id = skillID;
        return aGameObject;
    }

    /// <summary>
    /// pvpIndex与我方pet的index一致。
    /// </summary>
    public void AddSkill(int skillID, Vector3 petIconPos, int leftRound, int pvpIndex)
    {
        if (skillID >= 3000)
        {
            BanPvpSkill aBanPvpSkill = EmptyLoad.CreateObj(prefab_Skill).GetComponent<BanPvpSkill>();
            aBanPvpSkill.i_SkillID = skillID;
            aBanPvpSkill.go_SkillIcon = GetSkill(skillID);
            aBanPvpSkill.transform.position = petIconPos + v3_SkillToIconOffset;
            aBanPvpSkill.i_LeftRound = leftRound;
            aBanPvpSkill.i_PvpIndex = pvpIndex;
            aBanPvpSkill.SetSkillIconPos();
            aBanPvpSkill.SetColdCount(leftRound, 0f);
            aBanPvpSkill.SetReadyToCast(aBanPvpSkill.b_ReadyToCast);
            list_Skill.Add(aBanPvpSkill);
            aBanPvpSkill.transform.parent = transform;
        }
    }

    /// <summary>
    /// Reads the player's trick points (negative values become 0) and picks the percent bonus from
    /// the grade table; for example grade 2 gives 110%. The grade must be in 0..4 or the table
    /// lookup fails.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        list_Skill.Clear();
        i_SkillValue = onApplicationLaunched.playerController.trick_point;
        if (i_SkillValue < 0)
            i_SkillValue = 0;
        int[] aInts = { 100, 105, 110, 115, 120 };
        int grade = (int)RankDataManager.GatRankBeadGrade(i_SkillValue);
        i_PercentPromote = aInts[grade];
        text_PercentPromote.text = BanStringController.Instance.GetString(2010) + i_PercentPromote + "%" + BanStringController.Instance.GetString(2011);
        text_SkillValue.text = BanStringController.Instance.GetString(2012) + i_SkillValue;
    }

    private void Start()
    {
        // Starts polling after 0.01 s and then every 0.1 s instead of every frame.
        InvokeRepeating("MyUpdate", 0.01f, 0.1f);

        // Brings the speed-up button picture in line with a speed-up setting that was already on.
        if (BanGameData.b_BattleAddSpeedEnable)
            aAddSpeed.NextPicture(0);
    }

    private void MyUpdate()
    {
        // Runs only when battle is switched on and the manager is waiting for an attack choice;
        // switching to Connecting at the end keeps this block from running more than once per
        // phase.
        if (b_CanBattle && Manager.St_Self.GetState() == Manager.State.ChooseAttack)
        {
            foreach (BanPvpSkill aBanPvpSkill in list_Skill)
            {
                // A skill counts as off cooldown when its left rounds are zero or below, or when
                // they equal int.MaxValue.
                if (aBanPvpSkill.i_LeftRound <= 0 || aBanPvpSkill.i_LeftRound == int.MaxValue)
                {
                    if (aBanPvpSkill.b_ReadyToCast)
                    {
                        PetBattleModel aPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBanPvpSkill.i_PvpIndex);
                        if (aPBM != null)
                        {
                            if (aPBM.IsCanCastSkill2())
                            {
                                aPBM.ConfirmActiveSkill();
                                aBanPvpSkill.b_PlanToCastSkill = true;
                            }
                        }
                        else
                        {
                            Debug.LogWarning("aPBM == null");
                        }
                    }
                }
            }
            // With about a 10% chance the first attack argument is 1; otherwise it is 0.
            if (Random.Range(0f, 1f) < 0.1f)
                BanBattle.AttackButton(1f, 1f, 1f, 1f, 1f, 1f, 0, 0, 0, 0, 0, 0, 0);
            else
                BanBattle.AttackButton(0f, 1f, 1f, 1f, 1f, 1f, 0, 0, 0, 0, 0, 0, 0);
            Manager.St_Self.SetState(Manager.State.Connecting);
        }

        // While a drag line exists, the line tip snaps to whatever model the 3D camera ray hits;
        // any miss clears targetPBM, and its setter removes the enemy lock marker.
        if (curPBM != null && curLineRender != null)
        {
            Ray aRay = Manager.St_Self.camera3D.ScreenPointToRay(Input.mousePosition);
            RaycastHit aRaycastHit;
            if (Physics.Raycast(aRay, out aRaycastHit, 100, 512))
            {
                PlayAnim_FX aPlayAnim_FX = aRaycastHit.transform.GetComponent<PlayAnim_FX>();
                if (aPlayAnim_FX != null)
                {
                    PetBattleModel aPBM = Manager.St_Self.myPetManager.GetPBMUsePlayAnim(aPlayAnim_FX);
                    if (aPBM != null)
                    {
                        // Point 0 is the moving tip of the line; point 1 stays on the source icon,
                        // as set in OnMyButtonMove.
                        curLineRender.SetPosition(0, PosConvertToCamera2D(aPBM.GetWorldPosInScreen(0.5f)));
                        targetPBM = aPBM;
                    }
                    else
                        targetPBM = null;
                }
                else
                    targetPBM = null;
            }
            else
                targetPBM = null;

            // Refreshes the arrows of every skill except the one being dragged.
            foreach (BanPvpSkill aBanPvpSkill in list_Skill)
            {
                if (aBanPvpSkill.i_PvpIndex == curPBM.index)
                    continue;

                aBanPvpSkill.UpdateArrow(false);
            }
        }

        // Debug aid: while K is held, logs each skill's index and default target.
        if (Input.GetKey(KeyCode.K))
        {
            Debug.Log("==================Start==================");
            foreach (BanPvpSkill aBPS in list_Skill)
                Debug.Log(aBPS.i_PvpIndex + " attack " + aBPS.i_DefaultTargetIndex);
            Debug.Log("==================End==================");
        }
    }

    /// <summary>
    /// Skills aiming at the dead enemy fall back to -1 (no target); clearing a focus on it also
    /// removes the focus arrow through the setter.
    /// </summary>
    public void OnEnemyDie(int pvpIndex)
    {
        foreach (BanPvpSkill aBanPvpSkill in list_Skill)
            if (aBanPvpSkill.i_DefaultTargetIndex == pvpIndex)
                aBanPvpSkill.i_DefaultTargetIndex = -1;
        if (focusPBM != null && focusPBM.index == pvpIndex)
            focusPBM = null;
    }

    public bool IsTempPause() 
    {
        if (f_OldTimeScale > 0)
            return true;
        return false;
    }

    /// <summary>
    /// Restores the saved time scale and zeroes the saved value, so IsTempPause reports false
    /// again.
    /// </summary>
    public void ResumeTimeScale()
    {
        Time.timeScale = f_OldTimeScale;
        f_OldTimeScale = 0;
    }

    /// <summary>
    /// True in every state except confirming a skill, choosing an attack, win and lose.
    /// </summary>
    private bool IsManagerStatePermitted()
    {
        return Manager.St_Self.GetState() != Manager.State.ConfirmSkill && Manager.St_Self.GetState() != Manager.State.ChooseAttack && Manager.St_Self.GetState() != Manager.State.Win && Manager.St_Self.GetState() != Manager.State.Lose;
    }

    /// <summary>
    /// On release, a tap on one of our pet icons either opens the info panel (during ChooseAttack)
    /// or toggles a temporary pause. After that, any active drag is committed and cleared.
    /// </summary>
    public void OnMyButtonUp()
    {
        if (!PBMInfoController.IsInShow())
        {
            RaycastHit aRaycastHit;
            if (Physics.Raycast(Camera.mainCamera.ScreenPointToRay(Input.mousePosition), out aRaycastHit, 100, 256))
            {
                switch (aRaycastHit.transform.name)
                {
                    case "pbPetIconOrigin(Clone)":
                        if (!banPvpBegin.InUse())
                        {
                            PetBattleModel aPBM = Manager.St_Self.myPetManager.GetPetBattleModelFromIconObject(aRaycastHit.transform.gameObject);
                            if (Manager.St_Self.GetState() == Manager.State.ChooseAttack)
                            {
                                if (aPBM != null)
                                    PBMInfoController.Instance.Show(aPBM.index);
                                else if (aRaycastHit.transform.name.Contains("BanHelpArrow"))
                                {
                                    BanBattleHelpTexture.coldTime = 0.1f;
                                    BanBattle.DestroyArrowOnIcon();
                                    Debug.LogError("BanPVPBattle");
                                    Manager.St_Self.myBanBattleHelp.SoltemexNeed();
                                }
                            }
                            else if (IsManagerStatePermitted() && aPBM != null)
                            {
                                // The first tap saves the running time scale and freezes time; a
                                // tap while frozen restores the saved value.
                                if (Time.timeScale > 0)
                                {
                                    f_OldTimeScale = Time.timeScale;
                                    Time.timeScale = 0;
                                    PBMInfoController.Instance.TempShow(aPBM.index);
                                }
                                else
                                    ResumeTimeScale();
                            }
                        }
                        break;
                }
            }
        }
    
        // A drag line exists only if the pointer moved far enough in OnMyButtonMove. The target is
        // applied only if the begin screen allows aiming at it.
        if (curLineRender != null)
        {
            Destroy(curLineRender.gameObject);
            Destroy(go_CurLcok.gameObject);
            curLineRender = null;
            go_CurLcok = null;
            if (targetPBM != null)
                if (banPvpBegin.CanAimTo(targetPBM.index))
                    if (focusPBM == null)
                    {
                        foreach (BanPvpSkill aBanPvpSkill in list_Skill)
                            if (aBanPvpSkill.i_PvpIndex == curPBM.index)
                            {
                                aBanPvpSkill.i_DefaultTargetIndex = targetPBM.index;
                                SendToTalleVia(aBanPvpSkill.i_PvpIndex, targetPBM.index);     //打开新攻击对象
                            }
                    }
                    else if (focusPBM != targetPBM)
                    {
                        foreach (BanPvpSkill aBanPvpSkill in list_Skill)
                            if (aBanPvpSkill.i_PvpIndex == curPBM.index)
                            {
                                aBanPvpSkill.i_DefaultTargetIndex = targetPBM.index;
                                SendToTalleVia(aBanPvpSkill.i_PvpIndex, targetPBM.index);     //打开新攻击对象
                                banPvpBegin.OnFinishAim();
                            }
                            else
                                aBanPvpSkill.i_DefaultTargetIndex = aBanPvpSkill.i_FocusTargetIndex;
                        foreach (BanPvpSkill aBanPvpSkill in list_Skill)
                            aBanPvpSkill.i_FocusTargetIndex = -1;
                        focusPBM = null;
                    }
        }
        // Always ends the drag, even when no line was drawn; clearing targetPBM removes the enemy
        // lock marker.
        curPBM = null;
        targetPBM = null;
        foreach (BanPvpSkill aBanPvpSkill in list_Skill)
            aBanPvpSkill.UpdateArrow(false);
    }
    /// <summary>
    /// Keeps x and y and forces z to LAYER; for example (1, 2, 5) becomes (1, 2, -8).
    /// </summary>
    public Vector3 PosConvertToCamera2D(Vector3 v3)
    {
        v3.z = LAYER;
        return v3;
    }

    /// <summary>
    /// Colours both ends of the line and the lock marker's first child by the pet's attribute.
    /// Needs go_CurLcok and curLineRender to already exist.
    /// </summary>
    private void SetColor(PetBattleModel aPBM)
    {
        Color aColor = Number.returnColor2(aPBM.attribute);
        go_CurLcok.transform.GetChild(0).renderer.material.color = aColor;
        curLineRender.SetColors(aColor, aColor);
    }

    /// <summary>
    /// Hovering over "ShowTarget" shows all skill arrows. Otherwise, while dragging from a pet
    /// icon, draws or updates the aim line.
    /// </summary>
    public void OnMyButtonMove()
    {
        RaycastHit aRaycastHit;
        if (Physics.Raycast(Camera.mainCamera.ScreenPointToRay(Input.mousePosition), out aRaycastHit, 100, 256) && aRaycastHit.transform.name == "ShowTarget")
        {
            foreach (BanPvpSkill aBanPvpSkill in list_Skill)
                aBanPvpSkill.UpdateArrow(true);       //点击技能ICON头像时
        }
        else if (curPBM != null && curPBM.go_Icon != null)
        {
            Vector3 aVector3_Mouse = PosConvertToCamera2D(Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition));
            Vector3 aVector3_Begin = PosConvertToCamera2D(curPBM.go_Icon.transform.position);
            // The line starts only after the pointer is more than 0.5 units from the icon (squared
            // distance above 0.25). While an enemy is targeted, the tip is driven by MyUpdate
            // instead.
            if (Vector3.SqrMagnitude(aVector3_Mouse - aVector3_Begin) > 0.25f)
                if (targetPBM == null)  
                {
                    // The line and the source lock marker are created once per drag and destroyed
                    // on release.
                    if (curLineRender == null)
                    {
                        curLineRender = EmptyLoad.CreateObj(prefab_Arrow).GetComponent<UnityEngine.LineRenderer>();
                        curLineRender.SetPosition(1, aVector3_Begin);
                        go_CurLcok = EmptyLoad.CreateObj(prefab_Lcok);
                        go_CurLcok.transform.position = aVector3_Begin;
                        SetColor(curPBM);
                    }
                    curLineRender.SetPosition(0, aVector3_Mouse);
                }
        }
        else if (curLineRender != null)
        {
            Destroy(curLineRender.gameObject);
            curLineRender = null;
        }
    }

    private bool ButtonDownPermitted()
    {
        return Manager.St_Self.GetState() != Manager.State.Win && Manager.St_Self.GetState() != Manager.State.Lose;
    }

    /// <summary>
    /// Splits the screen by the pointer's world y. Below our pet start y plus 0.5 is the icon and
    /// button area; above it is the battlefield, where a tap sets or clears the focus. For example,
    /// with a start y of -2, a pointer at y -3 lands in the button area.
    /// </summary>
    public void OnMyButtonDown()
    {
        Vector3 aVector3_MyPlayer = Manager.St_Self.v3_MyPetStartPos;
        float f_MyPlayer = aVector3_MyPlayer.y + 0.5f;
        float f_MousePosition = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition).y;
        if (ButtonDownPermitted())
        {
            if (f_MyPlayer > f_MousePosition)
            {       //在pet上，则显示pet信息框
                if (!PBMInfoController.IsInShow()) 
                {
                    RaycastHit aRaycastHit;
                    if (Physics.Raycast(Camera.mainCamera.ScreenPointToRay(Input.mousePosition), out aRaycastHit, 100, 256))
                        switch (aRaycastHit.transform.name)
                        {
                            case "AddSpeed":
                                if (banPvpBegin.CanAddSpeed())
                                {
                                    aAddSpeed.NextPicture(1);
                                    BanGameData.b_BattleAddSpeedEnable = !BanGameData.b_BattleAddSpeedEnable;
                                }
                                break;
                            case "BeginBattle":
                                if (banPvpBegin.CanStartBattle())
                                {
                                    aBeginBattle.NextPicture(1);
                                    // Each accepted press flips b_CanBattle, but the begin screen
                                    // is told the battle started only when it turns on.
                                    b_CanBattle = !b_CanBattle;
                                    if (b_CanBattle)
                                        banPvpBegin.OnFinishStartBattle();
                                }
                                break;
                            case "Skill(Clone)":
                                if (banPvpBegin.CanUseSkill())
                                {
                                    BanPvpSkill aBanPvpSkill = aRaycastHit.transform.GetComponent<BanPvpSkill>();
                                    // A skill can be armed only when it is not yet ready and at
                                    // most one round of cooldown remains; the toggle here always
                                    // sets it to ready.
                                    if (aBanPvpSkill.b_ReadyToCast == false && aBanPvpSkill.i_LeftRound <= 1)
                                    {
                                        aBanPvpSkill.SetReadyToCast(!aBanPvpSkill.b_ReadyToCast);
                                        banPvpBegin.OnFinishSkill();
                                    }
                                }
                                break;
                            case "pbPetIconOrigin(Clone)":
                                PetBattleModel aPBM = Manager.St_Self.myPetManager.GetPetBattleModelFromIconObject(aRaycastHit.transform.gameObject);
                                if (aPBM != null)
                                    if (banPvpBegin.CanAimFrom(aPBM.index))
                                    {
                                        // Starts a drag from this pet; MyUpdate and OnMyButtonMove
                                        // then use curPBM until release.
                                        curPBM = aPBM;
                                        v3_PressPoint = PosConvertToCamera2D(curPBM.go_Icon.transform.position);     
                                    }
                                break;
                        }
                }
            }
            else if (!PBMInfoController.IsInShow() && !BanSkillAttack.InUse())   
            {
                Ray aRay = Manager.St_Self.camera3D.ScreenPointToRay(Input.mousePosition);
                RaycastHit aRaycastHit;
                if (Physics.Raycast(aRay, out aRaycastHit, 100, 512))
                {
                    PlayAnim_FX aPlayAnim_FX = aRaycastHit.transform.GetComponent<PlayAnim_FX>();
                    if (aPlayAnim_FX != null)
                    {
                        PetBattleModel aPBM = Manager.St_Self.myPetManager.GetPBMUsePlayAnim(aPlayAnim_FX);
                        if (aPBM != null)
                            if (banPvpBegin.CanFocus(aPBM.index))
                                if (focusPBM != aPBM)
                                {
                                    focusPBM = aPBM;
                                    Vector3 v3 = focusPBM.GetWorldPosInScreen(0.5f);
                                    v3.z = LAYER;
                                    Object aObject = Resources.Load("UnPack/RalsalixEffect/SightBead");
                                    EmptyLoad.CreateObj(aObject, v3, Quaternion.identity);
                                    foreach (BanPvpSkill aBanPvpSkill in list_Skill)
                                    {
                                        aBanPvpSkill.i_FocusTargetIndex = focusPBM.index;
                                        SendToTalleVia(aBanPvpSkill.i_PvpIndex, aBanPvpSkill.i_FocusTargetIndex);     //发送锁定目标
                                    }
                                    banPvpBegin.OnFinishFocus();
                                }
                                else
                                {
                                    focusPBM = null;
                                    foreach (BanPvpSkill aBanPvpSkill in list_Skill)
                                    {
                                        aBanPvpSkill.i_FocusTargetIndex = -1;
                                        // Each skill goes back to its default target; a default of
                                        // -1 becomes an unlock event inside SendToTalleVia.
                                        SendToTalleVia(aBanPvpSkill.i_PvpIndex, aBanPvpSkill.i_DefaultTargetIndex);        //取消锁定目标
                                    }
                                }
                    }
                }
            }
        }
    }

    /// <summary>
    /// True while a drag from a pet icon is in progress.
    /// </summary>
    public bool IsUse() { return curPBM != null; }

    #region 锁定目标不锁定技能
    private GameObject _go_FoucsArrow = null;
    private PetBattleModel _focusPBM = null;
    /// <summary>
    /// Setting a model creates the arrowhead once, reuses it, and scales it to 1.4 times the
    /// model's PVP height (height 2 gives scale 2.8 on every axis). Setting null destroys the
    /// arrowhead.
    /// </summary>
    public PetBattleModel focusPBM
    {
        get { return _focusPBM; }
        set
        {
            _focusPBM = value;
            if (_focusPBM == null)
            {
                if (_go_FoucsArrow != null)
                {
                    Destroy(_go_FoucsArrow.gameObject);
                    _go_FoucsArrow = null;
                }
            }
            else
            {
                if (_go_FoucsArrow == null)
                {
                    GameObject aGameObject = Resources.Load("UnPack/RalsalixEffect/Arrowhead") as GameObject;
                    _go_FoucsArrow = EmptyLoad.CreateObj(aGameObject);
                }
                float z = _focusPBM.myPlayAnim_FX.Scaleplate_PVP_Height * 1.4f;
                _go_FoucsArrow.transform.localScale = new Vector3(z, z, z);
                _go_FoucsArrow.transform.position = _focusPBM.myPlayAnim_FX.transform.position;
            }
        }
    }
    #endregion

    #region 目标锁定效果
    public GameObject
        prefab_Lcok;
    private GameObject go_CurLcok = null;
    private Vector3 v3_PressPoint;

    private PetBattleModel _targetPBM = null;
    /// <summary>
    /// Setting a model creates a lock marker at 0.7 scale on first use, coloured by curPBM's
    /// attribute, so curPBM must be set, and moves the marker onto the model each time. Setting
    /// null destroys the marker.
    /// </summary>
    private PetBattleModel targetPBM
    {
        get { return _targetPBM; }
        set
        {
            _targetPBM = value;
            if (_targetPBM != null)
            {
                if (go_CurEnemyLock == null)
                {
                    go_CurEnemyLock = EmptyLoad.CreateObj(prefab_Lcok);
                    go_CurEnemyLock.transform.localScale *= 0.7f;
                    go_CurEnemyLock.transform.GetChild(0).renderer.material.color = Number.returnColor2(curPBM.attribute);
                }
                go_CurEnemyLock.transform.position = targetPBM.GetWorldPosInScreen(0.5f);
            }
            else
                if (go_CurEnemyLock != null)
                    Destroy(go_CurEnemyLock.gameObject);
        }
    }
    #endregion

    #region 线画出来效果
    public GameObject
        go_FromPos, go_ToPos, prefab_Arrow;
    private UnityEngine.LineRenderer
        curLineRender;
    private PetBattleModel curPBM = null;
    #endregion

    #region 目标锁定开场显示
    public GameObject prefab_Arrow2;
    private GameObject go_CurEnemyLock = null;
    #endregion

    public GameObject prefab_RoundEffect, prefab_GoddessEffect;

    /// <summary>
    /// A target of -1 means no target and is sent as an unlock event; any other value is sent as a
    /// lock event from fromIndex to toIndex.
    /// </summary>
    public void SendToTalleVia(int fromIndex, int toIndex)
    {
        if (toIndex == -1)
            SendToTalleVia_Unlcok(fromIndex);
        else
        {
            BaseEvent e = new BaseEvent(Event_Type.EVENT_LOCK_TARGET_PVP);
            e.arg0 = fromIndex;
            e.arg1 = toIndex;
            onApplicationLaunched.eventCenter.notifyUserInput(e);
        }
    }

    private void SendToTalleVia_Unlcok(int fromIndex)
    {
        BaseEvent e = new BaseEvent(Event_Type.EVENT_UNLOCK_TARGET_PVP);
        e.arg0 = fromIndex;
        onApplicationLaunched.eventCenter.notifyUserInput(e);
    }
}
