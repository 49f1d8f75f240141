/*
 * Builds a row of character models on Stance anchors and frames them with a camera rig.
 * CreateFamily instantiates the prefab and initialises it. NewTeam loads one model per ID, sorts
 * members from shortest to tallest and lays the stances out around MainFamily on alternating
 * sides. It then sets Camear_H height, Camear_R pitch, and MyCamear distance and field of view
 * from the member sizes. AutoLoadObj and the OnGUI buttons supply the ID arrays.
 */
using UnityEngine;

public class ShowFamily : MonoBehaviour {
	/// <summary>
	/// Returns null when the prefab cannot be loaded; otherwise it initialises the instance first,
	/// so the instance's own Start finds bInitView set and skips that step.
	/// </summary>
	public static ShowFamily CreateFamily(){
		Object temp_Prefab = PrefabLoader.getCommonPrefab("Pack/RalsalixResources/Family02", LoadType.GAMEOBJECT);
		if(temp_Prefab != null){
			GameObject obj = Instantiate(temp_Prefab) as GameObject;
			ShowFamilyController controller = obj.GetComponent<ShowFamilyController>();
			controller.showFamily.InitShowFamily();
			return controller.showFamily;
		}
		return null;
	}
	
	void InitShowFamily (){
		if(bInitView){
			return;
		}
		bInitView = true;
		TeamID = new int[AutoLoadNUM];
	}
	
	/// <summary>
	/// Layout origin: GetOldPos and GetNowPos convert stance positions to and from offsets from
	/// this object.
	/// </summary>
	public GameObject MainFamily;
	/// <summary>
	/// NewTeam indexes this by member, so it needs at least as many entries as the ID array.
	/// </summary>
	public GameObject[] Stance;
	
	[System.NonSerialized]
	public int[] TeamID;
	[System.NonSerialized]
	public PlayAnim_FX[] MyPlayAnim_fx;
	[System.NonSerialized]
	public GameObject[] TeamOBJ;
	[System.NonSerialized]
	public float pos_X_Add;
	
	/*--Camear--*/
	public GameObject Camear_S;
	public GameObject Camear_P;
	public GameObject Camear_H;
	public GameObject Camear_R;
	public Camera MyCamear;
	[System.NonSerialized]
	public float tempFOV;
	/*--DefaultPrefab--*/
	public GameObject prefab_DefaultEnemy;
	/*--AutoLoad--*/
	public bool AutoLoad;
	public int AutoLoadNUM;
	public bool AutoLoadOne;
	public int AutoLoadID = 1;
	/*--User ID--*/
	public bool ShowID_key;
	public GameObject[] USERIDOBJ;
	private string str_ID = "1";
	/*--Other--*/
	public bool ShowWindowBottom;
	public float Tight_X = 1;
	public float Tight_Z = 1;
	public float LastOBJ_Fall = 0.5f;
	/// <summary>
	/// NewTeam compares this with the last member's height over its length to detect a flat member.
	/// </summary>
	public float M_H_L_Ratio = 0.1f;     // Mid_Height / Long_Size
	public float Camear_R_Scale = 1;
	public float Camear_R_Add = 10;
	public float Camear_H_Add = -1;
	public float MyCamear_Z_Scale = 2;
	public float MyCamear_Y_Scale = 2;
	public float MyCamear_FOV_Add = 2;
	public float MyCamear_FOV_Scale = 2;
	public float Screed_W_H_Ratio = 1.3f;
	public float Camera_Max_Z = -10;
	private bool bInitView;
	public float Camear_Max_FOV = 120;




	// Use this for initialization
	void Start () {
		InitShowFamily ();
		UserIDShow(string.Empty);
		if(AutoLoad){
			AutoLoadObj();
		}
	}
	
