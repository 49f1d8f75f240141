/*
 * Accelerometer tilt like CameraGravity_Fx_O. The difference is that when Gravity_key is off, this
 * one eases back to the rotation recorded in Start instead of to zero.
 */
using UnityEngine;

public class CameraGravity_Fx_S : MonoBehaviour {
	public bool Gravity_key = false;
	public bool AxesSelf = false;
	
	
	public static float GravityDefault_X;
	public static float GravityDefault_Y;
	public static float GravityDefault_Z;
	
	[System.NonSerialized]
	public Vector3 RotationDefault;
	
	//最大倾斜角度
	public float XMin = -180;
	public float XMax = 180;
	public float YMin = -180;
	public float YMax = 180;
	public float ZMin = -180;
	public float ZMax = 180;
	
	//倾斜基数
	public float RotScale = 90f;
	
	Quaternion target = Quaternion.Euler(Vector3.zero);
	
	void Start()
	{
		GravityDefault_X = Input.acceleration.x;
		GravityDefault_Y = Input.acceleration.y;
		GravityDefault_Z = Input.acceleration.z;
		RotationDefault = this.transform.rotation.eulerAngles;
	}
	
	void Update()
	{
		if(Gravity_key)
		{
			float X;
			float Y;
			float Z;
			//为加个限定范围
			//第一，定初值
			//第二，计算现在与初值之间的范围
			
			X = Mathf.Clamp(Input.acceleration.x - GravityDefault_X,XMin,XMax);
			Y = Mathf.Clamp(Input.acceleration.y - GravityDefault_Y,YMin,YMax);
			Z = Mathf.Clamp(Input.acceleration.z - GravityDefault_Z,ZMin,ZMax);
			// While on, the target is absolute, so enabling Gravity_key with no tilt still swings
			// the object from its starting rotation to Euler(0,0,0).
			target = Quaternion.Euler(X * RotScale,
			                          Y * RotScale,
			                          0f);
		}
		else
		{
			// RotationDefault holds the world rotation taken in Start, so switching off returns
			// the object to where it began.
			target = Quaternion.Euler(RotationDefault);
		}
		
		this.transform.rotation = Quaternion.Lerp(this.transform.rotation,target,Time.deltaTime*10f);
	}
}
