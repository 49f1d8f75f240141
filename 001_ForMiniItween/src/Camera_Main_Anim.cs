/*
 * Runs an endless showcase loop between two five-slot teams. A random character leaves its slot
 * and reappears beside a random opponent. A spawned animated camera rig frames it while it uses
 * its skill and the opponent plays its hit reaction, and then the camera and character are put
 * back. The steps are chained by Invoke delays, and Show_Key blocks a new round until ShowOld sets
 * it again. Every TeamOBJ slot must hold an object with PlayAnim_FX before the first Update.
 */
using UnityEngine;

public class Camera_Main_Anim : MonoBehaviour {

	//实例化Camera演出动画

	//动画Cemera的OBJ
	public GameObject CameraAnimObj;
	public string CameraOriginObjName = "Camera001";
	[System.NonSerialized]
	public GameObject CameraOriginObj;
	//角色摄像机的Camera
	public Camera ScreenCamera;
	//Camera的初始坐标
	//Camera的初始角度
	[System.NonSerialized]
	public Vector3 CameraOldPos;
	[System.NonSerialized]
	public Quaternion CameraOldRot;
	[System.NonSerialized]
	public Vector3 ShowOBJOldPos;

	//Camera原始的FV
	[System.NonSerialized]
	public float CameraOldFOV;

	public Vector3 CameraOrigin_Rot = new Vector3(0,-90,0);
	public float Camera_FOV = 60;


	public GameObject[] Team1Stance;
	public GameObject[] Team2Stance;
	[System.NonSerialized]
	public GameObject[,] AllStance = new GameObject[3,5];
	[System.NonSerialized]
	public GameObject[,] TeamOBJ = new GameObject[2,5];
	[System.NonSerialized]
	public int[,] TeamID = new int[2,5];
	public int[][] TeamID2;

	[System.NonSerialized]
	public bool Show_Key = true;

	[System.NonSerialized]
	public int[] Team1;
	[System.NonSerialized]
	public int[] Team2;

	public GameObject UpShowFx;
	public GameObject DownShowFx;

	[System.NonSerialized]
	string PlayAminationName = string.Empty;

	public float Look_H_Offse = 0.25f;
	public float Look_S_Offse = 0.9f;
	public bool BakeOldPos = true;
	public bool CameraMoveKey = true;

	[System.NonSerialized]
	public GameObject ShowCharacterObj;
	[System.NonSerialized]
	public GameObject InjureCharacterObj;
	[System.NonSerialized]
	public Vector3 TempKillPos;

	public float IntervalTime;
	public float DeleteTime = 5f;

	public GameObject prefab_DefaultEnemy;

	[System.NonSerialized]
	public GameObject tempCameraAnimObj;
	[System.NonSerialized]
	public GameObject tempAttackOBJ;

	[System.NonSerialized]
	public int KillStanceID;

	// Use this for initialization
	void Start () 
	{
		Show_Key = true;

		// The camera pose and field of view are saved once, so DeleteCametaAnim can restore them
		// after every round.
		CameraOldPos = ScreenCamera.transform.position;
		CameraOldRot = ScreenCamera.transform.rotation;
		CameraOldFOV = ScreenCamera.fieldOfView;

		for(int i = 0;i < 2;i ++)
		{
			for(int k = 0;k < 5;k++)
			{
				// The upper bound is exclusive, so each ID is 0 to 249.
				TeamID[i,k] = Random.Range(0,250);
				Debug.Log(TeamID[i,k]);
			}
		}
		
		// Team1Stance and Team2Stance need at least five entries, or this loop throws
		// IndexOutOfRangeException.
		for(int k = 0;k < 5;k++)
		{
			AllStance[0,k] = Team1Stance[k];
			AllStance[1,k] = Team2Stance[k];
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Show_Key)
		{
       		// Picks team 0 or 1, an attacker slot from 0 to 4, and an opposing slot from 0 to 4.
       		KillGo (Random.Range(0,2),Random.Range(0,5),Random.Range(0,5));
		}
	}
	
