/*
 * Drives a single lottery panel, spawned from a prefab held by TALVENOPart4Controller, that shows
 * the price, balance, condition text and artwork for one P4_Menus egg type. Create builds the
 * panel once, keeps it in the static me, and calls ChangeState to fill the widgets for the chosen
 * menu; later Create calls return that same panel. NoFree and Free start a one-second polling
 * coroutine that rewrites the price text for as long as the controller's bCraete flag stays true.
 * Pressing the button opens the lottery window for the stored menu and may advance the egg help
 * guide. DeleteMe clears the static reference so the next Create builds a new panel.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class LotterBtnIndex : MonoBehaviour
{
    public GameObject objTitle;
    public MDSQYText StoneAndFriend;
    public MDSQYText Money;
    public MDSQYText Condition;
    public GameObject ItemObj;
    public GameObject background;
    public GameObject StartBtn;
    public GameObject TimeBackground;
    public GameObject Tiem;
    public GameObject LastTime;

    public MDSQYText lab_draggonSoul;
    public SXSprite sx_draggonSoul;

    /// <summary>
    /// The one live panel; Create fills it and DeleteMe clears it.
    /// </summary>
    public static LotterBtnIndex me;
    /// <summary>
    /// The menu passed to ChangeState, kept so the button press can open the matching lottery
    /// window.
    /// </summary>
    P4_Menus onBtnindex;

    /// <summary>
    /// Only a null me leads to instantiating and configuring a panel; if one already exists, menuID
    /// is ignored and the existing panel comes back unchanged.
    /// </summary>
    public static LotterBtnIndex Create(P4_Menus menuID)
    {
        if (me == null)
        {
            GameObject MessageObj = (GameObject)Instantiate(TALVENOPart4Controller.Instance.LotterMessage);
            me = MessageObj.GetComponent<LotterBtnIndex>();
            // ChangeState runs straight after Instantiate, so it fills the widgets before the new
            // panel's Start runs.
            me.ChangeState(menuID);
        }
        return me;
    }
    //Change State
    void ChangeState(P4_Menus index)
    {
        // 初始化数据
        if (lab_draggonSoul != null)
        {
            // Both dragon-soul widgets start hidden; only the two stone-egg cases turn them back
            // on.
            lab_draggonSoul.gameObject.SetActive(false);
        }
        if (sx_draggonSoul != null)
        {
            sx_draggonSoul.gameObject.SetActive(false);
        }

        onBtnindex = index;
        switch (index)
        {
            // DailyEgg and FriendEgg1 fill the widgets the same way: friend value as the balance,
            // string 2007 with "#" replaced by the player's egg count as the price, and the shadow
            // button mesh.
            case P4_Menus.DailyEgg:
                objTitle.SetActiveRecursively(false);
                TimeBackground.SetActiveRecursively(false);
                LastTime.SetActiveRecursively(false);
                Tiem.SetActiveRecursively(false);
                StoneAndFriend.text = onApplicationLaunched.playerController.ur_fvalue.ToString();
                Money.text = StringsController.GetString(2007).Replace("#", System.Convert.ToString(onApplicationLaunched.playerController.getEggCount()));
                Condition.text = StringsController.GetString(2056);
                ItemObj.GetComponent<SQYFBXSprite>().SetMeshWithIndex((int)UIEggT.BallUI);
                background.GetComponent<SQYFBXSprite>().SetMeshWithIndex(0);
                StartBtn.GetComponent<SQYFBXSprite>().SetMeshWithIndex((int)UIEggTbgb.ShadowBt);
                break;
            case P4_Menus.FriendEgg1:
                objTitle.SetActiveRecursively(false);
                TimeBackground.SetActiveRecursively(false);
                LastTime.SetActiveRecursively(false);
                Tiem.SetActiveRecursively(false);
                StoneAndFriend.text = onApplicationLaunched.playerController.ur_fvalue.ToString();
                Money.text = StringsController.GetString(2007).Replace("#", System.Convert.ToString(onApplicationLaunched.playerController.getEggCount()));
                Condition.text = StringsController.GetString(2056);
                ItemObj.GetComponent<SQYFBXSprite>().SetMeshWithIndex((int)UIEggT.BallUI);
                background.GetComponent<SQYFBXSprite>().SetMeshWithIndex(0);
                StartBtn.GetComponent<SQYFBXSprite>().SetMeshWithIndex((int)UIEggTbgb.ShadowBt);
                break;
            case P4_Menus.FriendEgg12:
                objTitle.SetActiveRecursively(false);
                TimeBackground.SetActiveRecursively(false);
                StoneAndFriend.text = onApplicationLaunched.playerController.ur_fvalue.ToString();
                LastTime.SetActiveRecursively(false);
                Tiem.SetActiveRecursively(false);
                // The price comes from string 2041 with the super friend lottery value in place of
                // "#", and the background uses mesh 1 rather than 0.
                Money.text = StringsController.GetString(2041).Replace("#", System.Convert.ToString(GameUtils.getSuperFriendLottery()));
                Condition.text = StringsController.GetString(2056);
                ItemObj.GetComponent<SQYFBXSprite>().SetMeshWithIndex((int)UIEggT.BallUI);
                background.GetComponent<SQYFBXSprite>().SetMeshWithIndex(1);
                StartBtn.GetComponent<SQYFBXSprite>().SetMeshWithIndex((int)UIEggTbgb.ShadowBt);
                break;
            case P4_Menus.StoneEgg1:
                objTitle.SetActiveRecursively(false);
                StoneAndFriend.text = onApplicationLaunched.playerController.ur_stone.ToString();
                // NoFree sets the price text (string 2008 with the egg lottery value), hides the
                // time widgets and starts the polling coroutine.
                NoFree(StringsController.GetString(2008).Replace("#", System.Convert.ToString(GameUtils.getEggLottery())));
                // 宝石蛋
                if (lab_draggonSoul != null)
                {
                    // A fixed count of 10 is put into string 1353 for the label.
                    int needNum = 10;
                    lab_draggonSoul.gameObject.SetActive(true);
                    lab_draggonSoul.text = TALVENO.Replace(1353, needNum.ToString());
                }
                if (sx_draggonSoul != null)
                {
                    sx_draggonSoul.gameObject.SetActive(true);
                }
                Condition.text = StringsController.GetString(2014);
                ItemObj.GetComponent<SQYFBXSprite>().SetMeshWithIndex((int)UIEggT.hearUI);
                background.GetComponent<SQYFBXSprite>().SetMeshWithIndex((int)UIEggTbg.DailyEgg);
                StartBtn.GetComponent<SQYFBXSprite>().SetMeshWithIndex((int)UIEggTbgb.BlueBt);
                break;
            case P4_Menus.StoneEgg12:
                // Unlike the other cases, the title object is shown here and for FestivalEgg.
                objTitle.SetActiveRecursively(true);
                TimeBackground.SetActiveRecursively(false);
                StoneAndFriend.text = onApplicationLaunched.playerController.ur_stone.ToString();
                LastTime.SetActiveRecursively(false);
                Tiem.SetActiveRecursively(false);
                Money.text = StringsController.GetString(2008).Replace("#", System.Convert.ToString(GameUtils.getSuperEggLottery()));
                Condition.text = StringsController.GetString(2014);
                ItemObj.GetComponent<SQYFBXSprite>().SetMeshWithIndex((int)UIEggT.hearUI);
                background.GetComponent<SQYFBXSprite>().SetMeshWithIndex((int)UIEggTbg.YellowEgg);
                StartBtn.GetComponent<SQYFBXSprite>().SetMeshWithIndex((int)UIEggTbgb.BlueBt);
                // 召唤龙魂（超级宝石彩蛋）
                if (lab_draggonSoul != null)
                {
                    // A fixed count of 120 is put into string 1353, against 10 for StoneEgg1.
                    int needNum = 120;
                    lab_draggonSoul.gameObject.SetActive(true);
                    lab_draggonSoul.text = TALVENO.Replace(1353, needNum.ToString());
                }
                if (sx_draggonSoul != null)
                {
                    sx_draggonSoul.gameObject.SetActive(true);
                }
                break;
            case P4_Menus.FestivalEgg:
                objTitle.SetActiveRecursively(true);
                TimeBackground.SetActiveRecursively(false);
                StoneAndFriend.text = onApplicationLaunched.playerController.ur_stone.ToString();
                LastTime.SetActiveRecursively(false);
                Tiem.SetActiveRecursively(false);
                // The price stays "0" unless the player's fname array has at least three entries;
                // then the third entry is used, so a null or short array cannot throw.
                string t_fname = "0";
                PlayerController t_player = onApplicationLaunched.playerController;
                if (t_player.fname != null && t_player.fname.Length > 2)
                {
                    t_fname = t_player.fname[2];
                }
                Money.text = StringsController.GetString(1306).Replace("#", System.Convert.ToString(t_fname));//节日彩蛋价格
                Condition.text = StringsController.GetString(2014);
                ItemObj.GetComponent<SQYFBXSprite>().SetMeshWithIndex((int)UIEggT.hearUI);
                background.GetComponent<SQYFBXSprite>().SetMeshWithIndex((int)UIEggTbg.FestivalEgg);
                StartBtn.GetComponent<SQYFBXSprite>().SetMeshWithIndex((int)UIEggTbgb.BlueBt);
                break;
            default: break;
        }
    }

    /// <summary>
    /// Frees this instance.
    /// </summary>
    public void Free()
    {

        // Starts the same polling coroutine as NoFree without touching any widget first.
        StartCoroutine(CheckIsFree());
    }

    /// <summary>
    /// NOs the free.
    /// </summary>
    /// <param name="str">String.</param>
    public void NoFree(string str)
    {
        // Hides the time widgets, then writes the given text as the price and starts another poll.
        TimeBackground.SetActiveRecursively(false);
        LastTime.SetActiveRecursively(false);
        Tiem.SetActiveRecursively(false);
        Money.text = str;
        StartCoroutine(CheckIsFree());
    }

    /// <summary>
    /// Checks the is free.
    /// </summary>
    /// <returns>The is free.</returns>
    IEnumerator CheckIsFree()
    {
        // Checks once per second after each call.
        yield return new WaitForSeconds(1f);
        if (TALVENOPart4Controller.Instance.bCraete)
        {
            // Calling NoFree again restarts this coroutine, so the price text is rewritten every
            // second until bCraete turns false, and then the chain ends.
            NoFree(StringsController.GetString(2008).Replace("#", System.Convert.ToString(GameUtils.getEggLottery())));
        }
    }

    void onBtnDwon()
    {
        Debug.LogError(" onBtnDwn");
        // Every menu except DailyEgg opens the lottery window for the stored menu.
        if (onBtnindex != P4_Menus.DailyEgg)
        {
            Debug.LogError(" onBtnDwn111111");
            TALVENOPart4Controller.Instance.ShowMenuToLotterWindow(onBtnindex);
            // When the help guide is waiting at HS_GetEgg_ConfirmBegin, it is moved on to
            // HS_GetEgg_Confirm and the confirm target is shown after a short delay.
            if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_GetEgg_ConfirmBegin)
            {
                Debug.LogError(" onBtnDwn 2");
                TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_GetEgg_Confirm;
                showGuideHelp();
            }
        }
        else
        {
            // For the daily egg, the Tiem label text is set before the daily lottery window opens.
            MDSQYText t = Tiem.GetComponent<MDSQYText>();
            t.text = "dailyslot";
            TALVENOPart4Controller.Instance.ShowMenuToLotterWindow(P4_Menus.DailyEgg);
        }
    }

    //蛋蛋兑换引导
    public void showGuideHelp()
    {
        StartCoroutine(showGuideIE());
    }
    IEnumerator showGuideIE()
    {
        // The 0.2 second wait comes before the guide target is shown.
        yield return new WaitForSeconds(0.2f);
        TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_GetEgg_Confirm, false, 1f);
    }


    public void DeleteMe()
    {
        // When me is already null, this panel is not destroyed.
        if (me != null)
        {
            // Clearing the static first lets the next Create build a new panel.
            me = null;
            Destroy(this.gameObject);
        }
    }
    // Use this for initialization
    void Start()
    {
        // Start runs after ChangeState, so these three widgets end up hidden for every menu.
        TimeBackground.SetActiveRecursively(false);
        LastTime.SetActiveRecursively(false);
        Tiem.SetActiveRecursively(false);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
