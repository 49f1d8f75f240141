/*
 * Shows a merchant's list of goods, and lets the player inspect an item, buy it with stone or
 * refresh the whole list through the network controller. One shared instance, reached through
 * getInstance, keeps the last SecretItemResponse, the scroll view built under the parent set by
 * SetParent, and the 1-based position of the item being bought. CreateView turns a response into a
 * notice row followed by one row per item. Row taps come back through OnClickIndex and buy buttons
 * through OnBtnClickIndex, whose confirm alert sends the buy request that buy answers.
 * onBtnRefresh sends a refresh request, and Refresh answers it by destroying the list and
 * rebuilding it with CreateView.
 */
using System;
using UnityEngine;

public class Merchant
{
    /// <summary>
    /// getInstance creates this instance on first use and DeleteMe sets it back to null, so the
    /// next getInstance starts with bCreate false and no stored response.
    /// </summary>
    public static Merchant me;

    /// <summary>
    /// Set through SetParent. CreateView, Refresh and DeleteMe attach or look up the "part3Item"
    /// child under it, so it must be set before any of them runs.
    /// </summary>
    private GameObject ParentObj;

    /// <summary>
    /// CreateView sets this once it has built the list. Refresh clears it before rebuilding, so
    /// CreateView builds new rows instead of only re-placing the old list.
    /// </summary>
    public bool bCreate;

    /// <summary>
    /// The response the current rows were built from. OnClickIndex, OnBtnClickIndex and onBtnOk
    /// read its items by 0-based position.
    /// </summary>
    private SecretItemResponse resDate;

    public Merchant()
    {
    }

    public static Merchant getInstance()
    {
        if (Merchant.me == null)
        {
            Merchant.me = new Merchant();
        }
        return Merchant.me;
    }

    /// <summary>
    /// The instance is cleared before the "part3Item" object is destroyed, so a later getInstance
    /// returns a fresh Merchant. ParentObj must still hold the parent at this point.
    /// </summary>
    public void DeleteMe()
    {
        Merchant.me = null;
        UnityEngine.Object.Destroy(ParentObj.transform.FindChild("part3Item").gameObject);
    }

    /// <summary>
    /// Returns the single scroll view stored by CreateView. Before the first CreateView the slot is
    /// null.
    /// </summary>
    public TALVENOScrollView GetScrollList()
    {
        return (menuList[0]);
    }

    public void SetParent(GameObject obj)
    {
        ParentObj = obj;
    }

