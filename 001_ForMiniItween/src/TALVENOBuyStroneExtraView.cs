/*
 * An alert that shows what a stone exchange granted: stone, coins, and pets and skill books
 * grouped by number. CreateExtraView instantiates the prefab, places it at z = -30 and runs
 * InitView once, which builds the stone reward cell. freshUIWithCashResponse must come after that,
 * because it fills rv_Stone and adds the coin and grouped item cells to a horizontal panel.
 * showView and hiddenView open and close the alert by scaling its height between 0.01 and 1 over
 * 0.25 seconds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
//宝石兑换成功后的提示报错.
public class TALVENOBuyStroneExtraView : MDBaseAlertView
{
    [SerializeField]
    private MDSQYText lab_Title;

    [SerializeField]
    private GameObject go_StonePanel;

    [SerializeField]
    private MDPanelView pv_AllThings;

    [SerializeField]
    private MDSQYButton btn_Ok;

    private TALVENOMsRewardView rv_Stone;
    /// <summary>
    /// Makes InitView build the panel and the stone cell only once.
    /// </summary>
    private bool bInitView;
    void Start()
    {

    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    void InitView()
    {
        if (bInitView)
        {
            return;
        }
        bInitView = true;
        pv_AllThings.InitPanelView();

        btn_Ok.title.text = StringsController.GetString(1050);

        UI.SetLabelText(lab_Title, 1300);

        //初始化宝石
        rv_Stone = TALVENOMsRewardView.CreateMsRewardView(1);
        rv_Stone.transform.parent = go_StonePanel.transform;
        rv_Stone.transform.localPosition = Vector3.zero;

    }

    /// <summary>
    /// 数据转成界面
    /// </summary>
    /// <param name="caspResp">Caspresp.</param>
    public void freshUIWithCashResponse(CashToAppStoneResponse caspResp)
    {
        TALVENO.Log("=======" + caspResp.data.stone);
        // Stone uses reward type 3 and coins use type 1.
        rv_Stone.FreshUIWithData(new TALVENORewardType(3, caspResp.data.stone));
        // A coin cell is added only when the coin count is above zero.
        if (caspResp.data.coin > 0)
        {
            TALVENOMsRewardView tmpMoney = TALVENOMsRewardView.CreateMsRewardView(1);
            tmpMoney.FreshUIWithData(new TALVENORewardType(1, caspResp.data.coin));
            tmpMoney.transform.parent = pv_AllThings.transform;
            tmpMoney.transform.localPosition = Vector3.zero;
            pv_AllThings.addHorizontalCell(tmpMoney);
        }

        //!精灵+卡牌.
        List<MDExtraData> tmpPandC = new List<MDExtraData>();
        if (caspResp.data.p != null && caspResp.data.p.Length > 0)
        {
            for (int i = 0; i < caspResp.data.p.Length; i++)
            {
                Gambling tmpGam = caspResp.data.p[i];
                bool bDataIn = false;
                // Entries with equal pet_num are merged, and every pet_num of 5000 or more shares
                // the number 5000. For example, [12, 12, 3005, 5100, 6000] gives (12, 2), (3005,
                // 1) and (5000, 2).
                for (int j = 0; j < tmpPandC.Count; j++)
                {
                    if (tmpPandC[j].number == tmpGam.pet_num || (tmpPandC[j].number == 5000 && tmpGam.pet_num >= 5000))
                    {
                        bDataIn = true;
                        tmpPandC[j].count++;
                        break;
                    }
                }

                if (!bDataIn)
                {
                    MDExtraData tmpData = new MDExtraData(tmpGam.pet_num < 5000 ? tmpGam.pet_num : 5000);
                    tmpPandC.Add(tmpData);
                }
            }

            for (int i = 0; i < tmpPandC.Count; i++)
            {
                // Numbers from 1 to 2999 and 5000 become type 2 cells, and 3000 to 4999 become
                // type 3 cells. Any other number gets no cell.
                if ((tmpPandC[i].number > 0 && tmpPandC[i].number < 3000) || tmpPandC[i].number == 5000)
                {
                    TALVENOMsRewardView tmpPet = TALVENOMsRewardView.CreateMsRewardView(2);
                    tmpPet.FreshUIWithData(tmpPandC[i].number, tmpPandC[i].count);
                    tmpPet.transform.parent = pv_AllThings.transform;
                    tmpPet.transform.localPosition = Vector3.zero;
                    pv_AllThings.addHorizontalCell(tmpPet);
                }
                else if (tmpPandC[i].number >= 3000 && tmpPandC[i].number < 5000)
                {
                    TALVENOMsRewardView tmpSkill = TALVENOMsRewardView.CreateMsRewardView(3);
                    tmpSkill.FreshUIWithData(tmpPandC[i].number, tmpPandC[i].count);
                    tmpSkill.transform.parent = pv_AllThings.transform;
                    tmpSkill.transform.localPosition = Vector3.zero;
                    pv_AllThings.addHorizontalCell(tmpSkill);
                }
            }
        }
        //!刷新评价界面
        pv_AllThings.updateUIWithHorizontal();
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    public override void showView()
    {
        base.showView();
        // Starts flattened to 0.01 height and scales to full size over 0.25 seconds. showViewEnd
        // is called when the scaling finishes.
        transform.localScale = new Vector3(1, 0.01f, 1);
        MiniItween.ScaleTo(gameObject, Vector3.one, 0.25f).myDelegateFunc += showViewEnd;
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    public override void hiddenView()
    {
        base.hiddenView();
        // Flattens the view over 0.25 seconds, and hiddenViewEnd is called when the scaling
        // finishes.
        MiniItween.ScaleTo(gameObject, new Vector3(1, 0.01f, 1), 0.25f).myDelegateFunc += hiddenViewEnd;
    }

    /// <summary>
    /// 静态创建自己的方法
    /// </summary>
    public static TALVENOBuyStroneExtraView CreateExtraView()
    {
        UnityEngine.Object go = TALVENO.YEObject("TALVENOBuyStroneExtraView");

        if (go != null)
        {
            GameObject objPanelView = UnityEngine.Object.Instantiate(go) as GameObject;
            TALVENOBuyStroneExtraView tmpView = objPanelView.GetComponent<TALVENOBuyStroneExtraView>();
            tmpView.transform.position = new Vector3(0, 0, -30);
            tmpView.InitView();
            return tmpView;
        }
        else
        {
            return null;
        }
    }
}

/// <summary>
/// Counts a grouped reward. count starts at 1 for the first entry, and freshUIWithCashResponse
/// raises it for each later match.
/// </summary>
public class MDExtraData
{
    public int number;
    public int count;
    public MDExtraData(int num)
    {
        number = num;
        count = 1;

    }
}
