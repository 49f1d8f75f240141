using UnityEngine;

/// <summary>
/// A line effect stretched between two points: every frame it stands on ForObj and turns to face
/// ToObj, its length (z scale) the distance between them. CyreVik_LookAt_System places the two
/// ends on the pets it links.
/// </summary>
public class CyreVik_LookAt : MonoBehaviour
{
	public GameObject ForObj;
	public GameObject ToObj;

	void Awake()
	{
		if (ForObj == null)
		{
			ForObj = new GameObject("ForObj");
		}
		if (ToObj == null)
		{
			ToObj = new GameObject("ToObj");
		}
	}

	void Update()
	{
		Vector3 from = ForObj.transform.position;
		Vector3 direction = ToObj.transform.position - from;
		transform.position = from;
		if (direction != Vector3.zero)
		{
			transform.rotation = Quaternion.LookRotation(direction);
		}
		Vector3 scale = transform.localScale;
		scale.z = direction.magnitude;
		transform.localScale = scale;
	}

	void OnDestroy()
	{
		Destroy(ForObj);
		Destroy(ToObj);
	}
}
