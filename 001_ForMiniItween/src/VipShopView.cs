/*
 * Builds and runs the VIP shop screen. The Instance getter creates it once from a prefab, and
 * UpdateInfo turns the controller's monster and skill-book groups into icons placed in fixed slot
 * objects, with a parallel DataVip entry for each slot. Update turns a short tap into a raycast,
 * and a hit slot name opens either the pet information panel or the skill description popup for
 * that index. Buying checks the player's stones, sends a BUY_VIP_ITEM request and handles the
 * reply in a response method that removes itself. That method reports success or the server's
 * error in an alert and, for pets, dims the purchased group.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Per-slot record holding the group's show flag and VIP level, plus the item entry with the
/// monster or skill number and its stone price.
/// </summary>
public class DataVip{

    public short show;
    public short VipLevel;
    public MonsterPerStone PetAndBook=new MonsterPerStone();

}

public class VIPShop : MonoBehaviour 
{

	public 	MDSQYText	Title1;
	public 	MDSQYText	Title2;
    public  List<MDSQYText> VIPlist = new List<MDSQYText>();
    public List<MDSQYText> MessageList = new List<MDSQYText>();

    /// <summary>
    /// petDataVip and bookDataVip are indexed like pos1list and pos2list. UpdateInfo parents each
    /// icon to the slot whose index equals the list's count before the add.
    /// </summary>
    private List<DataVip> petDataVip = new List<DataVip>();
    private List<DataVip> bookDataVip = new List<DataVip>();

    public GameObject partItem;
    public List<GameObject> pos1list=new List<GameObject>();
    public List<GameObject> pos2list=new List<GameObject>();
    public List<TALVENOPetViewTemp> petList = new List<TALVENOPetViewTemp>();

    /// <summary>
    /// bMouseBtnDown marks a press that began while no panel was open; bShowInfo blocks tap
    /// handling while a pet panel or book popup is shown.
    /// </summary>
    bool bMouseBtnDown = false;
    bool bShowInfo = false;

    private TALVENOPetInformation PetInfo;
    private VipBuyBook VipBuyBook;

    public static VIPShop me;

	private GameObject ParentObj;
    private Vector3 StartPos;
    private Vector3 EndPos;

    /// <summary>
    /// buyVipNum holds the pet slot index of the pending pet purchase and is read when the reply
    /// arrives.
    /// </summary>
    int buyBookNum;
    int buyVipNum;

    public static VIPShop Instance
    {
        get
        {
            // Unity's == treats a destroyed component as null, so after DeleteMe the next access
            // builds and fills a new shop.
            if (me == null)
            {
                string ControllerPath = "Pack/QG/";
                GameObject obj = (GameObject)Instantiate(PrefabLoader.getPrefab(ControllerPath + "VipShopScene",LoadType.GAMEOBJECT));
                me = obj.GetComponent<VIPShop>();
                me.Init();
            }

            return me;
        }
    }

    public void Init()
    {
        UpdateInfo();
       Title1.text = StringsController.GetString(2218);
       Title2.text = StringsController.GetString(2219);
    }

    public void OnBtnDownPet(int num)
    {
        // The shop and all its children are deactivated while the pet is shown in the part-3
        // scene.
        gameObject.SetActiveRecursively(false);
        SQYUIController.uiCtrlInstance.SetBackgroundActive(false, 0.3f);
        SQYUIController.uiCtrlInstance.SetTopInfoActive(false);
		SQYUIController.uiCtrlInstance.SetBottomActive(false);
		SQYUIController.uiCtrlInstance.SetCurTitleActive(false);

         TALVENOPart3Controller.part3Instance.ChangeState(Part3State.LianSheng_Show_One);
         // num indexes petDataVip, matching the pos1list slot that was hit.
         ShowOne.soInstance.GenerateEnemy(petDataVip[num].PetAndBook.monster.number);

        // Any previous panel is destroyed before a new one is created, so only one is held.
        if (PetInfo != null)
        {
            PetInfo.destory();
        }
        PetInfo = TALVENOPetInformation.CreatePetInfo();

        PetInfo.ActivateBuy = true;
        PetInfo.ActivateBlack = false;
        PetInfo.Activate(false);
        PetInfo.TeanAbdPet();
        PetInfo.updateInfoWithPet(petDataVip[num].PetAndBook.monster);
        // The slot index is given to the panel and comes back to BuyPet through myBtnEvent.
        PetInfo.SetBtnValue(num);
        PetInfo.myBtnEvent += new TALVENOPetInformation.BtnEvent(BuyPet);
        bShowInfo = true;
    }
    public void OnBtnDownBook(int num)
    {

        TALVENOSkillDescriptionView view = TALVENOSkillDescriptionView.CreateSkillDesView();
        // alertTag carries the slot index, so OnBtnOperatWithType and AlertViewBehaviourEnd can
        // find the entry.
        view.alertTag = num;
        // A show flag of 1 turns off the darkening; any other value turns it on.
        if (bookDataVip[num].show == 1)
        {
            view.ActivateBlack = false;
        }
        else
        {
            view.ActivateBlack = true;
        }

        view.UpdataUIWithSkillID(bookDataVip[num].PetAndBook.monster.number, SKILL_DES_TYPE.Bid);
        view.setName();
        view.myAlertViewBehaviour += new MDBaseAlertView.AlertViewBehaviour(AlertViewBehaviourEnd);
        view.myOnBtnOperatPet += new TALVENOSkillDescriptionView.OnBtnOperatPet(OnBtnOperatWithType);
        view.showView();
        bShowInfo = true;
    }


    void Update()
    {

        if (me != null)
        {
           
            if (!bMouseBtnDown && ! bShowInfo)
            {
                // Press and release are handled across frames, and a press is recorded only when
                // no panel is open.
                if (Input.GetMouseButtonDown(0))
                {
                    bMouseBtnDown = true;
                    StartPos = Input.mousePosition;
                   
                }
            }

            if (bMouseBtnDown && !bShowInfo)
            {
                
                if (Input.GetMouseButtonUp(0))
                {
                    bMouseBtnDown = false;
                    EndPos = Input.mousePosition;
                    // A release within 10 pixels of the press counts as a tap; a longer move, such
                    // as a drag, is ignored.
                    if (Vector3.Distance(EndPos, StartPos) < 10)
                    {
                        


                        Ray ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
                        RaycastHit[] hit;
                        hit = Physics.RaycastAll(ray);

                        // A ray that hits more than three colliders is ignored entirely.
                        if (hit.Length > 3)
                            return;

                        for(int i=0;i<hit.Length;i++)
                        {
                            RaycastHit temp = hit[i];
                            // Slots are matched by object name, so the first slot in list order
                            // with the hit name wins. For each hit, pet slots are checked before
                            // book slots.
                            for (int t = 0; t < pos1list.Count; t++)
                            {
                                if (temp.transform.name == pos1list[t].name)
                                {
                                    OnBtnDownPet(t);
                                    return;
                                }
                            }
                            for (int t = 0; t < pos2list.Count; t++)
                            {
                                if (temp.transform.name == pos2list[t].name)
                                {
                                    OnBtnDownBook(t);
                                    return;
                                }
                            }
                        }
                       
                    }
                }
            }

        }
    }

    



    void OnClickIndex1(int num)
    {
        
    }

    public void SetTouch(bool b)
    {
        bShowInfo = b;
    }

    public void DeleteShopPetView()
    {
        if (PetInfo != null)
        {
            PetInfo.destory();
        }
    }


    public void BuyPet(int index)
    {
        // The price is one unit's stone cost. With too few stones, an alert with string 2032 is
        // shown and no request is sent.
        if (onApplicationLaunched.playerController.ur_stone >= petDataVip[index].PetAndBook.stone)
        {
            Conntecting.ShowView(2036);
            // The handler is registered before the request goes out, and SendBuyMessagePet removes
            // it on its first call.
            TALVENONetController.netCtrlInstance.RegisterRespondMethod(SendBuyMessagePet);
            onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.BUY_VIP_ITEM, new BuyVipItemParam(
            onApplicationLaunched.playerController.ur_id, petDataVip[index].VipLevel, petDataVip[index].PetAndBook.monster.number, 1)));

            // Stored after sending; SendBuyMessagePet uses it to find the group to dim.
            buyVipNum = index;
        }
        else
        {
            string str = StringsController.GetString(2032);
            string[] btnName = { str, StringsController.GetString(22) };
            TALVENOAlertView view = TALVENOAlertView.CreateAlertView(1, btnName);
            view.myAlertViewBehaviour += new MDBaseAlertView.AlertViewBehaviour(onBtnOk);
            view.showView();
        }
    }

    public void BuyBook(int index, int number)
    {
        // Total cost is unit price times count; for example, 20 stones with number 10 needs at
        // least 200.
        if (onApplicationLaunched.playerController.ur_stone >= bookDataVip[index].PetAndBook.stone*number)
        {
            Conntecting.ShowView(2036);
            TALVENONetController.netCtrlInstance.RegisterRespondMethod(SendBuyMessage);
            onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.BUY_VIP_ITEM, new BuyVipItemParam(
                onApplicationLaunched.playerController.ur_id, bookDataVip[index].VipLevel, bookDataVip[index].PetAndBook.monster.number, number)));
        }
        else {
            string str = StringsController.GetString(2032);
            string[] btnName = { str, StringsController.GetString(22) };
            TALVENOAlertView view = TALVENOAlertView.CreateAlertView(1, btnName);
            view.myAlertViewBehaviour += new MDBaseAlertView.AlertViewBehaviour(onBtnOk);
            view.showView();
        }
    }

    private void SendBuyMessagePet(object obj)
    {
        // Unregistering first means this handler runs once per registration.
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(SendBuyMessagePet);

        // Each as-cast yields null unless obj is of that type, so at most one of the two
        // references is set.
        BuyVipItemResponse loginResponse = (BuyVipItemResponse)(obj as BuyVipItemResponse);
        ExceptionResponse exceptionResponse = (ExceptionResponse)(obj as ExceptionResponse);
        Conntecting.HiddenView();
        if (loginResponse != null)
        {
            // Player info is refreshed for both error and success replies.
            SQYUIPlayer.playerInstanse.freshPlayerInfo();
            if (loginResponse.status == Response.ERROR)
            {
                TALVENOAlertView view = TALVENOAlertView.CreateAlertView(1, TALVENO.YEStrings(loginResponse.errorCode, 22));
                view.myAlertViewBehaviour += new MDBaseAlertView.AlertViewBehaviour(onBtnOk);
                view.showView();
            }
            else
            {
                int l = 0;
                int k = 0;
                // Pet slots are treated as groups of five, and the index picks the first slot l
                // and the group k. For example, index 7 gives l = 5 and k = 1, so slots 5 to 9 are
                // dimmed. Indices outside 0 to 14 leave both at 0.
                if (buyVipNum >= 0 && buyVipNum < 5)
                {
                    l = 0;
                    k = 0;
                }
                else if (buyVipNum >= 5 && buyVipNum < 10)
                {
                    l = 5;
                    k = 1;
                }
                else if (buyVipNum >= 10 && buyVipNum < 15)
                {
                    l = 10;
                    k = 2;
                }

                for(int i=0;i<5;i++)
                {
                    // Alpha 5 is the same dim value UpdateInfo uses for groups whose show flag is
                    // not 1.
                    petList[l+i].iconAlpha = 5;
                    petDataVip[l+i].show = 0;
                }
                
                // This changes only the stored flag of book group k; the book icons drawn by
                // UpdateInfo keep their alpha.
                VipShopController.getInstance().ShowItemSkillbook[k].show = 0;
                buyVipNum = 0;

                string str = StringsController.GetString(2049);
                string[] btnName = { str, StringsController.GetString(22) };
                TALVENOAlertView view = TALVENOAlertView.CreateAlertView(1, btnName);
                view.myAlertViewBehaviour += new MDBaseAlertView.AlertViewBehaviour(onBtnOk);
                view.showView();
            }

        }
        else if (exceptionResponse != null)
        {

        }
    }


    private void SendBuyMessage(object obj)
    {
        // Handles the reply the same way as for pets, but a success only shows the message and
        // changes no icons.
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(SendBuyMessage);

        BuyVipItemResponse loginResponse = (BuyVipItemResponse)(obj as BuyVipItemResponse);
        ExceptionResponse exceptionResponse = (ExceptionResponse)(obj as ExceptionResponse);
        Conntecting.HiddenView();
        if (loginResponse != null)
        {
            SQYUIPlayer.playerInstanse.freshPlayerInfo();
            if (loginResponse.status == Response.ERROR)
            {
                TALVENOAlertView view = TALVENOAlertView.CreateAlertView(1, TALVENO.YEStrings(loginResponse.errorCode, 22));
                view.myAlertViewBehaviour += new MDBaseAlertView.AlertViewBehaviour(onBtnOk);
                view.showView();
            }
            else
            {
                string str = StringsController.GetString(2049);
                string[] btnName = { str, StringsController.GetString(22) };
                TALVENOAlertView view = TALVENOAlertView.CreateAlertView(1, btnName);
                view.myAlertViewBehaviour += new MDBaseAlertView.AlertViewBehaviour(onBtnOk);
                view.showView();
            }

        }
        else if (exceptionResponse != null)
        {

        }
    }


    /// <summary>
    /// Shared handler for result alerts: OK starts the hide tween, and the alert is destroyed once
    /// it reports that it has hidden.
    /// </summary>
    private void onBtnOk(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        switch (ab)
        {
            case MDAlertBehaviour.CLICK_OK:
                {
                    alertView.hiddenView();
                }
                break;

            case MDAlertBehaviour.VIEW_DID_HIDDEN:
                {
                    Destroy(alertView.gameObject);
                   
                }
                break;
        }
    }




    void OnBtnOperatWithType(SKILL_DES_TYPE sdType, TALVENOSkillDescriptionView sdView)
    {

        if (sdType == SKILL_DES_TYPE.Bid)
        {
            // Only one buy popup is opened at a time. Because Unity's == treats a destroyed
            // component as null, a popup that has closed and destroyed itself no longer blocks the
            // next one.
            if (VipBuyBook == null)
            {
                // Passes the unit price, the slot index from alertTag and the skill number; the
                // popup returns the index and the chosen count to BuyBook.
                VipBuyBook = global::VipBuyBook.Create(bookDataVip[sdView.alertTag].PetAndBook.stone, sdView.alertTag, bookDataVip[sdView.alertTag].PetAndBook.monster.number);
                VipBuyBook.showView();
                VipBuyBook.myClickOk += new VipBuyBook.OnBtnClickOK(BuyBook);

            }
        }

    }


    void CloseBuyView()
    {
        if (VipBuyBook != null)
        {
            VipBuyBook = null;
        }
    }

    void AlertViewBehaviourEnd(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        // alertTag holds the slot index set in OnBtnDownBook.
        int type = alertView.alertTag;

        switch (ab)
        {
            case MDAlertBehaviour.CLICK_OK:
                {

                }
                break;
            case MDAlertBehaviour.CLICK_CANCEL:
                {
                    // Cancel hides the view only when its tag is 100.
                    if (type == 100)
                    {
                        alertView.hiddenView();
                    }

                }
                break;

            case MDAlertBehaviour.VIEW_DID_HIDDEN:
                {
                    // Tap handling resumes only after the popup has finished hiding, and then the
                    // popup is destroyed.
                    SetTouch(false);
                    Destroy(alertView.gameObject);
                }
                break;
        }


    }


    public void UpdateInfo()
    {
        // Book and monster groups come from VipShopController, and a null list is skipped.
        List<VipShopItemUI> bookList = VipShopController.getInstance().ShowItemSkillbook;
        if (bookList != null)
        {
            
            for (int k = 0; k < bookList.Count; k++)
            {
                

                VipShopItemUI temp1 = bookList[k];
                
              
                for (int i = 0; i < temp1.OneItem.Count; i++)
                {
                    DataVip temp= new DataVip();
                    temp.show = temp1.show;
                    temp.VipLevel = temp1.VipLevel;
                    temp.PetAndBook = temp1.OneItem[i];

                    // Only items numbered from 3000 up to 4999 count as skill books. Other items
                    // in the book groups get neither an icon nor a DataVip entry, so later books
                    // move down a slot.
                    if (3000 <= temp1.OneItem[i].monster.number && temp1.OneItem[i].monster.number < 5000)
                    {
                        
                        TALVENOSkillViewTemp skill = TALVENOSkillViewTemp.CreateSkillView();

                        
                        skill.transform.localScale = new Vector3(0.78f, 0.78f, 0.78f);

                        skill.iconID = temp1.OneItem[i].monster.number;
                        skill.bSkillNameActive = true;
                        skill.skillName = onApplicationLaunched.skillController.getSkill(temp1.OneItem[i].monster.number).name;
                        skill.PriceActivate = true;
                        skill.Price = temp1.OneItem[i].stone;

                        // Alpha 10 is used for groups with show 1; otherwise the dim value 5 is
                        // used.
                        if (temp1.show == 1)
                        {
                            skill.iconAlpha = 10;
                        }
                        else
                        {
                            skill.iconAlpha = 5;
                        }

                        // The slot index is the number of books added so far, so the slot and the
                        // bookDataVip index stay equal. This needs at least as many pos2list slots
                        // as accepted books.
                        skill.transform.parent = pos2list[bookDataVip.Count].transform;
                        skill.transform.localPosition = new Vector3(0, 0, 0);

                        bookDataVip.Add(temp);
                    }
                }


            }
        }

        List<VipShopItemUI> monsterList = VipShopController.getInstance().ShowItemMonster;
        if (monsterList != null)
        {
            for (int k = 0; k < monsterList.Count; k++)
            {
                

                VipShopItemUI temp1 = monsterList[k];
                // Each monster group k has its own status and VIP labels in MessageList and
                // VIPlist, so those lists need at least as many entries as there are groups.
                if (temp1.show == 1)
                {
                    MessageList[k].text = StringsController.GetString(2221);
                }
                else
                {
                    MessageList[k].text = StringsController.GetString(2222);
                }
                // The label is string 2220 followed by the level number; for example, level 3
                // appends "3".
                VIPlist[k].text= StringsController.GetString(2220)+temp1.VipLevel.ToString();
                
                for (int i = 0; i < temp1.OneItem.Count; i++)
                {
                    DataVip temp = new DataVip();
                    temp.show = temp1.show;
                    temp.VipLevel = temp1.VipLevel;
                    temp.PetAndBook = temp1.OneItem[i];

                    TALVENOPetViewTemp t = TALVENOPetViewTemp.CreatePetView();

                    t.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                    t.addNumActive = true;
                    t.IconID = temp1.OneItem[i].monster.number;
                    t.iconActive = true;
                    t.Price=temp1.OneItem[i].stone;

                    if (temp1.show == 1)
                    {
                        t.iconAlpha = 10;
                    }
                    else
                    {
                        t.iconAlpha = 5;
                    }
                    // Pets use the same count-as-slot rule with pos1list, and petList keeps each
                    // icon at the same index for later dimming.
                    t.transform.parent = pos1list[petDataVip.Count].transform;
                    t.transform.localPosition = new Vector3(0, 0, 0);

                    petDataVip.Add(temp);
                    petList.Add(t);
                }
            }
        }
    }
    public void DeleteMe()
    {
        Destroy(gameObject);
    }

}
