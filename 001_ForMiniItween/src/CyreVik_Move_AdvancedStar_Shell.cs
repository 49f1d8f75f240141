/*
 * Pushes shared settings into each listed CyreVik_Move_AdvancedStar in Start: a radius of
 * MainRadius plus the entry's RadiusOffset, the plane flags, StopTime and StartLine. Entries with
 * no star are skipped. The stars wait one frame before reading these values, so they take effect.
 */
using UnityEngine;

public class CyreVik_Move_AdvancedStar_Shell : MonoBehaviour 
{
	public string _ = @"-=<外\星塑げ考外>=-";


	public float MainRadius;
	public string __ = "总尺寸";

	public bool ToXZ;
	public bool ToYZ = false;
	public string ___ = "八XZ";
	public string ____ = "八XY";
	
	public float StopTime;
	public string ______ = "停止时间";
	
	public bool StartLine = false;

	public StarElement[] myStarElement;
	public string _______ = "中心点是星";

	// Use this for initialization
	void Start () 
	{
		foreach(StarElement SEs_temp in myStarElement)
		{
			if(SEs_temp.Star_temp != null)
			{
				
				SEs_temp.Star_temp.StarRadius = MainRadius + SEs_temp.RadiusOffset;
				SEs_temp.Star_temp.ToXZ = ToXZ;
				SEs_temp.Star_temp.ToYZ = ToYZ;
				SEs_temp.Star_temp.StopTime = StopTime;
				SEs_temp.Star_temp.StartLine = StartLine;
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}

/// <summary>
/// One row per star. MainRadius 2 with RadiusOffset 0.5 gives that star a radius of 2.5.
/// </summary>
[System.Serializable]
public class StarElement
{
	public CyreVik_Move_AdvancedStar Star_temp;
	public float RadiusOffset;
}
