using UnityEngine;

/// <summary>
/// Moves its object along a line by a key from 0 to 1: CurveMainKey 0 puts it at v3_StartPos, 1
/// at v3_EndPos (TowTouchKey changes the key with a pinch, to zoom the show camera). While
/// Reset_Key is set the key eases back to f_DefaultKey; a pinch clears it.
/// </summary>
public class TransformCurve : MonoBehaviour
{
	public Vector3 v3_StartPos;
	public Vector3 v3_EndPos;
	public float CurveMainKey;
	public float f_DefaultKey;
	public bool Reset_Key = true;
	public float f_ResetSpeed = 2f;

	void Update()
	{
		if (Reset_Key)
		{
			float step = f_ResetSpeed * Time.deltaTime;
			if (Mathf.Abs(f_DefaultKey - CurveMainKey) <= step)
			{
				CurveMainKey = f_DefaultKey;
			}
			else
			{
				CurveMainKey += Mathf.Sign(f_DefaultKey - CurveMainKey) * step;
			}
		}
		transform.localPosition = Vector3.Lerp(v3_StartPos, v3_EndPos, CurveMainKey);
	}
}
