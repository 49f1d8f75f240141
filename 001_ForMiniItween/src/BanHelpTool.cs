using UnityEngine;

/// <summary>
/// The tutorial pointer: one at a time (Instance makes it when first asked for), it sits on the
/// target it is given, moved by f_Xoffset / f_Yoffset / f_Zoffset and sized f_XScale by f_YScale,
/// with its arrow pointing down or up. A caller that changes the offsets or the scale for one
/// target calls DefaultParam before the next. Destroy removes it; the next Instance makes a new one.
/// </summary>
public class BanHelpTool : MonoBehaviour
{
	public enum ArrowPos
	{
		Down = 0,
		Up = 1,
	}

	const float F_DefaultZoffset = -1f;

	static BanHelpTool _Instance;

	public static bool HasInstance
	{
		get { return _Instance != null; }
	}

	public static BanHelpTool Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = new GameObject("BanHelpTool").AddComponent<BanHelpTool>();
			}
			return _Instance;
		}
	}

	/// <summary>
	/// True while the pointer exists and is shown.
	/// </summary>
	public static bool Active()
	{
		return _Instance != null && _Instance.gameObject.activeSelf;
	}

	public float f_Xoffset = 0;
	public float f_Yoffset = 0;
	public float f_Zoffset = F_DefaultZoffset;
	public float f_XScale = 1;
	public float f_YScale = 1;

	GameObject target;
	bool bFollow;
	/// <summary>
	/// The object the pointer is on.
	/// </summary>
	public GameObject Target
	{
		get { return target; }
	}

	public void DefaultParam()
	{
		f_Xoffset = 0;
		f_Yoffset = 0;
		f_Zoffset = F_DefaultZoffset;
		f_XScale = 1;
		f_YScale = 1;
	}

	/// <summary>
	/// Puts the pointer and all its parts on the layer of the camera that is to draw it.
	/// </summary>
	public void SetLayer(int layer)
	{
		foreach (Transform t in gameObject.GetComponentsInChildren<Transform>(true))
		{
			t.gameObject.layer = layer;
		}
	}

	/// <summary>
	/// Down points at the target from above; Up is the same arrow turned over.
	/// </summary>
	public void SetArrow(ArrowPos pos)
	{
		transform.localRotation = pos == ArrowPos.Up ? Quaternion.Euler(0, 0, 180) : Quaternion.identity;
	}

	/// <summary>
	/// Shows the pointer on the target. With follow it stays on the target as the target moves.
	/// </summary>
	public void SetTarget(GameObject go, bool follow)
	{
		target = go;
		bFollow = follow;
		gameObject.SetActive(true);
		PlaceOnTarget();
	}

	void LateUpdate()
	{
		if (bFollow && target != null)
		{
			PlaceOnTarget();
		}
	}

	void PlaceOnTarget()
	{
		transform.position = target.transform.position + new Vector3(f_Xoffset, f_Yoffset, f_Zoffset);
		transform.localScale = new Vector3(f_XScale, f_YScale, 1);
	}

	public void Destroy()
	{
		if (_Instance == this)
		{
			_Instance = null;
		}
		Object.Destroy(gameObject);
	}
}