	void KillGo(int TeamID,int CharacterID,int GoStanceID)
	{
		if(Show_Key)
		{
			// Cleared first, so no other round can start until ShowOld finishes this one.
			Show_Key = false;
			ShowCharacterObj = TeamOBJ[TeamID,CharacterID];


			ShowCharacterObj.GetComponent<PlayAnim_FX>().DownStage();
			if(UpShowFx != null)
			{
				EmptyLoad.CreateObj(UpShowFx,ShowCharacterObj.transform.position,ShowCharacterObj.transform.rotation);
			}

			ShowOBJOldPos = ShowCharacterObj.transform.position;
			
			KillStanceID = GoStanceID;
			if(TeamID == 0)
			{
				// Places the attacker on the -X side of its target, spaced by the mean of their
				// Scaleplate_Long values. For example, a target at x 10 with lengths 2 and 4 puts
				// the attacker at x 10 - 3 = 7. Team 1 mirrors this on the +X side.
				TempKillPos = TeamOBJ[1,KillStanceID].transform.position
					+ new Vector3(-1,0,0)
						* ((TeamOBJ[1,KillStanceID].GetComponent<PlayAnim_FX>().Scaleplate_Long
						    + TeamOBJ[0,CharacterID].GetComponent<PlayAnim_FX>().Scaleplate_Long) * 0.5f);
				InjureCharacterObj = TeamOBJ[1,GoStanceID];
				// The camera clip name follows the attacking side, so CameraAnimObj's animation
				// must contain a clip with this name.
				PlayAminationName = "cameraanim01";
			}
			else if(TeamID == 1)
			{
				TempKillPos = TeamOBJ[0,KillStanceID].transform.position
					+ new Vector3(1,0,0)
						* ((TeamOBJ[0,KillStanceID].GetComponent<PlayAnim_FX>().Scaleplate_Long
						    + TeamOBJ[1,CharacterID].GetComponent<PlayAnim_FX>().Scaleplate_Long) * 0.5f);
				InjureCharacterObj = TeamOBJ[0,GoStanceID];
				PlayAminationName = "cameraanim02";
			}
			Invoke("MoveGO",1f);
		}
	}
	
