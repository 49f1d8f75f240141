/*
 * Shows and edits one pet's skill slots: a passive skill cell if the pet has one, then its learned
 * skills, then empty or locked slots, all laid out in a scroll view. CreateSkillController loads
 * the prefab and calls InitDynamicView, which must run before UpdataUIWithPet because it allocates
 * the five-entry cell pools and builds the pet and leader-skill views. Cell buttons lead to alert
 * views, and each alert's alertTag decides in ViewBehaviour which network request to send. Each
 * response handler unregisters itself from TALVENONetController, hides the connecting view and
 * redraws the list for curPet on success, or opens an error alert. The cell list index is offset
 * by mPSkillCount, so code that reaches curPet.skills subtracts it, and code that finds a cell
 * adds it back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SQYUISkillController : MonoBehaviour {

    [SerializeField]
    private GameObject go_PetViewPanel;
    private TALVENOPetView cs_PetView;
    [SerializeField]
    private GameObject go_LSkillPanel;
    private TALVENOSkillView cs_lskView;
    [SerializeField]
    private TALVENOPetInfoCtrl cs_PetInfo;
    [SerializeField]
    private TALVENOScrollView scrollCells;
    [SerializeField]
    private MDSQYText lab_LSkillTitle;
    [SerializeField]
    private MDSQYButton btn_Reset;

    /// <summary>
    /// Stone cost to unlock the next slot, indexed by the pet's current slot count, from 0 to 3.
    /// </summary>
    private int[] needStone = new int[]{0,10,30,100};

    private Pet curPet;
    /// <summary>
    /// Index into curPet.skills of the skill being upgraded; mPSkillCount is added back to find its
    /// cell.
    /// </summary>
    private int curUpgradeIndex;
    /// <summary>
    /// Number of cells in the list: slot count, plus one for a passive skill, plus one locked slot
    /// while the pet has fewer than 4 slots.
    /// </summary>
    private int mSkillCount;
    /// <summary>
    /// Is 1 when the pet has a passive skill with a positive id, else 0; it is the offset between
    /// cell indices and curPet.skills indices.
    /// </summary>
    private int mPSkillCount;
    /// <summary>
    /// Position sent with the reset request, 1-based within curPet.skills; -1 until a delete is
    /// chosen.
    /// </summary>
    private int curDeleteIndex = -1;

    private TALVENOCellsSkillLearned[] LearnedList;
    private TALVENOCellsSkillNoLearned[] NoLearnedList;
    private TALVENOStudySkillAlertView ssAlertView;

    private GameObject TempAnimGO;

    /// <summary>
    /// Request kept from an exception response so the tag 31 alert can resend it.
    /// </summary>
    private Request retryRequest = null;
    private bool IsStudyZDSkill = false;

    private bool bInitView = false;
    /// <summary>
    /// Skill returned by the upgrade response, played on its cell once the merge animation delay
    /// has passed.
    /// </summary>
    private NegSkillInfo respNegSkill = null;

    protected void InitDynamicView()
    {
        // Later calls return at once, so the cell pools and views are built only once.
        if (bInitView)
        {
            return;
        }
        bInitView = true;


        // Five cells per pool covers the largest mSkillCount: 4 slots plus a passive skill.
        LearnedList = new TALVENOCellsSkillLearned[5];
        NoLearnedList = new TALVENOCellsSkillNoLearned[5];


        UI.SetLabelText(lab_LSkillTitle, 1098);
        UI.SetLabelText(btn_Reset.title, 1187);

        cs_PetView = TALVENOPetView.CreatePetView();
        cs_PetView.transform.position = go_PetViewPanel.transform.position;
        cs_PetView.transform.parent = go_PetViewPanel.transform;

        cs_lskView = TALVENOSkillView.CreateSkillView();
        cs_lskView.transform.position = go_LSkillPanel.transform.position;
        cs_lskView.transform.parent = go_LSkillPanel.transform;
        // The leader-skill view is drawn at half size inside its panel.
        cs_lskView.transform.localScale = new Vector3(0.5f,0.5f,1);
    }

    void OnBtnReset()
    {
        for(int i=0;i<mSkillCount;i++)
        {
            // Only cells that hold a passive or learned skill take part; empty and locked slots
            // are skipped.
            if (i < curPet.skills.Count + mPSkillCount)
            {
                TALVENOCellsSkillLearned cell = getCellSkillLearned(i);
                // Cells at or after mPSkillCount hold deletable learned skills; the passive cell
                // at index 0 never shows a delete button.
                if (i - mPSkillCount >= 0)
                {
                    cell.setDeleteButtonShow(true);
                }
                else
                {
                    cell.setDeleteButtonShow(false);
                }
            }
        }
    }



    public void UpdataUIWithPet(Pet apet)
    {
        cs_PetView.IconID = apet.number;

        cs_PetView.levelActive = true;
        cs_PetView.Level = apet.level;
        cs_PetInfo.UpdateInformationWithPet(apet);

        curPet = apet;

		// A leader skill of zero or less is shown as icon -1.
		cs_lskView.iconID = apet.lSkill <= 0 ? -1 : apet.lSkill;

        if(apet.pSkill != null && apet.pSkill.id > 0)
        {
            mPSkillCount = 1;
        }
        else
        {
            mPSkillCount = 0;
        }

        // Example: slot 2 with a passive skill gives 2 + 1 + 1 = 4 cells; slot 4 with a passive
        // skill gives 5, with no locked slot added.
        mSkillCount = apet.slot + mPSkillCount;
        if (apet.slot < 4)
        {
            mSkillCount ++;
        }



        // Every pooled cell is hidden and moved back under this object before the scroll view is
        // cleared, so cells left over from a previous pet do not stay in the list.
        for (int i = 0; i < 5; i++)
        {
            if (LearnedList[i] != null)
            {
                LearnedList[i].gameObject.SetActiveRecursively(false);
                LearnedList[i].transform.parent = transform;
            }
            if (NoLearnedList[i] != null)
            {
                NoLearnedList[i].gameObject.SetActiveRecursively(false);
                NoLearnedList[i].transform.parent = transform;
            }
        }
		scrollCells.AllReset();
        for(int i=0;i<mSkillCount;i++)
        {
            GameObject obj = null;
            // Worked case: passive present, one learned skill, slot 2, so 4 cells: index 0 is the
            // passive cell, 1 is skills[0], 2 is an empty slot (2 - 1 < 2), 3 is a locked slot
            // costing needStone[2] = 30.
            if (i < apet.skills.Count + mPSkillCount)
            {
                TALVENOCellsSkillLearned t_cell = getCellSkillLearned(i);
                obj = t_cell.gameObject;
                obj.SetActiveRecursively(true);
                t_cell.DoOnEnable();
                t_cell.setDeleteButtonShow(false);
                if(i - mPSkillCount >= 0)
                {
                    t_cell.UpdateUIWithNegSkillInfo(apet.skills[i- mPSkillCount]);
                    TALVENO.Log("========" + apet.skills[i - mPSkillCount] + ":num==" + apet.skills[i - mPSkillCount].d);
                }
                else
                {
                    //已经学到技能的第一个被动技能
                    LearnedList[0].UpdataUIWithPassiveSkill(apet.pSkill);
                }

            }
            else
            {
                //未学到技能的列表
                TALVENOCellsSkillNoLearned t_cell = getCellSkillNoLearned(i);
                obj = t_cell.gameObject;
                obj.SetActiveRecursively(true);
                // Cells up to the pet's slot count are open slots (type 0, pick a skill); the next
                // one is the locked slot (type 1, pay stone to unlock).
                if (i - mPSkillCount < apet.slot)
                {
                    t_cell.mSkillType = 0;
                }
                else
                {
                    // The bounds check keeps the needStone lookup inside its four entries.
                    if (apet.slot >= 0 && apet.slot < 4)
                    {
                        t_cell.mExtendNeedCostStone = needStone[apet.slot];
                    }
                    t_cell.mSkillType = 1;
                }
            }

            if (obj != null)
            {
                scrollCells.AddScrollItem(obj);
                // Each cell is placed at the scroll view's position for its index, after it has
                // been added.
                obj.transform.position = scrollCells.GetPos(i);
            }
        }
        // Recomputes the scroll height once all cells are added.
        scrollCells.UpdateHeight(false);
    }

    private TALVENOCellsSkillNoLearned getCellSkillNoLearned(int index)
    {
        TALVENOCellsSkillNoLearned cell = null;
        // Indices past the pool size return null.
        if (index < NoLearnedList.Length)
        {
            if (NoLearnedList[index] != null)
            {
                cell = NoLearnedList[index];
            }
            else
            {
                cell = TALVENOCellsSkillNoLearned.CreateNoLearned();
                cell.transform.parent = transform;
                // A new cell is wired to OnBtnStudyNewSkill only when it is first created; reused
                // cells keep that handler.
                cell.myStudyNewSkill += OnBtnStudyNewSkill;
                NoLearnedList[index] = cell;
            }
        }
        return cell;
    }
    private TALVENOCellsSkillLearned getCellSkillLearned(int index)
    {
        TALVENOCellsSkillLearned cell = null;
        if (index < LearnedList.Length)
        {
            if (LearnedList[index] != null)
            {
                cell = LearnedList[index];
            }
            else
            {
                cell = TALVENOCellsSkillLearned.CreateSkillLearned();
                cell.transform.parent = transform;
                // Handlers and the cell's index are set once at creation, so each pooled cell
                // always reports its own list position.
                cell.myOnBtnLearnSkill += OnBtnLearnedSkillWithSkill;
                cell.myOnBtnDeleteSkill += OnBtnDeleteSkillWithIndex;
                cell.index = index;
                LearnedList[index] = cell;
            }
        }
        return cell;
    }

    public void StudyNewSkillResponseWithResult(bool success)
    {
        SkillController skillCtrl = onApplicationLaunched.skillController;
        if (success)
        {
            // On success the list is rebuilt from curPet.
            UpdataUIWithPet(curPet);
        }
    }

    private void OnBtnDeleteSkillWithIndex(int index)
    {
        // Below 5 stone, a tag 20 alert opens instead, and its OK goes to the stone shop.
        if (onApplicationLaunched.playerController.ur_stone < 5)
        {
            TALVENOAlertView op = TALVENOAlertView.CreateAlertView(20, TALVENO.YEStrings(1080, 1050, 1059));
            op.myAlertViewBehaviour += ViewBehaviour;
            op.showView();
            return;
        }

        // Turns the cell index into a 1-based skill position: with no passive, cell 0 is skills[0]
        // and gives 1; with a passive, cell 1 is skills[0] and also gives 1.
        if (mPSkillCount <= 0)
        {
            curDeleteIndex = index + 1;
        }
        else
        {
            curDeleteIndex = index;
        }
        // Tag 11 asks for confirmation with string 1251 showing the cost of 5; OK sends the reset
        // request.
        TALVENOAlertView alertview = TALVENOAlertView.CreateAlertView(11, TALVENO.YEStrings(TALVENO.Replace(1251, 5), 1050, 1059));
        alertview.myAlertViewBehaviour += ViewBehaviour;
        alertview.showView();
    }
    private void ResponseRemovePetSkill(object obj)
    {
        // The handler unregisters before reading the result, so it runs once per request.
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponseRemovePetSkill);
        Conntecting.HiddenView();
        RemoveNegSkillResponse respon = obj as RemoveNegSkillResponse;
        ExceptionResponse exceRespon = obj as ExceptionResponse;
        if (respon != null)
        {
            if (respon.status != Response.ERROR)
            {
                UpdataUIWithPet(curPet);
            }
            else
            {
                // Tag 10 error alert; it is destroyed when hidden.
                TALVENOAlertView op = TALVENOAlertView.CreateAlertView(10, TALVENO.YEStrings(respon.errorCode, 1050)); //取消技能失败
                op.myAlertViewBehaviour += ViewBehaviour;
                op.showView();
            }
        }
    }

    private void OnBtnLearnedSkillWithSkill(int index)
    {
        // Tapping the passive cell opens the pet box in "skill3" mode instead of the upgrade
        // alert.
        if (mPSkillCount > 0 && index == 0)
        {
            IsStudyZDSkill = true;
            TALVENOPart2Controller.part2Ctrl.PetBoxViewWillAppearType("skill3");
            return;
        }
        // The study alert is built lazily and reused until it is hidden; hiding it with tag 1
        // destroys it and clears this field.
        if (ssAlertView == null)
        {
            ssAlertView = TALVENOStudySkillAlertView.CreateStudyAlertView();
            ssAlertView.transform.position = new Vector3(0, 0, -25);
            ssAlertView.alertTag = 1;
            ssAlertView.myAlertViewBehaviour += ViewBehaviour;
        }

        // Turns the cell index back into a skill index; the upgrade response and animation use it.
        curUpgradeIndex = index - mPSkillCount;
        ssAlertView.updateWithNegSkillInfo(curPet.skills[index - mPSkillCount]);
        ssAlertView.showView();
    }

    void OnBtnStudyNewSkill(int type)
    {
        // Type 0 is an open slot that opens the pet box to pick a skill; type 1 is the locked slot
        // that sends an unlock request.
        if (type == 0)
        {
            IsStudyZDSkill = false;
            TALVENOPart2Controller.part2Ctrl.PetBoxViewWillAppear();
        }
        else if(type == 1)
        {
            Conntecting.ShowView(2036);
            TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponseAddPassiveEnd);
            TALVENONetController.netCtrlInstance.RequestExtendPassiveSlot(curPet.id);
        }
    }

    private void ResponseAddPassiveEnd(object obj)
    {
        Conntecting.HiddenView();

        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponseAddPassiveEnd);
        ExceptionResponse ExceRespon = obj as ExceptionResponse;
        AddNegSlotResponse respon = obj as AddNegSlotResponse;
        if (respon != null)
        {
            if (respon.status != Response.ERROR)
            {
                // Tag 30 confirms the unlock; the list is rebuilt so the new open slot shows.
                TALVENOAlertView op = TALVENOAlertView.CreateAlertView(30, TALVENO.YEStrings(1360, 1050)); //解开技能窗口成功
                op.myAlertViewBehaviour += ViewBehaviour;
                op.showView();
                UpdataUIWithPet(curPet);
            }
            else
            {
                TALVENOAlertView op = TALVENOAlertView.CreateAlertView(30, TALVENO.YEStrings(respon.errorCode, 1050)); //解开技能窗口失败
                op.myAlertViewBehaviour += ViewBehaviour;
                op.showView();
            }
        }
        else if (ExceRespon != null)
        {
            // The failed request is stored, and the tag 31 alert's OK resends it with this handler
            // registered again.
            retryRequest = ExceRespon.retryRequest;
            TALVENOAlertView op = TALVENOAlertView.CreateAlertView(31, TALVENO.YEStrings(ExceRespon.exception, 21, 1059));
            op.myAlertViewBehaviour += ViewBehaviour;
            op.showView();
        }
    }

    void ViewBehaviour(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        int tag = alertView.alertTag;
        switch (ab)
        {
            case MDAlertBehaviour.CLICK_OK:
                // The alert is hidden before the tag's request is sent.
                alertView.hiddenView();
                if (tag == 1)
                {
                    TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponseUpgradeSkillWithObject);
                    // Sends the skill ids chosen in the study alert.
                    TALVENONetController.netCtrlInstance.RequestUpgradeSkill(curPet.id, ssAlertView.list_skillIds.ToArray());
                    Conntecting.ShowView(2036);
                }
                else if (tag == 11)
                {
                    TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponseRemovePetSkill);
                    TALVENONetController.netCtrlInstance.RequestResetPetSkill(curPet.id, curDeleteIndex);

                    Conntecting.ShowView(2036);
                }
                else if (tag == 20)
                {
                    // Tag 20 is destroyed here at once, since VIEW_DID_HIDDEN does not handle it.
                    GameObject.Destroy(alertView.gameObject);
                    SQYUIController.uiCtrlInstance.ViewToStoneShop();
                }
                else if (tag == 31)
                {
                    TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponseAddPassiveEnd);
                    TALVENONetController.netCtrlInstance.RetryWithRequest(retryRequest);
                    Conntecting.ShowView(2036);
                }
                break;
            case MDAlertBehaviour.CLICK_CANCEL:
                if (tag == 1 || tag == 10 || tag == 11 || tag == 31)
                {
                    alertView.hiddenView();
                }
                else if (tag == 20)
                {
                    alertView.hiddenView();
                    GameObject.Destroy(alertView.gameObject);
                }
                break;

            case MDAlertBehaviour.VIEW_DID_HIDDEN:
                if (tag == 1)
                {
                    // Destroying the tag 1 alert and clearing ssAlertView makes the next upgrade
                    // tap build a new one.
                    GameObject.Destroy(alertView.gameObject);
                    ssAlertView = null;
                }
                else if (tag == 2 || tag == 10 || tag == 11 || tag == 30 || tag == 31)
                {
                    GameObject.Destroy(alertView.gameObject);
                }
                break;
            default: break;
        }
    }
    /// <summary>
    /// 回复技能升级
    /// </summary>
    /// <param name="obj"></param>
    private void ResponseUpgradeSkillWithObject(object obj)
    {
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponseUpgradeSkillWithObject);
        Conntecting.HiddenView();
        SkillUpgradeResponse resp = obj as SkillUpgradeResponse;
        ExceptionResponse exceRespon = obj as ExceptionResponse;
        if (resp != null)
        {
            if (resp.status != Response.ERROR)
            {
                //升级
                respNegSkill = resp.data.own[curUpgradeIndex];
                float ratio = resp.data.ext;
                // Maps ext to an animation result: 0.5 gives floor(0.8) = 0, 1.0 gives floor(1.8)
                // = 1, 1.5 gives floor(2.8) = 2.
                int success = Mathf.FloorToInt(ratio * 2 - 0.2f);

                //播放刻录动画
                TALVENOSkillMergeAnimation skillMerge = TALVENOSkillMergeAnimation.CreateSkillMerge();
                // Touch stays locked through the merge animation until upgradAnimaIE unlocks it.
                SQYUIController.CanTouch = false;
                SQYUIController.LockTouch = true;
                skillMerge.willAnimationWithSuccess(success, curPet.number);
                StartCoroutine(upgradAnimaIE());
            }
            else
            {
                TALVENOAlertView op = TALVENOAlertView.CreateAlertView(2, TALVENO.YEStrings(resp.errorCode, 1050)); //技能升级失败
                op.myAlertViewBehaviour += ViewBehaviour;
                op.showView();
            }
        }
        else if (exceRespon != null)
        {
            TALVENOAlertView op = TALVENOAlertView.CreateAlertView(2, TALVENO.YEStrings(exceRespon.exception, 1050)); //技能升级失败
            op.myAlertViewBehaviour += ViewBehaviour;
            op.showView();
        }
    }

    IEnumerator upgradAnimaIE()
    {
        // After 4.5 seconds the upgraded cell plays its animation; touch is unlocked 2.2 seconds
        // later, 6.7 seconds in all.
        yield return new WaitForSeconds(4.5f);

        // Adding mPSkillCount turns the skill index back into the cell index.
        TALVENOCellsSkillLearned csl = getCellSkillLearned(curUpgradeIndex + mPSkillCount);
        csl.upgradeAnim(respNegSkill);

        yield return new WaitForSeconds(2.2f);
        SQYUIController.LockTouch = false;
        SQYUIController.CanTouch = true;
    }

    public static SQYUISkillController CreateSkillController()
    {
        UnityEngine.Object o = TALVENO.YEObject("SQYUISkillController");

        // Returns null when the prefab cannot be loaded; otherwise the controller comes back
        // already initialised.
        if (o != null)
        {
            GameObject obj = GameObject.Instantiate(o) as GameObject;
            SQYUISkillController csl = obj.GetComponent<SQYUISkillController>();
            csl.InitDynamicView();
            return csl;
        }
        return null;
    }
}