	/// <summary>
	/// Each ID gets a model from ModelLoader, or prefab_DefaultEnemy when none is returned; every
	/// created object must carry PlayAnim_FX. A null or empty array changes nothing.
	/// </summary>
	public void NewTeam(int[] T_ID /*prefab->ID,T_ID.Length->NUM*/){
		if(T_ID==null || T_ID.Length <=0){
			return;
		}
		ClearAllOBJ ();
		TeamID = new int[T_ID.Length];
		TeamID = T_ID;
		TeamOBJ = new GameObject[TeamID.Length];
		for (int i=0;i<TeamID.Length;i++) {
			Object temp_Enemy = ModelLoader.get3DModel(TeamID[i]);
			if(temp_Enemy != null){
	            TeamOBJ[i] = EmptyLoad.CreateObj(temp_Enemy, Stance[i].transform.position, Stance[i].transform.rotation);
	        }else{
	            TeamOBJ[i] = EmptyLoad.CreateObj(prefab_DefaultEnemy, Stance[i].transform.position, Stance[i].transform.rotation);
	        }
		}
		// Ascending bubble sort by Scaleplate_Height. Objects swap array slot and transform
		// together, so each pose stays with its slot and index 0 ends up as the shortest member.
		for (int i=TeamID.Length-1;i>=0;i--) {
			for (int j=0;j<i;j++) {
				if(TeamOBJ[j].GetComponent<PlayAnim_FX>().Scaleplate_Height>TeamOBJ[j+1].GetComponent<PlayAnim_FX>().Scaleplate_Height) {
					GameObject temp_gb = TeamOBJ[j];
					Vector3 temp_pos = TeamOBJ[j].transform.position;
					Quaternion temp_qua = TeamOBJ[j].transform.rotation;
					TeamOBJ[j].transform.position = TeamOBJ[j+1].transform.position;
					TeamOBJ[j].transform.rotation = TeamOBJ[j+1].transform.rotation;
					TeamOBJ[j] = TeamOBJ[j+1];
					TeamOBJ[j+1].transform.position = temp_pos;
					TeamOBJ[j+1].transform.rotation = temp_qua;
					TeamOBJ[j+1] = temp_gb;
				}
			}
		}
		MyPlayAnim_fx = new PlayAnim_FX[TeamID.Length];
		for (int i=0;i<TeamID.Length;i++) {
			MyPlayAnim_fx[i] = TeamOBJ[i].GetComponent<PlayAnim_FX>();
			// Parenting to the stance lets the later stance moves carry the member along.
			TeamOBJ[i].transform.position = TeamOBJ[i].transform.position - MyPlayAnim_fx[i].ScaleplateOffset;
			TeamOBJ[i].transform.parent = Stance[i].transform;
			MyPlayAnim_fx[i].GenerateCollider();
		}
		
		// The layout works in offsets from MainFamily; the loop after it converts back to world
		// positions.
		for (int i=0;i<TeamID.Length;i++) {
			Stance[i].transform.position = GetOldPos(Stance[i].transform.position);
		}
		pos_X_Add = 0;
		Stance[0].transform.position = new Vector3(0,0,MyPlayAnim_fx[0].Scaleplate_Long * 0.5f);
		if(TeamID.Length>1){
			for (int i=1;i<TeamID.Length;i++) {
				// Relative height gain, from 0 up to below 1 for positive heights after the sort;
				// a larger gain pulls the member closer. Example: heights 1 then 2 give 0.5, and
				// widths 2 and 2 then give pos_X_Add = 2 * 0.5 = 1.
				float temp_Scal = (MyPlayAnim_fx[i].Scaleplate_Height - MyPlayAnim_fx[i-1].Scaleplate_Height) / MyPlayAnim_fx[i].Scaleplate_Height;
				if(i == 1){
					pos_X_Add = ( pos_X_Add + (MyPlayAnim_fx[i-1].Scaleplate_Wide + MyPlayAnim_fx[i].Scaleplate_Wide)*0.5f) * (1 - temp_Scal);
				}else{
					// From the third member on, z steps past the previous stance by a quarter of
					// both lengths, times the gain factor and Tight_Z; stance 1 keeps its own z.
					Stance[i].transform.position = new Vector3(Stance[i].transform.position.x,Stance[i].transform.position.y,
						                                           Stance[i-1].transform.position.z + ((MyPlayAnim_fx[i].Scaleplate_Long + MyPlayAnim_fx[i-1].Scaleplate_Long) * 0.25f * (1 - temp_Scal) * Tight_Z));
					pos_X_Add = ( pos_X_Add + (MyPlayAnim_fx[i-1].Scaleplate_Wide + MyPlayAnim_fx[i].Scaleplate_Wide)*0.25f) * ((1 - temp_Scal) * Tight_X);
				}
				float temp_SignIndex;
				// Alternates sides, with the pattern flipped for even team sizes. With three
				// members, i=1 goes to +x and i=2 to -x. With four, i=1 goes to -x, i=2 to +x and
				// i=3 to -x.
				if (i % 2 == 0) {
					temp_SignIndex = -1;
				}else{
					temp_SignIndex = 1;
				}
				float temp_SignCount;
				if (TeamID.Length % 2 == 0) {
					temp_SignCount = -1;
				}else{
					temp_SignCount = 1;
				}
				Stance[i].transform.position = new Vector3(pos_X_Add * temp_SignIndex * temp_SignCount,Stance[i].transform.position.y,Stance[i].transform.position.z);
			}
			// Applies to an even team of four or more whose last member gains more than
			// LastOBJ_Fall in height and is flat for its length. That member moves to x = 0 and
			// further along z by a quarter of the last two lengths.
			if(TeamID.Length % 2 ==0 && TeamID.Length>=4 &&
				(MyPlayAnim_fx[MyPlayAnim_fx.Length-1].Scaleplate_Height - MyPlayAnim_fx[MyPlayAnim_fx.Length-2].Scaleplate_Height) / MyPlayAnim_fx[MyPlayAnim_fx.Length-1].Scaleplate_Height >LastOBJ_Fall && 
				MyPlayAnim_fx[MyPlayAnim_fx.Length-1].Scaleplate_Height / MyPlayAnim_fx[MyPlayAnim_fx.Length-1].Scaleplate_Long < M_H_L_Ratio){
				// When the last three heights match, the second-to-last stance mirrors the
				// third-to-last across x.
				if( MyPlayAnim_fx[MyPlayAnim_fx.Length-1].Scaleplate_Height == MyPlayAnim_fx[MyPlayAnim_fx.Length-2].Scaleplate_Height &&
					MyPlayAnim_fx[MyPlayAnim_fx.Length-1].Scaleplate_Height == MyPlayAnim_fx[MyPlayAnim_fx.Length-3].Scaleplate_Height){
					Vector3 temp_InfoPos = Stance[TeamID.Length-3].transform.position;
					Stance[TeamID.Length-2].transform.position = new Vector3(-temp_InfoPos.x,temp_InfoPos.y,temp_InfoPos.z);
				}
				Vector3 temp_tampPos = Stance[TeamID.Length-1].transform.position;
				Stance[TeamID.Length-1].transform.position = new Vector3(0,temp_tampPos.y,temp_tampPos.z + (MyPlayAnim_fx[TeamID.Length-1].Scaleplate_Long + MyPlayAnim_fx[TeamID.Length-2].Scaleplate_Long) * 0.25f);
			}
		}
		// With three equal shortest members, stances 1 and 2 share z = z0 + L0 at mirrored x; for
		// example, L0 = 2 gives 1 + 2 = 3. With exactly four equal members, z is the midpoint of
		// stances 0 and 3, and member 3's object moves to x = 0.
		if(TeamID.Length >= 3 && MyPlayAnim_fx[0].Scaleplate_Height == MyPlayAnim_fx[1].Scaleplate_Height && MyPlayAnim_fx[0].Scaleplate_Height == MyPlayAnim_fx[2].Scaleplate_Height){
			float temp_Long = MyPlayAnim_fx[0].Scaleplate_Long + Stance[0].transform.position.z;
			if(TeamID.Length == 4 && MyPlayAnim_fx[0].Scaleplate_Height == MyPlayAnim_fx[3].Scaleplate_Height){
				temp_Long = (Stance[0].transform.position.z + Stance[3].transform.position.z)/2;
				MyPlayAnim_fx[3].transform.position = new Vector3(0,MyPlayAnim_fx[3].transform.position.y,MyPlayAnim_fx[3].transform.position.z);
			}
			Stance[1].transform.position = new Vector3(Stance[1].transform.position.x,Stance[1].transform.position.y,temp_Long);
			Stance[2].transform.position = new Vector3(-Stance[1].transform.position.x,Stance[2].transform.position.y,temp_Long);
		}
		//Default Stance
		if(TeamID.Length ==2 && (MyPlayAnim_fx[1].Scaleplate_Height - MyPlayAnim_fx[0].Scaleplate_Height) / MyPlayAnim_fx[1].Scaleplate_Height <LastOBJ_Fall){
			Stance[0].transform.position = new Vector3(-Stance[1].transform.position.x,Stance[0].transform.position.y,Stance[1].transform.position.z);
		}
		
		for (int i=0;i<TeamID.Length;i++) {
			Stance[i].transform.position = GetNowPos(Stance[i].transform.position);
		}
		if(TeamID.Length > 1){
			// Framing reads the first, last and second-to-last stances as offsets; after the sort,
			// index 0 is the shortest member and the last index the tallest.
			Vector3 temp_OldPos0 = GetOldPos( Stance[0].transform.position );
			Vector3 temp_OldPosEnd = GetOldPos( Stance[TeamID.Length - 1].transform.position );
			Vector3 temp_OldPosEndMinus = GetOldPos( Stance[TeamID.Length - 2].transform.position );
			float temp_Wide = Mathf.Abs(temp_OldPosEnd.x) + MyPlayAnim_fx[TeamID.Length-1].Scaleplate_Wide;
			float temp_Height = MyPlayAnim_fx[0].Scaleplate_Height;
			float temp_WideMinus = Mathf.Abs(temp_OldPosEndMinus.x) + MyPlayAnim_fx[TeamID.Length-2].Scaleplate_Wide;
			float temp_HeightMinus = MyPlayAnim_fx[TeamID.Length-1].Scaleplate_Height;
			float temp_Long = temp_OldPos0.z;
			float temp_LongEnd = temp_OldPosEnd.z;
			float temp_LongEndMinus = temp_OldPosEndMinus.z;
			Camear_H.transform.position = new Vector3(Camear_H.transform.position.x,temp_Height + Camear_H_Add,Camear_H.transform.position.z);
			// Example: a height difference of 1 between tallest and shortest, with the last member
			// at z 1, gives atan2 of 45°, so the default scale 1 and add 10 give a pitch of -35°.
			Camear_R.transform.rotation = Quaternion.Euler( 
				- Mathf.Atan2(temp_HeightMinus - temp_Height,temp_LongEnd) * 180 / Mathf.PI * Camear_R_Scale + Camear_R_Add,
				0,
				0);
			
			if(temp_Long != temp_LongEnd){
				MyCamear.transform.localPosition = new Vector3(MyCamear.transform.localPosition.x,
				                                               MyCamear.transform.localPosition.y,
				                                               - temp_LongEnd * MyCamear_Z_Scale);
			}else{
				MyCamear.transform.localPosition = new Vector3(MyCamear.transform.localPosition.x ,MyCamear.transform.localPosition.y, - temp_Wide * 2);
			}
			
			// Example: last z 3 with MyCamear_Z_Scale 2 gives -6, which is above the default -10,
			// so it becomes -10.
			if(MyCamear.transform.localPosition.z > Camera_Max_Z){
				MyCamear.transform.localPosition = new Vector3(MyCamear.transform.localPosition.x,MyCamear.transform.localPosition.y,Camera_Max_Z);
			}
			//Atn( float Size / float Distance )
			float tempSize;
			Vector3 tempVec;
			if(temp_Wide > temp_WideMinus){
				if(temp_Wide > temp_HeightMinus * MyCamear_Y_Scale){
					tempSize = temp_Wide;
				}else{
					tempSize = temp_HeightMinus * MyCamear_Y_Scale;
				}
				tempVec = new Vector3(0,temp_HeightMinus,temp_LongEnd);
			}else{
				if(temp_WideMinus > temp_HeightMinus * MyCamear_Y_Scale){
					tempSize = temp_WideMinus;
				}else{
					tempSize = temp_HeightMinus * MyCamear_Y_Scale;
				}
				tempVec = new Vector3(0,temp_HeightMinus,temp_LongEndMinus);
			}
			tempSize /= 2;
			tempSize += MyCamear_FOV_Add;
			float temp_TargetSizeZ = Vector3.Distance(MyCamear.transform.position, GetNowPos(tempVec));
			tempFOV = 0;
			// For members at different depths, the largest angle needed to fit the width or
			// ratio-scaled height of each of up to the last three members wins.
			if(temp_Long != temp_LongEnd){
				tempFOV = Mathf.Max(tempFOV,CameraFOVCalculate(MyPlayAnim_fx[TeamID.Length-1], MyPlayAnim_fx[TeamID.Length-1].Scaleplate_Wide));
				tempFOV = Mathf.Max(tempFOV,CameraFOVCalculate(MyPlayAnim_fx[TeamID.Length-1], MyPlayAnim_fx[TeamID.Length-1].Scaleplate_Height * Screed_W_H_Ratio));
				if(TeamID.Length>=2){
				tempFOV = Mathf.Max(tempFOV,CameraFOVCalculate(MyPlayAnim_fx[TeamID.Length-2], MyPlayAnim_fx[TeamID.Length-2].Scaleplate_Wide));
				tempFOV = Mathf.Max(tempFOV,CameraFOVCalculate(MyPlayAnim_fx[TeamID.Length-2], MyPlayAnim_fx[TeamID.Length-2].Scaleplate_Height * Screed_W_H_Ratio));
				}
				if(TeamID.Length>=3){
				tempFOV = Mathf.Max(tempFOV,CameraFOVCalculate(MyPlayAnim_fx[TeamID.Length-3], MyPlayAnim_fx[TeamID.Length-3].Scaleplate_Wide));
				tempFOV = Mathf.Max(tempFOV,CameraFOVCalculate(MyPlayAnim_fx[TeamID.Length-3], MyPlayAnim_fx[TeamID.Length-3].Scaleplate_Height * Screed_W_H_Ratio));
				}
			}else{
				// FOV = 2 * atan(halfSize / distance). A half size of 5 at distance 5 gives 90°.
				// MyCamear_FOV_Scale is applied below.
				tempFOV = Mathf.Atan(tempSize  / temp_TargetSizeZ) * 180 / Mathf.PI * 2;
			}
		}else{
			MyCamear.transform.localPosition = new Vector3(MyCamear.transform.localPosition.x ,MyCamear.transform.localPosition.y, - MyPlayAnim_fx[0].Scaleplate_Wide * 10);
			Camear_H.transform.position = new Vector3(Camear_H.transform.position.x,MyPlayAnim_fx[0].Scaleplate_Height + Camear_H_Add,Camear_H.transform.position.z);
			Camear_R.transform.rotation = Quaternion.Euler(Camear_R_Add,0,0);
			tempFOV = CameraFOVCalculate(MyPlayAnim_fx[0], MyPlayAnim_fx[0].Scaleplate_Wide + MyCamear_FOV_Add);
		}
		// Example: 50° with scale 2 gives 100°, which is kept; 70° gives 140°, which is cut to the
		// default 120°.
		tempFOV *= MyCamear_FOV_Scale;
		if(tempFOV > Camear_Max_FOV){
			tempFOV = Camear_Max_FOV;
		}
		MyCamear.fieldOfView = tempFOV;
	}
	