	void MoveGO()
	{
		if(DownShowFx != null)
		{
			EmptyLoad.CreateObj(DownShowFx,TempKillPos,ShowCharacterObj.transform.rotation);
		}

		tempAttackOBJ = ShowCharacterObj;
		
		tempAttackOBJ.transform.position = TempKillPos;
		tempAttackOBJ.GetComponent<PlayAnim_FX>().UpStage();
		
		Invoke("PlayCameraSystem",1f);
	}


	
	void PlayCameraSystem()
	{
		if(CameraMoveKey)
		{

			if(CameraAnimObj != null && ScreenCamera != null)
			{
				tempCameraAnimObj = EmptyLoad.CreateObj(CameraAnimObj);
				
				Transform[] CameraChildTr = tempCameraAnimObj.GetComponentsInChildren<Transform>();
				
				foreach(Transform CtTF_temp in CameraChildTr)
				{
					// The rig must contain a child named CameraOriginObjName, because the screen
					// camera is parented to it below.
					if(CameraOriginObjName == CtTF_temp.name)
					{
						CameraOriginObj = CtTF_temp.gameObject;
						break;
					}
				}
				
				{
					Vector3 TempLookOffy = Vector3.zero;
					// Shifts the look point half the attacker's length along X. The shift is +X
					// when the yaw is strictly between 0 and 180 degrees, and -X otherwise,
					// including a yaw of exactly 0.
					if(tempAttackOBJ.transform.eulerAngles.y > 0f)
					{
						if(tempAttackOBJ.transform.eulerAngles.y < 180f)
						{
							TempLookOffy = new Vector3(tempAttackOBJ.GetComponent<PlayAnim_FX>().Scaleplate_Long * 0.5f,0,0);
						}
						else
						{
							TempLookOffy = new Vector3(-tempAttackOBJ.GetComponent<PlayAnim_FX>().Scaleplate_Long * 0.5f,0,0);
						}
					}
					else
					{
						TempLookOffy = new Vector3(-tempAttackOBJ.GetComponent<PlayAnim_FX>().Scaleplate_Long * 0.5f,0,0);
					}
					
					// The rig sits at the attacker, raised by Scaleplate_Height * Look_H_Offse,
					// plus the sideways shift. A height of 2 with the default 0.25 lifts it by
					// 0.5.
					tempCameraAnimObj.transform.localPosition = new Vector3(0
					                                                        ,tempAttackOBJ.GetComponent<PlayAnim_FX>().Scaleplate_Height * Look_H_Offse
					                                                        ,0)
						+ tempAttackOBJ.transform.position + TempLookOffy;

					tempCameraAnimObj.transform.localRotation = tempAttackOBJ.gameObject.transform.rotation;
					// The rig scales with character height so the clip's camera path fits the
					// character. A height of 2 with Look_S_Offse 0.9 scales the rig by 1.8.
					float Scale_temp = tempAttackOBJ.GetComponent<PlayAnim_FX>().Scaleplate_Height * Look_S_Offse;
					tempCameraAnimObj.transform.localScale = new Vector3(Scale_temp,Scale_temp,Scale_temp);
					
					// Parenting the screen camera to the rig's origin child makes it follow the
					// clip. CameraOrigin_Rot sets which way it faces within the rig.
					ScreenCamera.transform.parent = CameraOriginObj.transform;
					ScreenCamera.transform.localPosition = Vector3.zero;
					ScreenCamera.transform.localRotation = Quaternion.Euler(CameraOrigin_Rot);

					tempCameraAnimObj.animation.Play(PlayAminationName);
				}
			}
		}
			
		// These delays all count from now. The skill starts after IntervalTime, the hit reaction
		// half a second later, and teardown after DeleteTime. They are scheduled even when
		// CameraMoveKey is off.
		Invoke("PlayCharacterAnim",IntervalTime);
			
		Invoke("DeleteCametaAnim",DeleteTime);
		Invoke("Showinjure",IntervalTime + 0.5f);
	}
	
	void PlayCharacterAnim()
	{
		tempAttackOBJ.GetComponent<PlayAnim_FX>().Skill();
	}
	
	void DeleteCametaAnim()
	{
		
		if(UpShowFx != null)
		{
			EmptyLoad.CreateObj(UpShowFx,TempKillPos,ShowCharacterObj.transform.rotation);
		}
		tempAttackOBJ.GetComponent<PlayAnim_FX>().DownStage();
		Invoke("ShowOld",1f);
		
		// The camera is unparented before the rig is destroyed below, since it would otherwise be
		// destroyed along with it as a child.
		ScreenCamera.transform.parent = null;
		// With BakeOldPos off, the camera stays wherever the clip left it.
		if(BakeOldPos)
		{
			ScreenCamera.transform.position = CameraOldPos;
			ScreenCamera.transform.rotation = CameraOldRot;
			ScreenCamera.fieldOfView = CameraOldFOV;
		}


		//清除工具人
		Destroy(tempCameraAnimObj);
	}
	
	void Showinjure()
	{
		InjureCharacterObj.GetComponent<PlayAnim_FX>().Injure();
	}
	
	void ShowOld()
	{
		// Returns the character to the slot position saved in KillGo; setting Show_Key at the end
		// lets the next Update start another round.
		ShowCharacterObj.transform.position = ShowOBJOldPos;
		if(DownShowFx != null)
		{
			EmptyLoad.CreateObj(DownShowFx,ShowCharacterObj.transform.position,ShowCharacterObj.transform.rotation);
		}
		ShowCharacterObj.GetComponent<PlayAnim_FX>().UpStage();
		
		Show_Key = true;
	}	
}
