/*
 * On iPhone or Android, zooms the main camera while two fingers are down. It maps the vertical
 * travel of Input.mousePosition since a touch began onto fieldOfView, and Self exposes the latest
 * instance statically.
 */
using UnityEngine;

public class CameraFOVScale : MonoBehaviour {
	public const float F_ScaleRate = 0.1f;
	public static CameraFOVScale Self;

	[System.NonSerialized]
	public bool b_OnMobile = false;

	float f_ScaleStart = 0.0f;
	float f_Old_FieldView = 0.0f;

	// Use this for initialization
	void Awake() {

		Self = this;

	}

	void Start () 
	{
		switch (Application.platform) 
		{
		case RuntimePlatform.IPhonePlayer:
		case RuntimePlatform.Android:
			b_OnMobile = true;
			break;
		default:
			b_OnMobile = false;
			break;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{

		if (b_OnMobile && Input.touchCount == 2) 
		{
			if(Input.touches[0].phase == TouchPhase.Began || Input.touches[1].phase == TouchPhase.Began)
			{
				f_ScaleStart = Input.mousePosition.y;
				f_Old_FieldView = Camera.mainCamera.fieldOfView;
			}

			// With a start at y 500 and field of view 60, moving to y 400 gives 100 * 0.1 + 60 =
			// 70; the result is not clamped.
			float f_Dis = f_ScaleStart - Input.mousePosition.y;

			Camera.mainCamera.fieldOfView = f_Dis * F_ScaleRate + f_Old_FieldView;

		}
	}
}