	/// <summary>
	/// Takes half the span from MainFamily's x to the member's x plus TempLong, padded by
	/// MyCamear_FOV_Add. This becomes a vertical size via the screen aspect and 1 - rect.yMin, then
	/// an angle at the camera's distance from the member's height and depth. Example: size 4 on
	/// 1280x720 with yMin 0 gives 2.25; at distance 10 that is about 25.4°.
	/// </summary>
	float CameraFOVCalculate (PlayAnim_FX TempStance , float TempLong){
		float temp_SizeX1 = Mathf.Abs(TempStance.transform.position.x - MainFamily.transform.position.x + TempLong) * 0.5f + MyCamear_FOV_Add;
		Vector3 temp_TargetPos1 = new Vector3(MainFamily.transform.position.x,TempStance.Scaleplate_Height,TempStance.transform.position.z);
		float temp_TargetSizeZ1 = Vector3.Distance(MyCamear.transform.position, temp_TargetPos1);
		temp_SizeX1 = temp_SizeX1 * Screen.height/Screen.width * (1 - base.camera.rect.yMin);//Set another horizontal to vertical
		float temp_Cal = Mathf.Atan(temp_SizeX1 / temp_TargetSizeZ1) * 180 / Mathf.PI * 2;
		return temp_Cal;
	}
	
