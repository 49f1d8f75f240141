/*
 * Lists the book shop's items in a scroll view and lets the player buy skill books with stone.
 * Start copies every entry of the shop controller's bookShopDic into lstBookShop, then makes this
 * object the scroll view's delegate, so the view asks it for counts and cells. Tapping or holding
 * a cell stores selectIndex and opens a skill description. That popup's Bid button opens a
 * VipBuyBook popup whose OK calls BuyBook, which checks the player's stone and sends the request
 * that ResponeBuySkillBook answers.
 */
using System; //String.
using System.Collections; //IEnumerator.
using System.Collections.Generic;
using UnityEngine; //MonoBehaviour.

//! 书店view
public class TALVENOBuyBookShopView : MonoBehaviour, TALVENOScrollDelegate
{
    [SerializeField]
    private TALVENOScrollView scrView;

    private System.Collections.Generic.List<ShopInfo> lstBookShop = new System.Collections.Generic.List<ShopInfo>();
    /// <summary>
    /// Stays -1 until a cell is tapped or held. OnBtnOperatWithType and BuyBook read lstBookShop at
    /// this index.
    /// </summary>
    private int selectIndex = -1;

    void Start()
    {
        foreach (int aKey in onApplicationLaunched.shopController.bookShopDic.Keys)
        {
            lstBookShop.Add(onApplicationLaunched.shopController.getBookShopItemData(aKey));
        }

        // The delegate is set before reloadData so that the reload can call back into this view
        // for counts and cells.
        scrView.csDelegate = this;
        scrView.AllReset();
        scrView.reloadData();
        scrView.UpdateHeight(true);
    }

    #region TALVENOScrollView delegate

