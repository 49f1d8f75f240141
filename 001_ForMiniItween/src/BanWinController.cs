/*
 * Singleton win screen that builds a tips view on demand, fills it with win tips and slides it in;
 * pressing Yes reports the win to Manager.
 */
using UnityEngine;

public class BanWinController : BanViewConroller
{
	public static BanWinController _Instance;
	public static BanWinController Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = EmptyLoad.CreateObj(PrefabLoader.getPrefab("Pack/BanWinController", LoadType.GAMEOBJECT)).GetComponent<BanWinController>();
				_Instance.transform.position = new Vector3(-3000,0,0);
			}
			// Reactivated on every access, because emptying the view stack deactivates this
			// object.
			_Instance.gameObject.SetActiveRecursively(true);
			return _Instance;
		}
	}

	public GameObject prefab_TipsView;
	GameObject _go_TipsView;
	public GameObject go_TipsView
	{
		get
		{
			if (_go_TipsView == null)
			{
				_go_TipsView = EmptyLoad.CreateObj(prefab_TipsView);
				_go_TipsView.transform.parent = transform;
			}
			return _go_TipsView;
		}
	}

	/// <summary>
	/// Needs a non-empty view stack; with none the index is -1 and the access throws.
	/// </summary>
	public GameObject GetCurView()
	{
		return list_Views[list_Views.Count-1];
	}

	void Awake()
	{
		_Instance = this;
	}

	public void MyStart()
	{
		BanTipsView tipsView = go_TipsView.GetComponent<BanTipsView>();
		tipsView.SetText(BanTipsView.TextType.WinTips);
		tipsView.ResumeDelegate();
		tipsView.myYesDelegate += RealWin;
		In(tipsView.gameObject);
	}

	public void RealWin()
	{
		Manager.St_Self.DidWin();
	}
}
