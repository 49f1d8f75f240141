using UnityEngine;

/// <summary>
/// One row of a pet's skill list: the kind of row (0 leader skill, 1 the pet's own skill, 2 a
/// learned skill, 3 an empty slot), the skill's name, description and level, and for a learned
/// skill its exp towards the next level (exp / nextExp), which setExpVisible can hide. A learned
/// slot names its skill by d (its exp is e); a skill given by number alone (a book, the leader
/// skill) by id. Made from the "TALVENOPetSkillInfoView" prefab; it is a cell of a vertical
/// MDPanelView.
/// </summary>
public class TALVENOPetSkillInfoView : MonoBehaviour
{
	public const int KIND_LEADER = 0;
	public const int KIND_OWN = 1;
	public const int KIND_LEARNED = 2;
	public const int KIND_EMPTY = 3;

	[SerializeField]
	MDSQYText lab_SkillName;
	[SerializeField]
	MDSQYText lab_SkillDes;
	[SerializeField]
	MDSQYText lab_SkillExp;
	[SerializeField]
	GameObject go_Exp;

	int mKind;
	int mSkillId;
	string mSkillName = string.Empty;
	string mSkillDes = string.Empty;
	int mSkillLevel;
	int mExp;
	int mNextExp;
	bool mExpVisible = true;

	public int kind
	{
		get { return mKind; }
	}

	public int skillId
	{
		get { return mSkillId; }
	}

	public string skillName
	{
		get { return mSkillName; }
	}

	public string skillDescription
	{
		get { return mSkillDes; }
	}

	public int skillLevel
	{
		get { return mSkillLevel; }
	}

	public int exp
	{
		get { return mExp; }
	}

	public int nextExp
	{
		get { return mNextExp; }
	}

	public bool expVisible
	{
		get { return mExpVisible; }
	}

	public void FreshUIWithPetSkill(int kind, NegSkillInfo info)
	{
		FreshUIWithPetSkill(kind, info, null);
	}

	/// <summary>
	/// The pet the row belongs to (null for a skill shown on its own) is not needed to name the
	/// skill; an empty slot or an unknown skill shows no skill.
	/// </summary>
	public void FreshUIWithPetSkill(int kind, NegSkillInfo info, Pet apet)
	{
		mKind = kind;
		mSkillId = 0;
		mSkillName = string.Empty;
		mSkillDes = string.Empty;
		mSkillLevel = 0;
		mExp = 0;
		mNextExp = 0;
		if (kind != KIND_EMPTY && info != null)
		{
			mSkillId = info.d > 0 ? info.d : info.id;
			skill sk = SkillController.getInstance().getSkill(mSkillId);
			if (sk != null)
			{
				mSkillName = sk.name == null ? string.Empty : sk.name;
				mSkillDes = sk.remark == null ? string.Empty : sk.remark;
				mSkillLevel = sk.skilllevel;
				if (kind == KIND_LEARNED)
				{
					mExp = info.e;
					mNextExp = sk.nextexp;
				}
			}
		}
		if (lab_SkillName != null)
		{
			UI.SetLabelText(lab_SkillName, mSkillName);
		}
		if (lab_SkillDes != null)
		{
			UI.SetLabelText(lab_SkillDes, mSkillDes);
		}
		if (lab_SkillExp != null)
		{
			// The last level (no exp to the next) shows MAX.
			UI.SetLabelText(lab_SkillExp, mNextExp > 0 ? mExp + "/" + mNextExp : "MAX");
		}
	}

	public void setExpVisible(bool visible)
	{
		mExpVisible = visible;
		if (go_Exp != null)
		{
			go_Exp.SetActive(visible);
		}
	}

	public static TALVENOPetSkillInfoView CreatePetSkillInfoView()
	{
		Object o = TALVENO.YEObject("TALVENOPetSkillInfoView");
		if (o == null)
		{
			return null;
		}
		GameObject g = Instantiate(o) as GameObject;
		TALVENOPetSkillInfoView view = g.GetComponent<TALVENOPetSkillInfoView>();
		if (view == null)
		{
			view = g.AddComponent<TALVENOPetSkillInfoView>();
		}
		if (g.GetComponent<MDPanelViewCell>() == null)
		{
			g.AddComponent<MDPanelViewCell>();
		}
		return view;
	}
}
