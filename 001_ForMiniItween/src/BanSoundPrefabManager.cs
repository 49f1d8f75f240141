using UnityEngine;

/// <summary>
/// The battle's sound effects, one set per battle scene (Instance, made on first use from the
/// "UnPack/Ban/BanSoundPrefabManager" prefab, whose clips the scene sets). sound_Attack_By_N holds
/// the hit of element N: [0] the normal hit, [1] the strong one (attribute multiplier above 1).
/// An empty clip plays nothing (Music.Play).
/// </summary>
public class BanSoundPrefabManager : MonoBehaviour
{
	private static BanSoundPrefabManager _Instance;

	public static BanSoundPrefabManager Instance
	{
		get
		{
			if (_Instance == null)
			{
				Object o = PrefabLoader.unPackLoader("UnPack/Ban/BanSoundPrefabManager");
				GameObject go = o == null ? new GameObject() : EmptyLoad.CreateObj(o);
				go.name = "BanSoundPrefabManager";
				_Instance = go.GetComponent<BanSoundPrefabManager>();
				if (_Instance == null)
				{
					_Instance = go.AddComponent<BanSoundPrefabManager>();
				}
			}
			return _Instance;
		}
	}

	public AudioClip sound_OurPetAttack;
	public AudioClip sound_OurPetRecover;
	public AudioClip sound_OurPetAddAttack;
	public AudioClip sound_OutPetHurt;
	public AudioClip sound_SkillAttack;
	public AudioClip sound_PassiveSkillEffect;
	public AudioClip sound_AddShieldSound;
	public AudioClip sound_ShieldEffect;
	public AudioClip[] sound_Attack_By_1 = new AudioClip[2];
	public AudioClip[] sound_Attack_By_2 = new AudioClip[2];
	public AudioClip[] sound_Attack_By_3 = new AudioClip[2];
	public AudioClip[] sound_Attack_By_4 = new AudioClip[2];
	public AudioClip[] sound_Attack_By_5 = new AudioClip[2];

	void Awake()
	{
		_Instance = this;
	}

	void OnDestroy()
	{
		if (_Instance == this)
		{
			_Instance = null;
		}
	}
}
