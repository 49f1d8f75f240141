/*
 * Spawns one ElementOBJ copy for every ordered pair of distinct InPut entries. Each copy's
 * CyreVik_LookAt ForObj and ToObj are pinned to the two characters, raised by HighOffset of their
 * Scaleplate_Height. n entries make n*(n-1) copies, so three characters give six, one per
 * direction. The V key triggers this when try_Key is set.
 */
using UnityEngine;

public class CyreVik_LookAt_System : MonoBehaviour 
{
	public GameObject ElementOBJ;
	public GameObject[] InPut;
	public bool try_Key = false;
	public float HighOffset = 0.5f;

	// Update is called once per frame
	void Update () 
	{
		if(try_Key && Input.GetKeyDown(KeyCode.V))
		{
			FX_Attack_WakanLine();
		}
	}

	public void FX_Go()
	{
		FX_Attack_WakanLine();
	}



	public void FX_Attack_WakanLine()
	{

		if(InPut.LongLength >= 2)
		{

			for(int i = 0;i < InPut.LongLength;i++)
			{
				for(int k = 0;k < InPut.LongLength;k++)
				{
					if(i != k)
					{
						// Null slots are skipped, but every entry that is present needs a
						// PlayAnim_FX component.
						if(InPut[i] != null && InPut[k] != null)
						{
							//攻击线
							GameObject temp = EmptyLoad.CreateObj(ElementOBJ);
							if(temp == null)
							{
								Debug.LogError ("temp == null");
							}
							GameObject ForOBJ_temp = temp.GetComponent<CyreVik_LookAt>().ForObj;
							GameObject ToOBJ_temp = temp.GetComponent<CyreVik_LookAt>().ToObj;
							
							Vector3 TempPos = InPut[i].transform.position;
							TempPos.y += InPut[i].GetComponent<PlayAnim_FX>().Scaleplate_Height * HighOffset;
							ForOBJ_temp.transform.position = TempPos;
							
							Vector3 TempPos2 = InPut[k].transform.position;
							TempPos2.y += InPut[k].GetComponent<PlayAnim_FX>().Scaleplate_Height * HighOffset;
							ToOBJ_temp.transform.position = TempPos2;
						}
					}
				}
			}
		}
	}
}
