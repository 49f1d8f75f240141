using UnityEngine;

/// <summary>
/// The battle's pause stack, on the view stack of BanViewConroller: the pause view, the options
/// view (sound, speed, attribute hints) and the quit confirmation, each made once under the
/// controller from its prefab (the prefab named after the view's class when none is set). The
/// menu's options screen uses the same controller. IsInShow tells the battle's input to wait
/// while a view of it is on show; it does not make the controller.
/// </summary>
public class BanOptionController : BanViewConroller
{
	static BanOptionController _Instance;

	public GameObject prefab_OptionView;
	public GameObject prefab_PauseView;
	public GameObject prefab_AlertView;

	GameObject _go_OptionView;
	GameObject _go_PauseView;
	GameObject _go_AlertView;

	public static BanOptionController Instance
	{
		get
		{
			if (_Instance == null)
			{
				GameObject go = EmptyLoad.CreateObj(PrefabLoader.getPrefab("Pack/BanOptionController", LoadType.GAMEOBJECT));
				_Instance = go.GetComponent<BanOptionController>();
				if (_Instance == null)
				{
					_Instance = go.AddComponent<BanOptionController>();
				}
				// Parked off screen, away from the scene, like the other view stacks.
				_Instance.transform.position = new Vector3(-5000f, 0f, 0f);
			}
			// Emptying the stack deactivates the object, so every access turns it back on.
			_Instance.gameObject.SetActiveRecursively(true);
			return _Instance;
		}
	}

	public static bool IsInShow()
	{
		return _Instance != null && _Instance.list_Views.Count > 0;
	}

	void Awake()
	{
		_Instance = this;
	}

	public GameObject go_OptionView
	{
		get
		{
			if (_go_OptionView == null)
			{
				_go_OptionView = MakeView<BanOptionView>(prefab_OptionView);
			}
			return _go_OptionView;
		}
	}

	public GameObject go_PauseView
	{
		get
		{
			if (_go_PauseView == null)
			{
				_go_PauseView = MakeView<BanPauseView>(prefab_PauseView);
			}
			return _go_PauseView;
		}
	}

	public GameObject go_AlertView
	{
		get
		{
			if (_go_AlertView == null)
			{
				_go_AlertView = MakeView<BanAlertView>(prefab_AlertView);
			}
			return _go_AlertView;
		}
	}

	GameObject MakeView<T>(GameObject prefab) where T : Component
	{
		Object original = prefab != null ? prefab : PrefabLoader.getPrefab("Pack/" + typeof(T).Name, LoadType.GAMEOBJECT);
		GameObject go = EmptyLoad.CreateObj(original);
		if (go.GetComponent<T>() == null)
		{
			go.AddComponent<T>();
		}
		go.transform.parent = transform;
		return go;
	}
}
