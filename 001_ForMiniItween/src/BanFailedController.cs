/*
 * Manages the battle-failure screens as a lazily created singleton. The current view is the last
 * entry of list_Views, which comes from BanViewConroller. Each view is instantiated from its
 * prefab on first access and parented under this controller. MyStart shows the failed view with
 * its revive countdown. MyStart2 goes straight to the lose tips, whose confirm sets the fail state
 * and reports the loss.
 */
using UnityEngine;

public class BanFailedController : BanViewConroller
{
	public static BanFailedController _Instance;

	public GameObject prefab_AlertView;

	private GameObject _go_AlertView;

	public GameObject prefab_FailedView;

	private GameObject _go_FailedView;

	public GameObject prefab_StoreView;

	private GameObject _go_StoreView;

	public GameObject prefab_TipsView;

	private GameObject _go_TipsView;

	public static BanFailedController Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = EmptyLoad.CreateObj(PrefabLoader.getPrefab("Pack/BanFailedController", LoadType.GAMEOBJECT)).GetComponent<BanFailedController>();
				// Built on demand from the "Pack/BanFailedController" prefab and placed at x =
				// -3000.
				_Instance.transform.position = new Vector3(-3000f, 0f, 0f);
			}
			// Every read of Instance reactivates the whole hierarchy, not just the first read.
			_Instance.gameObject.SetActiveRecursively(true);
			return _Instance;
		}
	}

	public GameObject go_AlertView
	{
		get
		{
			if (_go_AlertView == null)
			{
				_go_AlertView = EmptyLoad.CreateObj(prefab_AlertView);
				_go_AlertView.transform.parent = base.transform;
			}
			return _go_AlertView;
		}
	}

	public GameObject go_FailedView
	{
		get
		{
			if (_go_FailedView == null)
			{
				_go_FailedView = EmptyLoad.CreateObj(prefab_FailedView);
				_go_FailedView.transform.parent = base.transform;
			}
			return _go_FailedView;
		}
	}

	public GameObject go_StoreView
	{
		get
		{
			if (_go_StoreView == null)
			{
				_go_StoreView = EmptyLoad.CreateObj(prefab_StoreView);
				_go_StoreView.transform.parent = base.transform;
			}
			return _go_StoreView;
		}
	}

	public GameObject go_TipsView
	{
		get
		{
			if (_go_TipsView == null)
			{
				_go_TipsView = EmptyLoad.CreateObj(prefab_TipsView);
				_go_TipsView.transform.parent = base.transform;
			}
			return _go_TipsView;
		}
	}

	public GameObject GetCurView()
	{
		// Returns null when list_Views is empty; otherwise its last entry is the current view.
		if (list_Views.Count == 0)
		{
			return null;
		}
		return list_Views[list_Views.Count - 1];
	}

	private void Awake()
	{
		_Instance = this;
	}

	public void MyStart()
	{
		BanFailedView component = go_FailedView.GetComponent<BanFailedView>();
		component.MyStart();
		In(go_FailedView);
		// On the first death only, the help arrow points at the revive button.
		if (BanBattle.i_DieTimes == 1)
		{
			BanBattle.SetHelpArrowTarget(component.go_YesButton);
		}
	}

	public void MyStart2()
	{
		BanTipsView component = go_TipsView.GetComponent<BanTipsView>();
		component.SetText(BanTipsView.TextType.LoseTips);
		component.ResumeDelegate();
		component.myYesDelegate += DidNotReBorn;
		In(component.gameObject);
	}

	private void DidNotReBorn()
	{
		TALVENODataManager.getInstance().mGameState = TALVENODataManager.GAME_DATA.AdventureFail;
		Manager.St_Self.DidLose();
	}
}
