/*
 * Plays a skill-merge effect prefab with a pet model inside it and then destroys itself.
 * CreateSkillMerge loads and instantiates the prefab at z -50. willAnimationWithSuccess enables
 * one result generator, spawns and scales the pet, plays a random pet animation after 0.6 s and
 * starts the self-destruct timer.
 */
using UnityEngine;
using System.Collections;

public class TALVENOSkillMergeAnimation : MonoBehaviour {
	[SerializeField]
	SMEvent smSkillEvent;
	
	[SerializeField]
	GameObject goPetPosition;
	
	
	/// <summary>
	/// These are the expected scesIdx values; index 1 + scesIdx maps them to generators 2, 3 and 4.
	/// </summary>
	public const int mChengGong = 1;
	public const int mDaChengGong = 2;
	public const int mChaoChengGong = 3;
	private bool bInitAnimation = false;
	private GameObject goPet = null;
	public int successType = mChengGong;
	
	// Use this for initialization
	private void InitSkillMergeAnimation () {
		if(bInitAnimation) return;
		bInitAnimation = true;
	}
	
	private void Start () {
		InitSkillMergeAnimation();
	}
	
	
	/// <summary>
	/// smSkillEvent.list_Generate must hold at least five entries. Generators 2 to 4 are all
	/// switched off first, so exactly one of them stays enabled for a value from 1 to 3.
	/// </summary>
	public void willAnimationWithSuccess(int scesIdx, int petNum){
		smSkillEvent.list_Generate[2].enable = false;
		smSkillEvent.list_Generate[3].enable = false;
		smSkillEvent.list_Generate[4].enable = false;
		
		smSkillEvent.list_Generate[1+scesIdx].enable = true;
		
		CreatePetWithNumber(petNum);

		successType = scesIdx; 
		
		StartCoroutine(destroySelf());
	}
	
	private IEnumerator destroySelf(){
		// Dividing by a float keeps the fraction; for successType 3 the wait is 5.6 + 0.3 = 5.9 s.
		yield return new WaitForSeconds(5.6f + successType / 10f);
		Destroy(this.gameObject);
	}
	
	private void CreatePetWithNumber(int number){
		Object p3dModel = ModelLoader.get3DModel(number);
		goPet = EmptyLoad.CreateObj(p3dModel, goPetPosition.transform.position, goPetPosition.transform.rotation);
		goPet.transform.parent = transform;
	
		PlayAnim_FX fx = goPet.GetComponent<PlayAnim_FX>();
		
		float height, tempHeight, scale;
		height = fx.transform.localScale.y * fx.Scaleplate_Height;
		tempHeight = fx.OneShow_Height == 0? fx.Scaleplate_Height: fx.OneShow_Height;
		// This rescales the model uniformly to a height of 5. For example, with y scale 1,
		// OneShow_Height 0 and Scaleplate_Height 2.5, the scale becomes 1 / 2.5 * 5 = 2.
		scale = fx.transform.localScale.y / tempHeight * 5.0f;
		fx.transform.localScale = new Vector3(scale, scale, scale);
		
		StartCoroutine(PlayAnimation(fx));
	}	
	
	private IEnumerator PlayAnimation(PlayAnim_FX fx){
		yield return new WaitForSeconds(0.6f);
		// The int overload of Range excludes the maximum, so the result is 1, 2 or 3 and each case
		// is reachable.
		int random = UnityEngine.Random.Range(1,4); 
        switch(random){
        case 1:
            fx.Free1();
            break;
        case 2:
            fx.Free2();
            break;
        case 3:
            fx.Touch();
            break;
        }
	}
	
	public static TALVENOSkillMergeAnimation CreateSkillMerge(){
		Object obj = PrefabLoader.getPrefab ("Pack/RalsalixResources/SkillMerge_nl", LoadType.GAMEOBJECT);
		if(obj != null){
			GameObject go = MonoBehaviour.Instantiate(obj) as GameObject;
			TALVENOSkillMergeAnimation script = go.GetComponent<TALVENOSkillMergeAnimation>();		
			script.InitSkillMergeAnimation();
			script.transform.position = new Vector3(0,0,-50);
			return script;
		}
		
		return null;
	}
}
