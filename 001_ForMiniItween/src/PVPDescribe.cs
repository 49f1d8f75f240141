/*
 * Sets the three column captions and dims the backdrop to 0.8 alpha. When made visible, it
 * rebuilds a vertical list under root with one PVPLevelItem per entry in PVPDataManager.levelInfo.
 * The old children of root are destroyed first. Each new item is placed itemSpace units below the
 * previous one; null entries are skipped without taking a slot.
 */
using UnityEngine;

public class PVPDescribe : MonoBehaviour 
{
	public MDSQYText level;
	public MDSQYText score;	
	public MDSQYText honor;
	public Transform root;
    public GameObject back;

	GameObject itemTemp = null;
	float itemSpace = 2.1f;
	
	void Start () 
	{
		if(null != level)
		{
			level.text = StringsController.GetString(16703);
		}
		if(null != score)
		{
			score.text = StringsController.GetString(16704);
		}
		if(null != honor)
		{
			honor.text = StringsController.GetString(16705);
		}
        if (null != back)
        {
            MiniItween.ColorTo(back, new V4(1f, 1f, 1f, 0.8f), 0f);
        }
	}
	
	void Update () 
	{
	
	}

	public void SetVisible(bool visible)
	{
		if (visible)
		{
			DestoryAll();
			if(null == itemTemp)
			{
				itemTemp = GalbelixLoadPrefab.GetPrefab("PVPLevelItem");
			}
			int index = 0;
			foreach (PVPLevelInfo info in PVPDataManager.levelInfo.Values)
			{
				if (null != info)
				{
					if (null != itemTemp)
					{
						GameObject item = MonoBehaviour.Instantiate(itemTemp) as GameObject;
						if (null != item)
						{
							PVPLevelItem levelItem = item.GetComponent<PVPLevelItem>();
							if(null != levelItem)
							{
								levelItem.Init(info);
							}
							item.transform.parent = root;
							// Example: the third item (index 2) sits at y = -4.2 under root.
							item.transform.localPosition = Vector3.down * index * itemSpace;
							++index;
						}
					}
				}
			}
		}
	}
	
	void DestoryAll()
	{
		if (null != root)
		{
			int num = root.childCount;
			for (int i = 0; i < num; ++i)
			{
				// Unity's Destroy is deferred until the end of the frame, so childCount and
				// GetChild(i) stay valid for the whole loop.
				Destroy(root.GetChild(i).gameObject);
			}
		}
	}
		
}