	/// <summary>
	/// Translation only; GetOldPos is its inverse, and neither applies MainFamily's rotation or
	/// scale.
	/// </summary>
	Vector3 GetNowPos( Vector3 tempPos){
		tempPos += MainFamily.transform.position;
		return tempPos;
	}
	
	Vector3 GetOldPos( Vector3 tempPos){
		tempPos -= MainFamily.transform.position;
		return tempPos;
	}
	
	/// <summary>
	/// Each non-null label needs a TextMesh and gets the same text. The first label is coloured
	/// white and the second black, so USERIDOBJ needs at least two slots.
	/// </summary>
	void UserIDShow(string IDName){
		for (int i=0;i<USERIDOBJ.Length;i++) {
			if(USERIDOBJ[i] != null){
			TextMesh temp_IDTxt = USERIDOBJ[i].GetComponent<TextMesh>();
			temp_IDTxt.text = IDName;
			}
		}
		if(USERIDOBJ[0] != null){
			USERIDOBJ[0].renderer.material.color = new Color(1,1,1,1);
		}
		if(USERIDOBJ[1] != null){
			USERIDOBJ[1].renderer.material.color = new Color(0,0,0,1);
		}
	}
	
	void OnGUI(){
		if(ShowWindowBottom  == true){
			int ScreenH = 8;
			int Space = 0;
			int Num = 7;
			// Divides the screen into seven columns and eight rows in whole pixels, for example
			// 182 by 90 on 1280x720; the text field spans columns two to six of the top row.
			int ScreenW = Screen.width/Num;
			int temp_Array = 0;
			
			str_ID = GUI.TextField(new Rect(Screen.width *1/7 , Screen.height / ScreenH * temp_Array + Space/2 , ScreenW * 5, Screen.height / ScreenH - Space),str_ID);
			if(GUI.Button(new Rect(0, Screen.height / ScreenH * temp_Array + Space/2 , ScreenW, Screen.height / ScreenH - Space ),"AddEnemy")){
				// IDs are separated by single spaces. int.Parse throws on any non-integer token,
				// including empty ones from repeated spaces, so NewTeam is not reached.
				string[] sArray= str_ID.Split(' ');
				int[] iArray = new int[sArray.Length];
				int temp_Array1 = 0;
				foreach(string item in sArray){      
					iArray[temp_Array1] = int.Parse(item);
					temp_Array1 ++;
				}
				NewTeam(iArray);
			}
			if(GUI.Button(new Rect(0, Screen.height / ScreenH * (temp_Array+1) + Space/2 , ScreenW, Screen.height / ScreenH - Space ),"Refresh")){
				AutoLoadObj();
			}
		}
	}
	
