/*
 * Moves GoObj around a regular polygon of StarPointed.Length vertices, stepping SkipPointed+1
 * vertices at a time so that skipping traces a star. Start builds each vertex by rotating Star_O,
 * with Star_A offset by StarRadius as its child, and reading Star_A's world position. GoMain then
 * tweens to the next vertex and re-invokes itself every MainTime / StarPointed.Length seconds.
 */
using UnityEngine;
using System.Collections;

public class CyreVik_Move_AdvancedStar : MonoBehaviour 
{

	public string _ = @"-=<播放\升\骶旋\移体热莓>=-";

	public GameObject GoObj;
	public GameObject Star_O;
	public GameObject Star_A;



	public float StarRadius;

	public string __ = "位移对象";
	public string ___ = "预计算圆心对象";
	public string ____ = "预计算顶点对象";
	public string _____ = "本次半径";


	public Vector3[] StarPointed;

	public string ______ = "预计算顶点内容";
	
	public float MainTime;
	public string _______ = "运行一遍图形的时间";
	
	public int SkipPointed = 0;
	public string ________ = "跳过几个顶点";

	public int ID = 0;
	public string _________ = "开始且移动到";

	public bool ToXZ;
	public bool ToYZ = false;
	public string __________ = "玩XZ";
	public string ___________ = "玩XY";

	public float RotOffset = 0;
	
	public string ____________ = "本次旋转偏移";

	public float StopTime;
	public string _____________ = "停止时间";

	public bool StartLine = false;

	private float LineTime;

	private int StarPoiNum;

	public string ______________ = "中心点是星";

	// Use this for initialization
	IEnumerator Start () 
	{
		// Waiting one frame lets settings written by another component's Start, such as
		// CyreVik_Move_AdvancedStar_Shell, take effect before they are read.
		yield return null;
		if(StopTime > 0)
		{
			// Destroy(this, ...) removes only this component after StopTime seconds, not GoObj or
			// the star objects.
			Destroy(this,StopTime);
		}

		// The vertex count comes from the length of StarPointed as set in the Inspector, so the
		// array needs at least one entry.
		StarPoiNum = StarPointed.Length;

		LineTime = MainTime / StarPoiNum;

		if(ToXZ)
		{
			Star_A.transform.localPosition = new Vector3(StarRadius,0,0);
		}
		else if(ToYZ)
		{
			Star_A.transform.localPosition = new Vector3(0,0,StarRadius);
		}
		else
		{
			Star_A.transform.localPosition = new Vector3(0,StarRadius,0);
		}
		
		
		for(int i = 0;i < StarPoiNum;i++)
		{
			if(ToXZ)
			{
				// 360 * i / StarPoiNum is integer division before RotOffset is added. With 5
				// vertices the angles are 0, 72, 144, 216 and 288; with 7 they truncate to 0, 51,
				// 102 and so on.
				Star_O.transform.localRotation = Quaternion.Euler(new Vector3(0,360 * i / StarPoiNum + RotOffset,0));
			}
			else if(ToYZ)
			{
				Star_O.transform.localRotation = Quaternion.Euler(new Vector3(360 * i / StarPoiNum + RotOffset,0,0));
			}
			else
			{
				Star_O.transform.localRotation = Quaternion.Euler(new Vector3(0,0,360 * i / StarPoiNum + RotOffset));
			}
			StarPointed[i] = Star_A.transform.position;
		}
		if(!StartLine)
		{
			// With StartLine on, GoObj starts from wherever it already is instead of jumping to
			// vertex ID.
			GoObj.transform.position = StarPointed[ID];
		}
		GoMain();
	}

	void Update () 
	{

	}
	
	void GoMain () 
	{
		if(SkipPointed == 0)
		{
			ID = (++ID) % StarPointed.Length;
		}
		else
		{
			// With 5 vertices and SkipPointed 1, starting from ID 0 visits 2, 4, 1, 3, 0, which
			// traces a pentagram.
			ID = (ID + 1 + SkipPointed) % StarPointed.Length;
		}
		MiniItween.MoveTo(GoObj,StarPointed[ID],LineTime,true);
		Invoke("GoMain",LineTime);
	}
}
