/*
 * Builds a turntable showcase: MyTeam spawns up to four models on the Site anchors under MainSite,
 * and Update then pushes those anchors out from the center by the largest model length. Dragging
 * the mouse spins MainSite. On release it snaps to the nearest multiple of angleSpace, picks the
 * list_Enemy model for that facing, and the camera glides toward it. OnGUI reads space-separated
 * model IDs, plays an animation on every spawned model, and offers a destroy button per model. A
 * two-finger tap toggles that GUI.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowMyPlayer : MonoBehaviour {

	public GameObject MainSite;
	public GameObject[] Site;//0-back;  1-right;  2-left;  3-forward;
	/// <summary>
	/// Multiplier on MaxLong that sets how far each site sits from the center.
	/// </summary>
	public float Site_Scale=1f;
	private float MaxHeight;//放置高度
	private float MaxLong;
	[System.NonSerialized]
	public bool b_NeedCheck;
	public GameObject prefab_DefaultEnemy;
	[System.NonSerialized]
	public PlayAnim_FX NowShow;
	[System.NonSerialized]
	public int ShowID=0;
	[System.NonSerialized]
	public List<PlayAnim_FX> list_Enemy = new List<PlayAnim_FX>();
	/// <summary>
	/// Degrees turned for a drag across the full screen width; at 1, dragging all the way across
	/// turns MainSite one degree.
	/// </summary>
	public float NowRotUpSheep=1f;//手機轉場速度
	/// <summary>
	/// Snap step in degrees; 360 divided by it gives the number of facings.
	/// </summary>
	public int angleSpace=90;//轉移角度
	[System.NonSerialized]
	Vector2 Touch_O;
	float f_CubeRotationY = 0;

	public GameObject CameraPos;
	public GameObject CameraPos_y;
	public GameObject CameraRot;
	public Camera CameraMain;
	public float CameraY = 0.5f;
	public float CameraFOVSc=10f;
	float GoFOV;
	float Go_y;
	[System.NonSerialized]
	public bool ScreenShow=true;
	
	public bool ShowWindowBottom=true;
	
	private string str_ID="1";
	
	private int[] TeamId;
	
	// Use this for initialization
	void Start () {
		
		
		
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame closes a Time.deltaTime share of the remaining gap, so at 60 fps the camera
		// moves about a sixtieth of the way and eases in rather than arriving at a set time.
		if(NowShow!=null){
			CameraPos.transform.position = new Vector3(Mathf.Lerp(CameraPos.transform.position.x,NowShow.transform.position.x,Time.deltaTime),
													Mathf.Lerp(CameraPos.transform.position.y,NowShow.transform.position.y,Time.deltaTime),
													Mathf.Lerp(CameraPos.transform.position.z,NowShow.transform.position.z,Time.deltaTime));
			CameraMain.fieldOfView = Mathf.Lerp(CameraMain.fieldOfView,GoFOV,Time.deltaTime);
			CameraPos_y.transform.position = new Vector3(CameraPos_y.transform.position.x,Mathf.Lerp(CameraPos_y.transform.position.y,Go_y,Time.deltaTime),CameraPos_y.transform.position.z);
		}
		
		// MyTeam raises this flag, and each site is then placed MaxLong*Site_Scale from the center
		// on its own side. Models were parented to their sites, so they move along.
		if(b_NeedCheck){
			b_NeedCheck = false;

			Site[0].transform.localPosition = new Vector3(0,0,-MaxLong*Site_Scale);
			Site[1].transform.localPosition =new Vector3(MaxLong*Site_Scale,0,0);
			Site[2].transform.localPosition =new Vector3(-MaxLong*Site_Scale,0,0);
			Site[3].transform.localPosition = new Vector3(0,0,MaxLong*Site_Scale);

		}
		
		if (Input.GetMouseButtonDown(0))
		{
			// Clearing NowShow stops the camera follow while dragging, and the Rotate tween is
			// dropped so it does not fight the drag.
			NowShow=null;
			MiniItween.DeleteType(MainSite, MiniItween.Type.Rotate);
			Touch_O = Input.mousePosition;
			// Base angle for the drag, so the rotation is relative to where the press began.
			f_CubeRotationY = MainSite.transform.eulerAngles.y;
		}
		else if (Input.GetMouseButton(0))
		{
			MainSite.transform.eulerAngles = new Vector3(0, (Touch_O.x-Input.mousePosition.x) * NowRotUpSheep / Screen.width + f_CubeRotationY, 0);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			float y = MainSite.transform.eulerAngles.y;
			// Wraps the angle into 0..360 and rounds it to the nearest step: y=350 with angleSpace
			// 90 gives 3.89, which rounds to 4, so rot is 360 and is reset to 0 below.
			int mod = Mathf.RoundToInt((((y % 360) + 360) % 360) / angleSpace);
			Vector3 rot = new Vector3(0, mod * angleSpace, 0);
			if(rot.y==360){
				rot = new Vector3(0, 0, 0);
			}
			
			// Runs only when the facing changes. With a 90-degree step, mod 4 maps step 4 back to
			// 0.
			if(ShowID != mod%(360/angleSpace)){
				ShowID = mod%(360/angleSpace);
				int NewShowID=0;
				// Steps 2 and 3 are swapped, so step 2 shows list entry 3 and step 3 shows entry
				// 2.
				switch(ShowID){
				case 0:
					NewShowID = 0;
					break;
				case 1:
					NewShowID = 1;
					break;
				case 2:
					NewShowID = 3;
					break;
				case 3:
					NewShowID = 2;
					break;
				case 4:
					NewShowID = 0;
					break;
				}
				
				// A missing or destroyed entry leaves no target, and the camera stays where it is.
				if(list_Enemy.Count>NewShowID){
					if(list_Enemy[NewShowID]!=null){
						NowShow = list_Enemy[NewShowID];
					}
					else{
						NowShow = null;
					}
				}
				else{
					NowShow = null;
				}
				
				if(NowShow!=null){
					CameraGo();
				}
				
			}
			
			
			
			// Snaps the rotation even when the facing did not change.
			BanRotate.RotateTo(MainSite, rot.y, 1, MiniItween.EasingType.EaseOutQuint);
		}
		
		
		// Only the first touch's phase is read, and its Ended phase flips ScreenShow, which hides
		// or shows the GUI.
		if(Input.touchCount == 2)
		{
			Touch touch = Input.touches[0];
			switch (touch.phase)
			{
			case TouchPhase.Began:
			case TouchPhase.Moved:
				break;
			case TouchPhase.Ended:
				if(ScreenShow){
					ScreenShow = false;
				}
				else{
					ScreenShow = true;
				}
				
				break;
			}
		}
	}
	/// <summary>
	/// Prefers OneShow_Height when it is nonzero. Height 2 with CameraFOVSc 10 and CameraY 0.5
	/// gives an FOV of 20 and a height of 1.
	/// </summary>
	void CameraGo(){
		float Height = 0;
		if(NowShow.OneShow_Height!=0){
			Height = NowShow.OneShow_Height;
		}
		else{
			Height = NowShow.Scaleplate_Height;
		}
		
		GoFOV = Height *CameraFOVSc;
		Go_y = CameraY*Height;
	}
	
	public void MyTeam(int[] TeamId)
	{
		// Index i pairs with Site[i]; IDs past the fourth are ignored.
		for(int i=0;i<4 && i<TeamId.Length;i++){
			
			Object DressModel = ModelLoader.get3DModel(TeamId[i]);
			GameObject oAsset=null;
			
			// If the loader returns null, the default prefab stands in for that ID.
			if(DressModel != null)
			{
				oAsset = Instantiate(DressModel, Site[i].transform.position, Site[i].transform.rotation) as GameObject;
			}
			else
			{
				oAsset = Instantiate(prefab_DefaultEnemy, Site[i].transform.position, Site[i].transform.rotation) as GameObject;
			}
			
			PlayAnim_FX NowE = oAsset.GetComponent<PlayAnim_FX>();
			NowE.i_Num = TeamId[i];
			NowE.gameObject.transform.parent = Site[i].transform;
			
			// Entries are appended without clearing earlier ones, so a second AddEnemy grows the
			// list.
			list_Enemy.Add(NowE);
		}
		
		// The bounds are recomputed over the whole list, including models from earlier calls.
		b_NeedCheck = true;
		MaxHeight = 0;
		MaxLong = 0;
		for(int i=0;i<list_Enemy.Count;i++){
			if(MaxHeight<list_Enemy[i].Scaleplate_Height){
				MaxHeight = list_Enemy[i].Scaleplate_Height;
			}
			if(MaxLong<list_Enemy[i].Scaleplate_Long){
				MaxLong = list_Enemy[i].Scaleplate_Long-list_Enemy[i].ScaleplateOffset.z;
			}
		}
		
	}
	
	void OnGUI(){
		
		if(ShowWindowBottom){
			if(ScreenShow){
				
				// Eight rows, each Screen.height/8 tall, with buttons one seventh of the screen
				// wide on the left. The text field fills the next five sevenths of the top row.
				int coloum=8;
				int offset=0;
				int combat=7;
				int outLength = Screen.width/combat;
				int myRow=0;
				
				str_ID = GUI.TextField(new Rect(Screen.width*1/7 ,Screen.height/coloum*myRow+offset/2 ,outLength*5 ,Screen.height/coloum-offset), str_ID);
				
				if(GUI.Button(new Rect(0,Screen.height/coloum*myRow+offset/2 ,outLength ,Screen.height/coloum-offset), "AddEnemy"))
				{
					
					// IDs are split on single spaces. int.Parse throws on any non-numeric piece,
					// including the empty piece a double space makes, and MyTeam is then not
					// called.
					string[] spArray =str_ID.Split(' ');
					TeamId = new int[spArray.Length];
					int count=0;
					foreach(string s in spArray){
						TeamId[count] = int.Parse(s);
						count+=1;
					}
					MyTeam(TeamId);
				}
				myRow+=1;
				if(GUI.Button(new Rect(0,Screen.height/coloum*myRow+offset/2 ,outLength ,Screen.height/coloum-offset ), "Attack"))
				{
					foreach(PlayAnim_FX NowE in list_Enemy){
						if(NowE != null) NowE.Attack(false);
					}
				}
				myRow+=1;
				if(GUI.Button(new Rect(0,Screen.height/coloum*myRow+offset/2 ,outLength ,Screen.height/coloum-offset ), "Skill"))
				{
					foreach(PlayAnim_FX NowE in list_Enemy){
						if(NowE != null) NowE.Skill();
					}
				}
				myRow+=1;
				if(GUI.Button(new Rect(0,Screen.height/coloum*myRow+offset/2 ,outLength ,Screen.height/coloum-offset ), "Free1"))
				{
					foreach(PlayAnim_FX NowE in list_Enemy){
						if(NowE != null) NowE.Free1();
					}
				}
				myRow+=1;
				if(GUI.Button(new Rect(0,Screen.height/coloum*myRow+offset/2 ,outLength ,Screen.height/coloum-offset ), "Free2"))
				{
					foreach(PlayAnim_FX NowE in list_Enemy){
						if(NowE != null) NowE.Free2();
					}
				}
				myRow+=1;
				if(GUI.Button(new Rect(0,Screen.height/coloum*myRow+offset/2 ,outLength ,Screen.height/coloum-offset ), "Touch"))
				{
					foreach(PlayAnim_FX NowE in list_Enemy){
						if(NowE != null) NowE.Touch();
					}
				}
				myRow+=1;
				if(GUI.Button(new Rect(0,Screen.height/coloum*myRow+offset/2 ,outLength ,Screen.height/coloum-offset ), "Injure"))
				{
					foreach(PlayAnim_FX NowE in list_Enemy){
						if(NowE != null) NowE.Injure();
					}
				}
				myRow+=1;
				if(GUI.Button(new Rect(0,Screen.height/coloum*myRow+offset/2 ,outLength ,Screen.height/coloum-offset ), "Die"))
				{
					foreach(PlayAnim_FX NowE in list_Enemy){
						if(NowE != null) NowE.Die();
					}
				}
				myRow+=1;
				for(int i=0;i<list_Enemy.Count;i++){
					// Buttons split the screen height evenly across all entries; destroying a
					// model leaves its entry in list_Enemy, and a destroyed entry shows no button.
					if(list_Enemy[i] != null && GUI.Button(new Rect(Screen.width*6/7,Screen.height/list_Enemy.Count*i+offset/2 ,outLength ,Screen.height/list_Enemy.Count-offset ), "No."+(i+1)+" ID:"+list_Enemy[i].i_Num))
					{
						Destroy(list_Enemy[i].gameObject);
					}
				}
				
			}
		}
	}
}
