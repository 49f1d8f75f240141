/*
 * Wraps one pet in a battle and drives everything drawn for it. Our pets are 2D icons (myType
 * Icon) and enemies are 3D models (myType _3DModel), and almost every method branches on that
 * type. The constructors build a PBMStateView for hp and status display and replay buff state
 * saved in BanBattle's pet information lists. Battle actions then call the attack, skill and buff
 * methods, which fly icons or particle prefabs with MiniItween and use coroutines on
 * Manager.St_Self to show the result when the flight ends. Round counters such as i_TauntRounds
 * lose one per call to the matching *Effect method, which creates its effect object on first use
 * and removes it at zero. Skill icons raised above the pet live on a stack read and written
 * through go_SkillIcon.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain C# object, not a MonoBehaviour, so every coroutine here is started through
/// Manager.St_Self.StartCoroutine.
/// </summary>
public class PetBattleModel
{
	/// <summary>
	/// Battle slot of this pet, taken from pveIndex or pvpindex. It is the key used with the
	/// manager's pet lists, BanPvpBattle callbacks, BanEnemyPos and BanBattle.CastSkill.
	/// </summary>
	public int index;
	public enum Type
	{
		Icon,
		_3DModel,
	}
	/// <summary>
	/// Element code of the pet. GetCustomMadeType maps it when a hurt type is Others, TypeConvert
	/// turns it into an index into prefab_SkillAttackFX, and Hurt compares it through
	/// AttributeInfluence to pick a hit sound.
	/// </summary>
	public int attribute;
	public int attack;
	public int i_WeakenRound;//受灭神诀之击衰弱效果回合数
	public int i_StrongRound = 0;//神明效果回合数
	public int i_ScorpionRound = 0;//蝎化效果回合数
	/// <summary>
	/// Chooses the icon path or the model path in nearly every method; Icon needs go_Icon and
	/// _3DModel needs myPlayAnim_FX.
	/// </summary>
	public Type myType;
	/// <summary>
	/// Rest position of the icon, read once in the icon constructors. MoveUp, MoveDown, StandOut,
	/// StandIn and Recover's shake all return the icon here, so moving the icon elsewhere needs
	/// this value updated too.
	/// </summary>
	public Vector3 v3_Origin;
	public GameObject go_Icon;
	public PlayAnim_FX myPlayAnim_FX;
	public float f_PowerAddtion = 0;
	[System.NonSerialized]
	public int i_BeiMinLeftRounds = 0;
	/// <summary>
	/// Per-effect round counters. A restore stores the saved count plus one and the matching
	/// *Effect method subtracts one per call, showing its effect while the counter stays positive.
	/// </summary>
	[System.NonSerialized]
	public int i_LeafRounds = 0;
	[System.NonSerialized]
	public int i_TauntRounds = 0;
	[System.NonSerialized]
	public int i_BrokenRounds = 0;
	[System.NonSerialized]
	public int i_CalmRounds = 0;
	[System.NonSerialized]
	public int i_DamageAddRounds = 0;
	[System.NonSerialized]
	public int i_DamageReduceRounds = 0;
	[System.NonSerialized]
	public int i_AddAttackRounds = 0;
	[System.NonSerialized]
	public int i_BareRounds = 0;
	[System.NonSerialized]
	public int i_StunRounds = 0;
	[System.NonSerialized]
	public int i_MercyRounds = 0;
	[System.NonSerialized]
	public int i_EnemyDisableRounds = 0;
	/// <summary>
	/// Set to 1 when the charge effect first appears and back to 0 when a state 1 Attack spends it.
	/// </summary>
	[System.NonSerialized]
	public int i_ChargeCount = 0;
	[System.NonSerialized]
	public int i_EmpireDefendCount = 0;
	/// <summary>
	/// Shield object. For icons it is parented to go_Icon; for models it follows the model through
	/// FXAutoScale. ShieldEnable and GodFarmEffect each remove the other's object, so it and
	/// go_GodFarm don't coexist.
	/// </summary>
	[System.NonSerialized]
	public GameObject go_Shield;
	/// <summary>
	/// Effect objects owned by this model, one per buff. Each is created when first needed and
	/// dropped when its counter reaches zero, or when an icon pet dies.
	/// </summary>
	private GameObject go_Leaf;
	private GameObject go_Taunt;
	private GameObject go_Broken;
	private GameObject go_Calm;
	private GameObject go_AddAttack;
	private GameObject go_Bare;
	private GameObject go_DamageAdd;
	private GameObject go_DamageReduce;
	[System.NonSerialized]
	public GameObject go_Charge;
	[System.NonSerialized]
	public GameObject go_Mercy;
	[System.NonSerialized]
	public GameObject go_GodFarm;
	/// <summary>
	/// Holds a ShieldType value cast to int. ShieldEnable sets SHIELD and GodFarmEffect sets
	/// GODFARM; Hurt with targetGodFarm 0 and OnIconPetDie reset it to None. RecieveSheep reads it
	/// to restore the effect after swapping the model.
	/// </summary>
	public int i_ShieldType = 0;
	/// <summary>
	/// Number parsed from the model name or icon texture name before the swap to model 10000.
	/// RecieveSheep uses it to bring the original back when the rounds end.
	/// </summary>
	private int realModelIndex;
	[System.NonSerialized]
	public PBMStateView myStateView;
    /// <summary>
    /// Stack behind go_SkillIcon: the last element is the current skill icon.
    /// </summary>
    List<GameObject> _list_SkillIcon = new List<GameObject>();
	[HideInInspector]
	public int i_MaxSkillRoundNum = 0;//技能正常冷却回合
	[HideInInspector]
	public int i_LeftSkillRoundNum = 0;//技能剩余冷却回合数
	[HideInInspector]
	public int i_ActiveSkillID = 0;// 技能id
	[System.NonSerialized]
	public int petNumber;//宠物的编号
	[System.NonSerialized]
	public string petSkillname;//宠物的技能名字
	/// <summary>
	/// Kept only so UpdateSkillName can read the skill name again.
	/// </summary>
	Pet innerPet;

	public static Vector3 V3_HpTextOffset = new Vector3(0.45f, -0.55f, -0.5f);
	static Vector3 v3_HpOffset1 = new Vector3(0, -0.6f, 0);
	/// <summary>
	/// Offsets from an icon for the shield, leaf, taunt, charge, mercy and god farm objects and for
	/// flying skill icons. Shield and god farm share the right side, leaf takes the left and taunt
	/// the middle.
	/// </summary>
	public static Vector3 v3_ShieldOffset = new Vector3(0.35f, -0.26125f, 0);
	public static Vector3 v3_LeafOffset = new Vector3(-0.35f, -0.26125f, 0);
	public static Vector3 v3_TauntOffset = new Vector3(0f, -0.26125f, 0);
	public static Vector3 v3_ChargeOffset = new Vector3(0f, 0, 0);
	public static Vector3 v3_MercyOffset = new Vector3(0f, 0, 0);
	public static Vector3 v3_GodFarmOffset = new Vector3(0.35f, -0.26125f, 0);
	/// <summary>
	/// Builds an enemy shown as a 3D model. The state view is created at z -1000 under the main
	/// panel, and UpdatePos then places it. The model gets a collider and layer 9, and the lock
	/// manager refreshes so the enemy can be targeted. A totalHp of 0 only logs a warning.
	/// </summary>
	public PetBattleModel(Pet aPet, PlayAnim_FX myPlayAnim_FX)
	{
		innerPet = aPet;
		petNumber = aPet.number;
		petSkillname = GetSkillName(aPet);
		petNumber = aPet.number;
		myType = Type._3DModel;
		attack = aPet.att;
		index = aPet.pveIndex;
		attribute = aPet.attribute;
		this.myPlayAnim_FX = myPlayAnim_FX;
		// The state view must exist before the restore below, because the restored effects and
		// UpdatePos use it.
		myStateView = BanNGUITool.CreateObj(Manager.St_Self.prefab_PBMStateView, Vector3.back * 1000, Quaternion.identity,
			Manager.St_Self.go_MainPanel.transform).GetComponent<PBMStateView>();
        myStateView.Init(this,aPet.curHp,aPet.totalHp);
		if (aPet.totalHp == 0)
		{
			Debug.LogWarning("enemy pet hp is 0");
        }
		myStateView.UpdatePos();
        
        myPlayAnim_FX.GenerateCollider();
		myPlayAnim_FX.gameObject.layer = 9;
		Manager.St_Self.myPetManager.myLockEnemyManager.UpdateLock();

        
		//显示打框的buff异常
		if (BanBattle.myEnemyPetInfomation != null)
        {
			// Saved enemy buffs are matched on pvpIndex equal to this pet's pveIndex.
			foreach(var aEPI in BanBattle.myEnemyPetInfomation)
            {
				if(aEPI.pvpIndex == aPet.pveIndex)
                {
					// Each restored buff stores rounds + 1 and starts its *EffectIE, which waits
					// one frame and calls the effect once. That call creates the effect object and
					// subtracts one. Example: addAttackRound 2 gives 3, and after the first
					// AddAttackEffect the counter is 2 with the effect showing.
					if(aEPI.addAttackRound > 0)
                    {
						i_AddAttackRounds = aEPI.addAttackRound+1;
						Manager.St_Self.StartCoroutine(AddAttackEffectIE());
					}
					if (aEPI.bareRound > 0)
					{
						i_BareRounds = aEPI.bareRound + 1;
						Manager.St_Self.StartCoroutine(BareEffectIE());
					}
					if (aEPI.calmLeftRound > 0)
					{
						i_CalmRounds = aEPI.calmLeftRound + 1;
						Manager.St_Self.StartCoroutine(CalmEffectIE());
					}
					if (aEPI.continueRecoverRounds > 0)
					{
						// Leaf goes through LeafEffectIE with a zero delay, but the same plus-one
						// rule applies.
						i_LeafRounds = aEPI.continueRecoverRounds + 1;
						Manager.St_Self.StartCoroutine(LeafEffectIE(0));
					}
					if (aEPI.damageAddRounds > 0)
					{
						i_DamageAddRounds = aEPI.damageAddRounds + 1;
						Manager.St_Self.StartCoroutine(DamageAddEffectIE());
					}
					if (aEPI.damageReduceRounds > 0)
					{
						i_DamageReduceRounds = aEPI.damageReduceRounds + 1;
						Manager.St_Self.StartCoroutine(DamageReduceEffectIE());
					}
				}
            }
        }
    }

	/// <summary>
	/// The socket PVP prototype (PVP2.PvpManager2) builds its icons from the server's PetInfo and
	/// follows their hp and deaths through the server's events.
	/// </summary>
	public int i_Index;
	/// <summary>
	/// Hp tracked only for models built from SFS PetInfo. The other constructors leave it 0, and
	/// their state view holds the hp.
	/// </summary>
	public int i_CurHp;

	/// <summary>
	/// Lightweight icon model for server PetInfo. No state view is created and no layer is set, so
	/// methods that use myStateView would find it null. SetHp and Die need only hp and the icon.
	/// </summary>
	public PetBattleModel(SFS.Proto.PetInfo aPetInfo, GameObject go_Icon)
	{
		petNumber = aPetInfo.id;
		myType = Type.Icon;
		attack = aPetInfo.atk;
		index = i_Index = aPetInfo.pvpindex;
		i_CurHp = aPetInfo.hp;
		this.go_Icon = go_Icon;
		v3_Origin = go_Icon.transform.position;
	}

	public void SetHp(int hp)
	{
		i_CurHp = hp;
	}

	/// <summary>
	/// Drawn faded, as a pet that starts the battle dead.
	/// </summary>
	public void Die()
	{
		i_CurHp = 0;
		// The alpha passed is F_AttackAnimTime, so the icon is drawn at 0.3 opacity. The icon
		// constructor and OnIconPetDie use the same faded look for dead pets.
		MiniItween.SetVertexColor(go_Icon, new V4(1, 1, 1, F_AttackAnimTime), false);
	}

	/// <summary>
	/// Builds one of our pets as a 2D icon on layer 8. A dead pet (curHp &lt;= 0) is dropped from
	/// the manager by pvp index and faded, and its skill progress and skill icons are stripped. A
	/// living pet has its saved state replayed from BanBattle.myOurPetInfomation. In both cases,
	/// when g_B_UseBall is false, the pet's active skill and remaining cooldown are added to
	/// BanPvpBattle's skill bar.
	/// </summary>
	public PetBattleModel(Pet aPet,GameObject go_Icon)
	{
		innerPet = aPet;
		petNumber = aPet.number;
		petSkillname = GetSkillName(aPet);
        myType = Type.Icon;
		attack = aPet.att;
		index = aPet.pveIndex;
		attribute = aPet.attribute;
		this.go_Icon = go_Icon;
		v3_Origin = go_Icon.transform.position;
		this.go_Icon.layer = 8;
		myStateView = BanNGUITool.CreateObj(Manager.St_Self.prefab_PBMStateView, Vector3.back * 1000, Quaternion.identity,
			Manager.St_Self.go_MainPanel.transform).GetComponent<PBMStateView>();
        myStateView.Init(this, aPet.curHp, aPet.totalHp);
		myStateView.UpdatePos();
		if (aPet.curHp <= 0)
        {
			Manager.St_Self.myPetManager.ExtraRemovePetBattleModelUsePvpIndex(aPet.pveIndex);
			MiniItween.SetVertexColor(go_Icon, new V4(1, 1, 1, F_AttackAnimTime), false);
			SetSkillProcessPercent(0, false);
			if (go_FullSkillEffect != null)
			{
				GameObject.Destroy(go_FullSkillEffect);
				go_FullSkillEffect = null;
			}
			// go_SkillIcon is non-null exactly when _list_SkillIcon has items, so this guard
			// clears every stacked icon, not just the top one.
			if (go_SkillIcon != null)
			{
				foreach (var go_SkillIcon in _list_SkillIcon)
				{
					GameObject.Destroy(go_SkillIcon);
				}
				if (_list_SkillIcon != null && _list_SkillIcon.Count > 0)
					_list_SkillIcon.Clear();
			}
		}
        else
        {
            //显示打框的buff异常
			if (BanBattle.myOurPetInfomation != null)
			{
				foreach (var aOPI in BanBattle.myOurPetInfomation)
				{
					if (aOPI.pveIndex == aPet.pveIndex)
					{
						// shieldType 1 restores a shield and 2 a god farm. Each of those calls
						// removes the other's object.
						if (aOPI.shieldType == 1)
						{
							this.ShieldEnable();
						}
						else if (aOPI.shieldType == 2)
						{
							GodFarmEffect();
						}
						if (aOPI.enemyDisableRound > 0)
						{
							i_EnemyDisableRounds = aOPI.enemyDisableRound + 1;
							EnemyDisableEffect();
						}
						if (aOPI.tauntRounds > 0)
						{
							i_TauntRounds = aOPI.tauntRounds + 1;
							this.TauntEffect();
						}
						if (aOPI.brokenRounds > 0)
						{
							i_BrokenRounds = aOPI.brokenRounds + 1;
							this.BrokenEffect();
						}
						if (aOPI.mercyRounds > 0)
						{
							i_MercyRounds = aOPI.mercyRounds + 1;
							this.MercyEffect();
						}
						if (aOPI.continueRecoverRounds > 0)
						{
							i_LeafRounds = aOPI.continueRecoverRounds + 1;
							this.LeafEffect();
						}
						// skillProcess -1 means no saved progress. A value of 1 or more also
						// starts the full-skill effect.
						if (aOPI.skillProcess != -1)
						{
							myStateView.SetSkillProcessBarDelay(aOPI.skillProcess);
							if (aOPI.skillProcess >= 1)
							{
								OnSkillFull();
							}
						}
						// castSkillID -1 means no skill was being cast; any other value raises
						// that skill's icon above the pet again.
						if (aOPI.castSkillID != -1)
						{
							ActiveSkillIcon(aOPI.castSkillID);
						}
						// Charge has no round count: any positive chargeCount just shows the
						// effect and sets i_ChargeCount to 1.
						if (aOPI.chargeCount > 0)
						{
							ChargeEffect();
						}
						if (aOPI.empireDefendLeftRound > 0)
						{
							i_EmpireDefendCount = aOPI.empireDefendLeftRound + 1;
							ShowEmpireDefendEffect();
						}
						if (aOPI.stunRound > 0)
						{
							i_StunRounds = aOPI.stunRound + 1;
							EnemyStunEffect(0);
						}
						if (aOPI.weakenRound > 0)
						{
							i_WeakenRound = aOPI.weakenRound + 1;
							this.WeakenEffect();
						}
						// Strong and scorpion rounds are stored with their extra one but no effect
						// call, so StrongEffect and ScorpionEffect consume that extra round on
						// their first call.
						if (aOPI.strongRound > 0)
						{
							i_StrongRound = aOPI.strongRound + 1;
						}
						if (aOPI.scorpionRound > 0)
						{
							i_ScorpionRound = aOPI.scorpionRound + 1;
						}

						//----------冰珠元气方面
						if (aOPI.icePieceLeftRound > 0 ||
							 aOPI.enhanceBWHLeftRound > 0 ||
							 aOPI.roarLeftRound > 0)
						{
							// The state view gets all three counts and shows them through
							// RecieveGood whenever at least one of them is positive.
							myStateView.i_IcePieceLeftRound = aOPI.icePieceLeftRound;
							myStateView.i_EnhanceBWHLeftRound = aOPI.enhanceBWHLeftRound;
							myStateView.i_RoarLeftRound = aOPI.roarLeftRound;
							myStateView.RecieveGood();
						}
					}
				}
			}
        }
        //往技能条上添加显示
        if (BanBattle.g_B_UseBall == false)
        {
            // Tech battles take the info from the pvp manager's techBattle, other battles from the
            // pve battle; both are looked up by pveIndex. pSkill is checked for null, and a pet
            // without one is registered with skill id 0. leftRound is read without a check.
            PetInformation _PetInformation = null;
            if (Manager.St_Self.b_IsTechBattle)
            {
            
                _PetInformation = Manager.St_Self.myPvpManager.techBattle.getPetInfo(aPet.pveIndex, true);
            }
            else 
            {
                _PetInformation = Manager.St_Self.myPveManager.battle.getPetInfo(aPet.pveIndex);
            }
			int id = 0;
			if(_PetInformation.pSkill != null)
				id = _PetInformation.pSkill.id;
			BanPvpBattle.Instance.AddSkill(id, go_Icon.transform.position, 
				_PetInformation.leftRound, 
				aPet.pveIndex);
        }
}

	/// <summary>
	/// 读取Debuff的信息
	/// </summary>
	/// <param name="list_DeBuffInfo"></param>
	public void ReadDebuffInfo(List<DeBuffInfo> list_DeBuffInfo)
	{
		// Routes each server debuff id to the state view. Ids 4 to 8 become other-debuff kinds 1
		// to 5, and ids 13 to 15 pass their own id as the kind. Ids 0 and 12 both show poison, and
		// 10 goes through RecieveSheep so the model or icon is swapped. Id 11 and any unlisted id
		// are ignored.
		foreach (var aDeBuffInfo in list_DeBuffInfo)
		{
			switch (aDeBuffInfo.debufId)
			{
				case 0://毒
					myStateView.RecievePoison(aDeBuffInfo.round, aDeBuffInfo.skillId);
					break;
				case 1://封印
					myStateView.RecieveSealed(aDeBuffInfo.round, aDeBuffInfo.skillId);
					break;
				case 2://冻结
					myStateView.RecieveFrozen(aDeBuffInfo.round, aDeBuffInfo.skillId);
					break;
				case 3://病
					myStateView.RecieveDisease(aDeBuffInfo.round, aDeBuffInfo.skillId);
					break;
				case 4://攻守
					myStateView.ReciveveOtherDebuff(aDeBuffInfo.round, aDeBuffInfo.skillId, 0, 1);
					break;
				case 5://进退
					myStateView.ReciveveOtherDebuff(aDeBuffInfo.round, aDeBuffInfo.skillId, 0, 2);
					break;
				case 6://自然
					myStateView.ReciveveOtherDebuff(aDeBuffInfo.round, aDeBuffInfo.skillId, 0, 3);
					break;
				case 7://防御
					myStateView.ReciveveOtherDebuff(aDeBuffInfo.round, aDeBuffInfo.skillId, 0, 4);
					break;
				case 8://攻击
					myStateView.ReciveveOtherDebuff(aDeBuffInfo.round, aDeBuffInfo.skillId, 0, 5);
					break;
				case 9://定身
					myStateView.RecieveStun(aDeBuffInfo.round, aDeBuffInfo.skillId);
					break;
				case 10://变羊
					RecieveSheep(aDeBuffInfo.round, aDeBuffInfo.skillId);
					break;
				case 12://中毒
					myStateView.RecievePoison(aDeBuffInfo.round, aDeBuffInfo.skillId);
					break;
				case 13://虚弱
					myStateView.ReciveveOtherDebuff(aDeBuffInfo.round, aDeBuffInfo.skillId, 0, aDeBuffInfo.debufId);
					break;
				case 14://神明
					myStateView.ReciveveOtherDebuff(aDeBuffInfo.round, aDeBuffInfo.skillId, 0, aDeBuffInfo.debufId);
					break;
				case 15://蝎化
					myStateView.ReciveveOtherDebuff(aDeBuffInfo.round, aDeBuffInfo.skillId, 0, aDeBuffInfo.debufId);
					break;

			}
		}
	}


	/// <summary>
	/// 施加变羊状态
	/// </summary>
	/// <param name="list_SheepClass"></param>
	public void CastSheep(List<BanSheepClass> list_SheepClass)
	{
		foreach (var aBSC in list_SheepClass)
		{
            // Targets are looked up by pvp index, so each entry is applied to its target's model,
            // not to this one. A missing target only logs.
            var pbm = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBSC.target);
            if (pbm != null)
            {
                pbm.RecieveSheep(aBSC.round, aBSC.skill);
            }
            else
            {

                Debug.LogError("can not come here");
            }
		}
	}

	/// <summary>
	/// 收到变羊攻击
	/// </summary>
	/// <param name="curRound"></param>
	/// <param name="skillID"></param>
	public void RecieveSheep(int curRound, int skillID)
	{
		// Model path: the model object itself is swapped, because the replacement comes from
		// StageManager.GenerateEnemy(10000). curRound > 0 swaps to model 10000, and 0 or less
		// swaps back to realModelIndex.
		if (myType == Type._3DModel)
		{
			if (curRound > 0)
			{

				// A name already containing 10000 means the swap has happened. Returning here also
				// skips the state view update and shield restore at the end.
				if (myPlayAnim_FX.name.Contains("10000"))
				{
					return;
				}
				else if (!myPlayAnim_FX.name.StartsWith("10000"))
				{
					try
					{

						// Reads the number between a two-character prefix and a trailing
						// 7-character "(clone)" suffix. Example: the 13-character name
						// ab1234(Clone) gives Substring(2, 13 - 7 - 2) = Substring(2, 4), which is
						// 1234. A parse failure only logs and leaves realModelIndex at its
						// previous value.
						realModelIndex = int.Parse(myPlayAnim_FX.name.Substring(2, myPlayAnim_FX.name.Length - "(clone)".Length - 2));
					}
					catch (Exception)
					{
						Debug.LogError(myPlayAnim_FX.name + " is wrong");
					}
					// The new model is added to StageManager's enemy list, takes the old model's
					// position, and gets its own collider and layer 9 below.
					var play = StageManager.Instance.GenerateEnemy(10000);
					StageManager.Instance.list_Enemy.Add(play);
					play.b_StandAlone = true;
					play.transform.position = myPlayAnim_FX.transform.position;
					// The new model is sized from the old model's width. Scaleplate_Wide 3.5 gives
					// 3.5 / 1.75 = 2, so its transform and all three scale plates are doubled.
					var scale = myPlayAnim_FX.Scaleplate_Wide / 1.75f;
					// The old model is destroyed and myPlayAnim_FX now points at the new one.
					// Other objects that still hold the old PlayAnim_FX see a destroyed object.
					GameObject.Destroy(myPlayAnim_FX.gameObject);
					myPlayAnim_FX = play;
					myPlayAnim_FX.transform.localScale *= scale;
					myPlayAnim_FX.Scaleplate_Wide *= scale;
					myPlayAnim_FX.Scaleplate_Long *= scale;
					myPlayAnim_FX.Scaleplate_Height *= scale;
					myPlayAnim_FX.gameObject.layer = 9;
					myPlayAnim_FX.GenerateCollider();
					myPlayAnim_FX.Skill();
					myPlayAnim_FX.DelayDisableStandAlone();
					// 播放一个特效...
					EmptyLoad.CreateObj(StageManager.Instance.prefab_ChangeSheepFX, myPlayAnim_FX.transform.position, Quaternion.identity);
				}
				else
				{
					Debug.Log("already sheep");
				}
			}
			else
			{
				if (myPlayAnim_FX.name.Contains("10000"))
				{
					// The restore uses realModelIndex from the earlier parse. The restored model
					// is not rescaled.
					var play = StageManager.Instance.GenerateEnemy(realModelIndex);
					StageManager.Instance.list_Enemy.Add(play);
					play.b_StandAlone = true;
					play.transform.position = myPlayAnim_FX.transform.position;
					GameObject.Destroy(myPlayAnim_FX.gameObject);
					myPlayAnim_FX = play;
					myPlayAnim_FX.gameObject.layer = 9;
					myPlayAnim_FX.GenerateCollider();
					myPlayAnim_FX.DelayDisableStandAlone();
					EmptyLoad.CreateObj(StageManager.Instance.prefab_ChangeSheepFX, myPlayAnim_FX.transform.position, Quaternion.identity);
				}
				else
				{
					Debug.Log("already normal model");
				}
			}
			// Because the model object may have changed, shield or god farm state is applied again
			// from i_ShieldType.
			myStateView.RevieveSheep(curRound, skillID);
			if (this.i_ShieldType == (int)ShieldType.SHIELD)
			{
				this.ShieldEnable();
			}
			else if (this.i_ShieldType == (int)ShieldType.GODFARM)
			{
				this.GodFarmEffect();
			}
		}
		else
		{
			// Icon path: the GameObject is kept and only its SXImage animation changes. The
			// original number is read from the texture name from index 5 onward; for example, a
			// name abcde123 gives 123.
			if (curRound > 0)
			{

                //播放变羊动画
                string imageName = go_Icon.renderer.sharedMaterial.mainTexture.name;

				if (go_Icon.renderer.sharedMaterial.mainTexture.name.Contains("10000"))
				{
                    //因为是一样的所以不用改
					return;
				}
				else {
					try
					{

                        this.realModelIndex = int.Parse(imageName.Substring(5, imageName.Length - 5));
					}
					catch (System.Exception)
					{
                        Debug.LogError(imageName + " is wrong");
					}
					SXImage sxComp = go_Icon.GetComponent<SXImage>();
					if(sxComp != null)
                    {
                        sxComp.PlayAnim("10000");
                        // 播放一个特效...
						EmptyLoad.CreateObj(StageManager.Instance.prefab_ChangeSheepFX_2D, go_Icon.transform.position + Vector3.back, Quaternion.identity);
                    }
                    else
                    {
						Debug.LogWarning("can not find SXImage");
                    }
				}
            }
            else
            {
                // Only a texture name containing 10000 is changed back, by playing realModelIndex
                // as the animation name.
                string imageName = go_Icon.renderer.sharedMaterial.mainTexture.name;
				if (imageName.Contains("10000"))
				{
					SXImage sxComp = go_Icon.GetComponent<SXImage>();
					if (sxComp != null)
					{
						sxComp.PlayAnim("" + realModelIndex);
						// 播放一个特效...
						EmptyLoad.CreateObj(StageManager.Instance.prefab_ChangeSheepFX_2D, go_Icon.transform.position + Vector3.back, Quaternion.identity);
					}
					else
					{
						Debug.LogWarning("can not find SXImage");
					}
				}
				else {
					Debug.Log("already normal picture");

				}
            }
            myStateView.RevieveSheep(curRound, skillID);
		}
	}

	/// <summary>
	/// 添加生命回复
	/// </summary>
	/// <param name="aBAOSCR"></param>
	public void AddContinueRecoverTo(float animatingTime, BattleActionOnceSkillContinueRecover aBAOSCR)
    {
		//添加显示
		if (myType == Type._3DModel)
		{
			// The caster animates first: a model plays Skill, an icon hops, sparks and plays a
			// sound. Then each target's leaf counter is set to the given rounds, and LeafEffectIE
			// applies the first round after animatingTime, when the flying icon arrives. No one is
			// added here, unlike the constructors' restore, so 3 rounds leave the counter at 2
			// after that first call.
			Debug.LogWarning("3D Model does not have AddContinueRecoverTo");
			myPlayAnim_FX.Skill();
		}
		else
		{
			MoveUp();
			Spark();
			Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_AddShieldSound);
		}
		foreach (var target in aBAOSCR.list_TargetContinueRecoverIndex)
		{
			var targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(target);
			//添加技能效果
			targetPBM.i_LeafRounds = aBAOSCR.i_ContinueRecoverRounds;
			Manager.St_Self.StartCoroutine(targetPBM.LeafEffectIE(animatingTime));
			//添加技能图标飞行
			GameObject skillIcon = GenerateSkillIcon(aBAOSCR.i_SkillID);
			if (this.myType == Type._3DModel)
			{
				Vector3 startPos = GetWorldPosInScreen();
				startPos.z = -4.5f;
				skillIcon.transform.position = startPos;
				MiniItween.MoveTo(skillIcon, targetPBM.GetWorldPosInScreen(), animatingTime, MiniItween.EasingType.Normal, true).b_handleScaleTime = true;
			}
			else
			{
				// Icon casters launch from 0.8 above the icon at z -4.5, the depth
				// GetWorldPosInScreen uses. They aim at the target plus v3_ShieldOffset.
				Vector3 startPos = go_Icon.transform.position + Vector3.up * F_SkillIconOffset; 
				startPos.z = -4.5f;
				skillIcon.transform.position = startPos;
				MiniItween.MoveTo(skillIcon, targetPBM.GetWorldPosInScreen() + v3_ShieldOffset, animatingTime, MiniItween.EasingType.Normal, true).b_handleScaleTime = true;
			}
			MiniItween fadeTween = MiniItween.VertexColorTo(skillIcon, new V4(1, 1, 1, 0), F_AttackAnimTime, MiniItween.EasingType.Normal, false);
			fadeTween.f_DelayTime = animatingTime;
			fadeTween.b_handleScaleTime = true;
			Vector3 temp = skillIcon.transform.localScale;
			MiniItween.ScaleTo(skillIcon, temp * 0.5f, F_AttackAnimTime, MiniItween.EasingType.Normal).b_handleScaleTime = true;
            GameObject.Destroy(skillIcon, animatingTime + F_AttackAnimTime);
        }

		// The caster's raised active-skill icon, if any, fades out; assigning null then pops it
		// off the stack.
		if (go_SkillIcon != null)
		{
			DisappearIconEffect(go_SkillIcon);
			go_SkillIcon = null;
		}
	}
	
	/// <summary>
	/// 蓄力攻击
	/// </summary>
	/// <param name="animatingTime"></param>
	/// <param name="aBAOSDM"></param>
	public void AddMercyTo(float animatingTime, BattleActionOnceSkillDoMercy aBAOSDM)
	{
		//添加显示
		if (myType == Type._3DModel)
		{
			// Same flow as AddContinueRecoverTo, with mercy rounds and MercyEffectIE. Here the
			// shield sound plays for model and icon casters alike.
			myPlayAnim_FX.Skill();
		}
		else
		{
			MoveUp();
			Spark();
		}
		Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_AddShieldSound);
		foreach (var target in aBAOSDM.list_TargetMercy)
		{
			var targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(target);
			//添加技能效果
			targetPBM.i_MercyRounds = aBAOSDM.i_Round;
			Manager.St_Self.StartCoroutine(targetPBM.MercyEffectIE(animatingTime));
			//添加技能图标飞行
			GameObject skillIcon = GenerateSkillIcon(aBAOSDM.i_SkillID);
			if (this.myType == Type._3DModel)
			{
				Vector3 startPos = GetWorldPosInScreen();
				startPos.z = -4.5f;
				skillIcon.transform.position = startPos;
				MiniItween.MoveTo(skillIcon, targetPBM.GetWorldPosInScreen(), animatingTime, MiniItween.EasingType.Normal, true).b_handleScaleTime = true;
			}
			else
			{
				Vector3 startPos = go_Icon.transform.position + Vector3.up * F_SkillIconOffset;
				startPos.z = -4.5f;
				skillIcon.transform.position = startPos;
				MiniItween.MoveTo(skillIcon, targetPBM.GetWorldPosInScreen() + v3_MercyOffset, animatingTime, MiniItween.EasingType.Normal, true).b_handleScaleTime = true;
			}
			MiniItween fadeTween = MiniItween.VertexColorTo(skillIcon, new V4(1, 1, 1, 0), F_AttackAnimTime, MiniItween.EasingType.Normal, false);
			fadeTween.f_DelayTime = animatingTime;
			fadeTween.b_handleScaleTime = true;
			Vector3 temp = skillIcon.transform.localScale;
			MiniItween.ScaleTo(skillIcon, temp * 0.5f, F_AttackAnimTime, MiniItween.EasingType.Normal).b_handleScaleTime = true;
			GameObject.Destroy(skillIcon, animatingTime + F_AttackAnimTime);
		}

		if (go_SkillIcon != null)
		{
			DisappearIconEffect(go_SkillIcon);
			go_SkillIcon = null;
		}
	}

	/// <summary>
	/// 添加挑衅
	/// </summary>
	/// <param name="aBAOST"></param>
	public void AddTauntTo(float animatingTime, BattleActionOnceSkillTaunt aBAOST)
	{
		//添加显示
		if (myType == Type._3DModel)
		{
			// Same flow for taunt: targets get i_TauntRounds and TauntEffectIE, and icon casters
			// aim at v3_TauntOffset.
			myPlayAnim_FX.Skill();
		}
		else
		{
			MoveUp();
			Spark();
			Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_AddShieldSound);
		}
		foreach (var target in aBAOST.list_TargetTauntIndex)
		{
			var targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(target);
			//添加技能效果
			targetPBM.i_TauntRounds = aBAOST.i_TauntRounds;
			Manager.St_Self.StartCoroutine(targetPBM.TauntEffectIE(animatingTime));
			//添加技能图标飞行
			GameObject skillIcon = GenerateSkillIcon(aBAOST.i_SkillID);
			if (this.myType == Type._3DModel)
			{
				Vector3 startPos = GetWorldPosInScreen();
				startPos.z = -4.5f;
				skillIcon.transform.position = startPos;
				MiniItween.MoveTo(skillIcon, targetPBM.GetWorldPosInScreen(), animatingTime, MiniItween.EasingType.Normal, true).b_handleScaleTime = true;
			}
			else if (this.myType == Type.Icon)
			{
				Vector3 startPos = go_Icon.transform.position + Vector3.up * F_SkillIconOffset;  
				startPos.z = -4.5f;
				skillIcon.transform.position = startPos;
				MiniItween.MoveTo(skillIcon, targetPBM.GetWorldPosInScreen() + v3_TauntOffset, animatingTime, MiniItween.EasingType.Normal, true).b_handleScaleTime = true;
			}
			MiniItween fadeTween = MiniItween.VertexColorTo(skillIcon, new V4(1, 1, 1, 0), F_AttackAnimTime, MiniItween.EasingType.Normal, false);
			fadeTween.f_DelayTime = animatingTime;
			fadeTween.b_handleScaleTime = true;
			Vector3 temp = skillIcon.transform.localScale;
			MiniItween.ScaleTo(skillIcon, temp * 0.5f, F_AttackAnimTime, MiniItween.EasingType.Normal).b_handleScaleTime = true;
            GameObject.Destroy(skillIcon, animatingTime + F_AttackAnimTime);
        }

		if (go_SkillIcon != null)
		{
			DisappearIconEffect(go_SkillIcon);
			go_SkillIcon = null;
		}
	}

	/// <summary>
	/// 添加护盾
	/// </summary>
	/// <param name="aBAOSS"></param>
	public void AddShieldTo(float animatingTime, BattleActionOnceSkillShield aBAOSS)
	{
		//添加显示
		if (myType == Type._3DModel)
		{
			// Same flow for shields, which have no round count: ShieldEnableIE turns the shield on
			// when the icon arrives.
			myPlayAnim_FX.Skill();
		}
		else
		{
			MoveUp();
			Spark();
			Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_AddShieldSound);
		}
		foreach (var target in aBAOSS.list_TargetShieldIndex)
		{
			var targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(target);
			//添加技能效果
			Manager.St_Self.StartCoroutine(targetPBM.ShieldEnableIE(animatingTime));
			//添加技能图标飞行
			GameObject skillIcon = GenerateSkillIcon(aBAOSS.i_SkillID);
			if (this.myType == Type._3DModel)
			{
				Vector3 startPos = GetWorldPosInScreen();
				startPos.z = -4.5f;
				skillIcon.transform.position = startPos;
				MiniItween.MoveTo(skillIcon, targetPBM.GetWorldPosInScreen(), animatingTime, MiniItween.EasingType.Normal, true).b_handleScaleTime = true;
			}
			else
			{
				Vector3 startPos = go_Icon.transform.position + Vector3.up * F_SkillIconOffset; 
				startPos.z = -4.5f;
				skillIcon.transform.position = startPos;
				MiniItween.MoveTo(skillIcon, targetPBM.GetWorldPosInScreen() + v3_ShieldOffset, animatingTime, MiniItween.EasingType.Normal, true).b_handleScaleTime = true;
			}
			MiniItween fadeTween = MiniItween.VertexColorTo(skillIcon, new V4(1, 1, 1, 0), F_AttackAnimTime, MiniItween.EasingType.Normal, false);
			fadeTween.f_DelayTime = animatingTime;
			fadeTween.b_handleScaleTime = true;
			Vector3 temp = skillIcon.transform.localScale;
			MiniItween.ScaleTo(skillIcon, temp * 0.5f, F_AttackAnimTime, MiniItween.EasingType.Normal).b_handleScaleTime = true;
			GameObject.Destroy(skillIcon, animatingTime + F_AttackAnimTime);
		}
		if (go_SkillIcon != null)
		{
			DisappearIconEffect(go_SkillIcon);
			go_SkillIcon = null;
		}
	}

	#region 技能延迟产生
	/// <summary>
	/// Each of these waits animatingTime so the effect appears when the flying skill icon lands;
	/// the effect method does the counting.
	/// </summary>
	public IEnumerator ShieldEnableIE(float animatingTime)
	{
		yield return new WaitForSeconds(animatingTime);
		ShieldEnable();
	}

	public IEnumerator LeafEffectIE(float animatingTime)
	{
		yield return new WaitForSeconds(animatingTime);
		LeafEffect();
	}

	public IEnumerator TauntEffectIE(float animatingTime)
	{
		yield return new WaitForSeconds(animatingTime);
		TauntEffect();
	}

	public IEnumerator MercyEffectIE(float animatingTime)
	{
		yield return new WaitForSeconds(animatingTime);
		MercyEffect();
	}

	public IEnumerator EmpireDefendEffectIE(float animatingTime)
	{
		// Unlike the others, this one removes the skill icon before the wait, not after.
		DisappearSkillIcon();
		yield return new WaitForSeconds(animatingTime);
		ShowEmpireDefendEffect();
    }
    #endregion



	#region 持续性回复
	public void LeafEffect()
	{
		// Consumes one round per call and shows the leaf. When that leaves 0, the object is
		// destroyed 0.5 s later, so a counter of 1 gives only a short appearance.
		if (i_LeafRounds > 0)
		{
			--i_LeafRounds;
			if (myType == Type._3DModel)
			{
				if (go_Leaf == null)
				{
					go_Leaf = EmptyLoad.CreateObj(BanBattle.prefab_AddHpContinue, myPlayAnim_FX.transform.position, Quaternion.identity);
					go_Leaf.GetComponent<FXAutoScale>().FindPlayAnim(myPlayAnim_FX);
				}
				Vector3 temp = go_Leaf.transform.localScale;
            }
			else if (myType == Type.Icon)
			{
				if (go_Leaf == null)
				{
					go_Leaf = EmptyLoad.CreateObj(Manager.St_Self.prefab_LeafDebuff, go_Icon.transform.position + Vector3.back * 2 + v3_LeafOffset, Quaternion.identity);
				}
				// The icon leaf pulses: scaled to 1.1 times, then eased back to its scale over 0.2
				// s.
				Vector3 temp = go_Leaf.transform.localScale;
				float chaos = 1.1f;
				go_Leaf.transform.localScale = temp * chaos;
				MiniItween.ScaleTo(go_Leaf, temp, 0.2f, MiniItween.EasingType.EaseOutQuint).b_handleScaleTime = true;
			}
			if (i_LeafRounds == 0)
			{
				GameObject.Destroy(go_Leaf, 0.5f);
				go_Leaf = null;
			}
		}
	}
	#endregion


	//↓↓↓↓↓ 蓄力 ↓↓↓↓↓
	public void MercyEffect()
	{
		// Icons only report through the state view's RecieveGood, on every call. Models keep
		// go_Mercy while rounds remain after the decrement and destroy it once they reach 0.
		// Starting from 1, a model therefore never creates the effect.
		if (i_MercyRounds > 0)
		{
			--i_MercyRounds;
			if (myType == Type.Icon)
			{
				myStateView.RecieveGood();
			}
            else
            {
				if (i_MercyRounds > 0)
				{
					if (go_Mercy == null)
					{
						go_Mercy = EmptyLoad.CreateObj(BanBattle.prefab_Mercy_3D, myPlayAnim_FX.transform.position, Quaternion.identity);
						FXAutoScale autoScale = go_Mercy.GetComponent<FXAutoScale>();
						if (autoScale != null)
						{
							autoScale.InputCharacer = myPlayAnim_FX;
                        }
                        else
                        {
							Debug.LogError("can not find autoScale");
                        }
					}
				}
				else{
					if (go_Mercy != null)
					{
						GameObject.Destroy(go_Mercy);
						go_Mercy = null;
					}
				}

			}

		}
	}
	
	//↑↑↑↑↑ 蓄力 ↑↑↑↑↑

	//↓↓↓↓↓ 禁用 ↓↓↓↓↓
	void UpdateIconColor()
	{
		// Color priority for the icon: disabled shows red, otherwise stunned shows 50% grey,
		// otherwise white. No other counter changes the color. An SXImage is required on go_Icon.
		if (i_EnemyDisableRounds > 0)
		{
			go_Icon.GetComponent<SXImage>().SetColor(Color.red);
        }
        else if(i_StunRounds > 0)
        {
			go_Icon.GetComponent<SXImage>().SetColor(new Color(0.5f, 0.5f, 0.5f, 1));
        }
        else
        {
			go_Icon.GetComponent<SXImage>().SetColor(Color.white);
        }
	}
	public void EnemyDisableEffect()
    {
		// Icons only: consumes one round and recolors. The icon leaves red on the call that
		// reaches 0.
		if (i_EnemyDisableRounds > 0)
		{
			if (myType == Type.Icon)
			{
				--i_EnemyDisableRounds;
				UpdateIconColor();
				myStateView.RecieveBad();
			}
            else
            {
				Debug.LogError("something wrong");
            }
		}
	}
	//↑↑↑↑↑ 禁用 ↑↑↑↑↑

	//↓↓↓↓↓ 神农田 ↓↓↓↓↓
	public void GodFarmEffect()
    {
		// Marks god farm as the active shield type and creates its object once. It then removes
		// any plain shield through ShieldDisable, so the two never show together.
		i_ShieldType = (int)ShieldType.GODFARM;
		if (go_GodFarm == null)
		{
			if (myType == Type.Icon)
			{
				go_GodFarm = EmptyLoad.CreateObj(BanBattle.prefab_GodFarm, go_Icon.transform.position + Vector3.back * 2 + v3_GodFarmOffset, Quaternion.identity);
			}
			else
			{
				go_GodFarm = EmptyLoad.CreateObj(BanBattle.prefab_GodFarm_3D, myPlayAnim_FX.transform.position, Quaternion.identity);
				FXAutoScale tag = go_GodFarm.GetComponent<FXAutoScale>();
				tag.InputCharacer = myPlayAnim_FX;
			}
		}
		ShieldDisable();
	}
	//↑↑↑↑↑ 神农田 ↑↑↑↑↑
	//↓↓↓↓↓ 不屈 ↓↓↓↓↓
	IEnumerator BareEffectIE()
	{
		// yield return null defers the effect by one frame after the coroutine starts.
		yield return null;
		BareEffect();
	}

	public void BareEffect()
	{
		// Model-only effect. On icons it logs but still consumes the round. The FX object is
		// removed through FXAutoScale.DeleteSelf when the counter reaches 0.
		if (i_BareRounds > 0)
		{
			if (myType == Type._3DModel)
			{
				if (go_Bare == null)
				{
					go_Bare = EmptyLoad.CreateObj(BanBattle.prefab_Bare, myPlayAnim_FX.transform.position, Quaternion.identity);
					go_Bare.GetComponent<FXAutoScale>().FindPlayAnim(myPlayAnim_FX);
				}
			}
			else
			{
				Debug.LogError("something wrong");
			}
			i_BareRounds--;
			if (i_BareRounds == 0 && myType == Type._3DModel)
			{
				FXAutoScale tag = go_Bare.GetComponent<FXAutoScale>();
				if (tag != null)
				{
					tag.DeleteSelf();
				}
				go_Bare = null;
			}
		}
	}
	//↑↑↑↑↑ 不屈 ↑↑↑↑↑
	//↓↓↓↓↓ 守护 减伤 ↓↓↓↓↓
	IEnumerator DamageReduceEffectIE()
	{
		yield return null;
		DamageReduceEffect();
	}

	public void DamageReduceEffect()
	{
		// Same round handling as BareEffect, for the damage-reduction FX.
		if (i_DamageReduceRounds > 0)
		{
			if (myType == Type._3DModel)
			{
				if (go_DamageReduce == null)
				{
					go_DamageReduce = EmptyLoad.CreateObj(BanBattle.prefab_DamageReduce, myPlayAnim_FX.transform.position, Quaternion.identity);
					go_DamageReduce.GetComponent<FXAutoScale>().FindPlayAnim(myPlayAnim_FX);
				}
			}
			else
			{
				Debug.LogError("something wrong");
			}
			--i_DamageReduceRounds;
			if (i_DamageReduceRounds == 0)
			{
				Debug.LogError("i_DamageReduceRounds:" + i_DamageReduceRounds);
				if (myType == Type._3DModel)
				{
					FXAutoScale tag = go_DamageReduce.GetComponent<FXAutoScale>();
					if (tag != null)
					{
						tag.DeleteSelf();
					}
					go_DamageReduce = null;
				}
			}
		}
	}
	//↑↑↑↑↑ 守护 ↑↑↑↑↑
	//↓↓↓↓↓ 怨念 伤害 ↓↓↓↓↓
	IEnumerator DamageAddEffectIE()
	{
		yield return null;
		DamageAddEffect();
	}

	public void DamageAddEffect()
	{
		// Same round handling as BareEffect, for the damage-add FX.
		if (i_DamageAddRounds > 0)
		{
			if (myType == Type._3DModel)
			{
				if (go_DamageAdd == null)
				{
					go_DamageAdd = EmptyLoad.CreateObj(BanBattle.prefab_DamageAdd, myPlayAnim_FX.transform.position, Quaternion.identity);
					go_DamageAdd.GetComponent<FXAutoScale>().FindPlayAnim(myPlayAnim_FX);
				}
			}
			else
			{
				Debug.LogError("something wrong");
			}
			--i_DamageAddRounds;
			if (i_DamageAddRounds == 0 && myType == Type._3DModel)
			{
				FXAutoScale tag = go_DamageAdd.GetComponent<FXAutoScale>();
				if (tag != null)
				{
					tag.DeleteSelf();
				}
				go_DamageAdd = null;
			}
		}
	}
	//↑↑↑↑↑ 怨念 ↑↑↑↑↑
	//↓↓↓↓↓ 增攻 ↓↓↓↓↓
	IEnumerator AddAttackEffectIE()
	{
		yield return null;
		AddAttackEffect();
	}

	public void AddAttackEffect()
	{
		// Models show FX until the counter reaches 0. Icons instead call RecieveGood on every
		// call, and once more on the call that reaches 0.
		if (i_AddAttackRounds > 0)
		{
			if (myType == Type._3DModel)
			{
				if (go_AddAttack == null)
				{
					go_AddAttack = EmptyLoad.CreateObj(BanBattle.prefab_AddAttack, myPlayAnim_FX.transform.position, Quaternion.identity);
					go_AddAttack.GetComponent<FXAutoScale>().FindPlayAnim(myPlayAnim_FX);
				}
			}
			else
			{
				myStateView.RecieveGood();
			}
			--i_AddAttackRounds;
			if (i_AddAttackRounds == 0 )
			{
				if (myType == Type._3DModel)
				{
					
					FXAutoScale tag = go_AddAttack.GetComponent<FXAutoScale>();
					if (tag != null)
					{
						tag.DeleteSelf();
					}
					go_AddAttack = null;
				}
				else
				{
					myStateView.RecieveGood();
				}
			}
		}
	}

	//↑↑↑↑↑ 增攻 ↑↑↑↑↑
	//↓↓↓↓↓ 灵静 ↓↓↓↓↓
	IEnumerator CalmEffectIE()
	{
		yield return null;
		CalmEffect();
	}
	public void CalmEffect()
	{
		// Same round handling as BareEffect, for the calm FX.
		if (i_CalmRounds > 0)
		{
			if (myType == Type._3DModel)
			{
				if (go_Calm == null)
				{
					go_Calm = EmptyLoad.CreateObj(BanBattle.prefab_Calm, myPlayAnim_FX.transform.position, Quaternion.identity);
					go_Calm.GetComponent<FXAutoScale>().FindPlayAnim(myPlayAnim_FX);
				}
			}
			else
			{
				Debug.LogError("something wrong");
			}
			--i_CalmRounds;
			if (i_CalmRounds == 0 && myType == Type._3DModel)
			{
				FXAutoScale tag = go_Calm.GetComponent<FXAutoScale>();
				if (tag != null)
				{
					tag.DeleteSelf();
				}
				go_Calm = null;
			}
		}
	}
	//↑↑↑↑↑ 灵静 ↑↑↑↑↑
	//↓↓↓↓↓ 破 ↓↓↓↓↓
	public void BrokenEffect()
	{
		// Models show FX. Icons call RecieveBad on each call and again at expiry, mirroring
		// AddAttackEffect.
		if (i_BrokenRounds > 0)
		{
			if (myType == Type._3DModel)
			{
				if (go_Broken == null)
				{
					go_Broken = EmptyLoad.CreateObj(BanBattle.prefab_GuardBrokenLong, myPlayAnim_FX.transform.position, Quaternion.identity);
					go_Broken.GetComponent<FXAutoScale>().FindPlayAnim(myPlayAnim_FX);
				}
			}
			else if (myType == Type.Icon)
			{
				myStateView.RecieveBad();
			}
			i_BrokenRounds--;
			if (i_BrokenRounds == 0 )
			{
				if (myType == Type._3DModel)
				{
					FXAutoScale tag = go_Broken.GetComponent<FXAutoScale>();
					if (tag != null)
					{
						tag.DeleteSelf();
					}
					go_Broken = null;

				}
				else if (myType == Type.Icon)
				{
					myStateView.RecieveBad();
				}
			}
		}
	}
	//↑↑↑↑↑ 破 ↑↑↑↑↑
	//↓↓↓↓↓ 嘲讽 ↓↓↓↓↓
	public void TauntEffect()
	{
		// Both types show an object: the model through FXAutoScale, the icon as a pulsing marker
		// at v3_TauntOffset. The icon marker is destroyed 0.5 s after the last round.
		if (i_TauntRounds > 0)
		{
			if (myType == Type._3DModel)
			{
				if (go_Taunt == null)
				{
					go_Taunt = EmptyLoad.CreateObj(BanBattle.prefab_Taunt, myPlayAnim_FX.transform.position, Quaternion.identity);
					go_Taunt.GetComponent<FXAutoScale>().FindPlayAnim(myPlayAnim_FX);
				}
			}
			else if (myType == Type.Icon)
			{
				if (go_Taunt == null)
				{
					go_Taunt = EmptyLoad.CreateObj(Manager.St_Self.prefab_TauntDebuff, go_Icon.transform.position + Vector3.back * 2 + v3_TauntOffset, Quaternion.identity);
				}
				Vector3 temp = go_Taunt.transform.localScale;
				float chaos = 1.1f;
				go_Taunt.transform.localScale = temp * chaos;
				MiniItween.ScaleTo(go_Taunt, temp, 0.2f, MiniItween.EasingType.EaseOutQuint).b_handleScaleTime = true;
			}
			i_TauntRounds--;
			if (i_TauntRounds == 0)
			{
				if (myType == Type._3DModel)
				{
					FXAutoScale tag = go_Taunt.GetComponent<FXAutoScale>();
					if (tag != null)
					{
						tag.DeleteSelf();
					}
					go_Taunt = null;
				}
				else if (myType == Type.Icon)
				{
					GameObject.Destroy(go_Taunt, 0.5f);
					go_Taunt = null;
				}
			}
		}
	}
	//↑↑↑↑↑ 嘲讽 ↑↑↑↑↑

	//↓↓↓↓↓ 盾 ↓↓↓↓↓
	public void ShieldEnable()
	{
		// Can be called repeatedly; the object is created once. For icons each call re-places it
		// 0.6 along -z from the icon (F_ShowSkillTo_Part2 used as a distance) plus
		// v3_ShieldOffset, parents it and replays a 0.5 s bounce from zero scale. Any god farm
		// object is destroyed.
		i_ShieldType = (int)ShieldType.SHIELD;
		if (myType == Type._3DModel)
		{
			if (go_Shield == null)
			{
				go_Shield = EmptyLoad.CreateObj(BanBattle.prefab_Shield, GetWorldPos(), Quaternion.identity);
				go_Shield.GetComponent<FXAutoScale>().FindPlayAnim(myPlayAnim_FX);
			}
		}
		else
		{
			if (go_Shield == null)
			{
				go_Shield = EmptyLoad.CreateObj(Manager.St_Self.prefab_Shield);
			}
			go_Shield.transform.position = go_Icon.transform.position + Vector3.back * F_ShowSkillTo_Part2 + v3_ShieldOffset;
			go_Shield.transform.parent = go_Icon.transform;
			Vector3 temp = go_Shield.transform.localScale;
			go_Shield.transform.localScale = Vector3.zero;
			MiniItween.ScaleTo(go_Shield, temp, 0.5f, MiniItween.EasingType.Bounce3).b_handleScaleTime = true;
		}
		if (go_GodFarm != null)
		{
			GameObject.Destroy(go_GodFarm);
			go_GodFarm = null;
		}
	}

	public void ShieldDisable()
	{
		// Leaves i_ShieldType unchanged. Icons shrink the shield to zero and destroy it after the
		// same 0.5 s; models delete it through FXAutoScale. The reference is cleared at once, so a
		// following ShieldEnable creates a new object.
		if (go_Shield != null)
		{
			if (myType == Type.Icon)
			{
				MiniItween.ScaleTo(go_Shield, Vector3.zero, 0.5f, MiniItween.EasingType.Bounce3).b_handleScaleTime = true;
				GameObject.Destroy(go_Shield, 0.5f);
				go_Shield = null;
			}
			else if (myType == Type._3DModel)
			{
				FXAutoScale tag = go_Shield.GetComponent<FXAutoScale>();
				if (tag != null)
				{
					
					tag.DeleteSelf();
				}
				go_Shield = null;
			}
		}
	}
	public void ShieldEffect()
	{
		// Only a visual absorb flash: a prefab under the main panel fades to alpha 0 over 1 s and
		// is then destroyed. Without a shield object it just warns.
		if (myType == Type.Icon)
		{
			if (go_Shield != null)
			{
				GameObject go_ShiedAbsorb = BanNGUITool.CreateObj(Manager.St_Self.prefab_ShieldAbsorb, go_Icon.transform.position + Vector3.back * 0.7f, Quaternion.identity
					, Manager.St_Self.go_MainPanel.transform);
				float time = 1;
				TweenAlpha.Begin(go_ShiedAbsorb, time, 0).ignoreTimeScale = false;
				GameObject.Destroy(go_ShiedAbsorb, time);
			}
			else
			{
				Debug.LogWarning("go_Shield == null");
			}
		}
		else if (myType == Type._3DModel)
		{
			if (go_Shield != null)
			{
				GameObject go_ShiedAbsorb = BanNGUITool.CreateObj(Manager.St_Self.prefab_ShieldAbsorb, GetWorldPosInScreen() + Vector3.back * 0.7f, Quaternion.identity
					, Manager.St_Self.go_MainPanel.transform);
				float time = 1;
				TweenAlpha.Begin(go_ShiedAbsorb, time, 0).ignoreTimeScale = false;
				GameObject.Destroy(go_ShiedAbsorb, time);
			}
			else
			{
				Debug.LogWarning("go_Shield == null");
			}
		}
	}
	//↑↑↑↑↑ 盾 ↑↑↑↑↑

	public void ShowEmpireDefendEffect()
	{
		// Counts down the empire-defend rounds; only icons show anything.
		if (i_EmpireDefendCount > 0)
		{
			--i_EmpireDefendCount;
			if (myType == Type.Icon)
			{
				myStateView.RecieveGood();
			}
        }

	}
	/// <summary>
	/// 攻击等待
	/// </summary>
	/// <param name="duration"></param>
	/// <returns></returns>
	private IEnumerator PauseForAnim(float duration)
	{
		// Only waits. Callers that start it continue at once, so it delays nothing after the call.
		yield return new WaitForSeconds(duration);
	}
	public void AttackFireFrame(PetBattleModel target, float animatingTime = 1)
	{
		// Launches FX 9 from the attacker to the top of the target (degree 1). The FX is destroyed
		// when it arrives.
		Vector3 startPos = GetWorldPos_3D();
		Vector3 endPos = target.GetWorldPos_3D(1);
		GameObject skillAttack = EmptyLoad.CreateObj(Manager.St_Self.prefab_SkillAttackFX[9],
			startPos, Quaternion.identity
			);
		MiniItween.MoveTo(skillAttack, endPos, animatingTime, MiniItween.EasingType.Normal, true).b_handleScaleTime = true;
		GameObject.Destroy(skillAttack, animatingTime);

	}
	public void AttackNormalSkill(PetBattleModel _target, float animatingTime = 1)
	{
		Vector3 startPos = GetWorldPos_3D();
		Vector3 endPos = _target.GetWorldPos_3D();
		// TypeConvert maps the element to an FX index. The particle systems are handed to
		// DisableParticleSystem with animatingTime, and the object is destroyed 1.5 s after
		// arrival.
		int customAttribute = attribute; BanTools.TypeConvert(ref customAttribute);
		if(myType == Type.Icon)
        {
			MoveUp();
		}
		GameObject skillAttack = EmptyLoad.CreateObj(Manager.St_Self.prefab_SkillAttackFX[customAttribute],
			startPos, Quaternion.identity
			);
		MiniItween.MoveTo(skillAttack, endPos, animatingTime, MiniItween.EasingType.Normal, true).b_handleScaleTime = true;
		ParticleSystem[] particleArray = skillAttack.GetComponentsInChildren<ParticleSystem>();
		Manager.St_Self.DisableParticleSystem(particleArray, animatingTime);
		GameObject.Destroy(skillAttack, animatingTime + 1.5f);
	}

	public void AttackStun(PetBattleModel _target, float animatingTime = 1)
	{
		Vector3 startPos = GetWorldPos_3D();
		Vector3 endPos = _target.GetWorldPos_3D(0.5f);
		GameObject skillAttack = EmptyLoad.CreateObj(BanBattle.prefab_Stun,
			startPos, Quaternion.identity
			);
		if (myType == Type.Icon)
		{
			// Icon attackers flip the stun FX 180 degrees around Y.
			skillAttack.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		}
		MiniItween.MoveTo(skillAttack, endPos, animatingTime, MiniItween.EasingType.Normal, true).b_handleScaleTime = true;
		GameObject.Destroy(skillAttack, animatingTime);
	}
	public void BangAttack(PetBattleModel _target, float animatingTime = 1)
	{
		Vector3 startPos = GetWorldPosInScreen();
		startPos.z = 0;
		GameObject skillAttack = EmptyLoad.CreateObj(BanBattle.prefab_Bang,
			startPos, Quaternion.identity
			);
		// FromToRotation is given two positions, so the FX is turned from the direction of the
		// start point to the direction of the target point, both measured from the world origin.
		skillAttack.transform.localRotation = Quaternion.FromToRotation(startPos, _target.GetWorldPosInScreen());
		MiniItween.MoveTo(skillAttack, _target.GetWorldPosInScreen(), animatingTime, MiniItween.EasingType.Normal, true).b_handleScaleTime = true;
		GameObject.Destroy(skillAttack, animatingTime);
		Manager.St_Self.StartCoroutine(PauseForAnim(animatingTime));
	}
	public void DisableAttack(PetBattleModel _target, float animatingTime = 1)
	{
		Vector3 startPos = GetWorldPosInScreen();
		startPos.z = 0;
		GameObject skillAttack = EmptyLoad.CreateObj(BanBattle.prefab_Disable,
			startPos, Quaternion.identity
			);
		skillAttack.transform.localRotation = Quaternion.FromToRotation(startPos, _target.GetWorldPosInScreen());
		MiniItween.MoveTo(skillAttack, _target.GetWorldPosInScreen(), animatingTime, MiniItween.EasingType.Normal, true).b_handleScaleTime = true;
		GameObject.Destroy(skillAttack, animatingTime);
	}

	public void AttackWeaken(PetBattleModel _target, float animatingTime = 1)
	{
		// The rotation is built the same way as in BangAttack, from the two screen-plane
		// positions.
		GameObject skillAttack = EmptyLoad.CreateObj(BanBattle.prefab_Weaken, GetWorldPosInScreen(), Quaternion.FromToRotation(GetWorldPosInScreen(), _target.GetWorldPosInScreen()));
		MiniItween.MoveTo(skillAttack, _target.GetWorldPosInScreen(), animatingTime, MiniItween.EasingType.Normal, true).b_handleScaleTime = true;
		GameObject.Destroy(skillAttack, animatingTime);
	}

	public void HolyAttack(PetBattleModel _target, float animatingTime = 1)
	{
		Vector3 startPos = GetWorldPos_3D();
		Vector3 endPos = _target.GetWorldPos_3D();
		
		GameObject skillAttack = EmptyLoad.CreateObj(BanBattle.prefab_Holy,
			startPos, Quaternion.identity
			);
		MiniItween.MoveTo(skillAttack, endPos, animatingTime, MiniItween.EasingType.Normal, true).b_handleScaleTime = true;
		GameObject.Destroy(skillAttack, animatingTime);
	}
	public void AttackStrong(PetBattleModel _target, float animatingTime = 1)
	{
		GameObject skillAttack = EmptyLoad.CreateObj(BanBattle.prefab_Strong, GetWorldPosInScreen(), Quaternion.FromToRotation(GetWorldPosInScreen(), _target.GetWorldPosInScreen()));
		MiniItween.MoveTo(skillAttack, _target.GetWorldPosInScreen(), animatingTime, MiniItween.EasingType.Normal, true).b_handleScaleTime = true;
		GameObject.Destroy(skillAttack, animatingTime);
	}
	public void AttackScorpion(PetBattleModel _target, float animatingTime = 1)
	{
        
		GameObject skillAttack = EmptyLoad.CreateObj(BanBattle.prefab_Scorpion, GetWorldPosInScreen(), Quaternion.identity);
        Manager.St_Self.StartCoroutine(PauseForAnim(1));
		MiniItween.MoveTo(skillAttack, _target.GetWorldPosInScreen(), animatingTime, MiniItween.EasingType.Normal, true).b_handleScaleTime = true;
		GameObject.Destroy(skillAttack, animatingTime);
	}

	public void ChangePearlEffect()
	{
		Vector3 startPos = GetWorldPosInScreen();
		startPos.z = 0;
		// The FX is created at the prefab's own position and bound to the model with FindPlayAnim,
		// so it needs a 3D model.
		GameObject skillAttack = EmptyLoad.CreateObj(BanBattle.prefab_ZhuanZhu
			);
		skillAttack.GetComponent<FXAutoScale>().FindPlayAnim(myPlayAnim_FX);
	}
	IEnumerator EnemyStunEffectIE(float time, int skillID)
	{
		// After the delay one stun round is consumed. Icons recolor and report bad status; models
		// pass the remaining rounds to the state view.
		yield return new WaitForSeconds(time);
		if (i_StunRounds > 0)
		{
			--i_StunRounds;
			if (myType == Type.Icon)
			{
				UpdateIconColor();
				myStateView.RecieveBad();
			}
            else
            {
				myStateView.RecieveStun(i_StunRounds, skillID);
			}
		}
	}
	/// <summary>
	/// 敌人颤抖
	/// </summary>
	/// <param name="time"></param>
	public void EnemyStunEffect(float time = 0, int skillID = 3331)
	{
		Manager.St_Self.StartCoroutine(EnemyStunEffectIE(time, skillID));
	}

	public void WeakenEffect()
	{
		// Icons only; consumes one weaken round. UpdateIconColor does not look at weaken, so only
		// the state view reflects it.
		if (i_WeakenRound > 0 && myType == Type.Icon)
		{
			--i_WeakenRound;
			UpdateIconColor();
			myStateView.RecieveBad();
		}
	}

	public void StrongEffect()
	{
		// Icons only; consumes one strong round and reports good status.
		if (i_StrongRound > 0 && myType == Type.Icon)
		{
			--i_StrongRound;
			UpdateIconColor();
			myStateView.RecieveGood();
		}
	}
	public void ScorpionEffect()
	{
		// Icons only; consumes one scorpion round and reports bad status.
		if (i_ScorpionRound > 0 && myType == Type.Icon)
		{
			--i_ScorpionRound;
			myStateView.RecieveBad();
		}
	}

	#region 显示技能-到自己身上
	/// <summary>
	/// Total time of the ShowSkillTo sequence. The three Part constants split it 0.2 / 0.6 / 0.2,
	/// which gives a 0.3 s spread, a 0.9 s flight and a 0.3 s fade.
	/// </summary>
	public static float F_ShowSkillToTime { get { return 1.5f; } }
	/// <summary>
	/// Pops one icon per skill out of this pet and holds them in a small formation. It then flies
	/// them to the pet at targetIndex and fades them there. ShowSkillToIE and ShowSkillToIE2 chain
	/// the three phases.
	/// </summary>
	public void ShowSkillTo(int[] skillIDs, int targetIndex)
	{
		MoveUp();
		Spark();
		Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_PassiveSkillEffect);
		Vector3[] targetPos = new Vector3[skillIDs.Length];
		GameObject[] go_Skills = new GameObject[skillIDs.Length];
		Vector3 selfPos = GetWorldPosInScreen();
		float animTime1 = F_ShowSkillToTime * F_ShowSkillTo_Part1;
		// With leftShiftAmount 1.6, the side offset is 1 / 1.6 / 2 = 0.3125 and the row step is 1
		// / 1.6 = 0.625. Two icons sit side by side, a third goes above the middle, and a fourth
		// completes a second row. Positions are set only for 1 to 4 icons.
		float leftShiftAmount = 1.6f;

		if (skillIDs.Length == 1)
		{
			targetPos[0] = selfPos;
		}
		else if (skillIDs.Length == 2)
		{
			targetPos[0] = selfPos + Vector3.left / leftShiftAmount / 2;
			targetPos[1] = selfPos + Vector3.right / leftShiftAmount / 2;
		}
		else if (skillIDs.Length == 3)
		{
			targetPos[0] = selfPos + Vector3.left / leftShiftAmount / 2;
			targetPos[1] = selfPos + Vector3.right / leftShiftAmount / 2;
			targetPos[2] = selfPos + Vector3.up / leftShiftAmount;
		}
		else if (skillIDs.Length == 4)
		{
			targetPos[0] = selfPos + Vector3.left / leftShiftAmount / 2;
			targetPos[1] = selfPos + Vector3.right / leftShiftAmount / 2;
			targetPos[2] = selfPos + Vector3.up / leftShiftAmount + Vector3.left / leftShiftAmount / 2;
			targetPos[3] = selfPos + Vector3.up / leftShiftAmount + Vector3.right / leftShiftAmount / 2;
		}

		for (int i = 0; i < skillIDs.Length; i++)
		{
			GameObject go_Skill = GenerateSkillIcon(skillIDs[i]);
			go_Skills[i] = go_Skill;
			go_Skill.transform.position = selfPos;
			MiniItween.MoveTo(go_Skill, targetPos[i], animTime1, MiniItween.EasingType.EaseOutQuart, false).b_handleScaleTime = true;
			// Icons grow from zero to 0.65 of the prefab's scale while they spread.
			Vector3 temp = go_Skill.transform.localScale * 0.65f;

			go_Skill.transform.localScale = Vector3.zero;
			MiniItween.ScaleTo(go_Skill, temp, animTime1, MiniItween.EasingType.EaseOutQuart).b_handleScaleTime = true;

		}
		Manager.St_Self.StartCoroutine(ShowSkillToIE(animTime1, go_Skills, targetIndex));
	}

	IEnumerator ShowSkillToIE(float delayTime, GameObject[] go_Skills, int targetIndex)
	{
		yield return new WaitForSeconds(delayTime);

		float animTime2 = F_ShowSkillToTime * F_ShowSkillTo_Part2;
		// The target is resolved by pvp index only now, after the spread.
		PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(targetIndex);
		Vector3 targetPos = targetPBM.GetWorldPosInScreen();
		foreach (var aGo in go_Skills)
		{
			MiniItween.MoveTo(aGo, targetPos, animTime2, MiniItween.EasingType.EaseOutQuint).b_handleScaleTime = true;
		}

		Manager.St_Self.StartCoroutine(ShowSkillToIE2(animTime2, go_Skills));
	}
	IEnumerator ShowSkillToIE2(float delayTime, GameObject[] go_Skills)
	{
		yield return new WaitForSeconds(delayTime);
		float disappearTime = F_ShowSkillToTime * F_ShowSkillTo_Part3;
		foreach (var aGo in go_Skills)
		{
			MiniItween.VertexColorTo(aGo, new V4(1, 1, 1, 0), disappearTime, MiniItween.EasingType.Normal, false).b_handleScaleTime = true;
			GameObject.Destroy(aGo, disappearTime);
		}
	}

	#endregion
	#region 技能直接向上显示
	/// <summary>
	/// 技能向上
	/// </summary>
	/// <param name="skillIDs"></param>
	public void ShowSKillUpper(int[] skillIDs)
	{
		MoveUp();
		Spark();
		Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_PassiveSkillEffect);
		Vector3[] targetPos;
		GameObject[] go_Skills;
		Vector3 selfPos;
		float animTime1;
		// The loop runs at most twice. More than 4 ids are cut to the first one and the layout is
		// rebuilt for that one. An empty array leaves the arrays empty, so nothing is spawned.
		while (true)
		{
			targetPos = new Vector3[skillIDs.Length];
			go_Skills = new GameObject[skillIDs.Length];
			selfPos = GetWorldPosInScreen();
			// F_ShowSkillTo_Part2 is used directly as a 0.6 s spread time, not as a share of
			// F_ShowSkillToTime.
			animTime1 = F_ShowSkillTo_Part2;
			float leftShiftAmount = 1.6f;

			if (skillIDs.Length == 1)
			{
				targetPos[0] = selfPos;
				break;
			}
			else if (skillIDs.Length == 2)
			{
				targetPos[0] = selfPos + Vector3.left / leftShiftAmount / 2;
				targetPos[1] = selfPos + Vector3.right / leftShiftAmount / 2;
				break;
			}
			else if (skillIDs.Length == 3)
			{
				targetPos[0] = selfPos + Vector3.left / leftShiftAmount / 2;
				targetPos[1] = selfPos + Vector3.right / leftShiftAmount / 2;
				targetPos[2] = selfPos + Vector3.up / leftShiftAmount;
				break;
			}
			else if (skillIDs.Length == 4)
			{
				targetPos[0] = selfPos + Vector3.left / leftShiftAmount / 2;
				targetPos[1] = selfPos + Vector3.right / leftShiftAmount / 2;
				targetPos[2] = selfPos + Vector3.up / leftShiftAmount + Vector3.left / leftShiftAmount / 2;
				targetPos[3] = selfPos + Vector3.up / leftShiftAmount + Vector3.right / leftShiftAmount / 2;
				break;
			}
            else if (skillIDs.Length > 4)
            {
				skillIDs = new int[] { skillIDs[0] };
            }
            else
            {
				break;
            }
		}

    for (int i = 0; i < skillIDs.Length; i++)
		{
			
            
			GameObject go_Skill = GenerateSkillIcon(skillIDs[i]);
			go_Skills[i] = go_Skill;
			go_Skill.transform.position = selfPos;
			// Icons end 0.8 higher than in ShowSkill, so they sit above the pet rather than on it.
			MiniItween.MoveTo(go_Skill, targetPos[i] + Vector3.up * F_SkillIconOffset, animTime1, MiniItween.EasingType.EaseOutQuart, false).b_handleScaleTime = true;
			Vector3 temp = go_Skill.transform.localScale * 0.65f;

			go_Skill.transform.localScale = Vector3.zero;
			MiniItween.ScaleTo(go_Skill, temp, animTime1, MiniItween.EasingType.EaseOutQuart).b_handleScaleTime = true;

		}
		Manager.St_Self.StartCoroutine(ShowSkillDelayToDisappear(animTime1, go_Skills));
	}

	/// <summary>
	/// 显示技能 (这个不是显示主动技能 是主动技能之外的显示)
	/// </summary>
	/// <returns></returns>
	public void ShowSkill(int[] skillIDs)
	{

		// Same layout and timing as ShowSKillUpper, with the icons centred on the pet.
		MoveUp();
		Spark();
		Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_PassiveSkillEffect);
		Vector3[] targetPos;
		GameObject[] go_Skills;
		Vector3 selfPos;
		float animTime1;
		while (true)
		{
			targetPos = new Vector3[skillIDs.Length];
			go_Skills = new GameObject[skillIDs.Length];
			selfPos = GetWorldPosInScreen();
			animTime1 = F_ShowSkillTo_Part2;
			float leftShiftAmount = 1.6f;

			if (skillIDs.Length == 1)
			{
				targetPos[0] = selfPos;
				break;
			}
			else if (skillIDs.Length == 2)
			{
				targetPos[0] = selfPos + Vector3.left / leftShiftAmount / 2;
				targetPos[1] = selfPos + Vector3.right / leftShiftAmount / 2;
				break;
			}
			else if (skillIDs.Length == 3)
			{
				targetPos[0] = selfPos + Vector3.left / leftShiftAmount / 2;
				targetPos[1] = selfPos + Vector3.right / leftShiftAmount / 2;
				targetPos[2] = selfPos + Vector3.up / leftShiftAmount;
				break;
			}
			else if (skillIDs.Length == 4)
			{
				targetPos[0] = selfPos + Vector3.left / leftShiftAmount / 2;
				targetPos[1] = selfPos + Vector3.right / leftShiftAmount / 2;
				targetPos[2] = selfPos + Vector3.up / leftShiftAmount + Vector3.left / leftShiftAmount / 2;
				targetPos[3] = selfPos + Vector3.up / leftShiftAmount + Vector3.right / leftShiftAmount / 2;
				break;
			}
			else if (skillIDs.Length > 4)
			{
				skillIDs = new int[] { skillIDs[0] };
			}
			else
			{
				break;
			}
		}

		for (int i = 0; i < skillIDs.Length; i++)
		{
			GameObject go_Skill = GenerateSkillIcon(skillIDs[i]);
			go_Skills[i] = go_Skill;
			go_Skill.transform.position = selfPos;
			MiniItween.MoveTo(go_Skill, targetPos[i], animTime1, MiniItween.EasingType.EaseOutQuart, false).b_handleScaleTime = true;
			Vector3 temp = go_Skill.transform.localScale * 0.65f;

			go_Skill.transform.localScale = Vector3.zero;
			MiniItween.ScaleTo(go_Skill, temp, animTime1, MiniItween.EasingType.EaseOutQuart).b_handleScaleTime = true;

		}
		Manager.St_Self.StartCoroutine(ShowSkillDelayToDisappear(animTime1, go_Skills));
	}
	IEnumerator ShowSkillDelayToDisappear(float delayTime, GameObject[] go_Skills)
	{
		// Once the spread ends, every icon fades over F_AttackAnimTime and is destroyed at the end
		// of the fade.
		yield return new WaitForSeconds(delayTime);
		float disappearTime = F_AttackAnimTime;
		foreach (var aGo in go_Skills)
		{
			MiniItween.VertexColorTo(aGo, new V4(1, 1, 1, 0), disappearTime, MiniItween.EasingType.Normal, false).b_handleScaleTime = true;
			GameObject.Destroy(aGo, disappearTime);
		}
	}


	#endregion
	/// <summary>
	/// 回复
	/// </summary>
	/// <param name="leftHp">Left hp.</param>
	public void Recover(int leftHp)
    {
        // Both types set the new hp and spawn the recover FX at z -5. Icons also shake 0.05
        // sideways for 0.5 s around v3_Origin.
        if (myType == Type.Icon)
        {
			MiniItween.Shake(go_Icon, new Vector3(0.05f, 0, 0), 0.5f, MiniItween.EasingType.Normal, v3_Origin).b_handleScaleTime = true;
			myStateView.SetHp(leftHp);

			EmptyLoad.CreateObj(Manager.St_Self.prefab_2DIconBeRecoveredFX
				, new Vector3(go_Icon.transform.position.x, go_Icon.transform.position.y, -5), Quaternion.identity);
			if (Music.St_Self != null)
			{
				Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_OurPetRecover);
			}
        }
        else
        {
			myStateView.SetHp(leftHp);
			Vector3 tempPos = GetWorldPosInScreen();
			tempPos.z = -5;
            EmptyLoad.CreateObj(Manager.St_Self.prefab_2DIconBeRecoveredFX
				, tempPos, Quaternion.identity);
			if (Music.St_Self != null)
			{
				Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_OurPetRecover);
			}
		}
    }

	/// <summary>
	/// 攻击
	/// </summary>
	/// <param name="aBAOH"></param>
	public void Attack(float animatingTime, PetBattleModel targetPBM, BattleActionOnceHurt aBAOH)
	{
		// Normal attack from a hurt record; state 0 selects the curve-dot form.
		Attack(animatingTime, targetPBM, aBAOH.i_PrimitiveHurtHp, aBAOH.i_FinalHurtHp, aBAOH.i_LeftHp, aBAOH.i_ShieldEnergy, aBAOH.i_GodFarm, 0, aBAOH.myType);
    }

	/// <summary>
	/// 攻击
	/// </summary>
	public void Attack(float animatingTime, PetBattleModel targetPBM, int primitiveDamage, int finalDamage,
		int targetLeftHp, int targetShieldEnergy, int targetGodFarm, int state, BattleActionOnceHurt.Type banType)
	{
		// state picks the attack form. 0 sends a BanCurveLine dot carrying the whole hurt payload
		// and schedules no Hurt here. 2 fires FX 7 and pops the skill icon enlarged; 1 fires FX 8
		// and spends the charge. Both 1 and 2 apply Hurt after animatingTime through AttackDelay.
		// Any other state only animates the attacker, and a null target returns before anything
		// shows.
		if (targetPBM == null)
			return;
		if (targetPBM.myType == Type._3DModel && targetPBM.myPlayAnim_FX == null)
		{
			Debug.LogError("number:" + targetPBM.index);
		}

		if (myType == Type.Icon)
		{
			MoveUp();
			Spark();
			if(Music.St_Self!=null)
			{
				Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_OurPetAttack);
			}

		}
		else
		{
			myPlayAnim_FX.Attack(true);
		}

		if (state == 0)
		{
			

			// The dot prefab is chosen by hurt type, or by this pet's element when the type is
			// Others. Both ends of its path are at half height.
			int customMadeType = GetCustomMadeType(banType);
			GameObject dot = EmptyLoad.CreateObj(Manager.St_Self.prefab_Dian[customMadeType],
			GetWorldPosInScreen(0.5f), Quaternion.identity);
			BanCurveLine aBCL = dot.GetComponent<BanCurveLine>();
			aBCL.targetPos = targetPBM.GetWorldPosInScreen(0.5f);
			aBCL.curLineNeedSend = new CurlineNeedSend();
			aBCL.curLineNeedSend.animatingTime = animatingTime;
			aBCL.curLineNeedSend.targetPBM = targetPBM;
			aBCL.curLineNeedSend.primitiveDamage = primitiveDamage;
			aBCL.curLineNeedSend.finalDamage = finalDamage;
			aBCL.curLineNeedSend.targetLeftHp = targetLeftHp;
			aBCL.curLineNeedSend.targetShieldEnergy = targetShieldEnergy;
			aBCL.curLineNeedSend.targetGodFarm = targetGodFarm;
			aBCL.curLineNeedSend.banType = banType;

		}
		else if (state == 2)
		{
			AttackFX(7, targetPBM.GetWorldPos_3D(), animatingTime);
			if (go_SkillIcon != null)
			{
				DisappearIconEffectToBig(go_SkillIcon);
				go_SkillIcon = null;
			}
			Manager.St_Self.StartCoroutine(AttackDelay(animatingTime
				, targetPBM, primitiveDamage, finalDamage, targetLeftHp, targetShieldEnergy, targetGodFarm, banType
				));
		}
		else if (state == 1)
		{
			AttackFX(8, targetPBM.GetWorldPos_3D(), animatingTime);
			// Destroying go_Charge is enough for ChargeEffect to create a new one later, because
			// Unity compares a destroyed object equal to null.
			if (go_Charge != null)
			{
				GameObject.Destroy(go_Charge);
				i_ChargeCount = 0;
			}
			Manager.St_Self.StartCoroutine(AttackDelay(animatingTime
				, targetPBM, primitiveDamage, finalDamage, targetLeftHp, targetShieldEnergy, targetGodFarm, banType
				));
		}
	}

	public void AttackFX(int index, Vector3 targetPos, float animatingTime)
	{
		// Model attackers rotate the FX 180 degrees around Y. The object is handed to
		// BanDestroyParticle.CustomDestroy with animatingTime + 0.3 and animatingTime + 3.
		Vector3 startPos = GetWorldPos_3D();
		GameObject skillAttack;
		if (myType == Type._3DModel)
		{
			skillAttack = EmptyLoad.CreateObj(Manager.St_Self.prefab_SkillAttackFX[index],
			startPos, Quaternion.Euler(0f, 180f, 0f)
			);
		}
		else
		{
			skillAttack = EmptyLoad.CreateObj(Manager.St_Self.prefab_SkillAttackFX[index],
			startPos, Quaternion.identity
			);
		}
		MiniItween.MoveTo(skillAttack, targetPos, animatingTime, MiniItween.EasingType.Normal, true).b_handleScaleTime = true;
		BanDestroyParticle.CustomDestroy(skillAttack.gameObject, animatingTime + F_AttackAnimTime, animatingTime + 3);

	}
	/// <summary>
	/// 锁定技的施放
	/// </summary>
	public void CastSkillEffect()
	{
		if (myType == Type.Icon)
		{
			MoveUp();
			Spark();
		}
		else
		{
			myPlayAnim_FX.Skill();
		}
	}

	public void CastSkillTo(PetBattleModel targetPBM, int skillID, float animatingTime = 0.4f)
	{
		// Single-target version of the skill icon flight used by the Add*To methods, with no
		// effect applied to the target.
		GameObject skillIcon = GenerateSkillIcon(skillID);
		Vector3 startPos;
		if (myType == Type.Icon)
		{
			startPos = go_Icon.transform.position + Vector3.up * F_SkillIconOffset;
		}
		else
		{
			startPos = GetWorldPosInScreen();
		}
		startPos.z = -4.5f;
		skillIcon.transform.position = startPos;
		MiniItween.MoveTo(skillIcon, targetPBM.GetWorldPosInScreen(), animatingTime, MiniItween.EasingType.Normal, true).b_handleScaleTime = true;
		MiniItween fadeTween = MiniItween.VertexColorTo(skillIcon, new V4(1, 1, 1, 0), F_AttackAnimTime, MiniItween.EasingType.Normal, false);
		fadeTween.b_handleScaleTime = true;
		fadeTween.f_DelayTime = animatingTime;
		Vector3 temp = skillIcon.transform.localScale;
		MiniItween.ScaleTo(skillIcon, temp * 0.5f, F_AttackAnimTime, MiniItween.EasingType.Normal).b_handleScaleTime = true;
		GameObject.Destroy(skillIcon, animatingTime + F_AttackAnimTime);
	}

	public void CastSkillTo(int targetIndex, int skillID, float animatingTime = 0.4f)
	{
		PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(targetIndex);
		CastSkillTo(targetPBM, skillID, animatingTime);
	}

	public void SkillRecover(float animatingTime, List<BattleActionOnceSkill> list_BAOS)
	{
		if (myType == Type.Icon)
		{
			MoveUp();
			Spark();

			// foreach with an explicit element type casts every entry, so list_BAOS must hold only
			// BattleActionOnceSkillRecover items or the loop throws InvalidCastException. Each
			// heal is shown by the target's state view after animatingTime. Icon casters also fly
			// the skill icon to each target.
			foreach (BattleActionOnceSkillRecover aBAOSR in list_BAOS)
			{
				foreach (BattleActionOnceRecover aBAOR in aBAOSR.list_Recover)
				{
					PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBAOR.i_TargetID);
					if (targetPBM != null)
					{
						Manager.St_Self.StartCoroutine(targetPBM.myStateView.BeRecoveredDelay(animatingTime, aBAOR.i_RecoverHp, aBAOR.i_FinalHp));
						CastSkillTo(targetPBM, aBAOSR.i_SkillID, animatingTime);
					}
				}
			}
			if (go_SkillIcon != null)
			{
				DisappearIconEffect(go_SkillIcon);
				go_SkillIcon = null;
			}
		}
		else
		{
			myPlayAnim_FX.Skill();
			foreach (BattleActionOnceSkillRecover aBAOSR in list_BAOS)
			{
				foreach (BattleActionOnceRecover aBAOR in aBAOSR.list_Recover)
				{
					PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBAOR.i_TargetID);
					Manager.St_Self.StartCoroutine(targetPBM.myStateView.BeRecoveredDelay(animatingTime, aBAOR.i_RecoverHp, aBAOR.i_FinalHp));
				}
			}
		}
	}

	public void SkillCastBrambles(int damage, int curRound, int skillID, BattleActionOnceHurt aBAOH)
	{
		// Only models react. With shield energy it only logs. Otherwise the thorn debuff (kind 3)
		// shows, and Hurt runs 0.1 s later through HurtDelay. A lethal result is handled now:
		// death animation, then removal from list_AllPets, list_EnemyPetsIndex, the lock manager
		// and the drop manager.
		if (this.myType == Type.Icon)
		{
			Debug.LogError("我方不会中荆棘");
		}
		else
		{
			if (this.myType == Type._3DModel)
			{
				if (aBAOH.i_ShieldEnergy > 0)
				{
					Debug.LogError("敌人没有能量罩");
				}
				else
				{
					myStateView.ReciveveOtherDebuff(curRound, skillID, F_AttackMoveDistance, 3);
					HurtDelay(F_AttackMoveDistance, aBAOH);
					// Death here depends on the remaining hp, as it does in Hurt.
					if (aBAOH.i_LeftHp <= 0)
					{
						OnDie();
						Manager.St_Self.myPetManager.list_AllPets.Remove(this);
						Manager.St_Self.myPetManager.list_EnemyPetsIndex.Remove(index);
						Manager.St_Self.myPetManager.myLockEnemyManager.CheckDieEnemy(myPlayAnim_FX);
						Manager.St_Self.myPetManager.myPetDropManager.Check(index);
					}
					else
					{
						myPlayAnim_FX.Injure();
					}
				}
			}
		}
	}

	/// <summary>
	/// 施放Debuff技能
	/// </summary>
	/// <param name="list_BAOS"></param>
	public void SkillCastDebuff(float animatingTime, List<BattleActionOnceSkill> list_BAOS)
	{
		Debug.LogWarning("SkillCastDebuff");
		// Entries are cast to BattleActionOnceSkillCastOtherDebuff. Debuff index 10 is collected
		// and applied after the loop through CastSheep. Every other index goes straight to the
		// target's state view, with F_AttackMoveDistance as the third argument.
		if (myType == Type.Icon)
		{
			MoveUp();
			Spark();
			Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_SkillAttack);
		}
		List<BanSheepClass> list_SheepClass = new List<BanSheepClass>();
		foreach (BattleActionOnceSkillCastOtherDebuff aBAOSCO in list_BAOS)
		{
			int curTarget = aBAOSCO.i_TargetID;
			var pbm = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(curTarget);
			if (aBAOSCO.i_DebuffIndex != 10)//说明不是变羊
			{
				pbm.myStateView.ReciveveOtherDebuff(aBAOSCO.i_CurRound, aBAOSCO.i_SkillID, F_AttackMoveDistance, aBAOSCO.i_DebuffIndex);
			}
            else
            {
				list_SheepClass.Add(new BanSheepClass(aBAOSCO.i_CurRound, aBAOSCO.i_TargetID, aBAOSCO.i_SkillID));
			}
		}
		if (list_SheepClass.Count > 0)
		{
			CastSheep(list_SheepClass);
		}
	}

	/// <summary>
	/// 充能效果
	/// </summary>
	public void ChargeEffect()
	{
		// Creates the charge object only if none exists and sets the count to 1; repeated calls
		// don't stack. The top skill icon is popped with the enlarge-and-fade exit.
		if (go_Charge == null)
		{
			if (myType == Type.Icon)
			{
				go_Charge = EmptyLoad.CreateObj(Manager.St_Self.prefab_ChargeBuff, go_Icon.transform.position + Vector3.back * 2 + v3_ChargeOffset, Quaternion.identity);
			}
			else
			{
				
				go_Charge= EmptyLoad.CreateObj(BanBattle.prefab_PowerAttack, myPlayAnim_FX.transform.position, Quaternion.identity);
				FXAutoScale tag = go_Charge.GetComponent<FXAutoScale>();
				tag.InputCharacer = myPlayAnim_FX;
			}
			i_ChargeCount = 1;
		}
        if (go_SkillIcon != null)
        {
            DisappearIconEffectToBig(go_SkillIcon);
            go_SkillIcon = null;
        }
    }
    /// <summary>
    /// 群体攻击
    /// </summary>
    /// <param name="animatingTime"></param>
    /// <param name="list_BAOEH"></param>
    public void SkillAttack(float animatingTime, List<BattleActionOnceEntireHurt> list_BAOEH)
    {
		// Area attack. For every hurt entry, the target's Hurt is scheduled after animatingTime
		// with the full record, and an element FX flies to it. Icons fire from their projected
		// position and models from half height; model targets are hit at half height.
		Vector3 startPos = Vector3.zero;
		if (myType == Type.Icon)
		{
			MoveUp();
			Spark();
			Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_SkillAttack);
			startPos = GetWorldPos_3D();
		}
		else
		{
			myPlayAnim_FX.Skill();
			startPos = GetWorldPos_3D(0.5f);
		}
		foreach (var aBAOEH in list_BAOEH)
		{
			int curTarget = aBAOEH.i_TargetID;
			var targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(curTarget);
			Manager.St_Self.StartCoroutine(AttackDelay(animatingTime, targetPBM, aBAOEH));

			int customAttribute = attribute; BanTools.TypeConvert(ref customAttribute);
			GameObject skillAttack = EmptyLoad.CreateObj(Manager.St_Self.prefab_SkillAttackFX[customAttribute]);
			skillAttack.transform.position = startPos;
			Vector3 targetPos = Vector3.zero;
			if (targetPBM.myType == Type.Icon)
			{
				targetPos = targetPBM.GetWorldPos_3D();
            }
            else
            {
				targetPos = targetPBM.GetWorldPos_3D(0.5f);
			}
			MiniItween.MoveTo(skillAttack, targetPos, animatingTime, MiniItween.EasingType.Normal, true).b_handleScaleTime = true;
			BanDestroyParticle.CustomDestroy(skillAttack.gameObject, animatingTime + F_AttackAnimTime, animatingTime + 3);
		}
		if (go_SkillIcon != null)
		{
			DisappearIconEffect(go_SkillIcon);
			go_SkillIcon = null;
		}

	}
	/// <summary>
	/// 技能攻击
	/// </summary>
	/// <param name="animatingTime"></param>
	/// <param name="list_BAOS"></param>
	public void SkillAttack(float animatingTime, List<BattleActionOnceSkill> list_BAOS)
	{
		// Icon attackers take their screen point from the main camera, add 0.3 (F_AttackAnimTime)
		// to its depth and unproject it through camera3D. Model attackers fire from the top of the
		// model.
		Vector3 startPos = Vector3.zero;
		if (myType == Type.Icon)
		{
			MoveUp();
			Spark();
			Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_SkillAttack);
			var v3 = UnityEngine.Camera.mainCamera.WorldToScreenPoint(go_Icon.transform.position);
			startPos = Manager.St_Self.camera3D.ScreenToWorldPoint(v3 + Vector3.forward * F_AttackAnimTime);
		}
		else
		{
			myPlayAnim_FX.Skill();
			startPos = GetWorldPos();
		}
		foreach (BattleActionOnceSkillAttack aBAOSA in list_BAOS)
		{
			BattleActionOnceSkillStum aBAOSS = null;
			BattleActionOnceSkillFireFrame superFire = null;
			// Stum and SuperFire actions are recognised by propertyType and cast to their
			// subclasses. They change the FX (6 for stun, 9 for super fire) and the status applied
			// to the target.
			if (aBAOSA.propertyType ==BattleAction.PropertyType.Stum)
			{
				aBAOSS =aBAOSA as BattleActionOnceSkillStum;
			}else if(aBAOSA.propertyType ==BattleAction.PropertyType.SuperFire){
				superFire = aBAOSA as BattleActionOnceSkillFireFrame;
			}

			// An action with no hurts only logs; no FX or status is shown for it.
			if (aBAOSA.list_Hurts.Count > 0)
			{
				foreach (BattleActionOnceHurt aBAOH in aBAOSA.list_Hurts)
				{
					int curTarget = aBAOH.i_TargetID;
					var targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(curTarget);
					Manager.St_Self.StartCoroutine(AttackDelay(
						animatingTime, targetPBM, aBAOH.i_PrimitiveHurtHp, aBAOH.i_FinalHurtHp, aBAOH.i_LeftHp, aBAOH.i_ShieldEnergy, aBAOH.i_GodFarm, aBAOH.myType
						));
					int customAttribute = attribute; BanTools.TypeConvert(ref customAttribute);
					GameObject skillAttack=null;
					if(aBAOSS != null){
                        skillAttack = EmptyLoad.CreateObj(Manager.St_Self.prefab_SkillAttackFX[6]);
                    }else if(superFire!=null){
                        skillAttack = EmptyLoad.CreateObj(Manager.St_Self.prefab_SkillAttackFX[9]);
                    }else if(superFire == null){
                        skillAttack = EmptyLoad.CreateObj(Manager.St_Self.prefab_SkillAttackFX[customAttribute]);
					}
					skillAttack.transform.position = startPos;
					Vector3 targetPos=Vector3.zero;
					if (targetPBM.myType == Type.Icon)
					{
						var v32 = UnityEngine.Camera.mainCamera.WorldToScreenPoint(targetPBM.go_Icon.transform.position);
						targetPos = Manager.St_Self.camera3D.ScreenToWorldPoint(v32 + Vector3.forward * F_AttackAnimTime);
					}
					else
					{
						targetPos = targetPBM.GetWorldPos();
					}
					MiniItween.MoveTo(skillAttack, targetPos, animatingTime, MiniItween.EasingType.Normal, true).b_handleScaleTime = true;
					BanDestroyParticle.CustomDestroy(skillAttack.gameObject, animatingTime + F_AttackAnimTime, animatingTime + 3);
					if (aBAOSS != null)
					{
						// Stun goes to RecieveStun with the action's count; super fire is shown as
						// other-debuff kind 12.
						targetPBM.myStateView.RecieveStun(aBAOSS.i_Count, aBAOSS.i_SkillID, animatingTime);
                    }else if(superFire != null){
                        targetPBM.myStateView.ReciveveOtherDebuff(superFire.i_Count,superFire.i_SkillID,animatingTime,12);
					}
				}
			}
			else
			{
				Debug.LogError("aBAOSA.list_Hurts.Count = 0");
			}
		}
		if (go_SkillIcon != null)
		{
			DisappearIconEffectToBig(go_SkillIcon);
			go_SkillIcon = null;
		}
	}

	private void OnIconPetDie()
	{
		// Removes one of our pets from battle. It notifies BanPvpBattle when g_B_UseBall is false,
		// fades the icon to 0.3 alpha and removes the pet from list_AllPets and list_OurPetsIndex.
		// It empties the skill bar and the full-skill effect and destroys every stacked skill
		// icon. Finally it resets i_ShieldType to None and destroys the shield, god farm, leaf,
		// taunt, charge and mercy objects.
		if (BanBattle.g_B_UseBall == false)
			{
				BanPvpBattle.Instance.OnPetIconDie(index);
			}
			MiniItween.SetVertexColor(go_Icon, new V4(1, 1, 1, F_AttackAnimTime), false);

			Manager.St_Self.myPetManager.list_AllPets.Remove(this);
			Manager.St_Self.myPetManager.list_OurPetsIndex.Remove(index);
        SetSkillProcessPercent(0, false);
        if (go_FullSkillEffect!= null)
        {
            GameObject.Destroy(go_FullSkillEffect);
            go_FullSkillEffect = null;
        }
        if (go_SkillIcon != null)
        {
			foreach (var go_SkillIcon in _list_SkillIcon)
			{
				GameObject.Destroy(go_SkillIcon);
            }
			if (_list_SkillIcon != null && _list_SkillIcon.Count > 0)
				_list_SkillIcon.Clear();
        }
        i_ShieldType = (int)ShieldType.None;
        if (go_Shield != null)
        {
            GameObject.Destroy(go_Shield);
            go_Shield = null;
        }
        if (go_GodFarm != null)
        {
            GameObject.Destroy(go_GodFarm);
            go_GodFarm = null;
        }
        if (go_Leaf != null)
        {
            GameObject.Destroy(go_Leaf);
            go_Leaf = null;
        }
        if (go_Taunt != null)
        {
            GameObject.Destroy(go_Taunt);
            go_Taunt = null;
        }
        if (go_Charge != null)
        {
            GameObject.Destroy(go_Charge);
            go_Charge = null;
        }
        if (go_Mercy != null)
        {
            GameObject.Destroy(go_Mercy);
            go_Mercy = null;
        }
    }

	private void OnDie()
	{
		// Enemy death visuals only: the death animation plays, the position is recorded in
		// BanEnemyPos under index, and BanPvpBattle is notified outside ball mode. Callers handle
		// list removal and the lock and drop checks.
		if (myType == Type._3DModel && myPlayAnim_FX != null)
		{
			myPlayAnim_FX.Die();
			BanEnemyPos.Instance.Add(index, myPlayAnim_FX.transform.position);

			if (BanBattle.g_B_UseBall == false)
			{
				BanPvpBattle.Instance.OnEnemyDie(index);
			}
		}
	}
	public void PoisonHurt(int damage, int targetLeftHp, int curRound, int skillID, int shieldEnergy)
	{
		// Icons with shield energy absorb the poison fully and only flash. Without energy, an
		// existing shield object is dropped; damage above 0 still shows the tick and can kill,
		// while 0 damage only flashes. Models with shield energy only log. Otherwise a model shows
		// the tick, and a lethal tick runs the full enemy death bookkeeping.
		if (myType == Type.Icon)
		{
			if (shieldEnergy > 0)
			{
				ShieldEffect();
			}
			else
			{
				bool judge = false;
				if (go_Shield != null)
				{
					ShieldDisable();
					if (damage > 0)
					{
						judge = true;
					}
					else
					{
						judge = false;
						ShieldEffect();
					}
				}
				else
				{
					judge = true;
				}

				if (judge)
				{
					myStateView.RecievePoison(curRound, skillID, damage, targetLeftHp);
					if (targetLeftHp <= 0)
					{
						OnIconPetDie();
					}
				}

			}
		}
		else if (myType == Type._3DModel)
		{
			if (shieldEnergy > 0)
			{
				Debug.LogError("Error");
			}
			else
			{
				myStateView.RecievePoison(curRound, skillID, damage, targetLeftHp);
				if (targetLeftHp <= 0)
				{
					OnDie();
					Manager.St_Self.myPetManager.list_AllPets.Remove(this);
					Manager.St_Self.myPetManager.list_EnemyPetsIndex.Remove(index);
					Manager.St_Self.myPetManager.myLockEnemyManager.CheckDieEnemy(myPlayAnim_FX);
					Manager.St_Self.myPetManager.myPetDropManager.Check(index);
				}
				else
				{
					myPlayAnim_FX.Injure();
				}
			}
		}
	}

	/// <summary>
	/// 受到伤害
	/// </summary>
	/// <param name="delayTime"></param>
	/// <param name="aBAOH"></param>
	public void HurtDelay(float delayTime, BattleActionOnceHurt aBAOH)
	{
		// Schedules Hurt after delayTime through a coroutine on Manager.St_Self.
		Manager.St_Self.StartCoroutine(HurtDelayIE(delayTime, aBAOH));
	}
	public void HurtDelay(float delayTime, int primitiveDamage, int finalDamage, int targetLeftHp, BattleActionOnceHurt.Type banType, int targetShieldEnergy, int targetGodFarm)
	{
		Manager.St_Self.StartCoroutine(HurtDelayIE(delayTime, primitiveDamage, finalDamage, targetLeftHp, banType, targetShieldEnergy, targetGodFarm));
	}

	private IEnumerator HurtDelayIE(float delayTime, int primitiveDamage, int finalDamage,
		int targetLeftHp, BattleActionOnceHurt.Type banType, int targetShieldEnergy, int targetGodFarm)
	{
		yield return new WaitForSeconds(delayTime);
		Hurt(primitiveDamage, finalDamage, targetLeftHp, banType, targetShieldEnergy, targetGodFarm);
	}

	private IEnumerator HurtDelayIE(float delayTime, BattleActionOnceHurt aBAOH)
	{
		yield return new WaitForSeconds(delayTime);
		Hurt(aBAOH);
	}


	public void Hurt(BattleActionOnceHurt aBAOH)
	{
		Hurt(aBAOH.i_PrimitiveHurtHp, aBAOH.i_FinalHurtHp, aBAOH.i_LeftHp,aBAOH.myType, aBAOH.i_ShieldEnergy, aBAOH.i_GodFarm);
    }
	public void Hurt(int primitiveDamage, int finalDamage, int targetLeftHp, BattleActionOnceHurt.Type banType, int targetShieldEnergy, int targetGodFarm)
	{
        // Forwards kang as false, so a surviving icon bobs down.
        Hurt(primitiveDamage, finalDamage, targetLeftHp, banType, targetShieldEnergy, targetGodFarm, false);
    }

	public void Hurt(int primitiveDamage, int finalDamage,
		int targetLeftHp, BattleActionOnceHurt.Type banType, int targetShieldEnergy, int targetGodFarm, bool kang)
	{
		// Shield energy and god farm can't both be positive; that case logs and shows nothing.
		if (targetGodFarm > 0 && targetShieldEnergy > 0)
		{
			Debug.LogError("Error");
			return;
		}
		// A hit whose god farm value is 0 ends the god farm and sets i_ShieldType to None, even
		// when a plain shield is up.
		if (targetGodFarm == 0)
		{
			if (go_GodFarm != null)
			{
				GameObject.Destroy(go_GodFarm);
				go_GodFarm = null;
			}
			i_ShieldType = (int)ShieldType.None;
		}

		// While shield energy remains, only damage above 0 is shown and no death is checked. A
		// fully absorbed hit flashes and plays the shield sound.
		if (targetShieldEnergy > 0)
		{
			if (finalDamage > 0)
			{
				myStateView.Hurt(finalDamage, targetLeftHp, banType);
			}
			else
			{
				ShieldEffect();
				Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_ShieldEffect);
			}
		}
		else
		{
			// With no energy left, an existing shield object is removed by this hit. The hit
			// resolves if finalDamage > 0 or no shield was up; a blocked 0-damage hit only
			// flashes.
			bool judge = false;
			if (go_Shield != null)
			{
				ShieldDisable();
				if (finalDamage > 0)
				{
					judge = true;
				}
				else
				{
					judge = false;
					ShieldEffect();
				}
			}
			else
			{
				judge = true;
			}

			if (judge)
			{
				if (myType == Type.Icon)
				{
					// Icon hit: a screen effect flagged lethal when hp is 0 or less, a hurt number
					// for damage of 0 or more, and an explosion. Then the pet dies or bobs: down
					// normally, up with a spark when kang is true.
					Manager.St_Self.HurtEffect(targetLeftHp <= 0);
					Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_OutPetHurt);
					if (finalDamage >= 0)
					{
						myStateView.Hurt(finalDamage, targetLeftHp, banType);
					}
					IconExplodeEffect();

					if (targetLeftHp <= 0)
					{
						OnIconPetDie();
					}
					else
					{
						if (kang == false)
						{
							MoveDown();
						}
						else
						{
							MoveUp();
							Spark();
						}
					}
				}
				else
				{
					if (finalDamage >= 0)
					{
						myStateView.Hurt(finalDamage, targetLeftHp, banType);
					}
					// Model hit: TransTypeToInt gives the hit FX index, or a negative value for no
					// FX and no sound. The sound set is chosen by the converted type. Index 1
					// plays when AttributeInfluence against this pet's element exceeds 1.0 (for
					// example 1.5), index 0 otherwise. Types outside the five cases get the FX but
					// no sound.
					int iconEnumNum = BanTools.TransTypeToInt(banType);
					if (iconEnumNum >= 0)
					{
						int customMadeType = iconEnumNum; BanTools.TypeConvert2(ref customMadeType);
						switch (customMadeType)
						{
							case (int)CustomMadeType.Fire:

								if (PveManagerVirtual.AttributeInfluence(customMadeType, attribute) > 1.0f)
								{
									Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_Attack_By_1[1]);
								}
								else
								{
									Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_Attack_By_1[0]);
								}
								break;
							case (int)CustomMadeType.Water:
								if (PveManagerVirtual.AttributeInfluence(customMadeType, attribute) > 1.0f)
								{
									Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_Attack_By_2[1]);
								}
								else
								{
									Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_Attack_By_2[0]);
								}
								break;
							case (int)CustomMadeType.Bang:
								if (PveManagerVirtual.AttributeInfluence(customMadeType, attribute) > 1.0f)
								{
									Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_Attack_By_3[1]);
								}
								else
								{
									Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_Attack_By_3[0]);
								}
								break;
							case (int)CustomMadeType.Cao:
								if (PveManagerVirtual.AttributeInfluence(customMadeType, attribute) > 1.0f)
								{
									Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_Attack_By_4[1]);
								}
								else
								{
									Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_Attack_By_4[0]);
								}
								break;
							case (int)CustomMadeType.Gang:
								if (PveManagerVirtual.AttributeInfluence(customMadeType, attribute) > 1.0f)
								{
									Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_Attack_By_5[1]);
								}
								else
								{
									Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_Attack_By_5[0]);
								}
								break;
						}
						GameObject hitFX = EmptyLoad.CreateObj(Manager.St_Self.prefab_AttackFX[iconEnumNum],
							myPlayAnim_FX.transform.position, Quaternion.identity);
					}

					// A lethal hit on a model only plays death and runs the lock and drop checks;
					// the pet lists are not changed here.
					if (targetLeftHp <= 0)
					{
						OnDie();
						Manager.St_Self.myPetManager.myLockEnemyManager.CheckDieEnemy(myPlayAnim_FX);
						Manager.St_Self.myPetManager.myPetDropManager.Check(index);
					}
					else
					{
						myPlayAnim_FX.Injure();
					}
				}
			}
		}
	}
	/// <summary>
	/// Point in the 3D camera's world. For models it is the feet plus height × degree: height 2 and
	/// degree 0.5 give 1 above the feet. For icons it is the icon projected through the main camera
	/// and unprojected by camera3D at depth 1.
	/// </summary>
	public Vector3 GetWorldPos_3D(float degree = 1f)
	{
        if (myType == Type._3DModel)
        {
			return myPlayAnim_FX.transform.position + Vector3.up * myPlayAnim_FX.Scaleplate_Height * degree;
        }
        else if (myType == Type.Icon)
        {
			Vector3 temp = UnityEngine.Camera.mainCamera.WorldToScreenPoint(go_Icon.transform.position);
			temp.z = 1;
            return Manager.St_Self.camera3D.ScreenToWorldPoint(temp);
        }
        else
        {
			Debug.LogError("Error");
			return Vector3.zero;
        }
    }

	/// <summary>
	/// Unlike GetWorldPos_3D, icons return their own position with no projection, and models always
	/// return the top.
	/// </summary>
	public Vector3 GetWorldPos()
	{
		if (myType == Type._3DModel)
		{
			return myPlayAnim_FX.transform.position + Vector3.up * myPlayAnim_FX.Scaleplate_Height;
		}
		else if (myType == Type.Icon)
		{
			return go_Icon.transform.position;
		}
		else
		{
			Debug.LogError("Error");
			return Vector3.zero;
		}
	}


	/// <summary>
	/// 生成一个和屏幕一样的长方形碰撞器
	/// </summary>
	/// <returns></returns>
	public GameObject GenerateBoardInScreen()
	{
		// The cube's collider is destroyed, leaving only a visible box. Its width spans x = -1 to
		// 1 half-widths, the full PVP width, and its height spans y = 0 to 1. The box is centred
		// at half height with zero depth. Icons get null.
		if (myType == Type._3DModel)
		{
			GameObject temp = GameObject.CreatePrimitive(PrimitiveType.Cube);
			UnityEngine.Object.Destroy(temp.collider);

			float width, length;
			Vector3 up = GetWorldPosInScreenUseXY(-1, 0);
			Vector3 down = GetWorldPosInScreenUseXY(1, 0);
			width = Mathf.Abs(up.x - down.x);
			Vector3 left = GetWorldPosInScreenUseXY(0, 0);
			Vector3 right = GetWorldPosInScreenUseXY(0, 1);
			length = Mathf.Abs(left.y - right.y);
			temp.transform.position = GetWorldPosInScreenUseXY(0, 0.5f);
			temp.transform.localScale = new Vector3(width, length, 0);
			return temp;
		}
		else
		{
			Debug.LogError("no need to generate");
			return null;
		}
	}

	/// <summary>
	/// 获取屏幕中的坐标位置
	/// </summary>
	/// <param name="x"></param>
	/// <param name="y"></param>
	/// <returns></returns>
	private Vector3 GetWorldPosInScreenUseXY(float x, float y)
	{
		if (myType == Type._3DModel)
		{
			// x counts half PVP widths to the right of the model and y whole PVP heights up. The
			// point goes through camera3D to the screen and back through the main camera, ending
			// at z -4.5.
			Vector3 temp = Manager.St_Self.camera3D.WorldToScreenPoint(myPlayAnim_FX.transform.position + Vector3.right * myPlayAnim_FX.Scaleplate_PVP_Wide * 0.5f * x + Vector3.up * myPlayAnim_FX.Scaleplate_PVP_Height * y);
			temp = UnityEngine.Camera.mainCamera.ScreenToWorldPoint(temp);
			temp.z = -4.5f;
			return temp;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Position on the main camera's side at z -4.5, where skill icons and flight FX are placed.
	/// full scales the model height the same way degree does above.
	/// </summary>
	public Vector3 GetWorldPosInScreen(float full = 1)
	{
		if (myType == Type.Icon)
		{
			Vector3 temp = go_Icon.transform.position;
			temp.z = -4.5f;
			return temp;
		}
		else if (myType == Type._3DModel)
		{
			Vector3 temp = Manager.St_Self.camera3D.WorldToScreenPoint(myPlayAnim_FX.transform.position
                                                                       + Vector3.up * myPlayAnim_FX.Scaleplate_Height * full);
			temp = UnityEngine.Camera.mainCamera.ScreenToWorldPoint(temp);
			temp.z = -4.5f;
			return temp;
		}
		else
		{
			Debug.LogError("Error");
			return Vector3.zero;
		}
	}

	#region 辅助函数
	public int GetCustomMadeType(BattleActionOnceHurt.Type banType = BattleActionOnceHurt.Type.Others)
	{
		int customMadeType;
		// Others falls back to this pet's element. Either path returns -1 for a value with no
		// match.
		if (banType == BattleActionOnceHurt.Type.Others)
		{
			customMadeType = -1;

			switch (attribute)
			{
				case (int)Attribute.FIRE:
					customMadeType = (int)CustomMadeType.Fire;
					break;
				case (int)Attribute.WOTER:
					customMadeType = (int)CustomMadeType.Water;
					break;
				case (int)Attribute.WOOD:
					customMadeType = (int)CustomMadeType.Leaf;
					break;
				case (int)Attribute.LIGHT:
					customMadeType = (int)CustomMadeType.Light;
					break;
				case (int)Attribute.DARK:
					customMadeType = (int)CustomMadeType.Dark;
					break;
			}
			return customMadeType;
		}
		else
		{
			customMadeType = -1;

			switch (banType)
			{
				case BattleActionOnceHurt.Type.Fire:
					customMadeType = (int)CustomMadeType.Fire;
					break;
				case BattleActionOnceHurt.Type.Water:
					customMadeType = (int)CustomMadeType.Water;
					break;
				case BattleActionOnceHurt.Type.Leaf:
					customMadeType = (int)CustomMadeType.Leaf;
					break;
				case BattleActionOnceHurt.Type.Light:
					customMadeType = (int)CustomMadeType.Light;
					break;
				case BattleActionOnceHurt.Type.Dark:
					customMadeType = (int)CustomMadeType.Dark;
					break;
			}
			return customMadeType;
		}
	}

	/// <summary>
	/// 收掉 技能
	/// </summary>
	public void ResumeSkillIcon()
	{
		// Pops and fades only the top skill icon.
		if (go_SkillIcon != null)
		{
			DisappearIconEffect(go_SkillIcon);
			go_SkillIcon = null;
		}
	}

	/// <summary>
	/// 是不是由于z这个异常状态不能攻击
	/// </summary>
	/// <returns></returns>
	public bool IsCanAttack()
	{
		// Only stun and disable block attacks; seal and sheep are checked only by the
		// IsCanCastSkill methods.
		if (i_StunRounds > 0)
		{
			return false;
		}
		if (this.i_EnemyDisableRounds > 0)
		{
			return false;
		}
		return true;
    }

	/// <summary>
	/// BOSS发言
	/// </summary>
	/// <param name="str"></param>
	/// <returns></returns>
	public void ShowSpeak(string str)
	{
		GeneralDebugger.ConsoleDebug("------------------------------Speak==>" + str);
		// Models only, with non-empty text. The bubble side comes from the state view's local x
		// (below 0.5 means left), and the bubble is placed 0.5 below the state view while the
		// model plays Free1. A null result from CreateSpeakText skips all of it.
		if (this.myType == Type._3DModel)
		{
			if (!string.IsNullOrEmpty(str))
			{
				bool isLeft = (this.myStateView.transform.localPosition.x < 0.5f);
				var go = BattleSpeakText.CreateSpeakText(isLeft);
				if (go != null)
				{
					var speakOffset = this.myStateView.transform.localPosition + new Vector3(0, -0.5f, 0);
					go.transform.localPosition += speakOffset;
					go.StartSpeak(str);
					myPlayAnim_FX.Free1();
				}
			}
		}


	}

	/// <summary>
	/// 生成技能icon-用于动画旋转的icon
	/// </summary>
	/// <param name="skillID"></param>
	/// <returns></returns>
	private GameObject GenerateSkillIcon(int skillID)
	{
		// Bare skill icon on layer 8, the layer the icon constructor gives pets. It is not pushed
		// onto the stack; callers position, tween and destroy it.
		SkillIcons skillIcon = EmptyLoad.CreateObj(Manager.St_Self.prefab_SkillIcon).GetComponent<SkillIcons>();
		skillIcon.gameObject.layer = 8;
		skillIcon.id = skillID;
		return skillIcon.gameObject;
	}


	public void DisappearSkillIconDelay(float delayTime)
	{
		Manager.St_Self.StartCoroutine(DisappearSkillIconIE(delayTime));
	}
	IEnumerator DisappearSkillIconIE(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		DisappearSkillIcon();
	}

	/// <summary>
	/// 消失技能动画
	/// </summary>
	/// <returns></returns>
	public void DisappearSkillIcon()
	{
		// Pops the top icon first, then fades and shrinks the detached object over 0.3 s before
		// destroying it.
		if (go_SkillIcon != null)
		{
			GameObject disappearIcon = go_SkillIcon;
			go_SkillIcon = null;

			float time = F_AttackAnimTime;
			Vector3 temp = disappearIcon.transform.localScale;
			MiniItween.VertexColorTo(disappearIcon, new V4(1, 1, 1, 0), time, MiniItween.EasingType.Normal, false).b_handleScaleTime = true;
			MiniItween.ScaleTo(disappearIcon, temp * 0.5f, time, MiniItween.EasingType.Normal).b_handleScaleTime = true;
			GameObject.Destroy(disappearIcon, time);
		}
	}

	private void DisappearIconEffect(GameObject targetIcon)
	{
		// Fades a given icon without touching the stack. Callers pop it themselves by setting
		// go_SkillIcon to null afterwards.
		float time = F_AttackAnimTime;
		Vector3 temp = targetIcon.transform.localScale;
		MiniItween.VertexColorTo(targetIcon, new V4(1, 1, 1, 0), time, MiniItween.EasingType.Normal, false);
		MiniItween.ScaleTo(targetIcon, temp * 0.5f, time, MiniItween.EasingType.Normal);
		GameObject.Destroy(targetIcon, time);
	}

	private void DisappearIconEffectToBig(GameObject targetIcon)
	{
		// Exit variant that grows to twice the size while fading.
		float time = F_AttackAnimTime;
		Vector3 temp = targetIcon.transform.localScale;
		MiniItween.VertexColorTo(targetIcon, new V4(1, 1, 1, 0), time, MiniItween.EasingType.Normal, false);
		MiniItween.ScaleTo(targetIcon, temp * 2f, time, MiniItween.EasingType.Normal);
		GameObject.Destroy(targetIcon, time);
    }

    

    private void DisappearIconEffect(GameObject targetIcon, float time)
	{
		Vector3 temp = targetIcon.transform.localScale;
		MiniItween.VertexColorTo(targetIcon, new V4(1, 1, 1, 0), time, MiniItween.EasingType.Normal, false);
		MiniItween.ScaleTo(targetIcon, temp * 0.5f, time, MiniItween.EasingType.Normal);
		GameObject.Destroy(targetIcon, time);
	}
	#endregion

	#region 延迟操作
	private IEnumerator AttackDelay(float delayTime, PetBattleModel targetPBM
		, BattleActionOnceHurt aBAOH)
	{
		// Hurt is applied to the target after the flight time. The overload without a record ends
		// in the Hurt that passes kang false.
		yield return new WaitForSeconds(delayTime);
		targetPBM.Hurt(aBAOH);
	}

	private IEnumerator AttackDelay(float delayTime, PetBattleModel targetPBM, int primitiveDamage, int finalDamage,
		int targetLeftHp, int targetShieldEnergy, int targetGodFarm, BattleActionOnceHurt.Type banType)
	{
		yield return new WaitForSeconds(delayTime);
		targetPBM.Hurt(primitiveDamage, finalDamage, targetLeftHp, banType, targetShieldEnergy, targetGodFarm);
	}
	#endregion

	#region 动画
	private void Spark()
	{
		// Flash parented just in front of the icon: it fades in over 0.15 s, fades out over the
		// next 0.15 s and is destroyed at 0.3 s.
		if (go_Icon != null)
		{
			GameObject go_ScreenColor = EmptyLoad.CreateObj(Manager.St_Self.myPetManager.myBattleEffect.prefab_ShanGuang);
			go_ScreenColor.transform.parent = go_Icon.transform;
			go_ScreenColor.transform.localPosition = Vector3.back;
			MiniItween.VertexColorFromTo(go_ScreenColor, new V4(1, 1, 1, 0), new V4(1, 1, 1, 1), 0.15f, MiniItween.EasingType.Normal, false).b_handleScaleTime = true;
			MiniItween.VertexColorFromTo(go_ScreenColor, new V4(1, 1, 1, 1), new V4(1, 1, 1, 0), 0.15f, MiniItween.EasingType.Normal, false).f_DelayTime = 0.15f;
			GameObject.Destroy(go_ScreenColor, F_AttackAnimTime);
		}

	}

	public const float F_NumberDisappearTime = 0.5f;
	// 攻击动画时间
	public const float F_AttackAnimTime = 0.3f;
	/// <summary>
	/// Used both as the icon hop height and as the third argument in the debuff and bramble paths,
	/// where it acts as a 0.1 s delay for HurtDelay.
	/// </summary>
	public const float F_AttackMoveDistance = 0.1f;
	/// <summary>
	/// Negative: the downward bob of an icon that survives a hit.
	/// </summary>
	public const float F_SufferMoveDistance = -0.07f;
	public const float F_SkillProcessChangeTime = 0.5f;
	public const float F_ShowSkillTo_Part1 = 0.2f;
	public const float F_ShowSkillTo_Part2 = 0.6f;
	public const float F_ShowSkillTo_Part3 = 0.2f;
	/// <summary>
	/// Height above an icon at which flying skill icons start.
	/// </summary>
	public const float F_SkillIconOffset = 0.8f;
	/// <summary>
	/// 上下抖动
	/// </summary>
	public void StandOut()
	{
		// Raises the icon by 0.1 and leaves it there until StandIn. These two set
		// b_handleScaleTime false, while MoveUp and MoveDown set it true.
		if (go_Icon != null)
		{
			MiniItween.MoveTo(go_Icon,
				v3_Origin + Vector3.up * F_AttackMoveDistance, 0.15f, MiniItween.EasingType.Normal, true).b_handleScaleTime = false;
		}
    }

	public void StandIn()
	{
		if (go_Icon != null)
		{
			MiniItween.MoveTo(go_Icon,
				v3_Origin, 0.15f, MiniItween.EasingType.Normal, true).b_handleScaleTime = false;
		}
	}

	private void MoveUp()
	{
		// Hop: 0.15 s up by 0.1, then MoveUpDelay returns the icon to v3_Origin over another 0.15
		// s.
		if (go_Icon != null)
		{
			MiniItween.MoveTo(go_Icon,
				v3_Origin + Vector3.up * F_AttackMoveDistance, 0.15f, MiniItween.EasingType.Normal, true).b_handleScaleTime = true;
			Manager.St_Self.StartCoroutine(MoveUpDelay());
		}
	}
	IEnumerator MoveUpDelay()
	{
		yield return new WaitForSeconds(0.15f);
		MiniItween.MoveTo(go_Icon, v3_Origin, 0.15f, MiniItween.EasingType.Normal, true).b_handleScaleTime = true;
	}

	private void MoveDown()
	{
		// Same hop, downward by 0.07.
		if (go_Icon != null)
		{
			MiniItween.MoveTo(go_Icon,
				v3_Origin + Vector3.up * F_SufferMoveDistance, 0.15f, MiniItween.EasingType.Normal, true).b_handleScaleTime = true;
			Manager.St_Self.StartCoroutine(MoveDownDelay());
		}
	}

	IEnumerator MoveDownDelay()
	{
		yield return new WaitForSeconds(0.15f);
		MiniItween.MoveTo(go_Icon, v3_Origin, 0.15f, MiniItween.EasingType.Normal, true).b_handleScaleTime = true;
	}
	#endregion

	#region 宠物的技能 图标啥的
	/// <summary>
	/// Stack accessor. get returns the newest icon or null. Setting an object pushes it and setting
	/// null pops one, so go_SkillIcon = null never clears more than the top.
	/// </summary>
	public GameObject go_SkillIcon
	{
		get
		{
			if (_list_SkillIcon.Count > 0)
			{
				return _list_SkillIcon[_list_SkillIcon.Count - 1];
			}
			return null;
		}
		set
		{
			if (value == null)
			{
				if (_list_SkillIcon.Count > 0)
				{
					_list_SkillIcon.RemoveAt(_list_SkillIcon.Count - 1);
				}
			}else{
				_list_SkillIcon.Add(value);
			}
		}
	}
	public bool b_ActiveSkillEnable
	{
		// Ready when the remaining cooldown is 0 or less.
		get { return i_LeftSkillRoundNum <= 0; }
    }

	public void OnSkillFull()
    {
        // Starts the full-skill effect only if none exists; the coroutine checks again after the
        // bar animation.
        if (go_FullSkillEffect == null)
        {
            Manager.St_Self.StartCoroutine(OnSkillFullFunc());
        }
    }
	private void IconExplodeEffect()
	{
		// Burst at the icon at z -4.5, destroyed after 2 s; go_Icon must be set.
		Vector3 tempPos = go_Icon.transform.position;
		tempPos.z = -4.5f;
		GameObject skillAttackIcon = EmptyLoad.CreateObj(Manager.St_Self.myPetManager.myBattleEffect.prefab_GuangBo, tempPos, Quaternion.identity);
		GameObject.Destroy(skillAttackIcon, 2);
    }
    /// <summary>
    /// Full-skill effect; non-null means it is showing.
    /// </summary>
    GameObject go_FullSkillEffect;
 
	IEnumerator OnSkillFullFunc()
    {
		// Waits F_SkillProcessChangeTime for the bar to finish moving. It shows the effect only if
		// progress is still 1 or more and the pet is an icon. Low-performance devices get an empty
		// GameObject, so the null checks still treat the effect as present.
		yield return new WaitForSeconds(F_SkillProcessChangeTime);
		if (this.myStateView.GetSkillProcess() >= 1 && go_FullSkillEffect == null && myType == Type.Icon)
        {
            if (BanDeviceInfo.IsLowPerformanceDevice())
            {
                go_FullSkillEffect = new GameObject();
            }
            else
            {
                go_FullSkillEffect = EmptyLoad.CreateObj(Manager.St_Self.myPetManager.myBattleEffect.Prefab_SkillEffect, go_Icon.transform.position, Quaternion.identity);
                go_FullSkillEffect.transform.parent = go_Icon.transform;
            }
			IconExplodeEffect();
		}
	}

	/// <summary>
	/// 主动技能冷却
	/// </summary>
	/// <returns></returns>
	public void UpdateSkill(int skillId, int leftRoundNum, int maxRoundNum)
	{
		if (myType == Type.Icon)
		{
            // Progress is the used share of the cooldown: max 5 and left 2 give (5 - 2) / 5 = 0.6.
            // Models ignore this method entirely.
            SetSkillProcessPercent((maxRoundNum- leftRoundNum)*1f / maxRoundNum, true);
			i_ActiveSkillID = skillId;
			i_LeftSkillRoundNum = leftRoundNum;
			i_MaxSkillRoundNum = maxRoundNum;
			if (b_ActiveSkillEnable)
			{
				OnSkillFull();
			}
		}
	}
    public void UpdateSkill(Skill_Round aSR)
    {
		UpdateSkill(aSR.pskill.id, aSR.leftRound, aSR.pskill.cooldown);
	}

	public void SetSkillProcessPercent(float percent, bool b_Animating)
	{
		myStateView.SetSkillProcessBar(percent, b_Animating);
    }

	/// <summary>
	/// 施放主动技能
	/// </summary>
	/// <param name="skillID"></param>
	/// <returns></returns>
	public void ActiveSkillIcon(int skillID, float animatingTime)
	{
		// Pushes a new skill icon that rises 0.6 from the icon over animatingTime while growing
		// from zero to 0.7 of the prefab scale. Only pets with go_Icon do this.
		if (go_Icon != null)
		{
			Vector3 startPos = go_Icon.transform.position;
			Vector3 endPos = go_Icon.transform.position + new Vector3(0, F_ShowSkillTo_Part2, 0);
			startPos.z = -4.5f;
			endPos.z = -4.5f;
			go_SkillIcon = EmptyLoad.CreateObj(Manager.St_Self.prefab_SkillIcon, startPos, Quaternion.identity);
			Vector3 temp = go_SkillIcon.transform.localScale * 0.7f;
			go_SkillIcon.transform.localScale = Vector3.zero;
			go_SkillIcon.layer = 8;
			SkillIcons tag = go_SkillIcon.GetComponent<SkillIcons>();
			tag.id = skillID;
			float delayTime = animatingTime;
			MiniItween.MoveTo(go_SkillIcon, endPos, delayTime, MiniItween.EasingType.EaseInOutQuart).b_handleScaleTime = true;
			MiniItween.ScaleTo(go_SkillIcon, temp, delayTime, MiniItween.EasingType.EaseInOutQuart).b_handleScaleTime = true;
		}
	}

	/// <summary>
	/// 施放主动技能Icon
	/// </summary>
	/// <param name="skillID"></param>
	/// <returns></returns>
	public void ActiveSkillIcon(int skillID)
	{
		ActiveSkillIcon(skillID, 0.5f);
	}

	public void ConfirmActiveSkill()
	{
		// Raises the skill icon, restarts the cooldown at i_MaxSkillRoundNum, empties the bar and
		// removes the full effect, all before BanBattle.CastSkill.
		ActiveSkillIcon(i_ActiveSkillID);
		i_LeftSkillRoundNum = i_MaxSkillRoundNum;
		this.SetSkillProcessPercent(0, false);
		GameObject.Destroy(go_FullSkillEffect);
		go_FullSkillEffect = null;
		BanBattle.CastSkill(index);
		if (BanAutoBattleManager.InUse() == false)
		{
			// Only outside auto battle and in ball mode: a positive ice time halts play for that
			// long, and the skill icon is popped 0.5 s later.
			float icePierTime = 0;
			if (BanBattle.g_B_UseBall)
			{
				bool isIce;
				if (Manager.St_Self.b_IsTechBattle == false)
                {
					isIce = Manager.St_Self.myPveManager.battle.getIcePearTime(index, ref icePierTime);
                }
                else
                {
					isIce = Manager.St_Self.myPvpManager.techBattle.getIcePearTime(index, ref icePierTime);
                }
				if (isIce)
				{
					if (icePierTime > 0)
					{
						Manager.St_Self.StartCoroutine(HaltTime(0.5f, icePierTime));
					}
				}
            }
        }
        
		List<Effect> list_Effect;
		// The pearl lookups are tried in order, and only the first kind found runs. Each effect
		// starts its own coroutine, which pops a skill icon after 0.5 s.
		if(GameUtils.findPearlChange(i_ActiveSkillID, out list_Effect))
        {
			foreach(var aEffect in list_Effect)
            {
				Manager.St_Self.StartCoroutine(DoZhuanZhu(0.5f, aEffect.parameter.pearlfrom, aEffect.parameter.pearlto, aEffect.parameter.ability));
			}
        }else if(GameUtils.findPearlEnhance(i_ActiveSkillID, out list_Effect))
        {
			foreach (var aEffect in list_Effect)
            {
				Manager.St_Self.StartCoroutine(PowerUpPearl(0.5f, aEffect.parameter.pearlfrom, aEffect.parameter.pearlto));
            }
        }else if (GameUtils.findPearlReflash(i_ActiveSkillID, out list_Effect))
        {
			foreach (var aEffect in list_Effect)
            {
				Manager.St_Self.StartCoroutine(DoRefreshPearl(0.5f, aEffect.parameter.skill));
            }
        }
		if (BanBattle.g_B_UseBall == false)
		{
			BanPvpSkill aBanPvpSkill = BanPvpBattle.Instance.GetPvpSkill(index);
			if (aBanPvpSkill != null)
			{
				// Outside ball mode, the pvp skill's cold count is set to int.MaxValue.
				aBanPvpSkill.SetColdCount(int.MaxValue, 0);
            }
		}
	}

	IEnumerator DoZhuanZhu(float delayTime, int from, int to, int count)
	{
		yield return new WaitForSeconds(delayTime);
        // After the delay, the skill icon is popped and then ZhuanZhu runs with from, to and
        // count. PowerUpPearl makes the same call with -1 and true.
        if (go_SkillIcon != null)
        {
            DisappearIconEffect(go_SkillIcon);
            go_SkillIcon = null;
        }
        Manager.St_Self.ZhuanZhu(from, to, count);
	}
	IEnumerator PowerUpPearl(float delayTime, int from, int to)
	{
		yield return new WaitForSeconds(delayTime);
        if (go_SkillIcon != null)
        {
            DisappearIconEffect(go_SkillIcon);
            go_SkillIcon = null;
        }
        Manager.St_Self.ZhuanZhu(from, to, -1, true);
	}

	IEnumerator HaltTime(float delayTime, float _time)
	{
		// The halt starts at once; only the icon removal waits for delayTime.
		Manager.St_Self.SetHaltTime(_time);
		yield return new WaitForSeconds(delayTime);
        if (go_SkillIcon != null)
        {
            DisappearIconEffect(go_SkillIcon);
            go_SkillIcon = null;
        }
    }


    IEnumerator DoRefreshPearl(float delayTime, int[] destList)
	{
		yield return new WaitForSeconds(delayTime);

        if (go_SkillIcon != null)
        {
            DisappearIconEffect(go_SkillIcon);
            go_SkillIcon = null;
        }
        Manager.St_Self.RefreshPearl(destList);
	}
	#endregion

	#region 技能状态


	public void UpdateSkillName()
	{
		petSkillname = GetSkillName(innerPet);
	}



	/// <summary>
	/// 判断能不能释放技能2
	/// </summary>
	/// <returns><c>true</c>, if can cast skill2 was ised, <c>false</c> otherwise.</returns>
	public bool IsCanCastSkill2()
	{
		// Blocked while any one of disable, stun, seal or sheep has a round left.
		if(this.i_EnemyDisableRounds > 0 || 
			this.i_StunRounds > 0 ||
			this.myStateView.i_SealedLeftRound > 0||
			this.myStateView.i_SheepLeftRound > 0)
		{
			return false;
		}
		return true;

	}


	/// <summary>
	/// 判断能不能释放技能
	/// </summary>
	/// <returns><c>true</c>, if can cast skill was ised, <c>false</c> otherwise.</returns>
	public bool IsCanCastSkill()
	{
		// Allows casting when each of those states has at most one round left. A stun of 1 passes
		// here but fails IsCanCastSkill2.
		if (this.i_EnemyDisableRounds > 1 ||
			this.i_StunRounds > 1 ||
			this.myStateView.i_SealedLeftRound > 1 ||
			this.myStateView.i_SheepLeftRound > 1)
		{
			return false;
		}
		return true;

	}

	string GetSkillName(Pet aPet)
	{
		// Returns an empty string when the skill controller has no entry for pSkill.
		skill sk = onApplicationLaunched.skillController.getSkill(aPet.pSkill);
		if (sk != null)
		{
			return sk.name;
		}
		return string.Empty;
	}
	#endregion

}
