/*
 * Runs one simulated turn whenever the board is ready. Show slides the panel in and, after
 * F_ShowDuring, lets Update watch for the Input state with enemies left. A turn waits one frame,
 * fires eligible pet skills and spawns the explosion. It rolls weighted gem counts into
 * send_counts and send_powers 0.7 s later. At 1.6 s it records the sample, sends the attack and
 * switches to Connecting. The single instance is created on demand by Instance and removed by
 * ObjDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Automatic battle mode. Once it is shown and the board waits for a move (Input) with enemies present, it
/// fires ready skills, rolls random gem counts and sends one attack.
/// </summary>
public class BanAutoBattleManager : MonoBehaviour 
{

	/// <summary>
	/// One weighted outcome: Value is the gem count returned when it is picked, and Wieght is its
	/// share of the array's total weight.
	/// </summary>
	[Serializable]
	public class Power
	{
		public int Value;
		public float Wieght;
		public Power()
		{
			
		}
	}
	
	public UISprite Black;
	public UISprite Panel;
	
	public Power[] healthPowers;
	public Power[] powers;
	
	private int[] send_counts;
	private float[] send_powers;
	
	float totalHealthWeight
	{
		get{
			float result = 0;
			foreach(Power item in healthPowers)
			{
				if(item != null)
					result += item.Wieght;
			}
			
			return result;
		}
	}
	
	float totalWeight
	{
		get{
			float result = 0;
			foreach(Power item in powers)
			{
				if(item != null)
					result += item.Wieght;
			}
			
			return result;
		}
	}
	
	/// <summary>
	/// Picks by cumulative weight. With weights 1 and 3 for values 3 and 4, a roll of 2.0 passes
	/// the first bucket (running total 1) and stops at the second (running total 4), returning 4.
	/// GetRandomCount does the same over powers.
	/// </summary>
	int GetRandomHealthCount()
	{
		float randon = UnityEngine.Random.Range(0 , totalHealthWeight);
		float currentWeigh = 0;
		for(int i=0;i<healthPowers.Length;i++)
		{
			currentWeigh += healthPowers[i].Wieght;
			if(randon < currentWeigh)
			{
				return healthPowers[i].Value;
			}
		}
		Debug.LogError("can not be here");
		return -1;
	}
	
	int GetRandomCount()
	{
		float randon = UnityEngine.Random.Range(0 , totalWeight);
		float currentWeigh = 0;
		for(int i=0;i<powers.Length;i++)
		{
			currentWeigh += powers[i].Wieght;
			if(randon < currentWeigh)
			{
				return powers[i].Value;
			}
		}
		Debug.LogError("can not be here");
		return -1;
	}
	
	/// <summary>
	/// Set when a turn starts and cleared only at the end of DelaySetState, so Update starts no
	/// second turn in the meantime; NonSerialized keeps Unity from saving it with the object.
	/// </summary>
	[NonSerialized]
	public bool b_ReadyToSendMessage  = false;
	private bool b_MoveOk = false;
	void Update () 
	{
		if(b_MoveOk && !b_ReadyToSendMessage)
		{
			if(Manager.State.Input == Manager.St_Self.GetState())
			{
				if(Manager.St_Self.myPetManager.list_EnemyPetsIndex.Count > 0)
				{
					b_ReadyToSendMessage = true;
					
					
					StartCoroutine(FirstDelay());
				}
			}
		}	
	}
	
	IEnumerator FirstDelay()
	{
		yield return null;
		Explode();
		StartCoroutine(DelaySetState());
	}
	
	/// <summary>
	/// Both this wait and SimulateBattleResult's 0.7 s wait start when Explode runs. This one must
	/// stay longer, or send_powers and send_counts are still unset when read here.
	/// </summary>
	IEnumerator DelaySetState()
	{
		yield return new WaitForSeconds(1.6f);
		BanPearlCount.Instance.AddSample(send_powers[0] , send_powers[1] , send_powers[2] , send_powers[3] , send_powers[4] , send_powers[5] , 1 , false , false , false , false , false , true);
		BanBattle.AttackButton(send_powers[0] , send_powers[1] , send_powers[2] , send_powers[3] , send_powers[4] , send_powers[5] , send_counts[0] , send_counts[1] , send_counts[2] , send_counts[3] , send_counts[4] , send_counts[5] , 3);
		Manager.St_Self.SetState( Manager.State.Connecting );
		
		b_ReadyToSendMessage = false;
	}
	
	public GameObject prefab_Explode;
	private void Explode()
	{
		// A pet's active skill fires only when SureAutoUseSkill allows it and its skill progress
		// has reached 1.
		foreach(int petPvpIndex in Manager.St_Self.myPetManager.list_OurPetsIndex)
		{
			PetBattleModel aPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(petPvpIndex);
			if(SureAutoUseSkill(aPBM))
			{
				if(aPBM.myStateView.GetSkillProcess() >= 1)
				{
					aPBM.ConfirmActiveSkill();
				}
			}
		}
		GameObject.Instantiate(prefab_Explode , transform.position + Vector3.back , Quaternion.identity);
		StartCoroutine(SimulateBattleResult());
	}
	
	/// <summary>
	/// Returns false when getIcePearTime reports true for the pet's index or when the pet has stun
	/// rounds left, and true otherwise. getIcePearTime comes from the tech battle's manager in a
	/// tech battle and from the PvE battle otherwise.
	/// </summary>
	bool SureAutoUseSkill(PetBattleModel aPBM)
	{
		float tempProcess = 0;
		if(	Manager.St_Self.b_IsTechBattle)
		{
			if(Manager.St_Self.myPvpManager.techBattle.getIcePearTime(aPBM.index , ref tempProcess))
			{
				return false;
			}
		}else
		{
			if(Manager.St_Self.myPveManager.battle.getIcePearTime(aPBM.index , ref tempProcess))
			{
				return false;
			}
		}
		
		if(aPBM.i_StunRounds > 0)
		{
			return false;
		}
		
		return true;
	}
	
	
	IEnumerator SimulateBattleResult()
	{
		yield return new WaitForSeconds(0.7f);
		// Slot 0 is rolled from healthPowers, slots 1 to 5 from powers.
		send_counts = new int[6];
		send_counts[0] = GetRandomHealthCount();
		for(int i=1;i<send_counts.Length;i++)
		{
			send_counts[i] = GetRandomCount();
		}

		send_powers = new float[6];
		// A slot below 3 gems adds no power. From 3 up, each extra gem adds 0.25, so a count of 5
		// gives 1 + 0.25 × 2 = 1.5.
		for(int i=0;i<send_counts.Length;i++)
		{
			if(send_counts[i] < 3)
				send_powers[i] = 0;
			else
				send_powers[i] = 1f + 0.25f * (send_counts[i] -3);
		}
		// Only slots with at least 3 gems launch FlyGuangDian, with the slot index first passed
		// through BanTools.TypeConvert.
		for(int i=0;i<send_counts.Length;i++)
		{
			if(send_counts[i] >= 3)
			{
				int type = i;
				BanTools.TypeConvert(ref type);
				Manager.St_Self.myAttackManager.FlyGuangDian(type , transform.position + Vector3.back , send_counts[i]);
			}
		}
	}
	
	private static BanAutoBattleManager _Instance;
	public static BanAutoBattleManager Instance{
		get{
			if(_Instance == null)
			{
				GameObject inst = BanNGUITool.CreateObj(PrefabLoader.getPrefab("Pack/AutoBattleManager" , LoadType.GAMEOBJECT), Manager.St_Self.go_MainPanel.transform);
				_Instance = inst.GetComponent<BanAutoBattleManager>();
				inst.transform.position = Manager.St_Self.go_AutoBattleManagerPos.transform.position;
			}
			return _Instance;
		}
	}
	
	/// <summary>
	/// Checks the field without touching Instance, whose getter would create the object. After
	/// ObjDestroy, Unity's destroyed-object null check makes this false.
	/// </summary>
	public static bool InUse()
	{
		if(_Instance != null)
			return true;
		return false;
	}
	
	public const float F_ShowDuring = 0.3f;
	public void Show()
	{
		
		Black.alpha = 0;
		TweenAlpha.Begin( Black.gameObject , F_ShowDuring , 1 ).ignoreTimeScale = false;
		Panel.transform.localPosition = new Vector3(-6 , 0 , 0);
		MiniItween.MoveTo( Panel.gameObject , Vector3.zero , F_ShowDuring , MiniItween.EasingType.EaseOutQuint , false).b_handleScaleTime = false;
		Invoke("MoveOk" , F_ShowDuring);
	}
	
	void MoveOk()
	{
		b_MoveOk = true;
	}
	
	/// <summary>
	/// Black and Panel are moved under the main panel first, so they outlive this object long
	/// enough to fade and slide back to x = -6 before their own delayed Destroy.
	/// </summary>
	public void ObjDestroy()
	{
		TweenAlpha.Begin( Black.gameObject , F_ShowDuring , 0 ).ignoreTimeScale = false;
		Black.transform.parent = Manager.St_Self.go_MainPanel.transform;
		Destroy(Black.gameObject , F_ShowDuring);
		
		Panel.transform.parent = Manager.St_Self.go_MainPanel.transform;
		Vector3 target = Panel.transform.localPosition;
		target.x = -6;
		MiniItween.MoveTo( Panel.gameObject , target , F_ShowDuring , MiniItween.EasingType.EaseOutQuint , false).b_handleScaleTime = false;
		Destroy(Panel.gameObject , F_ShowDuring);
		
		GameObject.Destroy(gameObject);
	}
}
