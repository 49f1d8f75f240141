using UnityEngine;

/// <summary>
/// The last row of a ranking list, which tells that the list ends there; it keeps the kind of
/// ranking it closes. Made from the "RankPromptItemTemp" prefab (GalbelixLoadPrefab).
/// </summary>
public class RankPromptItem : TALVENOScrollViewCell
{
	ERankType mType;

	public ERankType rankType
	{
		get { return mType; }
	}

	public static RankPromptItem CreateRankPrompt(ERankType type)
	{
		GameObject prefab = GalbelixLoadPrefab.GetPrefab("RankPromptItemTemp");
		if (prefab == null)
		{
			return null;
		}
		GameObject g = Instantiate(prefab) as GameObject;
		RankPromptItem item = g.GetComponent<RankPromptItem>();
		if (item == null)
		{
			item = g.AddComponent<RankPromptItem>();
		}
		item.mType = type;
		return item;
	}
}
