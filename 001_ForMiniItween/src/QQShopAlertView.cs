/*
 * A buy-quantity alert. Two factories each load their own prefab, turn null strings into empty
 * ones, hide an empty title and hide or centre the buttons. refreshView shows pet icons and
 * refreshEnergyView shows an item sprite. Both store the unit cost and then reset the quantity to
 * 1. The add, subtract, min and max handlers keep mNumber between 1 and 10, and freshWithNumber
 * shows the quantity and the total cost. When OK is pressed, subscribers receive the chosen
 * quantity before the base OK handling runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public partial class QQShopAlertView : MDBaseAlertView
{
	/// <summary>
	/// Receives the quantity the player chose, from 1 to 10.
	/// </summary>
	public delegate void QQShopAlertViewCountDelegate(int Count);
	
	private event QQShopAlertViewCountDelegate countHandler;
	
    public event QQShopAlertViewCountDelegate myQQShopAlertViewCount
    {
        add
        {
            this.countHandler += value;
        }
        remove
        {
            this.countHandler -= value;
        }
    }
	
	/// <summary>
	/// UI 控制
	/// </summary>
	[SerializeField]
	private MDSQYButton btn_ok;
	[SerializeField]
	private MDSQYButton btn_cancel;
	
	/// <summary>
	/// 头顶标题
	/// </summary>
	[SerializeField]
	private MDSQYText lab_Title;
	
	/// <summary>
	/// 标题背景
	/// </summary>
	[SerializeField]
	private GameObject go_TitleBg;
	
	/// <summary>
	/// 条件
	/// </summary>
	[SerializeField]
	private MDSQYText Condition1;
	[SerializeField]
	private MDSQYText Condition2;
	
	/// <summary>
	/// 玩家持有物
	/// </summary>
	[SerializeField]
	private MDSQYText SurplusContent1;
	[SerializeField]
	private MDSQYText SurplusContent2;
	[SerializeField]
	private MDSQYText SurplusContent3;
		
	/// <summary>
	/// 宠物
	/// </summary>
	[SerializeField]
	private GameObject TextureObj;
	
	[SerializeField]
	private TALVENOSprite imgItem;
	

	
	[SerializeField]
	private List<GameObject> imgHead;
	
	[SerializeField]
	private MDSQYText lab_number;

	
	[SerializeField]
	private MDSQYText lbcost;

    
	//购买个数
	private int mNumber = 0;
	
	//价格
	private int mCost = 0;
	
	public MDSQYText btn_max;
	
	public MDSQYText btn_min;
	
	/// <summary>
	/// Holds the position saved by showView before the view is moved 1000 units along x.
	/// </summary>
	Vector3 v3_AlertViewTempPosition;

    /// <summary>
    /// Creates the title alert view.
    /// </summary>
    /// <returns>
    /// The title alert view.
    /// </returns>
    /// <param name='title'>
    /// Title.
    /// </param>
    /// <param name='content'>
    /// Content.
    /// </param>
    /// <param name='ok'>
    /// Ok.
    /// </param>
    /// <param name='cancel'>
    /// Cancel.
    /// </param>
    public static QQShopAlertView CreateTitleAlertView(int tag, string title, string content, string ok, string cancel)
    {
		// Returns null without loading anything when pbManagerInstance is null.
		if(TALVENOPrefabsManager.pbManagerInstance != null)
        {
			GameObject go = EmptyLoad.CreateObj(PrefabLoader.getPrefab("Pack/XQ/QQShopAlertViewTitle", LoadType.GAMEOBJECT));
			go.transform.position = new Vector3(0,0,-25);
            QQShopAlertView alertView = go.GetComponent<QQShopAlertView>();
			alertView.alertTag = tag;
			// The max and min labels take their text from StringsController by id.
			alertView.btn_max.text = StringsController.GetString(2188);
			alertView.btn_min.text = StringsController.GetString(2189);
            
			
			// Null arguments become empty strings so the Equals calls below do not throw.
			if (title == null)
            {
                title = string.Empty;
            }
            if (content == null)
            {
                content = string.Empty;
            }
            if (ok == null)
            {
                ok =string.Empty;
            }
            if (cancel == null)
            {
                cancel = string.Empty;
            }
			
			alertView.lab_Title.text = title;
			//取消标题
			if(title.Equals(string.Empty))
			{
				alertView.go_TitleBg.SetActiveRecursively(false);
				alertView.lab_Title.gameObject.SetActiveRecursively(false);
			}

            // There are four button layouts. With both labels set, the buttons are left as they
            // are. With only ok set, cancel is hidden and ok is centred. With only cancel set, ok
            // is hidden and cancel is centred. With both empty, both buttons are hidden.
            alertView.btn_ok.title.text = ok;
			alertView.btn_cancel.title.text = cancel;

            //修改按钮文章
            if (cancel.Equals(string.Empty))
            {
                // 不显示取消按钮
                alertView.btn_cancel.gameObject.SetActiveRecursively(false);

                if (!ok.Equals(string.Empty))
                {
                    // 确定按钮移动到中央位置
                    Vector3 p = alertView.btn_ok.transform.position;
                    // Only the world x is replaced with the alert's x, so the button keeps its
                    // height and depth.
                    p.x = alertView.transform.position.x;
                    alertView.btn_ok.transform.position = p;
                }
                else
                {
                    //ok 按钮全部不显示
                    alertView.btn_ok.gameObject.SetActiveRecursively(false);
                }
            }
            else if (ok.Equals(string.Empty))
            {
                // 不显示确定按钮
                alertView.btn_ok.gameObject.SetActiveRecursively(false);

                // 取消按钮移动到中央位置
                Vector3 p = alertView.btn_cancel.transform.position;
                p.x = alertView.transform.position.x;
                alertView.btn_cancel.transform.position = p;
            }

			return alertView;
        }
        return null;
    }
	
	
	/// <summary>
	/// Creates the title alert view.
	/// </summary>
	/// <returns>
	/// The title alert view.
	/// </returns>
	/// <param name='title'>
	/// Title.
	/// </param>
	/// <param name='content'>
	/// Content.
	/// </param>
	/// <param name='ok'>
	/// Ok.
	/// </param>
	/// <param name='cancel'>
	/// Cancel.
	/// </param>
	public static QQShopAlertView CreateTitleAlertViewEnergy(int tag,string title, string content, string ok, string cancel)
	{
		// Identical to CreateTitleAlertView apart from the prefab path.
		if(TALVENOPrefabsManager.pbManagerInstance != null)
		{
			GameObject go = EmptyLoad.CreateObj(PrefabLoader.getPrefab("Pack/XQ/QQShopAlertViewEnergy", LoadType.GAMEOBJECT));
			go.transform.position = new Vector3(0,0,-25);
			QQShopAlertView alertView = go.GetComponent<QQShopAlertView>();
			alertView.alertTag = tag;
			alertView.btn_max.text = StringsController.GetString(2188);
			alertView.btn_min.text = StringsController.GetString(2189);
            if (title == null)
            {
                title = string.Empty;
            }
            if (content == null)
            {
                content = string.Empty;
            }
            if (ok == null)
            {
                ok =string.Empty;
            }
            if (cancel == null)
            {
                cancel = string.Empty;
            }

			alertView.lab_Title.text = title;
			//取消标题
			if(title.Equals(string.Empty))
			{
				alertView.go_TitleBg.SetActiveRecursively(false);
				alertView.lab_Title.gameObject.SetActiveRecursively(false);
			}

            alertView.btn_ok.title.text = ok;
			alertView.btn_cancel.title.text = cancel;
			
			
            //修改按钮文章
            if (cancel.Equals(string.Empty))
            {
                // 不显示取消按钮
                alertView.btn_cancel.gameObject.SetActiveRecursively(false);

                if (!ok.Equals(string.Empty))
                {
                    // 确定按钮移动到中央位置
                    Vector3 p = alertView.btn_ok.transform.position;
                    p.x = alertView.transform.position.x;
                    alertView.btn_ok.transform.position = p;
                }
                else
                {
                    //ok 按钮全部不显示
                    alertView.btn_ok.gameObject.SetActiveRecursively(false);
                }
            }
            else if (ok.Equals(string.Empty))
            {
                // 不显示确定按钮
                alertView.btn_ok.gameObject.SetActiveRecursively(false);

                // 取消按钮移动到中央位置
                Vector3 p = alertView.btn_cancel.transform.position;
                p.x = alertView.transform.position.x;
                alertView.btn_cancel.transform.position = p;
            }

			return alertView;
        }
        return null;
	}
	
    public void refreshEnergyView(int itemid, int cost,int count)
    {
        
        mCost = cost;
        lbcost.text = String.Empty + mCost;

		// The frame number is itemid + 5, padded to two digits, for example itemid 3 gives
		// "EU-(G0G1G2)-08".
		imgItem.PlayAnim(String.Format("EU-(G0G1G2)-{0:D2}",itemid + 5));

        // Sets the quantity to 1 and rewrites lbcost as mCost * 1.
        OnBtnMin();
    }
	
	/// <summary>
	/// 刷新页面剩余个数，扣费总数
	/// </summary>
	/// <param name='petsid'>
	/// petsid .
	/// </param>
	public void refreshView(int[] petsid, int cost, int count)
	{
		mCost = cost;
		lbcost.text = String.Empty + mCost;
		
		// imgHead needs at least as many entries as petsid, or imgHead[i] throws.
		int length = petsid.Length;
		for(int i =0; i < length; i ++)
		{
			TALVENOPetViewTemp petView = TALVENOPetViewTemp.CreatePetView();
			
			petView.transform.parent = imgHead[i].transform;
			
			petView.transform.localPosition = Vector3.zero;
			
			petView.IconID = petsid[i];
			
			// Only a count above 1 shows a number on each pet view, for example "3".
			if(count > 1)
			{
				petView.special = String.Empty + count;;
				petView.specialActive = true;
			}
			
		}
		OnBtnMin();
	}
	
	/// <summary>
	/// Raises the button add event.
	/// </summary>
	private void OnBtnAdd(){
		// Caps the quantity at 10: 9 becomes 10, and 10 stays 10.
		if(mNumber < 10)
		{
			mNumber ++;
		}
		else
		{
			mNumber = 10;
		}
		
		freshWithNumber();
	}
	
	/// <summary>
	/// Raises the button sub event.
	/// </summary>
	void OnBtnSub(){
		// Keeps the quantity at least 1, so a value of 0 before any refresh becomes 1.
		if(mNumber > 1)
		{
			mNumber --;
		}
		else
		{
			mNumber = 1;
		}
		
		freshWithNumber();
		
		
	}
	
	/// <summary>
	/// 最小
	/// </summary>
	void OnBtnMin()
	{
		mNumber = 1;
		freshWithNumber();
	}
	
	/// <summary>
	/// 最大
	/// </summary>
	void OnBtnMax()
	{
		mNumber = 10;
		freshWithNumber();
	}
	
	//刷新消息体的数量，金额
	void freshWithNumber()
	{
		// Shows the total as unit cost times quantity, for example 30 × 4 gives "120".
		lab_number.text = String.Empty + mNumber;
		lbcost.text = String.Empty + (mCost * mNumber);
	}
	
	
	public override void showView ()
    {
		//禁止控制UI
		SQYUIController.CanTouch = false;	
		
		// Touch stays disabled from here until showViewEnd sets CanTouch back to true.
		v3_AlertViewTempPosition = transform.position;
		transform.position = v3_AlertViewTempPosition + new Vector3(1000,0,0);
		//安全范围
		StartCoroutine(showViewIE());
    }
	
	//视图出现结束
	protected override void showViewEnd ()
	{
		base.showViewEnd ();	
		SQYUIController.CanTouch = true;	
	}
	


    public override void hiddenView()
    {
        //动画
		MiniItween mi = MiniItween.ScaleTo(this.gameObject, Vector3.zero, 0.2f, MiniItween.EasingType.Normal);
        mi.myDelegateFunc += this.hiddenViewEnd;
    }
	

	public override void OnBtnOk()
	{
		// The message is set and countHandler is called before base.OnBtnOk, so subscribers run
		// first.
		this.message = "conten";
		if(countHandler != null)
		{
			countHandler(mNumber);
		}
		base.OnBtnOk();
	}
}
