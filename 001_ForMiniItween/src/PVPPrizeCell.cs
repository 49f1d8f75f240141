/*
 * Shows one PVP shop entry in a scrolling list: refreshCell writes the name and price labels and
 * sets headIcon, whose setter plays the matching sprite animation. CreateView loads the prefab and
 * returns its cell component. The two private button methods pass the cell's index to whatever
 * handlers have been added through the two events.
 */
using UnityEngine;

public class PVPPrizeCell : TALVENOScrollViewCell
{
	public MDSQYText lbName;
	public MDSQYText lbPrize;
	//宠物头像
    [SerializeField]
	SMSprite _uIcon;
	
	public delegate void OnBtnGetPrize(int index);
	//按钮回调
	OnBtnGetPrize getPrizeHandler;
	
	public event OnBtnGetPrize myOnBtnGetPrize
	{
		add{
			getPrizeHandler += value;
		}
		remove{
			getPrizeHandler -= value;
		}
	}
	
	public delegate void OnBtnPetHead(int index);
	//按钮回调
	OnBtnPetHead petHeadHandler;
	
	public event OnBtnPetHead myOnBtnPetHead
	{
		add{
			petHeadHandler += value;
		}
		remove{
			petHeadHandler -= value;
		}
	}
	
	private int _headIcon = -1;
	public int headIcon
	{
		get{return _headIcon;}
		// The animation only plays when the value changes, so refreshing with the same item leaves
		// the sprite alone. The -1 start value makes the first real assignment play. Values under
		// 10 get a leading zero, for example 5 gives "EU-(G0G1G2)-05" and 19 gives
		// "EU-(G0G1G2)-19".
		set{
			if(_headIcon != value)
			{
				_headIcon = value;
				if(_headIcon < 10)
				{
			        _uIcon.PlayAnim("EU-(G0G1G2)-0"+_headIcon.ToString()+"");
				}
				else
				{
				    _uIcon.PlayAnim("EU-(G0G1G2)-"+_headIcon.ToString()+"");
				}
			}
		}
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	private void init()
	{
		
	}
	
	public void refreshCell(PVPShopInfo item)
	{
		lbName.text = item.itemname;
		lbPrize.text = item.price.ToString();
		// Both branches add 16 to itemid, so an itemid of 3 selects frame 19 whatever the type.
		if(item.type == 2)//Pet
		{
			//取得宠物头像
			headIcon = item.itemid  + 16;
		}	
		else
		{
			//取得物品头像
			headIcon = item.itemid  + 16;
		}

	}
		
	public static PVPPrizeCell CreateView()
	{
		GameObject go = EmptyLoad.CreateObj(PrefabLoader.getPrefab("Pack/XQ/PVPPrizeCell", LoadType.GAMEOBJECT));
		PVPPrizeCell cell = go.GetComponent<PVPPrizeCell>();
		cell.init();
		return cell;
	}
	
	private void onBtnGetPrize()
	{
		Debug.Log("onBtnGetPrize!");
		if(getPrizeHandler != null)
		{
			// Handlers receive the index member inherited from TALVENOScrollViewCell. When nothing
			// has subscribed, only the log line runs.
			getPrizeHandler(this.index);
		}
	}
	
	private void onBtnPetHead()
	{
		Debug.Log("onBtnPetHead!");
		if(petHeadHandler != null)
		{
			petHeadHandler(this.index);
		}	
	}
}
