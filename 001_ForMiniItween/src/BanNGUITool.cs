using UnityEngine;

/// <summary>
/// Puts objects into the battle's UI panel: CreateObj makes a copy of a prefab under the panel, on
/// the panel's layer; EqualPanelZ turns a z given from the panel into a world z.
/// </summary>
public static class BanNGUITool
{
	/// <summary>
	/// The copy keeps the prefab's own local position, rotation and scale under the parent.
	/// </summary>
	public static GameObject CreateObj(Object prefab, Transform parent)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		Vector3 localPosition = go.transform.localPosition;
		Quaternion localRotation = go.transform.localRotation;
		Vector3 localScale = go.transform.localScale;
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		go.transform.localRotation = localRotation;
		go.transform.localScale = localScale;
		SetLayer(go, parent.gameObject.layer);
		return go;
	}

	/// <summary>
	/// The copy is placed at the given world position and rotation, then put under the parent.
	/// </summary>
	public static GameObject CreateObj(Object prefab, Vector3 position, Quaternion rotation, Transform parent)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab, position, rotation);
		go.transform.parent = parent;
		SetLayer(go, parent.gameObject.layer);
		return go;
	}

	/// <summary>
	/// Keeps x and y; z is taken as a distance from the panel: (x, y, -1) under a panel at z -10
	/// comes out at z -11.
	/// </summary>
	public static Vector3 EqualPanelZ(Vector3 position, Transform panel)
	{
		return new Vector3(position.x, position.y, panel.position.z + position.z);
	}

	static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.GetComponentsInChildren<Transform>(true))
		{
			child.gameObject.layer = layer;
		}
	}
}
