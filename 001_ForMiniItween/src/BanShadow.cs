/*
 * Keeps a shadow at height F_Y under targetObj, detached from its parent, and fades it as the
 * target rises; it destroys itself once the target is gone.
 */
using UnityEngine;

public class BanShadow : MonoBehaviour {
	public const float F_Y = 0.05f;

	public GameObject targetObj;
	private Vector3 v3_CurTargetPos;
	private float f_StartAlpha;
	public float f_ChangeSpeed = 0.1f;
	
	private void UpdateColor()
	{
		// Example: start alpha 0.8, target y 3.05, speed 0.1 gives 0.8 − 0.3 = 0.5; the result is
		// floored at 0.
		float _f_Alpha = f_StartAlpha - Mathf.Abs(targetObj.transform.position.y - F_Y) * f_ChangeSpeed;
		if (_f_Alpha < 0)
		{
			_f_Alpha = 0;
		}
		Color _Color = renderer.material.color;
		_Color.a = _f_Alpha;
		renderer.material.color = _Color;
	}

	void Start()
	{
        transform.parent = null;
		f_StartAlpha = renderer.material.color.a;
	}

	void Update()
	{
		if (targetObj != null)
		{
			if (v3_CurTargetPos != targetObj.transform.position)
			{
				v3_CurTargetPos = targetObj.transform.position;
				Vector3 temp = v3_CurTargetPos;
				temp.y = F_Y;
				transform.position = temp;
				UpdateColor();
			}
		}
		else 
		{
			Destroy(gameObject);
		}
	}
    void OnDrawGizmos() {
    }
}
