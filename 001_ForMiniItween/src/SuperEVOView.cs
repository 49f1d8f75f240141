/*
 * Shows one super-evolution recipe: the target pet icon, the stone and coin cost, and one food
 * slot per foodList entry, filled with an owned pet when one is available. ClickItem, ShowSwitch
 * and AddCost let the player swap a slot's pet while keeping costList and items index-aligned with
 * foodList. Confirming sends the chosen pet IDs to the server. On success the coin and stone are
 * deducted locally, the food items animate and an effect plays. ShowPet then removes the used pets
 * and shows the result through ShowSpoils, putting SuperEVOManager into ShowEVO. Touch is blocked
 * from the request until its reply, and again for the animation.
 */
using UnityEngine;
using System.Collections.Generic;


public class SuperEVOView : MonoBehaviour {

    /// <summary>
    /// Static parent for the target pet view; Start sets it to the transform of the last view that
    /// started.
    /// </summary>
    public static Transform _Traget;

    /** 留存进化目标 */
    TALVENOPetView target;
    /** 开始进化按钮 */
    public GameObject start;
    /** 开始进化按钮的文字 */
    public MDSQYText startText;
    /** 消耗宝石的文字 */
    public MDSQYText stone;
    /** 消耗金币的文字 */
    public MDSQYText coin;
    /** 提示文字 */
    public MDSQYText promptText;

    /** 作为材料消耗的宠物 */
    List<Pet> costList;
    /** 进化特效 */
    public GameObject effect;
    /** 留存目标数据的容器 */
    SuperEVOItemData data;

    /** 进化按钮的碰撞体 */
    public BoxCollider _start;

    /** 显示进化结果 */
    ShowSpoils spoils;

    /// <summary>
    /// moveTime is the food animation length, and delay is the wait after it before the result
    /// shows. PlayAnim and PlayEffect derive their timings from both.
    /// </summary>
    public float moveTime = 3f;
    public float delay = 0.8f;

    /** 材料列表 */
    public List<SuperEVOFoodItem> items = new List<SuperEVOFoodItem>();
    /// <summary>
    /// Static. InitData overwrites it with the current recipe's food count.
    /// </summary>
    public static int count = 5;



    void Start()
    {
        if (startText != null)
        {
            startText.text = StringsController.GetString(16107);
        }
        if (promptText != null)
        {
            promptText.text = StringsController.GetString(16111);
        }

        // SetTargetPet parents the target under _Traget, and it is only set here.
        _Traget = transform;
        GalbelixUtility.SetShaderCanChangeColor(start);
    }
    /**
     * 设置跟随页面的名字
     */
    public string titleName
    {
        get
        {
            string title = StringsController.GetString(16103);
            if (!string.IsNullOrEmpty(title))
            {
                // The "#" in the template becomes the target pet's name, or is removed when no
                // data is set.
                title = title.Replace("#", data == null ? string.Empty : data.targetInfo.name);
            }
            return title;
        }
    }

    /** -- 设置数据 -- */
    public void InitData(SuperEVOItemData _data)
    {
        if (_data != null)
        {
            // _start stays disabled except between ResponseEVO and ShowPet.
            ShowCollider(false);
            data = _data;

            DestroyItems();

            SetTargetPet(_data.config.target_ID);
            SetCostStone(_data.config.stone);
            SetCostCoin(_data.config.coin);

            // Comes after data is assigned, because ShowStart reads data.config for the cost
            // checks.
            ShowStart(_data.canEVO);

            costList = new List<Pet>();

            // dic counts, per food ID, how many earlier slots asked for it, starting at 0. The nth
            // slot needing an ID therefore takes the nth candidate pet. Example: foodList {101,
            // 101, 205} with one pet for 101. Slot 0 gets that pet. Slot 1 has a count of 1, which
            // is not below 1, so it shows the bare ID and costList gets null.
            Dictionary<int, int> dic = new Dictionary<int, int>();

            int foodID = 0;

            count = _data.config.foodList.Length;
            for (int i = 0; i < count; i++)
            {
                foodID = _data.config.foodList[i];

                if (dic.ContainsKey(foodID))
                {
                    dic[foodID] = dic[foodID] + 1;
                }
                else
                {
                    dic.Add(foodID, 0);
                }
                /** -- 创建预设 -- */
                SuperEVOFoodItem item = SuperEVOFoodItem.CreateFoodItem(i);


                if (item != null)
                {
                    Pet pet = null;
                    // 添加监听事件
                    item.OnClickItem = new SuperEVOFoodItem.onClickedItem(ClickItem);
                    if (_data.mDic.ContainsKey(foodID) && _data.mDic[foodID].Count > dic[foodID])
                    {
                        pet = _data.mDic[foodID][dic[foodID]];
                        item.SetPetInfo(pet);
                    }
                    else
                    {
                        item.SetPetInfo(foodID);
                    }
                    // costList and items grow together, so a null in costList marks a slot without
                    // a pet.
                    costList.Add(pet);
                    items.Add(item);
                }
            }
        }
    }

