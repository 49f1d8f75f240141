/*
 * On start, the object grows from zero to its authored scale with a bounce. At the same time a
 * ColorFromTo tween runs from V4 (1,1,1,0) to (1,1,1,1). Both last f_FadeTime and have
 * b_handleScaleTime set to false.
 */
using UnityEngine;

public class BanGiftIconEffect : MonoBehaviour {

	public float f_FadeTime = 0.5f;
	
	void Start ()
	{
		// The authored scale is saved before zeroing so it can be the tween's target.
		Vector3 _Temp_v3 = base.transform.localScale;
		transform.localScale = Vector3.zero;
		MiniItween _Temp_MiniItween = MiniItween.ScaleTo (base.gameObject, _Temp_v3, f_FadeTime, MiniItween.EasingType.Bounce);
		_Temp_MiniItween.b_handleScaleTime = false;
		V4 _Temp_v4 = new V4 (1, 1, 1, 0);
		V4 _Temp_v41 = new V4 (1, 1, 1, 1);
		_Temp_MiniItween = MiniItween.ColorFromTo (base.gameObject, _Temp_v4, _Temp_v41, f_FadeTime, MiniItween.EasingType.Normal);
		_Temp_MiniItween.b_handleScaleTime = false;
	}
}