    public TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView sView, int index)
    {
        // Reuses a cached cell with identifier 1 when the scroll view has one. Otherwise it
        // creates a new skill view and tags it 1 so it can be cached later.
        TALVENOScrollViewCell aCell = sView.getCacheCellsWithIdentifier(1);

        if (aCell == null)
        {
            aCell = TALVENOShopSkillView.CreateSkillView();
            aCell.identifier = 1;
        }

        TALVENOShopSkillView tmpSkillView = aCell as TALVENOShopSkillView;
        if (tmpSkillView != null)
        {
            // Only the first entry of item_petnum is used, both as the icon here and as the book
            // id in the description and buy popups.
            tmpSkillView.iconID = lstBookShop[index].item_petnum[0];
            tmpSkillView.bSkillNameActive = true;
            tmpSkillView.skillName = lstBookShop[index].itemname;
            tmpSkillView.price = lstBookShop[index].price;
        }

        return aCell;
    }

    public int NumberOfScrollCells()
    {
        return lstBookShop.Count;
    }

    /// <summary>
    /// Icon, name and price are refreshed here, as in TALVENOScrollCellWithIndex, for a reused cell.
    /// </summary>
    public void updataShowScrollViewCell(TALVENOScrollViewCell aCell, int index)
    {
        TALVENOShopSkillView tmpSkillView = aCell as TALVENOShopSkillView;
        tmpSkillView.iconID = lstBookShop[index].item_petnum[0];
        tmpSkillView.bSkillNameActive = true;
        tmpSkillView.skillName = lstBookShop[index].itemname;
        tmpSkillView.price = lstBookShop[index].price;
    }

    public void selectScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {
        selectIndex = index;
        TALVENOSkillDescriptionView tmpView = TALVENOSkillDescriptionView.CreateSkillDesView();
        tmpView.alertTag = 100;
        // The Bid type is what OnBtnOperatWithType responds to.
        tmpView.UpdataUIWithSkillID(lstBookShop[index].item_petnum[0], SKILL_DES_TYPE.Bid);
        tmpView.setName();
        tmpView.SetSkillNameColor(UnityEngine.Color.yellow);

        tmpView.myAlertViewBehaviour += AlertViewBehaviourEnd;
        tmpView.myOnBtnOperatPet += OnBtnOperatWithType;

        tmpView.showView();
    }

    /// <summary>
    /// Holding a cell does the same as tapping it.
    /// </summary>
    public void holdScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {
        selectIndex = index;
        TALVENOSkillDescriptionView tmpView = TALVENOSkillDescriptionView.CreateSkillDesView();
        tmpView.alertTag = 100;
        tmpView.UpdataUIWithSkillID(lstBookShop[index].item_petnum[0], SKILL_DES_TYPE.Bid);
        tmpView.setName();
        tmpView.SetSkillNameColor(UnityEngine.Color.yellow);

        tmpView.myAlertViewBehaviour += AlertViewBehaviourEnd;
        tmpView.myOnBtnOperatPet += OnBtnOperatWithType;

        tmpView.showView();
    }

    #endregion

    #region Alert and other behaviour.

    /// <summary>
    /// alertView中, 按下提示中出现的按钮时触发的事件.
    /// </summary>
    /// <param name="ab">Ab.</param> 按下的按钮类型(是确定还是撤销)
    /// <param name="alertView">出现的alertView.</param>
    private void AlertViewBehaviourEnd(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        // OK hides views tagged 1, cancel hides views tagged 100 (the skill description), and the
        // hidden callback destroys the view.
        int viewTag = alertView.alertTag;
        switch (ab)
        {
            case MDAlertBehaviour.CLICK_OK:
                {
                    if (viewTag == 1)
                    {
                        alertView.hiddenView();
                    }
                    break;
                }
            case MDAlertBehaviour.CLICK_CANCEL:
                {
                    if (viewTag == 100)
                    {
                        alertView.hiddenView();
                    }
                    break;
                }
            case MDAlertBehaviour.VIEW_DID_HIDDEN:
                {
                    UnityEngine.Object.Destroy(alertView.gameObject);
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// 按下技能属性下面的按钮后调用的事件.
    /// </summary>
    /// <param name="sdType">Sd type.</param>
    /// <param name="sdView">Sd view.</param>
    private void OnBtnOperatWithType(SKILL_DES_TYPE sdType, TALVENOSkillDescriptionView sdView)
    {
        if (sdType == SKILL_DES_TYPE.Bid)
        {
            // The popup receives the price, the selected index and the book id. BuyBook is
            // attached as its OK handler.
            VipBuyBook tmpView = VipBuyBook.Create(lstBookShop[selectIndex].price, selectIndex, lstBookShop[selectIndex].item_petnum[0]);
            tmpView.showView();
            tmpView.myClickOk += BuyBook;
        }
    }


    #endregion

    private void BuyBook(int index, int number)
    {
        // Uses selectIndex, not the index argument. The total is price * number; for example, a
        // price of 50 and a number of 3 need at least 150 stone.
        if (onApplicationLaunched.playerController.ur_stone >= lstBookShop[selectIndex].price * number)
        {
            //在此加入购买的request.
            Conntecting.ShowView(2036);
            TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponeBuySkillBook);
            TALVENONetController.netCtrlInstance.RequestBuyShopItem(lstBookShop[selectIndex].itemid, number);
        }
        else
        {
            // With too little stone, string 2032 is shown with an OK button instead of sending a
            // request.
            TALVENOAlertView tmpView = TALVENOAlertView.CreateAlertView(1, TALVENO.YEStrings(new object[] { 2032, 22 }));
            tmpView.myAlertViewBehaviour += AlertViewBehaviourEnd;
            tmpView.showView();
        }
    }

    /// <summary>
    /// 购买技能书后的request.
    /// </summary>
    /// <param name="obj">Object.</param>
    private void ResponeBuySkillBook(object obj)
    {
        // The handler unregisters itself first, so it runs once per request.
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponeBuySkillBook);
        GetShopResp2 tmpBuyRes = obj as GetShopResp2;
        ExceptionResponse tmpEx = obj as ExceptionResponse;
        Response tmpRes = obj as Response;

        Conntecting.HiddenView();

        if (tmpBuyRes != null)
        {
            // Player data is updated from the response before the error status is checked.
            onApplicationLaunched.playerController.Shop_Response(tmpBuyRes);
            SQYUIPlayer.playerInstanse.freshPlayerInfo();
            if (tmpBuyRes.status == Response.ERROR)
            {

                // On error, the error code itself is used as the string id of the message.
                TALVENOAlertView tmpView = TALVENOAlertView.CreateAlertView(1, TALVENO.YEStrings(new object[] { tmpBuyRes.errorCode, 22 }));
                tmpView.myAlertViewBehaviour += AlertViewBehaviourEnd;
                tmpView.showView();
            }
            else
            {
                TALVENOAlertView tmpView = TALVENOAlertView.CreateAlertView(1, TALVENO.YEStrings(new object[] { 2049, 22 }));
                tmpView.myAlertViewBehaviour += AlertViewBehaviourEnd;
                tmpView.showView();
            }
        }
        else if (tmpEx != null)
        {

        }
        else
        {
            TALVENOAlertView tmpView = TALVENOAlertView.CreateAlertView(1, TALVENO.YEStrings(new object[] { tmpRes.errorCode, 22 }));
            tmpView.myAlertViewBehaviour += AlertViewBehaviourEnd;
            tmpView.showView();
        }
    }

    public static TALVENOBuyBookShopView CreateBuyBookShopView()
    {
        // Loads the prefab by name. Returns null when it is not found, otherwise the component on
        // a new instance.
        UnityEngine.Object go = TALVENO.YEObject("TALVENOBuyBookShopView");

        if (go != null)
        {
            GameObject objPanelView = UnityEngine.Object.Instantiate(go) as GameObject;
            TALVENOBuyBookShopView tmpView = objPanelView.GetComponent<TALVENOBuyBookShopView>();
            return tmpView;
        }
        else
        {
            return null;
        }

    }


}