    void DestroyItems()
    {
        // After DestroyItem, Unity's null check shows whether the item already removed itself. If
        // not, its object and component are destroyed here. The target view is destroyed as well,
        // and the list is replaced.
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null)
            {
                items[i].DestroyItem();

                if (items[i] != null)
                {
                    if (items[i].gameObject != null)
                    {
                        Destroy(items[i].gameObject);
                    }
                    Destroy(items[i]);
                    items[i] = null;
                }
            }
        }
        if (target != null)
        {
            Destroy(target.gameObject);
            target = null;
        }
        items.Clear();
        items = new List<SuperEVOFoodItem>();
    }


    /** 设置目标 */
    void SetTargetPet(int num)
    {
        target = TALVENOPetView.CreatePetView();
        if (target != null)
        {
            target.transform.parent = _Traget;
            // Places the target slightly forward on z and turns on its icon for the target ID.
            target.transform.localPosition = Vector3.forward * 0.2f;
            target.IconID = num;
            target.iconActive = true;
        }
    }

    /** 显示是否可以进化 */
    void ShowStart(bool show)
    {
        // Enabled only if the recipe allows it and the player has at least the configured coin and
        // stone. Otherwise the collider is off and the button is drawn at half alpha. Example:
        // needing 5000 coin with ur_coin 4999 gives a dimmed, untouchable button.
        show = show
            && PlayerController.getInstance().ur_coin >= data.config.coin
            && PlayerController.getInstance().ur_stone >= data.config.stone;

        if (start != null)
        {
            start.collider.enabled = show;
            MiniItween.ColorTo(start, new V4(1, 1, 1, show ? 1 : 0.5f), 0);
        }
    }

    void UpdataStartState()
    {
        // Enables the button only when costList has one entry per foodList slot; null entries
        // still count.
        ShowStart(
            costList != null &&
            costList.Count == data.config.foodList.Length);
    }
    /** 设置消耗宝石 */
    void SetCostStone(int _stone)
    {
        if (stone != null)
        {
            // The label is hidden when the cost is zero or less. The "#" in its template is
            // replaced by the number, so a cost of 30 puts 30 in its place.
            NGUITools.SetActive(stone.gameObject, _stone > 0);

            string describe = StringsController.GetString(16105);
            if (!string.IsNullOrEmpty(describe))
            {
                describe = describe.Replace("#", _stone.ToString());
                stone.text = describe;
            }
        }
    }
    /** 设置消耗金币 */
    void SetCostCoin(int _coin)
    {
        if (coin != null)
        {
            // Same rule as the stone label, for coin.
            NGUITools.SetActive(coin.gameObject, _coin > 0);

            string describe = StringsController.GetString(16106);
            if (!string.IsNullOrEmpty(describe))
            {
                describe = describe.Replace("#", _coin.ToString());
                coin.text = describe;
            }
        }
    }
    /** 设置进化按钮是否点击 */
    void ShowCollider(bool show)
    {
        if (_start != null)
        {
            _start.enabled = show;
        }
    }
    /**
     * 点击了进化按钮
     */
    private void OnClickEVO()
    {
        // Opens a confirm dialog; AlertViewDeal runs SureEvo only for CLICK_OK.
        TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(0, new string[]{
            StringsController.GetString(16108),
            StringsController.GetString(14052),
            StringsController.GetString(14051) });

        if (alertView != null)
        {
            alertView.myAlertViewBehaviour += AlertViewDeal;
        }
    }

    void AlertViewDeal(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        switch (ab)
        {
            case MDAlertBehaviour.CLICK_OK: SureEvo(); break;
            case MDAlertBehaviour.CLICK_CANCEL: break;
        }

        // The dialog is destroyed for every behaviour, cancel included.
        Destroy(alertView.gameObject);
    }

    void SureEvo()
    {
        if (data.canEVO && costList != null && costList.Count > 0)
        {
            ShowStart(false);

            SQYUIController.CanTouch = false;
            // Removing before registering keeps CallBackEVO registered once, even if SureEvo runs
            // again before a reply.
            TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(CallBackEVO);
            TALVENONetController.netCtrlInstance.RegisterRespondMethod(CallBackEVO);

            List<int> list = new List<int>();

            // This check runs after touch is turned off and the callback is registered, so an
            // early return here restores both.
            if (costList.Count != data.config.foodList.Length)
            {
                Debug.LogError("SuperEVO data Error!");
                TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(CallBackEVO);
                SQYUIController.CanTouch = true;
                return;
            }

            // Null slots are skipped, so only the chosen pets' IDs are sent. Example: costList {A,
            // null, C} sends {A.id, C.id}.
            foreach (Pet _pet in costList)
            {
                if (_pet != null)
                {
                    list.Add(_pet.id);
                }
            }

            TALVENONetController.netCtrlInstance.RequestSuperEVO(data.config.target_ID, list);
        }
    }

    void CallBackEVO(object obj)
    {
        // Unregisters first, so the handler runs once per request.
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(CallBackEVO);

        Conntecting.HiddenView();
        // restore CanTouch state whether or not the request succeeded
        SQYUIController.CanTouch = true;

        SuperEVOResponse response = obj as SuperEVOResponse;
        if (response != null)
        {
            // On error only a prompt is shown, and the start button stays as SureEvo's
            // ShowStart(false) left it.
            if (response.status == Response.ERROR)
            {
                UIPrompt.ShowErrorPrompt(response.errorCode, null);
            }
            else if (response.data != null)
            {
                ResponseEVO(response.data);
            }
        }
    }

    void ResponseEVO(Gambling pet)
    {
        ShowCollider(true);

        // Blocks touch for the animation; ShowPet restores it at its end.
        SQYUIController.CanTouch = false;

        // Deducts the configured amounts locally, then refreshes the player header.
        PlayerController.getInstance().ur_coin -= data.config.coin;
        PlayerController.getInstance().ur_stone -= data.config.stone;
        SQYUIPlayer.playerInstanse.freshPlayerInfo();


        PlayAnim();

        // ShowSpoils is looked up on this same GameObject. Without it no result is shown, and
        // ShowPet skips the ShowEVO switch.
        spoils = base.gameObject.GetComponent<ShowSpoils>();
        if (spoils != null)
        {
            spoils.initialize(new Gambling[] { pet });

            PetData p = onApplicationLaunched.petController.getPetDataFromNum(pet.pet_num);

            if (p != null)
            {
                SQYUIController.uiCtrlInstance.SetTitleName(p.name, false);
            }
        }
    }

    void PlayAnim()
    {
        foreach (SuperEVOFoodItem item in items)
        {
            item.PlayAnim(moveTime);
        }

        // With the defaults moveTime 3 and delay 0.8, the effect starts at 1.5 s and ShowPet runs
        // at 3.8 s. Both are invoked by name, so renaming PlayEffect or ShowPet breaks these
        // calls.
        Invoke("PlayEffect", moveTime * 0.5f);
        Invoke("ShowPet", moveTime + delay);
    }


    void PlayEffect()
    {
        GameObject obj = NGUITools.AddChild(target.gameObject, effect);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.back * 2;

        // Lives moveTime * 0.5 + delay, 2.3 s with the defaults, so it ends just as ShowPet runs.
        Destroy(obj, moveTime * 0.5f + delay);
    }

    void ShowPet()
    {
        foreach (Pet p in costList)
        {
            // Consumed pets leave the owned list here, after the animation, not when the server
            // replies.
            onApplicationLaunched.petController.ownedPetsArray.Remove(p);
        }

        DestroyItems();

        if (spoils != null)
        {
            // Switches the manager to ShowEVO, so its onBack calls this view's onBack, and moves
            // the parent 100 units to the right to uncover the result.
            SuperEVOManager.Instance.currType = SuperEVOManager.EVOType.ShowEVO;
            this.transform.parent.localPosition = Vector3.right * 100;
            spoils.showSingleSpoil(true);
        }

        ShowCollider(false);

        SQYUIController.CanTouch = true;
    }


    public void onBack()
    {
        // Reached through SuperEVOManager.onBack in ShowEVO, a state that ShowPet sets only when
        // spoils was found.
        spoils.close();
        SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
        SQYUIController.uiCtrlInstance.Title_Position(0);
        SQYUIController.uiCtrlInstance.SetBottomActive(true);
        SQYUIController.uiCtrlInstance.SetTopInfoActive(true);
    }

    int _index;
    int _num;
    Pet selPet;
    /** 点击了材料 */
    void ClickItem(int index)
    {
        // Remembers the slot index, the food ID it needs and the pet now in it for ShowSwitch and
        // AddCost, then opens the pet switch screen.
        _index = index;
        _num = data.config.foodList[index];
        selPet = costList[index];

        TALVENOPart2Controller.part2Ctrl.SuperEVOSwitchPet();
    }

    public bool ShowSwitch(Pet _pet)
    {
        // A pet is offered for the slot only if it is a candidate for this food ID and is not
        // already placed in any slot, this one included.
        return data.mDic[_num].Contains(_pet) && !costList.Contains(_pet);
    }

    public void AddCost(Pet _pet)
    {
        // Removes the slot's entry; SwitchCostItem reinserts at the same index, with null when the
        // pet is not a candidate.
        costList.RemoveAt(_index);
        SwitchCostItem((data.mDic[_num].Contains(_pet) ? _pet : null));
        UpdataStartState();
        TALVENOPart2Controller.part2Ctrl.OnBack();
    }

    void SwitchCostItem(Pet _pet)
    {
        if (items != null && items.Count > _index && items[_index] != null)
        {
            items[_index].DestroyItem();
            items.RemoveAt(_index);
        }

        // If CreateFoodItem returns null, neither list gets the slot back. costList is then one
        // short, and UpdataStartState disables the button.
        SuperEVOFoodItem item = SuperEVOFoodItem.CreateFoodItem(_index);
        if (item != null)
        {
            // 添加监听事件
            item.OnClickItem = new SuperEVOFoodItem.onClickedItem(ClickItem);
            if (_pet == null)
            {
                item.SetPetInfo(0);
            }
            else
            {
                item.SetPetInfo(_pet);
            }

            costList.Insert(_index, _pet);
            items.Insert(_index, item);
        }
    }
}
