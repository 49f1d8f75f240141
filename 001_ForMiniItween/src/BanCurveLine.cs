using UnityEngine;

/// <summary>
/// A light dot that flies on a curve from where it is made to targetPos: it leaves at
/// AttackManager.F_GuangDianAngle to the straight line and takes AttackManager.F_GuangDianTime
/// (curLineNeedSend.animatingTime when it carries a hurt). On arrival it hands its values to
/// whoever waits for it: myOnDestroyFunc_Param gets (tempIndex, tempCurPower),
/// myOnDestroyFunc_Param2 also tempType; a carried hurt is applied to its target; then the dot
/// is destroyed.
/// </summary>
public class BanCurveLine : MonoBehaviour
{
	public delegate void OnDestroyFunc_Param(int index, float curPower);
	public delegate void OnDestroyFunc_Param2(int index, float curPower, int type);

	public OnDestroyFunc_Param myOnDestroyFunc_Param;
	public OnDestroyFunc_Param2 myOnDestroyFunc_Param2;

	public Vector3 targetPos;
	public int tempIndex;
	public float tempCurPower;
	public int tempType;
	public CurlineNeedSend curLineNeedSend;

	private Vector3 v3_StartPos;
	private float f_StartTime;
	private bool b_Arrived;

	void Start()
	{
		v3_StartPos = transform.position;
		f_StartTime = Time.time;
	}

	private float FlyTime
	{
		get
		{
			if (curLineNeedSend != null && curLineNeedSend.animatingTime > 0f)
			{
				return curLineNeedSend.animatingTime;
			}
			return AttackManager.F_GuangDianTime;
		}
	}

	void Update()
	{
		if (b_Arrived)
		{
			return;
		}
		float t = (Time.time - f_StartTime) / FlyTime;
		if (t >= 1f)
		{
			transform.position = targetPos;
			Arrive();
			return;
		}
		// A quadratic curve whose middle point lies off the straight line, so that the dot leaves
		// at F_GuangDianAngle to it: the off-line distance is half the length times tan(angle).
		Vector3 line = targetPos - v3_StartPos;
		Vector3 side = new Vector3(-line.y, line.x, 0f).normalized;
		float tan = (float)System.Math.Tan(AttackManager.F_GuangDianAngle * System.Math.PI / 180.0);
		Vector3 control = v3_StartPos + line * 0.5f + side * (line.magnitude * 0.5f * tan);
		Vector3 a = Vector3.Lerp(v3_StartPos, control, t);
		Vector3 b = Vector3.Lerp(control, targetPos, t);
		transform.position = Vector3.Lerp(a, b, t);
	}

	private void Arrive()
	{
		b_Arrived = true;
		if (myOnDestroyFunc_Param != null)
		{
			myOnDestroyFunc_Param(tempIndex, tempCurPower);
		}
		if (myOnDestroyFunc_Param2 != null)
		{
			myOnDestroyFunc_Param2(tempIndex, tempCurPower, tempType);
		}
		if (curLineNeedSend != null && curLineNeedSend.targetPBM != null)
		{
			CurlineNeedSend c = curLineNeedSend;
			c.targetPBM.Hurt(c.primitiveDamage, c.finalDamage, c.targetLeftHp, c.banType, c.targetShieldEnergy, c.targetGodFarm);
		}
		Destroy(gameObject);
	}
}