    /// <summary>
    /// Builds the list only once per bCreate cycle; later calls reuse the existing list and only
    /// re-position it and hook the tap handler once more in place of the old hook.
    /// </summary>
    public void CreateView(SecretItemResponse res)
    {
        if (!bCreate)
        {
            resDate = res;
            // The notice row, which becomes scroll item 0 above the goods.
            GameObject gameObject = UnityEngine.Object.Instantiate(TALVENOPart3Controller.part3Instance.NoticeObj) as GameObject;
            mmsticalHelp = gameObject.GetComponent<mysticalHelp>();
            // Splits nextRefresh seconds into parts. For example, 7384 gives num = 2 hours, num2 =
            // (7384 - 7200) / 60 = 3 minutes and num3 = 4 seconds.
            int num = res.data.nextRefresh/3600;
            int num2 = (res.data.nextRefresh - num*3600)/60;
            int num3 = res.data.nextRefresh - num*3600 - num2*60;
            // The label shows hours and minutes, each followed by a string from StringsController.
            mmsticalHelp.lab_Time.text = num.ToString() + StringsController.GetString(98) + num2.ToString() + StringsController.GetString(97);
            mmsticalHelp.lab_Cost.text = res.data.refreshCost.ToString();
            // The list container is named "part3Item" so that DeleteMe and Refresh can find it by
            // name and destroy it.
            GameObject gameObject2 = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart3Controller.part3Instance.PartItem);
            gameObject2.transform.parent = ParentObj.transform;
            gameObject2.name = "part3Item";
            TALVENOScrollView component = gameObject2.transform.GetChild(0).GetComponent<TALVENOScrollView>();
            menuList[0] = component;
            menuList[0].AddScrollItem(gameObject);
            gameObject.transform.position = menuList[0].GetPos(0);
            // Each item row goes at scroll position i + 1 because position 0 holds the notice row.
            for (int i = 0; i < res.data.items.Length; i++)
            {
                GameObject gameObject3 = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart3Controller.part3Instance.CommodityObj);
                gameObject3.transform.GetChild(0).GetChild(1).GetComponent<MDSQYText>().text = res.data.items[i].price.ToString();
                gameObject3.transform.GetChild(0).GetChild(0).GetComponent<MDSQYText>().text = res.data.items[i].count.ToString();
                // A pet_num from 3000 to 4999 is shown as a skill book, with a book view and the
                // skill name. Every other value is shown as a pet, with a pet icon and the pet
                // name. OnClickIndex and OnBtnClickIndex use the same range test.
                if (resDate.data.items[i].pet_num >= 3000 && resDate.data.items[i].pet_num < 5000)
                {
                    gameObject3.transform.GetChild(0).GetChild(3).GetComponent<MDSQYText>().text = onApplicationLaunched.skillController.getSkill(resDate.data.items[i].pet_num).name;
                    TALVENOBookView sqybookView = TALVENOBookView.CreateBookView();
                    sqybookView.bookID = resDate.data.items[i].pet_num;
                    sqybookView.skillName = onApplicationLaunched.skillController.getSkill(resDate.data.items[i].pet_num).name;
                    sqybookView.bSkillNameActive = true;
                    sqybookView.transform.parent = gameObject3.transform.GetChild(3).transform;
                    sqybookView.transform.position = gameObject3.transform.GetChild(3).position;
                }
                else
                {
                    gameObject3.transform.GetChild(0).GetChild(3).GetComponent<MDSQYText>().text = onApplicationLaunched.petController.getPetDataFromNum(resDate.data.items[i].pet_num).name;
                    TALVENOPetView sqypetView = TALVENOPetView.CreatePetView();
                    sqypetView.IconID = resDate.data.items[i].pet_num;
                    sqypetView.iconActive = true;
                    sqypetView.transform.parent = gameObject3.transform.GetChild(3).transform;
                    sqypetView.transform.position = gameObject3.transform.GetChild(3).position;
                }
                // The button value is the 1-based item position, which OnBtnIndex passes on to
                // OnBtnClickIndex. A sold item gets -1 instead, which OnBtnIndex ignores, and its
                // button text becomes string 2048 instead of 2119.
                gameObject3.transform.GetChild(1).GetComponent<TALVENOButton>().value = i + 1;
                if (res.data.items[i].sold == 1)
                {
                    gameObject3.transform.GetChild(1).GetComponent<TALVENOButton>().value = -1;
                    gameObject3.transform.GetChild(1).GetChild(0).GetComponent<MDSQYText>().text = StringsController.GetString(2048);
                }
                else
                {
                    gameObject3.transform.GetChild(1).GetChild(0).GetComponent<MDSQYText>().text = StringsController.GetString(2119);
                }
                menuList[0].AddScrollItem(gameObject3);
                gameObject3.transform.position = menuList[0].GetPos(i + 1);
                // Rows are named by their 0-based item index.
                gameObject3.name = i.ToString();
            }
            bCreate = true;
        }
        // Runs on every call, including when the list is reused. It hides the scroll view's first
        // child and all its descendants, and then the height is recomputed.
        menuList[0].transform.gameObject.transform.GetChild(0).transform.gameObject.SetActiveRecursively(false);
        menuList[0].UpdateHeight(true);
        // Places the list's parent at ParentObj's position plus v3_OutPosition (14, 0, -0.5).
        // Refresh moves it to v3_InPosition right after its own call to this method.
        menuList[0].transform.parent.position = ParentObj.transform.position + v3_OutPosition;
        // Removed first, so a reused list calls OnClickIndex once per tap.
        menuList[0].myOnTapDeletate -= new TALVENOScrollView.OnTapDelegate(OnClickIndex);
        menuList[0].myOnTapDeletate += new TALVENOScrollView.OnTapDelegate(OnClickIndex);
    }

    private TALVENOAlertView alertView1;

    private bool bRefresh;

    private mysticalHelp mmsticalHelp;

    private SecretItem willBuyItem;

    /// <summary>
    /// Taps are ignored while a refresh request is pending. Index 0 is the notice row and is also
    /// ignored; a larger index is turned back to 0-based before resDate is read.
    /// </summary>
    public void OnClickIndex(int index)
    {
        if (!bRefresh)
        {
            if (index > 0)
            {
                index--;
                if (resDate.data.items[index].pet_num >= 3000 && resDate.data.items[index].pet_num < 5000)
                {
                    TALVENOSkillDescriptionView talveNoSkillDescriptionView = TALVENOSkillDescriptionView.CreateSkillDesView();
                    talveNoSkillDescriptionView.alertTag = 100;
                    talveNoSkillDescriptionView.UpdataUIWithSkillID(resDate.data.items[index].pet_num, SKILL_DES_TYPE.NONE);
                    talveNoSkillDescriptionView.myAlertViewBehaviour += new MDBaseAlertView.AlertViewBehaviour(AlertViewBehaviourEnd);
                    talveNoSkillDescriptionView.myOnBtnOperatPet += new TALVENOSkillDescriptionView.OnBtnOperatPet(OnBtnOperatWithType);
                    talveNoSkillDescriptionView.showView();
                    return;
                }
                // A pet moves the screen to a pet detail state. The background and bottom bar are
                // hidden, the pet is shown through ShowOne, the list eases out, and the
                // information panel eases in after 0.2 seconds.
                SQYUIController.uiCtrlInstance.SetBackgroundActive(false, 0.3f);
                TALVENOPart3Controller.part3Instance.SetShowName(onApplicationLaunched.petController.getPetDataFromNum(resDate.data.items[index].pet_num).name);
                TALVENOPart3Controller.part3Instance.ChangeState(6);
                SQYUIController.uiCtrlInstance.freshCurrentTitleWithHidde();
                SQYUIController.uiCtrlInstance.Title_Cur2Sub();
                SQYUIController.uiCtrlInstance.SetBottomActive(false);
                ShowOne.soInstance.GenerateEnemy(resDate.data.items[index].pet_num);
                // Any earlier pet information panel is destroyed first, so QGPetInformation.me
                // holds only the one created next.
                if (QGPetInformation.me!=null)
                {
                    QGPetInformation.me.destory();
                }
                QGPetInformation.CreatePetInfo().updateInfoWithPet(resDate.data.items[index]);
                QGPetInformation.me.transform.position = new Vector3(14.5f, 0f, -5.2f);
                SQYUIController.uiCtrlInstance.ObjectEase((((menuList[0].transform.parent.transform).transform).gameObject), v3_OutPosition);
                SQYUIController.uiCtrlInstance.ObjectEaseDelay(QGPetInformation.me.gameObject, new Vector3(0f, 0f, -5.2f), 0.2f);
            }
        }
    }

    /// <summary>
    /// OK does nothing here. Cancel hides only views tagged 100, and the hidden callback destroys
    /// the view's GameObject.
    /// </summary>
    private void AlertViewBehaviourEnd(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        int num = alertView.alertTag;
        MDAlertBehaviour mdalertBehaviour = ab;

        switch (mdalertBehaviour)
        {
            case MDAlertBehaviour.CLICK_OK:
                break;
            case MDAlertBehaviour.CLICK_CANCEL:
                if (num == 100)
                {
                    alertView.hiddenView();
                }
                break;
            case MDAlertBehaviour.VIEW_DID_HIDDEN:
                UnityEngine.Object.Destroy(alertView.gameObject);
                break;
        }
    }

    private void OnBtnOperatWithType(SKILL_DES_TYPE sdType, TALVENOSkillDescriptionView sdView)
    {
        if (sdType == SKILL_DES_TYPE.Bid)
        {
        }
    }

    /// <summary>
    /// bRefresh blocks a second refresh and all list taps until Refresh handles the answer. The
    /// response handler is registered before the request is sent.
    /// </summary>
    public void onBtnRefresh()
    {
        if (!bRefresh)
        {
            TALVENONetController.netCtrlInstance.RegisterRespondMethod(Refresh);
            TALVENONetController.netCtrlInstance.Refresh_Merchant();
            Conntecting.ShowView(2036);
            bRefresh = true;
        }
    }

    /// <summary>
    /// The handler unregisters itself first, so it runs once per request, and it clears bRefresh
    /// before it looks at the result.
    /// </summary>
    private void Refresh(object obj)
    {
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(Refresh);
        Conntecting.HiddenView();
        SecretItemResponse mResp = obj as SecretItemResponse;
        ExceptionResponse mResp2 = obj as ExceptionResponse;
        bRefresh = false;
        SQYUIPlayer.playerInstanse.freshPlayerInfo();
        if (mResp != null)
        {
            if (mResp.status == Response.ERROR)
            {
                // Error code 4008 shows string 2032 in an alert with one button, which onBtnOk2
                // handles.
                if (mResp.errorCode == 4008)
                {
                    string text = StringsController.GetString(2032);
                    string[] array = new string[]
                    {
                        text,
                        StringsController.GetString(22)
                    };
                    TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(1,array);
                    alertView.myAlertViewBehaviour += new MDBaseAlertView.AlertViewBehaviour(onBtnOk2);
                    alertView.showView();
                    return;
                }
            }
            else
            {
                // On success the old list is destroyed and bCreate is cleared, so CreateView
                // builds new rows from the new response instead of reusing the old ones.
                UnityEngine.Object.Destroy(ParentObj.transform.FindChild("part3Item").gameObject);
                bCreate = false;
                CreateView(mResp);
                // Overrides the out position set inside CreateView and puts the rebuilt list at
                // v3_InPosition (0, 0, -0.5) from the parent.
                menuList[0].transform.parent.position = ParentObj.transform.position + v3_InPosition;
                double num = -1.0;
                if (TemporyData.getInstance().secretItemResp != null && TemporyData.getInstance().secretItemResp.data != null)
                {
                    num = (TemporyData.getInstance().secretItemResp.data.refreshCost);
                }
                TALVENO.logEvent("OnPurchase " + StringsController.GetString(1217));
            }
        }
        else if (mResp2 != null)
        {
        }
    }

    /// <summary>
    /// index is the 1-based button value. It is kept in ItemId for onBtnOk and buy, and is turned
    /// to 0-based here to read the item.
    /// </summary>
    public void OnBtnClickIndex(int index)
    {
        ItemId = index;
        index--;
        // The message is string 2042 with # replaced by the price, then string 2043 with #
        // replaced by the item name, then string 2044. For example, a price of 120 puts "120" in
        // place of the first #.
        string text = StringsController.GetString(2042).Replace("#", (resDate.data.items[index].price).ToString());
        string text2;
        if (resDate.data.items[index].pet_num >= 3000 && resDate.data.items[index].pet_num < 5000)
        {
            text2 = StringsController.GetString(2043).Replace("#", (onApplicationLaunched.skillController.getSkill(resDate.data.items[index].pet_num).name));
        }
        else
        {
            text2 = StringsController.GetString(2043).Replace("#", (onApplicationLaunched.petController.getPetDataFromNum(resDate.data.items[index].pet_num).name));
        }
        string @string = StringsController.GetString(2044);
        string text3 = text + text2 + @string;
        int ur_stone = onApplicationLaunched.playerController.ur_stone;
        // When the player's ur_stone is below the price, string 32 is added on a new line. The
        // alert still offers both buttons.
        if (ur_stone < resDate.data.items[index].price)
        {
            text3 = text3 + "\n" + StringsController.GetString(32);
        }
        string[] array = new string[]
        {
            text3,
            StringsController.GetString(22),
            StringsController.GetString(20)
        };
        // Kept in a field so that onBtnOk can hide it after OK.
        alertView1 = TALVENOAlertView.CreateAlertView(1, array);
        alertView1.myAlertViewBehaviour += new MDBaseAlertView.AlertViewBehaviour(onBtnOk);
        alertView1.showView();
    }

    /// <summary>
    /// On OK, buy is registered before the request is sent with the item's id, and the item is kept
    /// in willBuyItem for logging. ItemId - 1 turns the stored 1-based position back to 0-based.
    /// Cancel hides the alert, and the hidden callback destroys it.
    /// </summary>
    private void onBtnOk(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        if (ab == MDAlertBehaviour.CLICK_OK)
        {
            TALVENONetController.netCtrlInstance.RegisterRespondMethod(buy);
            TALVENONetController.netCtrlInstance.Buy_Merchant(resDate.data.items[ItemId - 1].id);
            willBuyItem = resDate.data.items[ItemId - 1];
            Conntecting.ShowView(2036);
            alertView1.hiddenView();
            alertView1 = null;
            return;
        }
        if (ab == MDAlertBehaviour.CLICK_CANCEL)
        {
            alertView.hiddenView();
            return;
        }
        if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
        {
            UnityEngine.Object.Destroy(alertView.gameObject);
            alertView = null;
        }
    }

    /// <summary>
    /// Used for alerts with one button: OK hides the alert and the hidden callback destroys it.
    /// </summary>
    private void onBtnOk2(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        if (ab == MDAlertBehaviour.CLICK_OK)
        {
            alertView.hiddenView();
            return;
        }
        if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
        {
            UnityEngine.Object.Destroy(alertView.gameObject);
        }
    }

    private void buy(object obj)
    {
        // The handler is unregistered and the connecting view hidden before any check, so both
        // happen even on the early returns below.
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(buy);
        Conntecting.HiddenView();
        BuySecretItemResponse mResp = obj as BuySecretItemResponse;
        ExceptionResponse mResp2 = obj as ExceptionResponse;
        SQYUIPlayer.playerInstanse.freshPlayerInfo();
        // ItemId is -1 when no buy is pending, and then the response is dropped.
        if (ItemId < 0)
        {
            return;
        }
        if (mResp != null)
        {
            if (mResp.status == Response.ERROR)
            {
                // Error codes 4008, 7020 and 7021 map to strings 2032, 2045 and 2046, each shown
                // in an alert with one button.
                if (mResp.errorCode == 4008)
                {
                    string text = StringsController.GetString(2032);
                    string[] array = new string[]
                    {
                        text,
                        StringsController.GetString(22)
                    };
                    TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(1,array);
                    alertView.myAlertViewBehaviour += new MDBaseAlertView.AlertViewBehaviour(onBtnOk2);
                    alertView.showView();
                    return;
                }
                if (mResp.errorCode == 7020)
                {
                    string text2 = StringsController.GetString(2045);
                    string[] array2 = new string[]
                    {
                        text2,
                        StringsController.GetString(22)
                    };
                    TALVENOAlertView alertView2 = TALVENOAlertView.CreateAlertView(1,array2);
                    alertView2.myAlertViewBehaviour += new MDBaseAlertView.AlertViewBehaviour(onBtnOk2);
                    alertView2.showView();
                    return;
                }
                if (mResp.errorCode == 7021)
                {
                    string text3 = StringsController.GetString(2046);
                    string[] array3 = new string[]
                    {
                        text3,
                        StringsController.GetString(22)
                    };
                    TALVENOAlertView alertView3 = TALVENOAlertView.CreateAlertView(1,array3);
                    alertView3.myAlertViewBehaviour += new MDBaseAlertView.AlertViewBehaviour(onBtnOk2);
                    alertView3.showView();
                    return;
                }
            }
            else
            {
                // Logs the purchase using the shop controller's entry for the bought item's id,
                // when such an entry exists.
                if (willBuyItem != null)
                {
                    SMSDInfo merchant = onApplicationLaunched.shopController.getMerchant(willBuyItem.id);
                    if (merchant != null)
                    {
                        TALVENO.logEvent("OnPurchase" + merchant.number);
                        TALVENO.Log(merchant.number + merchant.name);
                    }
                }
                string text4 = StringsController.GetString(2049);
                string[] array4 = new string[]
                {
                    text4,
                    StringsController.GetString(22)
                };
                TALVENOAlertView alertView4 = TALVENOAlertView.CreateAlertView(1,array4);
                alertView4.myAlertViewBehaviour += new MDBaseAlertView.AlertViewBehaviour(onBtnOk2);
                alertView4.showView();
                // Marks the bought row as sold the way CreateView does: text 2048 and button value
                // -1, so OnBtnIndex ignores later taps. ItemId is still 1-based here, as
                // OnBtnClickIndex stored it, and is then reset to -1.
                menuList[0].transform.GetChild(1).GetChild(ItemId).transform.FindChild("Button").FindChild("font").GetComponent<MDSQYText>().text = StringsController.GetString(2048);
                menuList[0].transform.GetChild(1).GetChild(ItemId).transform.FindChild("Button").GetComponent<TALVENOButton>().value = -1;
                ItemId = -1;
            }
        }
        else if (mResp2 != null)
        {
        }
    }

    /// <summary>
    /// One slot, written by CreateView and read through index 0 everywhere else.
    /// </summary>
    private TALVENOScrollView[] menuList = new TALVENOScrollView[1];

    /// <summary>
    /// The offset Refresh gives the rebuilt list from ParentObj.
    /// </summary>
    private Vector3 v3_InPosition = new Vector3(0f, 0f, -0.5f);

    /// <summary>
    /// The offset CreateView places the list at, and the target OnClickIndex eases the list to.
    /// </summary>
    private Vector3 v3_OutPosition = new Vector3(14f, 0f, -0.5f);

    /// <summary>
    /// The 1-based position of the item being bought, or -1 when no buy is pending.
    /// </summary>
    private int ItemId = -1;
}