	public void ClearAllOBJ(){
		if(TeamOBJ != null){
		for (int i=0;i<TeamOBJ.Length;i++) {
			if(TeamOBJ[i] != null){
			Destroy(TeamOBJ[i]);
				}
			}
		}
	}
	
	public void DeleteAllOBJ(){
		Destroy(MainFamily);
	}
	
	/// <summary>
	/// Each entry is AutoLoadID or a random integer from 0 to 249. NewTeam runs inside the loop, so
	/// the team is rebuilt once per entry with zeros in unfilled slots; only the last pass uses
	/// every ID.
	/// </summary>
	void AutoLoadObj(){
		TeamID = new int[AutoLoadNUM];
		for (int i=0;i<AutoLoadNUM;i++) {
			if(AutoLoadOne == true){
				TeamID[i] = AutoLoadID;
			}
			else{
				TeamID[i] = Random.Range(0,250);
			}
			NewTeam(TeamID);
		}
		if(ShowID_key == true){
			// Gives labels like "3 - 3 - 3"; this needs AutoLoadNUM of at least 1.
			string tempShowIDName = string.Empty + TeamID[0];
			for (int i=1;i<TeamID.Length;i++) {
				tempShowIDName = tempShowIDName + " - " + TeamID[i];
			}
			UserIDShow(tempShowIDName);
		}
	}
}
