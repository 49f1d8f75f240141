/*
 * Runs the bid dialog for a single auction entry. Create instantiates the prefab, stores the
 * AuctionDetail and fills the labels; showView slides and scales the dialog in, and the end of
 * that tween calls Openkeyboard. The buy button goes through tryToBuy, which checks format and
 * length, and then PlayerBuySomething, which checks balance and price range. PlayerBuySomething
 * registers Buy as the network response handler, sends the bid and records it in Price. Buy
 * unregisters itself and shows a result alert; on a winning bid it passes Price to ShowAuctionShop
 * to refresh the list row. Closing runs hiddenView, whose tween end calls DeleteMe.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;

public class AuctionBuy : MonoBehaviour {

    /// <summary>
    /// Button indexes handled by onButtonClick: 0 submits a bid, and 1 closes the dialog at once
    /// through DeleteMe, without the scale-down tween.
    /// </summary>
    private const int BTN_BUY = 0;
    private const int BTN_CANCEL = 1;

    /// <summary>
    /// Position saved by showView and restored by showViewIE after the dialog has spent one frame
    /// moved aside.
    /// </summary>
    private Vector3 tempPosition;
    /// <summary>
    /// Text of the last bid attempt; it is cleared on the first completed open and when the player
    /// dismisses a two-button alert with OK.
    /// </summary>
    private string inputContent;
    public MDSQYText Num;
    public MDSQYText AddPrice;
    public MDSQYText CurrentPrice;
    public MDSQYText MaxPrice;
    public MDSQYText Name;
    public MDSQYText OtherPlayerName;
    public MDSQYText CurPrice1;
    /// <summary>
    /// Icon objects toggled by showCashType: coin icons are shown for cashType 1 and gem icons
    /// otherwise; null entries are skipped.
    /// </summary>
    public GameObject[] go_CashGems;
    public GameObject[] go_CashCoins;
    public MDInputArea inputText;

    /// <summary>
    /// Set by Openkeyboard so that the player refresh and the input reset run only on the first
    /// completed open.
    /// </summary>
    private bool bFirst;

    private AuctionDetail Auction;
    /// <summary>
    /// Amount of the most recent bid sent to the server. Buy reads it on success to update the list
    /// row, so it must hold the value of the request being answered.
    /// </summary>
    private int Price;
    private int[] tempNum = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
    public bool bShowMessage = false;

    public static AuctionBuy Create(AuctionDetail AuctionData)
    {
        GameObject obj = (GameObject)Instantiate(TALVENOPart3Controller.part3Instance.AucionBuy);
        AuctionBuy tempAuction = obj.GetComponent<AuctionBuy>();
        // Auction must be set before any bid is processed, because tryToBuy and PlayerBuySomething
        // read its cashType, prices and id.
        tempAuction.Auction = AuctionData;
        tempAuction.showCashType(AuctionData);
        // Numbers in [3000, 5000) are named from the skill table and all others from the pet
        // table; for example, 3500 is looked up as a skill and 5000 as a pet.
        if (AuctionData.detail.pet_num >= 3000 && AuctionData.detail.pet_num < 5000)
            tempAuction.Name.text = onApplicationLaunched.skillController.getSkill(AuctionData.detail.pet_num).name;
        else
            tempAuction.Name.text = onApplicationLaunched.petController.getPetDataFromNum(AuctionData.detail.pet_num).name;

        tempAuction.AddPrice.text = AuctionData.stepPrice.ToString();
        // With no bid yet (price 0 or less), the floor price is shown as the current price.
        if (AuctionData.price <= 0)
            tempAuction.CurrentPrice.text = AuctionData.floorPrice.ToString();
        else
            tempAuction.CurrentPrice.text = AuctionData.price.ToString();
        // The ceiling label is a localized template in which '#' is replaced by ceilPrice.
        tempAuction.MaxPrice.text = StringsController.GetString(2026).Replace("#", AuctionData.ceilPrice.ToString());

        tempAuction.CurPrice1.text = StringsController.GetString(2111);
        tempAuction.OtherPlayerName.text = StringsController.GetString(2112);
        return tempAuction;
    }

    private void showCashType(AuctionDetail AuctionData)
    {
        if (AuctionData != null)
        {
            // cashType 1 allows up to 8 input characters and any other type allows 5; tryToBuy
            // repeats the same limits on the submitted text.
            if (AuctionData.cashType == 1)
            {
                if (go_CashGems != null)
                {
                    foreach (GameObject _Gem in go_CashGems)
                    {
                        if (_Gem != null)
                            _Gem.SetActive(false);
                    }
                }
                if (go_CashCoins != null)
                {
                    foreach (GameObject _Coin in go_CashCoins)
                    {
                        if (_Coin != null)
                            _Coin.SetActive(true);
                    }
                }

                inputText.MaxLength = 8;
            }
            else
            {
                if (go_CashGems != null)
                {
                    foreach (GameObject _Gem in go_CashGems)
                    {
                        if (_Gem != null)
                            _Gem.SetActive(true);
                    }
                }
                if (go_CashCoins != null)
                {
                    foreach (GameObject _Coin in go_CashCoins)
                    {
                        if (_Coin != null)
                            _Coin.SetActive(false);
                    }
                }

                inputText.MaxLength = 5;
            }
        }
    }
	public void showView()
    {
        // The dialog is parked at x = 1000, with y and z kept, for its first frame. This keeps it
        // out of view until showViewIE flattens it and moves it back.
        tempPosition = gameObject.transform.position;
        gameObject.transform.position = new Vector3(1000, tempPosition.y, tempPosition.z);
        StartCoroutine(showViewIE());
    }

    IEnumerator showViewIE()
    {
        yield return new WaitForEndOfFrame();

        // The dialog starts at 1% height and grows to full size in 0.25 s; Openkeyboard runs when
        // the tween ends.
        gameObject.transform.localScale = new Vector3(1, 0.01f, 1);
        gameObject.transform.position = tempPosition;
        MiniItween tempMini = MiniItween.ScaleTo(gameObject, new Vector3(1f, 1f, 1f), 0.25f, MiniItween.EasingType.Normal);
        tempMini.myDelegateFunc += new MiniItween.DelegateFunc(Openkeyboard);
    }

    public void hiddenView()
    {
        // Flattens the dialog over 0.25 s and then destroys it through DeleteMe, so the object
        // must not be used after this call.
        MiniItween tempMini = MiniItween.ScaleTo(gameObject, new Vector3(1f, 0.01f, 1), 0.25f, MiniItween.EasingType.Normal);
        tempMini.myDelegateFunc += new MiniItween.DelegateFunc(DeleteMe);
    }

    void Openkeyboard()
    {
        if (!bFirst)
        {
            SQYUIPlayer.playerInstanse.freshPlayerInfo();
            inputContent = string.Empty;
            bFirst = true;
        }
    }

    private void Buy(object obj)
    {
        // Unregisters first so this handler is not called again for later responses; each send in
        // PlayerBuySomething registers it again.
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(new TALVENONetController.RespondEnd(Buy));
        // Hides the connecting indicator that PlayerBuySomething showed before sending.
        Conntecting.HiddenView();
        if (obj is RiseAuctionResponse)
        {
            RiseAuctionResponse resp = obj as RiseAuctionResponse;
            // Only the listed error codes produce an alert. Any other error code leaves msg empty,
            // so no alert appears and the dialog stays open.
            if (resp.status == Response.ERROR)
            {
                string msg = string.Empty;
                if (resp.errorCode == 4008)// 喵饭不足
                {
                    msg = StringsController.GetString(2032);
                }
                else if (resp.errorCode == 7200)//金币不足
                {
                    msg = StringsController.GetString(2031);
                }
                else if (resp.errorCode == 7201)//拍卖已结束
                {
                    msg = StringsController.GetString(2030);
                }
                else if (resp.errorCode == 7202)//价格信息错误请重试
                {
                    msg = StringsController.GetString(2029);
                }
				else if(resp.errorCode == 6010)
				{
					msg = StringsController.GetString(6010);
				}

                if (!string.IsNullOrEmpty(msg))
                {
                    string[] s = new string[2] { msg, StringsController.GetString(22) };
                    TALVENOAlertView av = TALVENOAlertView.CreateAlertView(1, s);
                    // After an error alert, OK closes this dialog and returns through the part 3
                    // controller's OnBackStart.
                    av.myAlertViewBehaviour += onBtnOk3;
                    av.showView();
                }
            }
            else
            {
                // Runs for every non-error reply. resp.data decides only which message is shown
                // and whether the list row is updated.
                SQYUIPlayer.playerInstanse.freshPlayerInfo();
                string showString = string.Empty;
                if (resp.data)
                {
                    // Writes Price and the local player's name into the list row the player last
                    // tapped.
                    ShowAuctionShop.getInstance().freshPriceAndName(Price);
                    showString = StringsController.GetString(2024);// 竞拍成功
                }
                else
                    showString = StringsController.GetString(2025);//竞拍失败
                if (!string.IsNullOrEmpty(showString))
                {
                    string[] s = new string[2] { showString, StringsController.GetString(22) };
                    TALVENOAlertView av = TALVENOAlertView.CreateAlertView(1, s);
                    av.myAlertViewBehaviour += onBtnOk2;
                    av.showView();
                }
            }
        }
        else if (obj is ExceptionResponse)
        {
            // Exception responses are only logged, and the dialog stays open.
            Debug.Log("3333333333333");
        }
    }

    /// <summary>
    /// Handler for the three-string alerts raised by PlayerBuySomething. OK dismisses the alert and
    /// keeps the dialog open for another bid, while cancel closes both. Once the alert has finished
    /// hiding, its object is destroyed.
    /// </summary>
    private void onBtnOk(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        if (ab == MDAlertBehaviour.CLICK_OK)
        {
            alertView.hiddenView();
            inputContent = string.Empty;
        }
        else if (ab == MDAlertBehaviour.CLICK_CANCEL)
        {
            alertView.hiddenView();
            hiddenView();
        }
        else if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
        {
            Destroy(alertView.gameObject);
        }
    }

    /// <summary>
    /// Handler for the bid result alert: OK closes both the alert and the dialog.
    /// </summary>
    private void onBtnOk2(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        if (ab == MDAlertBehaviour.CLICK_OK)
        {
            alertView.hiddenView();
            hiddenView();
        }
        else if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
        {
            Destroy(alertView.gameObject);
        }
    }

    private void onBtnOk3(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        if (ab == MDAlertBehaviour.CLICK_OK)
        {
            alertView.hiddenView();
            hiddenView();
            TALVENOPart3Controller.part3Instance.OnBackStart();
        }
        else if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
        {
            Destroy(alertView.gameObject);
        }
    }
    /// <summary>
    /// Handler for the input alerts from tryToBuy; OK only dismisses the alert, so the player can
    /// edit the amount.
    /// </summary>
    private void onBtnOk4(MDAlertBehaviour ab, MDBaseAlertView alertView) //占位pop
    {
        if (ab == MDAlertBehaviour.CLICK_OK)
        {
            alertView.hiddenView();
            bShowMessage = false;
        }
        else if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
        {
            Destroy(alertView.gameObject);
        }
    }

    /// <summary>
    /// Also tells ShowPetAndBook to remove itself, so closing the bid dialog closes that view too.
    /// </summary>
    private void DeleteMe()
    {
        ShowPetAndBook.GetInstance().DeleteMe();
        Destroy(gameObject);
    }

    private void onButtonClick(int index)
    {
        switch (index)
        {
            case BTN_BUY:
                tryToBuy();
                break;
            case BTN_CANCEL:
                DeleteMe();
                break;
        }
    }

    private void tryToBuy() //玩家去出价
    {
        try
        {
            string str = Num.text;
            // The text must be non-empty and pass MathHelper.IsNum before its length is checked;
            // otherwise the format-error alert is shown.
            if (!string.IsNullOrEmpty(str) && MathHelper.IsNum(str))
            {
                bool flag = false;
                // The length limit depends on the currency: more than 8 characters for cashType 1,
                // or more than 5 otherwise, raises the too-long alert. For example, '123456' is
                // rejected for gems but accepted for coins.
                if (this.Auction.cashType == 1)
                    flag = str.Length > 8;
                else
                    flag = str.Length > 5;

                if (flag)
                {
                    string message = StringsController.GetString(190);
                    string[] ss = new string[2] { message, StringsController.GetString(22) };
                    TALVENOAlertView ala = TALVENOAlertView.CreateAlertView(1, ss);
                    ala.myAlertViewBehaviour += onBtnOk4;
                    ala.showView();
                }
                else
                {
                    // Parsing happens here, so a value Convert.ToInt32 cannot read throws into the
                    // catch below before any request is made.
                    int tempPrice = Convert.ToInt32(Num.text);
                    PlayerBuySomething();
                }
            }
            else
            {
                string message = StringsController.GetString(2035);//出价格式错误，请重试!
                string[] ss = new string[2] { message, StringsController.GetString(22) };
                TALVENOAlertView ala = TALVENOAlertView.CreateAlertView(1, ss);
                ala.myAlertViewBehaviour += onBtnOk4;
                ala.showView();
            }
        }
        catch (Exception e)
        {
            // Any exception from parsing or from the bid steps is only written to the console; no
            // alert is shown.
            GeneralDebugger.ConsoleDebug(e.ToString());
        }
    }

    private void PlayerBuySomething() //真正购买
    {
        // Keeps the submitted text in inputContent; an empty field counts as 0.
        inputContent = Num.text;
        if (inputContent == string.Empty)
            inputContent = "0";

        int inputInt = Convert.ToInt32(inputContent);
        int ownMoney = 0;
        // The balance is checked first, using coins for cashType 1 and stones otherwise. A bid
        // above the balance gets the currency-specific shortage alert, and no range checks are
        // run.
        if (this.Auction.cashType == 1)
            ownMoney = onApplicationLaunched.playerController.ur_coin;
        else
            ownMoney = onApplicationLaunched.playerController.ur_stone;

        if (ownMoney >= inputInt)
        {
            // A bid of exactly ceilPrice buys outright and skips the range checks, unless the
            // current price already equals the ceiling. Example with floor 100, step 10, ceiling
            // 500 and no bids: 500 buys now, 110 to 499 is a normal bid, 105 gets the minimum-step
            // alert and 600 gets the over-ceiling alert.
            if (inputInt == Auction.ceilPrice && Auction.price != Auction.ceilPrice)//直接购买
            {
                Conntecting.ShowView(2036);//正在购买。。。。
                TALVENONetController.netCtrlInstance.RegisterRespondMethod(new TALVENONetController.RespondEnd(Buy));
                TALVENONetController.netCtrlInstance.AuctionBuy(Auction.id, inputInt, this.Auction.cashType);//真正购买
                // Price is recorded only for a bid that is actually sent.
                Price = inputInt;
            }
            else if (Auction.price <= 0)//叫价
            {
                // The first bid must be at least floorPrice + stepPrice and at most ceilPrice.
                if (inputInt >= Auction.floorPrice + Auction.stepPrice && inputInt <= Auction.ceilPrice)
                {
                    Conntecting.ShowView(2036);//正在购买。。。。
                    TALVENONetController.netCtrlInstance.RegisterRespondMethod(new TALVENONetController.RespondEnd(Buy));
                    TALVENONetController.netCtrlInstance.AuctionBuy(Auction.id, inputInt, this.Auction.cashType);//真正购买
                    Price = inputInt;
                }
                else if (inputInt > Auction.ceilPrice)
                {
                    string message = StringsController.GetString(2022);
                    string[] s = new string[3] { message, StringsController.GetString(22), StringsController.GetString(20) };
                    TALVENOAlertView av = TALVENOAlertView.CreateAlertView(1, s);
                    av.myAlertViewBehaviour += onBtnOk;
                    av.showView();
                }
                else if (inputInt < Auction.floorPrice + Auction.stepPrice)
                {
                    // The alert quotes stepPrice in place of '#' in the template.
                    string message = StringsController.GetString(2023).Replace("#",Auction.stepPrice.ToString());
                    string[] s = new string[3] { message, StringsController.GetString(22), StringsController.GetString(20) };
                    TALVENOAlertView av = TALVENOAlertView.CreateAlertView(1, s);
                    av.myAlertViewBehaviour += onBtnOk;
                    av.showView();
                }
            }
            else// 加价  Auction.price > 0
            {
                // A raise needs at least price + stepPrice; for example, price 200 with step 10
                // needs 210. If price already equals ceilPrice, every amount fails: the ceiling
                // itself is below price + step, and anything higher is over the ceiling.
                if (inputInt >= Auction.price + Auction.stepPrice && inputInt <= Auction.ceilPrice)
                {
                    Conntecting.ShowView(2036);//正在购买。。。。
                    TALVENONetController.netCtrlInstance.RegisterRespondMethod(new TALVENONetController.RespondEnd(Buy));
                    TALVENONetController.netCtrlInstance.AuctionBuy(Auction.id, inputInt, this.Auction.cashType);//真正购买
                    Price = inputInt;
                }
                else if (inputInt > Auction.ceilPrice)
                {
                    string message = StringsController.GetString(2022);
                    string[] s = new string[3] { message, StringsController.GetString(22), StringsController.GetString(20) };
                    TALVENOAlertView av = TALVENOAlertView.CreateAlertView(1, s);
                    av.myAlertViewBehaviour += onBtnOk;
                    av.showView();
                }
                else if (inputInt < Auction.price + Auction.stepPrice)
                {
                    string message = StringsController.GetString(2023).Replace("#", Auction.stepPrice.ToString());
                    string[] s = new string[3] { message, StringsController.GetString(22), StringsController.GetString(20) };
                    TALVENOAlertView av = TALVENOAlertView.CreateAlertView(1, s);
                    av.myAlertViewBehaviour += onBtnOk;
                    av.showView();
                }
            }
        }
        else
        {
            string message = string.Empty;
            if (this.Auction.cashType == 1)
                message = StringsController.GetString(1103);
            else
                message = StringsController.GetString(32);

            string[] s = new string[3] { message, StringsController.GetString(22), StringsController.GetString(20) };
            TALVENOAlertView av = TALVENOAlertView.CreateAlertView(1, s);
            av.myAlertViewBehaviour += onBtnOk;
            av.showView();
        }
    }
}
