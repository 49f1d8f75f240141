/// <summary>
/// Builds a HeadPortraits_System lazily. The first read of hpSystem loads its prefab, instantiates
/// it and parents it under this object, and later reads reuse that instance. CreateMergeAnimation
/// instantiates this controller's own prefab and returns its component, or null if loading returns
/// nothing.
/// </summary>
public class TALVENOMergeAnimationController : UnityEngine.MonoBehaviour {

	private HeadPortraits_System _hpSystem;
	
	public HeadPortraits_System hpSystem{
		get{
			if(_hpSystem == null){
				UnityEngine.Object resource = PrefabLoader.getPrefab("Pack/RalsalixResources/HeadPortraits_System", LoadType.GAMEOBJECT);
				UnityEngine.GameObject go = UnityEngine.Object.Instantiate(resource) as UnityEngine.GameObject;
				_hpSystem = go.GetComponent<HeadPortraits_System>();
				_hpSystem.transform.parent = transform;
			}
			return _hpSystem;
		}
	}
	
	
	public static TALVENOMergeAnimationController CreateMergeAnimation()
	{
		UnityEngine.Object Resources = TALVENO.YENotLanguageObj("TALVENOMergeAnimationController");
		
		if (Resources != null)
		{
			UnityEngine.GameObject mob = UnityEngine.Object.Instantiate(Resources) as UnityEngine.GameObject;
			
			TALVENOMergeAnimationController ctrl = mob.GetComponent<TALVENOMergeAnimationController>();
			
			return ctrl;
		}
		
		return null;
	}
}
