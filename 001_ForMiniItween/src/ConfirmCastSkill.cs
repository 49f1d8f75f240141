using UnityEngine;

/// <summary>
/// The battle's "cast this skill?" box: PetManager sets the pet tapped (targetPBM) and its active
/// skill (i_SkillID) and calls Refresh, which shows the box with the skill's name. OK casts the
/// skill when the pet can cast now (PetBattleModel.ConfirmActiveSkill); OK and Cancel close the
/// box. One box per battle (Instance, made from the "Pack/Ban/ConfirmCastSkill" prefab on first
/// use).
/// </summary>
public class ConfirmCastSkill : MonoBehaviour
{
	private static ConfirmCastSkill _Instance;

	public static ConfirmCastSkill Instance
	{
		get
		{
			if (_Instance == null)
			{
				Object o = PrefabLoader.getPrefab("Pack/Ban/ConfirmCastSkill", LoadType.GAMEOBJECT);
				GameObject go = o == null ? new GameObject() : EmptyLoad.CreateObj(o);
				go.name = "ConfirmCastSkill";
				_Instance = go.GetComponent<ConfirmCastSkill>();
				if (_Instance == null)
				{
					_Instance = go.AddComponent<ConfirmCastSkill>();
				}
				go.SetActive(false);
			}
			return _Instance;
		}
	}

	public PetBattleModel targetPBM;
	public int i_SkillID;
	public TextMesh text_SkillName;

	private string str_SkillName = string.Empty;

	/// <summary>
	/// The name of the skill the box asks about.
	/// </summary>
	public string skillName
	{
		get { return str_SkillName; }
	}

	public bool isShowing
	{
		get { return gameObject.activeSelf; }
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

	public void Refresh()
	{
		str_SkillName = SkillController.getInstance().getSkillName(i_SkillID);
		if (text_SkillName != null)
		{
			text_SkillName.text = str_SkillName;
		}
		gameObject.SetActive(true);
	}

	void OnBtnOk()
	{
		gameObject.SetActive(false);
		if (targetPBM != null && targetPBM.IsCanCastSkill())
		{
			targetPBM.ConfirmActiveSkill();
		}
	}

	void OnBtnCancel()
	{
		gameObject.SetActive(false);
	}
}
