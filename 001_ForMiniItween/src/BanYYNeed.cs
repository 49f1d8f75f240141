using UnityEngine;

/// <summary>
/// The name of an enemy's skill, shown as the enemy casts it: the text slides from the model's
/// leftPos_Alter to its rightPos_Alter over F_SlideTime and then goes (the model plays its skill
/// after 1.3 s). One at a time (Instance, made from the "UnPack/Ban/BanYYNeed" prefab on first
/// use).
/// </summary>
public class BanYYNeed : MonoBehaviour
{
	public const float F_SlideTime = 1.3f;

	private static BanYYNeed _Instance;

	public static BanYYNeed Instance
	{
		get
		{
			if (_Instance == null)
			{
				Object o = PrefabLoader.unPackLoader("UnPack/Ban/BanYYNeed");
				GameObject go = o == null ? new GameObject() : EmptyLoad.CreateObj(o);
				go.name = "BanYYNeed";
				_Instance = go.GetComponent<BanYYNeed>();
				if (_Instance == null)
				{
					_Instance = go.AddComponent<BanYYNeed>();
				}
			}
			return _Instance;
		}
	}

	public TextMesh text_SkillName;

	private string str_SkillName = string.Empty;

	public string skillName
	{
		get { return str_SkillName; }
	}

	void Awake()
	{
		_Instance = this;
	}

	void OnDestroy()
	{
		if (_Instance == this)
		{
			_Instance = null;
		}
	}

	public void Set(Vector3 leftPos, Vector3 rightPos, string skillName)
	{
		str_SkillName = skillName == null ? string.Empty : skillName;
		if (text_SkillName != null)
		{
			text_SkillName.text = str_SkillName;
		}
		transform.position = leftPos;
		MiniItween mi = MiniItween.MoveTo(gameObject, rightPos, F_SlideTime, MiniItween.EasingType.Normal, true);
		mi.myDelegateFunc += SlideEnd;
	}

	private void SlideEnd()
	{
		Destroy(gameObject);
	}
}
