/*
 * A title bar with a title label and a rank button. Its properties change the text, the visibility
 * and the bar's height, and they move the label depending on whether the rank button is shown. The
 * back and rank button methods raise the two events.
 */
using UnityEngine;


//老版本PK
public class PVPUITitleSubs : TALVENOBaseTitle {
	//排行
	public MDSQYButton btn_Rank;
	
	//标题
	public MDSQYText lab_Title;
	
	public delegate void OnTapDelegate();
	
	OnTapDelegate tapHandler;
	
	public event OnTapDelegate myOnTapDeletate{
		add{
			this.tapHandler += value;
		}
		remove{
			this.tapHandler -= value;
		}
	}
	
	public delegate void OnRankDelegate();
	
	OnRankDelegate rankHandler;
	
	public event OnRankDelegate myOnRankDelegate{
		add{
			this.rankHandler += value;
		}
		remove{
			this.rankHandler -= value;
		}
	}
	
	/*
	 位置
	 */
	
	//中心
	private Vector3 v3_Center = new Vector3(0f, 0f, -0.1099999f);
	//旁边
	private Vector3 v3_Left = new Vector3(-0.7771749f, 0f, -0.1099999f);
	//顶部
	private Vector3 v3_Top = new Vector3(0,10.9f,-2.5f);
	
	private Vector3 v3_TopNo = new Vector3(0,5.3f,-2.5f);
	
	
	public override string TitleName{
		get{
			return lab_Title.text;
		}
		set{
			lab_Title.text = value;
		}
	}
	
	public override string RankName{
		get{
			return btn_Rank.title.text;
		}
		set{
			btn_Rank.title.text = value;
		}
	}
	
	/// <summary>
	/// The getter reads gameObject.active, while the setter changes the whole hierarchy with
	/// SetActiveRecursively.
	/// </summary>
	public override bool bActive{
		get{
			return gameObject.active;
		}
		set{
			gameObject.SetActiveRecursively(value);
		}
	}
	
	private bool _bTop;
	
	/// <summary>
	/// true puts the bar at y 10.9 and false at y 5.3, both at z -2.5. _bTop only records the last
	/// value set.
	/// </summary>
	public bool bTop{
		get{return _bTop;}
		set{
			_bTop = value;
			if(value)
			{
				transform.localPosition = v3_Top;
			}
			else
			{
				transform.localPosition = v3_TopNo;
			}
		}
	}
	
	
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="PVPUITitleSubs"/> button rank active.
	/// </summary>
	/// <value>
	/// <c>true</c> if b button rank active; otherwise, <c>false</c>.
	/// </value>
	public override bool bRankActive{
		// Showing the rank button moves the title to v3_Left (x -0.7771749). Hiding it returns the
		// title to the centre.
		get{return btn_Rank.gameObject.active;}
		set{
			btn_Rank.gameObject.SetActiveRecursively(value);
			if(value)//开启排行
			{
				lab_Title.transform.localPosition = v3_Left;
			}
			else //关闭排行
			{
				lab_Title.transform.localPosition = v3_Center;
			}
		}
	}
	
	/*
		事件响应
	*/
	
	private void OnBtnBack()
	{
		// Nothing happens when no handler has been added. OnBtnRank works the same way for
		// rankHandler.
		if(tapHandler !=null)
		{
			tapHandler();
		}
	}
	
	private void OnBtnRank()
	{
		if(rankHandler != null)
		{
			rankHandler();
		}
	}
}
