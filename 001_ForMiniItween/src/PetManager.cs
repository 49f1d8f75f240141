/*
 * Tracks every pet taking part in a battle and plays each round's results on them. list_AllPets
 * holds one PetBattleModel per pet on either side, found by its integer index, and
 * list_OurPetsIndex and list_EnemyPetsIndex record which side each index belongs to. The two
 * ReadPets overloads fill these: enemies get generated 3D models and our pets get icons laid out
 * in a row. HandleRoundResult has BattleProcess build a queue of BattleActions, then starts the
 * HandleRoundStepByStep coroutine, which plays them in order and waits between steps. That
 * coroutine then removes dead pets, in PVE mode replays the keep-fighting actions and picks the
 * next Manager state, and finally re-applies lasting buff visuals. The coroutines run on
 * Manager.St_Self because this class is a plain serializable object, not a MonoBehaviour.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using System;

/// <summary>
/// Serializable lets Unity store the public helper managers, such as myBattleEffect and
/// myPetDropManager, while every member marked NonSerialized stays runtime-only battle state.
/// </summary>
[System.Serializable]
public class PetManager
{
	public const float F_ActionAttackTime = 1;
	/// <summary>
	/// Used as the wait in the keep-fighting ScorpionNew branch, between showing the skill on each
	/// target and applying the hurts.
	/// </summary>
	public const float F_ActionInjureTime = 0.3f;
	public const float F_ActionTotalTime = 1.4f;

	/// <summary>
	/// Animation time for SuperFire, StunNew, HolyDamage and DoubleHit hits. It is also a
	/// multiplier in Weaken, Strong and Scorpion, where the wait is 1.5 * 0.8 = 1.2 seconds before
	/// the effects are applied.
	/// </summary>
	public const float F_DelayTime_Attack = 0.8f;
	public const float F_DelayTime_Recover = 0.6f;
	public const float F_DelayTime_AddAttack = 0.5f;
	public const float F_DelayTime_Skill = 1;

	/// <summary>
	/// Scales an action's process or end delay into the time its animation may take, so the
	/// animation finishes inside the wait that follows. For example, f_EndDelay 2 gives 1.7 seconds
	/// of animation before the 2 second end wait runs out.
	/// </summary>
	public const float F_Percent_Attack1 = 0.85f;
	public const float F_Percent_Attack2 = 0.0f;

	/// <summary>
	/// Backing field for i_OurAverageRecover. The setter always writes it, but the getter reads it
	/// back only in PVEVirtual mode.
	/// </summary>
	private int _i_OurAverageRecover;
	[System.NonSerialized]
	public int i_EnemyAverageRecover;

	/// <summary>
	/// Every live model on both sides, in the order it was added. GetBattleModelUsePvpIndex scans
	/// it by PetBattleModel.index, and the removal and revive paths must keep it in step with the
	/// two index lists below.
	/// </summary>
	[System.NonSerialized]
	public List<PetBattleModel> list_AllPets=new List<PetBattleModel> ();


	/// <summary>
	/// pveIndex of each of our pets that had curHp above zero when ReadPets(Pet[]) ran. Dead pets
	/// removed after a round are taken out by RemovePetBattleModelUsePvpIndex.
	/// </summary>
	[System.NonSerialized]
	public List<int> list_OurPetsIndex = new List<int> ();
	/// <summary>
	/// pveIndex of each enemy model, filled by ReadPets(EnemyInfo[]) and the Revive skill. When the
	/// end-of-round removal leaves it empty, the charge objects on our pets are cleared.
	/// </summary>
	[System.NonSerialized]
	public List<int> list_EnemyPetsIndex = new List<int> ();


	/// <summary>
	/// Supplies prefab_ShanDian, which SoulConnect spawns over our pet row.
	/// </summary>
	public BattleEffect myBattleEffect=new BattleEffect();

	////////Drop
	public PetDropManager myPetDropManager = new PetDropManager ();

	public LockEnemyManager myLockEnemyManager = new LockEnemyManager ();

	/// <summary>
	/// GameObjects of our team's icons, including the faded icons of dead pets. ReadPets(Pet[])
	/// destroys and rebuilds them so repeated reads do not stack icons.
	/// </summary>
	private List<GameObject> list_OurPets = new List<GameObject> ();

	public PetManager(){
		
	}
    
	/// <summary>
	/// Linear scan of our side's index list. It returns true on the first equal entry and false for
	/// any index never added or already removed.
	/// </summary>
	public bool IsOurPet(int targetIndex){
		foreach (var curIndex in list_OurPetsIndex) {
			if (targetIndex == curIndex) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Value depends on Manager.mode. PVE reads BanBattle.i_AverageRecover, PVEVirtual reads the
	/// stored backing field, PVP gives 0, and any other mode logs and gives 0.
	/// </summary>
	public int i_OurAverageRecover{
		get{
			if (Manager.mode == Manager.Mode.PVE) {
				return BanBattle.i_AverageRecover;
			}else if (Manager.mode == Manager.Mode.PVEVirtual) {
				return _i_OurAverageRecover;
			}else if (Manager.mode == Manager.Mode.PVP) {
				return 0;
			}else{
				Debug.Log ("something wrong");
				return 0;
			}
		}
		set{
			_i_OurAverageRecover=value;
		}
	}

	/// <summary>
	/// Returns the first model whose index equals pvpIndex by scanning list_AllPets. On a miss it
	/// logs the requested index and every index present, then returns null, so callers that check
	/// for null skip their work.
	/// </summary>
	public PetBattleModel GetBattleModelUsePvpIndex(int pvpIndex){
		foreach(PetBattleModel aPBM in list_AllPets){
			if(pvpIndex==aPBM.index){
				return aPBM;
			}
		}
		Debug.LogWarning ("----------can not find this index Start----------");
		Debug.LogWarning ("targetIndex:" + pvpIndex);
		foreach(PetBattleModel aPBM in list_AllPets){
			Debug.LogWarning (aPBM.index);
		}
		Debug.LogWarning ("----------can not find this index End----------");
		return null;
	}

	/// <summary>
	/// Matches only 3D-model entries whose PlayAnim_FX is the given component. Icon entries are
	/// never returned, and null comes back when nothing matches.
	/// </summary>
	public PetBattleModel GetPBMUsePlayAnim(PlayAnim_FX aPlayAnim_FX){
		foreach(PetBattleModel aPBM in list_AllPets){
			if(aPBM.myType==PetBattleModel.Type._3DModel && aPBM.myPlayAnim_FX==aPlayAnim_FX){
				return aPBM;
			}
		}
		return null;
	}

	/// <summary>
	/// Same scan as GetPBMUsePlayAnim but yields the model's index, or -1 when no 3D model uses
	/// that PlayAnim_FX.
	/// </summary>
	public int GetPvpIndexUsePlayAnim(PlayAnim_FX aPlayAnim_FX){
		foreach(PetBattleModel aPBM in list_AllPets){
			if(aPBM.myType==PetBattleModel.Type._3DModel && aPBM.myPlayAnim_FX==aPlayAnim_FX){
				return aPBM.index;
			}
		}
		return -1;
	}

	/// <summary>
	/// Public entry point for the private removal below.
	/// </summary>
	public void ExtraRemovePetBattleModelUsePvpIndex(int pvpIndex){
		RemovePetBattleModelUsePvpIndex (pvpIndex);
	}

	/// <summary>
	/// Drops the index from whichever side list holds it, checking ours first and then enemies, and
	/// removing one occurrence only. It then removes the first matching model from list_AllPets.
	/// </summary>
	private void RemovePetBattleModelUsePvpIndex(int pvpIndex){
        if(list_OurPetsIndex.Contains(pvpIndex))
        {
            list_OurPetsIndex.Remove(pvpIndex);
        }else if(list_EnemyPetsIndex.Contains(pvpIndex))
        {
            list_EnemyPetsIndex.Remove(pvpIndex);
        }
		foreach (PetBattleModel aPBM in list_AllPets) {
			if (pvpIndex == aPBM.index) {
				list_AllPets.Remove (aPBM);
				// Stopping right after Remove is required, because continuing a foreach over a
				// list just modified would throw InvalidOperationException.
				break;
			}
		}
	}
	
	//选择释放技能
	public PetBattleModel GetPetBattleModelFromIconObject (GameObject go)
	{
		// Only icon-type models are compared against go, so a hit on an enemy 3D model or any
		// other object yields null.
		for (int i = 0; i < list_AllPets.Count; i++) {
			PetBattleModel aPet = list_AllPets [i];
			if (aPet.myType==PetBattleModel.Type.Icon && aPet.go_Icon == go) {
				return aPet;
			}
		}
		return null;
	}

	/// <summary>
	/// Casts a ray from the screen point through Camera.mainCamera, at most 20 units long and
	/// hitting only layer 8 colliders. If the hit object is one of our icons with an enabled active
	/// skill, the confirm dialog gets its target and skill, then Refresh, which runs after both
	/// fields are set.
	/// </summary>
	public void SelectCastSkillPet (Vector3 v3)
	{
		Ray aRay = Camera.mainCamera.ScreenPointToRay (v3);
		RaycastHit aRaycastHit;
		if (Physics.Raycast (aRay, out aRaycastHit, 20, 1<<8)) {
			PetBattleModel aPBM = GetPetBattleModelFromIconObject (aRaycastHit.transform.gameObject);
			if(aPBM!=null && aPBM.b_ActiveSkillEnable){
				ConfirmCastSkill.Instance.targetPBM=aPBM;
				ConfirmCastSkill.Instance.i_SkillID = aPBM.i_ActiveSkillID;
				ConfirmCastSkill.Instance.Refresh ();
			}
		}
	}

	/// <summary>
	/// Uses the same raycast as SelectCastSkillPet. A hit on a pet icon opens that pet's info panel
	/// by its index. Otherwise a hit object whose name contains "BanHelpArrow" triggers the
	/// help-arrow path.
	/// </summary>
	public void SelectShowInfoPet (Vector3 v3)
	{
		Ray aRay = Camera.mainCamera.ScreenPointToRay (v3);
		RaycastHit aRaycastHit;
		if (Physics.Raycast (aRay, out aRaycastHit, 20, 1<<8)) {
            PetBattleModel aPBM = GetPetBattleModelFromIconObject (aRaycastHit.transform.gameObject);
			if (aPBM!=null) {
				PBMInfoController.Instance.Show (aPBM.index);
			} else if(aRaycastHit.transform.name.Contains ("BanHelpArrow")){
                // The help-arrow hit sets the help texture's cold time to 0.1, removes the arrow
                // from the icon and then advances the battle-help object.
                BanBattleHelpTexture.coldTime = 0.1f;
				BanBattle.DestroyArrowOnIcon ();
                Debug.LogError("ManagerExtra");
                Manager.St_Self.myBanBattleHelp.JerryNeed();
            }
		}
	}

    /// <summary>
    /// Waits two seconds, then saves with the flag true. ReadPets(EnemyInfo[]) starts it only when
    /// g_B_UseBall is set.
    /// </summary>
    IEnumerator DelaySave()
    {
        yield return new WaitForSeconds(2);
        onApplicationLaunched.SaveData(true);
    }

	/// <summary>
	/// Builds the enemy side from server data. The drop manager is resumed before any enemy is
	/// added to it. Each enemy that is alive with hp above zero gets a generated 3D object, a
	/// PetBattleModel in list_AllPets, its pveIndex in list_EnemyPetsIndex, a drop entry and its
	/// debuffs. Enemies failing either check get only a log line.
	/// </summary>
	public void ReadPets (EnemyInfo[] enemyInfos)
    {
        if (BanBattle.g_B_UseBall)
        {
            Manager.St_Self.StartCoroutine(DelaySave());

        }
		Manager.St_Self.myPetManager.myPetDropManager.Resume ();

		PlayAnim_FX[] arrayGameObjectHasScripts = new PlayAnim_FX[enemyInfos.Length];
		for (int j = 0; j < enemyInfos.Length; j++) {
			
			EnemyInfo aEnemyInfo = enemyInfos [j];
			Pet aPet = enemyInfos [j].enemy;
			// Both conditions must hold, so an enemy flagged alive with curHp 0 is treated like a
			// dead one and gets no model.
			if (aPet.isAlive && aPet.curHp > 0) {
				PlayAnim_FX aPlayAnim_FX = null;
                aPlayAnim_FX = StageManager.Instance.GenerateEnemy(aPet.number);
				// A failed generation logs an error but does not skip the enemy. The model below
				// is still built with a null PlayAnim_FX and registered.
				if (aPlayAnim_FX == null) {
					BanTools.LogError (string.Empty + aPet.number + " Has not find in resource");
				} else {
					arrayGameObjectHasScripts [j] = aPlayAnim_FX;
				}
				PetBattleModel aPBM = new PetBattleModel (aPet, aPlayAnim_FX);
                list_AllPets.Add (aPBM);
				list_EnemyPetsIndex.Add (aPet.pveIndex);

				////////add to drop
				myPetDropManager.AddEnemy (aEnemyInfo, aPBM);

				// Debuffs are read after the model is in list_AllPets and the drop manager, from
				// the same EnemyInfo entry.
				aPBM.ReadDebuffInfo (aEnemyInfo.debufArray);
			}
			else{
				Debug.Log("generate egg");
			}
		}
		// Cleared once the enemies are built.
		BanBattle.myEnemyPetInfomation = null;
	}

	/// <summary>
	/// Builds our side as icons. It must run after the enemy models exist, because the tech-battle
	/// branch walks list_EnemyPetsIndex and calls into each enemy's state view. In other battles it
	/// asks the PVE battle for boss status instead.
	/// </summary>
	public void ReadPets (Pet[] pets){
		if (!(Manager.St_Self.b_IsTechBattle))
        {
			Manager.St_Self.myPveManager.battle.getBossStatus ();
		}
        else
        {
            foreach(int index in list_EnemyPetsIndex)
            {
                PetBattleModel aPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(index);
                // Applies an other-debuff with fixed arguments to every enemy present at this
                // point.
                aPBM.myStateView.ReciveveOtherDebuff(int.MinValue, -1000, 0.1f,11);
            }
		}
		
		// Only the icon GameObjects are reset here. The models and indices created below are
		// appended to list_AllPets and list_OurPetsIndex as they stand.
		foreach(GameObject aOrderStone in list_OurPets){
			if(aOrderStone!=null){
				GameObject.Destroy (aOrderStone);
			}
		}
		list_OurPets.Clear ();
		// Exactly five pets selects the five-slot layout; any other length sets b_IsSix. The flag
		// is set before BoardPosUpdate and is later read by SoulConnect.
		if (pets.Length == 5) {
			Manager.St_Self.b_IsSix = false;
		} else {
			Manager.St_Self.b_IsSix=true;
		}
		Manager.St_Self.BoardPosUpdate ();
		// Slot i sets the x offset even when the slot is null or dead, so gaps stay in place. For
		// example, with f_PetIconWidth 1.25 the icon at i = 3 sits 3.75 to the right of
		// v3_MyPetStartPos.
		for(int i=0;i<pets.Length;i++){
			if(pets[i] != null){
				Pet aPet=pets[i];
				if(aPet!=null){
					// Live pets get an icon, a collider, a model and a registered index. Dead pets
					// fall through to a faded icon only, so the raycasts and index lookups never
					// find them.
					if (aPet.curHp > 0) {
						SXImage aSXImage = EmptyLoad.CreateObj (Manager.St_Self.prefab_Icon).GetComponent <SXImage> ();
						list_OurPets.Add (aSXImage.gameObject);

						aSXImage.transform.position = Manager.St_Self.v3_MyPetStartPos + new Vector3 (Manager.St_Self.f_PetIconWidth * i, 0);
						// Pet numbers above 5000 all play animation "5000". For example, 5012
						// plays "5000" while 4999 plays "4999".
						if (aPet.number > 5000) {
							aSXImage.PlayAnim (string.Empty + 5000);
						} else {
							aSXImage.PlayAnim (string.Empty + aPet.number);
						}

						// The BoxCollider gives the raycasts in SelectCastSkillPet and
						// SelectShowInfoPet something to hit on this icon.
						aSXImage.gameObject.AddComponent <BoxCollider> ();
						PetBattleModel aPBM = new PetBattleModel (aPet, aSXImage.gameObject);
						// The active skill id is copied only when the pet has a pSkill. Otherwise
						// it keeps whatever PetBattleModel set.
						if (aPet != null && aPet.pSkill != null) {
							aPBM.i_ActiveSkillID = aPet.pSkill.id;
						}
						list_AllPets.Add (aPBM);

						list_OurPetsIndex.Add (aPet.pveIndex);
					}
					else{
						SXImage aSXImage = EmptyLoad.CreateObj (Manager.St_Self.prefab_Icon).GetComponent <SXImage> ();
						list_OurPets.Add (aSXImage.gameObject);

						aSXImage.transform.position = Manager.St_Self.v3_MyPetStartPos + new Vector3 (Manager.St_Self.f_PetIconWidth * i, 0);
						if (aPet.number > 5000) {
							aSXImage.PlayAnim (string.Empty + 5000);
						} else {
							aSXImage.PlayAnim (string.Empty + aPet.number);
						}

						// Dead pets' icons are drawn at 30 percent alpha and get no collider or
						// model.
						aSXImage.SetColor (new Color (1, 1, 1, 0.3f));
					}
				}
			}
		}

		// Puts the help arrow back on the icons, then clears the stored info of our pets now that
		// it has been read.
		BanBattle.RestoreArrowOnIcon ();

		BanBattle.myOurPetInfomation = null;
	}
    
	/// <summary>
	/// HandleResult must fill BattleProcess.Instance.list before the coroutine starts draining it.
	/// The coroutine runs on Manager.St_Self because this class cannot start one itself.
	/// </summary>
	public void HandleRoundResult (ActionParameter aAP)
	{
		BattleProcess.Instance.HandleResult (aAP);
		Manager.St_Self.StartCoroutine (HandleRoundStepByStep ());
	}

	/// <summary>
	/// Plays a round. Each queued action is taken from the front, the actor's skill prompt is
	/// updated, and the coroutine waits f_StartDelay, dispatches on the action type, then waits
	/// f_EndDelay. The time for one action is therefore start delay + the branch's own waits + end
	/// delay. Afterwards it removes dead pets, handles the PVE tail and re-applies lasting effects.
	/// </summary>
	IEnumerator HandleRoundStepByStep ()
	{
		// Yields one frame before the first action is read.
		yield return null;
		while (BattleProcess.Instance.list.Count > 0) {
			BattleAction aBA = BattleProcess.Instance.list [0];
			// The action is removed before it is handled, so the list only ever holds what is
			// still to play.
			BattleProcess.Instance.list.RemoveAt (0);
			PetBattleModel myPBM = GetBattleModelUsePvpIndex (aBA.i_SelfID);
			if (myPBM != null) {
				myPBM.myStateView.UpdateSkillPrompt ();
			}
			yield return new WaitForSeconds (aBA.f_StartDelay);
			// Normal actions do nothing beyond the two delays.
			if (aBA.type == BattleAction.Type.Normal) {
				
			} else if (aBA.type == BattleAction.Type.NormalAttack) {
				BattleActionNormalAttack aBANA = aBA as BattleActionNormalAttack;

				// Restores the attacker's pending attack message before the animation.
				Manager.St_Self.myAttackManager.ResumeListAttackMessage (aBANA.i_SelfID, AttackMessage.Type.Attack);

				PetBattleModel fromPBM = GetBattleModelUsePvpIndex (aBANA.i_SelfID);
				PetBattleModel toPBM = GetBattleModelUsePvpIndex (aBANA.targetHurt.i_TargetID);
                // Attack animations get 85 percent of the process time. For example, an
                // f_ProcessTime of 1.2 gives 1.02 seconds.
                float animatingTime = (aBANA.f_ProcessTime) * F_Percent_Attack1;

				// Missing models only produce warnings. The attack is skipped when the attacker is
				// missing, but still runs with a null target model.
				if (fromPBM == null) {
					Debug.LogWarning (string.Empty + aBANA.i_SelfID);
				}
				if (toPBM == null) {
					Debug.LogWarning (string.Empty + aBANA.targetHurt.i_TargetID);
				}
				if (fromPBM != null) {
					// The main target and every extra target share the same animation time and
					// attack state, so all the hits land together.
					fromPBM.Attack (animatingTime, toPBM, aBANA.targetHurt.i_PrimitiveHurtHp, aBANA.targetHurt.i_FinalHurtHp, aBANA.targetHurt.i_LeftHp, aBANA.targetHurt.i_ShieldEnergy, aBANA.targetHurt.i_GodFarm, aBANA.i_State, aBANA.targetHurt.myType);
					if (aBANA.otherHurts != null && aBANA.otherHurts.Count > 0) {
						foreach (BattleActionOnceHurt aBAOH in aBANA.otherHurts) {
							PetBattleModel otherPBM=GetBattleModelUsePvpIndex (aBAOH.i_TargetID);
							fromPBM.Attack (animatingTime, otherPBM, aBAOH.i_PrimitiveHurtHp, aBAOH.i_FinalHurtHp, aBAOH.i_LeftHp, aBAOH.i_ShieldEnergy, aBAOH.i_GodFarm, aBANA.i_State, aBAOH.myType);
						}
					}
					// Lifesteal shows only when i_SuckHp is positive, and it appears after the
					// attack animation through a delayed recovery coroutine.
					if (aBANA.i_SuckHp > 0) {
						Manager.St_Self.StartCoroutine (fromPBM.myStateView.BeRecoveredDelay (animatingTime, aBANA.i_SuckHp, aBANA.i_FinalHp));
					}

					// Shared soul damage. Each linked pet takes a delayed hurt with primitive 0.
					// Entries typed Others take the attacker's custom type through TransTypeInt,
					// and other types pass through unchanged.
					if (aBANA.soulHurts.Count > 0) {
						foreach (BattleActionOnceHurt aBAOH in aBANA.soulHurts) {
							PetBattleModel targetPBM = GetBattleModelUsePvpIndex (aBAOH.i_TargetID);
							if (targetPBM != null) {
								if (aBAOH.myType == BattleActionOnceHurt.Type.Others) {
									targetPBM.HurtDelay (animatingTime, 0, aBAOH.i_FinalHurtHp, aBAOH.i_LeftHp, BanTools.TransTypeInt (fromPBM.GetCustomMadeType (BattleActionOnceHurt.Type.Others)), aBAOH.i_ShieldEnergy, aBAOH.i_GodFarm);
		                         }else{
									targetPBM.HurtDelay (animatingTime, 0, aBAOH.i_FinalHurtHp, aBAOH.i_LeftHp, aBAOH.myType, aBAOH.i_ShieldEnergy, aBAOH.i_GodFarm);
								}
	                        } else {
								Debug.LogError (string.Empty + aBAOH.i_TargetID);
							}
	                    }
						// The link effect runs after the attack animation. A 3D-model attacker
						// passes true, which draws the link over our row. An icon attacker passes
						// false, which links the enemy models.
						Manager.St_Self.StartCoroutine (SoulConnectDelay (animatingTime, fromPBM.myType == PetBattleModel.Type._3DModel));
					}
				}
            } else if (aBA.type == BattleAction.Type.Recover) {
                // Recover actions. For a 3D model, all target recoveries are wrapped into one
                // skill entry built with -1 and animated with 85 percent of f_EndDelay. For an
                // icon, only the first target's final hp is used, so that path reads
                // targetRecovers[0].
                BattleActionRecover aBAR = aBA as BattleActionRecover;
                Manager.St_Self.myAttackManager.ResumeListAttackMessage(aBAR.i_SelfID, AttackMessage.Type.Recover);

                PetBattleModel fromPBM = GetBattleModelUsePvpIndex(aBAR.i_SelfID);
				if (fromPBM != null) {
					if (fromPBM.myType == PetBattleModel.Type._3DModel) {
						if (aBAR.targetRecovers != null && aBAR.targetRecovers.Count > 0) {
							List<BattleActionOnceSkill> list_Recover = new List<BattleActionOnceSkill> ();
							BattleActionOnceSkillRecover aBAOSR = new BattleActionOnceSkillRecover (-1);
							foreach (BattleActionOnceRecover aBAOR in aBAR.targetRecovers) {
								aBAOSR.list_Recover.Add (aBAOR);
							}
							list_Recover.Add (aBAOSR);
							float animatingTime = aBA.f_EndDelay * F_Percent_Attack1;
							fromPBM.SkillRecover (animatingTime, list_Recover);
						}
					} else {
						fromPBM.Recover (aBAR.targetRecovers [0].i_FinalHp);
					}
					// The leaf effect replays after any recover while the actor still has leaf
					// rounds.
					if (fromPBM.i_LeafRounds > 0) {
						fromPBM.LeafEffect ();
					}
				}
            } else if (aBA.type == BattleAction.Type.AddAttack) {
                BattleActionAddAttack aBAAA = aBA as BattleActionAddAttack;
                // Attack bonus is pushed straight to the attack manager by index, with no model
                // lookup.
                Manager.St_Self.myAttackManager.AddAttackUseIndex(aBAAA.i_SelfID, aBAAA.finalAttack);
            } else if (aBA.type == BattleAction.Type.AddRecover) {
                BattleActionAddRecover aBAAR = aBA as BattleActionAddRecover;

                PetBattleModel aPBM = GetBattleModelUsePvpIndex(aBAAR.i_SelfID);
                // The recover bonus is forwarded only when a model with that index still exists.
                if (aPBM != null) {
                    Manager.St_Self.myAttackManager.AddRecoverUseIndex(aBAAR.i_SelfID, aBAAR.finalRecover);
                }
            } else if (aBA.type == BattleAction.Type.Skill) {
                // Skill actions. A first pass splits the entries into attack, recover and
                // cast-debuff groups and plays them. A second pass handles every other entry type
                // by itself, and the skill names collected in aPSSM are shown last.
                BattleActionSkill aBAS = aBA as BattleActionSkill;

				PetBattleModel fromPBM=GetBattleModelUsePvpIndex(aBAS.i_SelfID);
				// Only logged; later branches still call methods on fromPBM.
				if (fromPBM == null) {
					Debug.LogError ("fromPBM==null" + aBAS.i_SelfID);
				}
                if (aBAS.skills.Count > 0) {
                    List<BattleActionOnceSkill> list_Attack = new List<BattleActionOnceSkill>();
                    foreach (BattleActionOnceSkill aBAOS in aBAS.skills) {
                        if (aBAOS.skillType == BattleAction.SkillType.Attack) {
                            list_Attack.Add(aBAOS);
                        }
                    }

                    List<BattleActionOnceSkill> list_Recover = new List<BattleActionOnceSkill>();
                    // If several recover entries exist, the last one's id wins and is passed to
                    // the close-up.
                    int skillRecoverID = 0;
                    foreach (BattleActionOnceSkill aBAOS in aBAS.skills) {
                        if (aBAOS.skillType == BattleAction.SkillType.Recover) {
                            skillRecoverID = aBAOS.i_SkillID;
                            list_Recover.Add(aBAOS);
                        }
                    }
                    List<BattleActionOnceSkill> list_CastDebuff = new List<BattleActionOnceSkill>();
                    foreach (BattleActionOnceSkill aBAOS in aBAS.skills) {
						if (aBAOS.skillType == BattleAction.SkillType.CastOtherDebuff) {
							list_CastDebuff.Add (aBAOS);
						}
                    }
                    // b_Comed records that a close-up was already tried, so at most one of the
                    // attack, recover and debuff groups triggers one.
                    bool b_Comed = false;
                    if (list_Attack.Count > 0) {
                        b_Comed = true;

                        // The first attack entry decides for the whole group. When set, each entry
                        // gets its own SkillAttack 0.5 seconds apart, so three entries add 1.5
                        // seconds. Otherwise all entries animate at once.
                        bool moreTimesEnable = (list_Attack[0] as BattleActionOnceSkillAttack).moreTimesEnable;
                        // CloseUpAPet returns whether a close-up was started. The 2.2 second wait
                        // lets it play before the attack.
                        if (Manager.St_Self.CloseUpAPet(aBA.i_SelfID)) {
                            yield return new WaitForSeconds(2.2f);
                        }
						if (moreTimesEnable) {
							foreach (BattleActionOnceSkill aBAOS in list_Attack) {
								float addMuiltTime = aBA.f_EndDelay * F_Percent_Attack1;
								List<BattleActionOnceSkill> tempList = new List<BattleActionOnceSkill> ();
								tempList.Add (aBAOS);
								fromPBM.SkillAttack (addMuiltTime, tempList);
								yield return new WaitForSeconds (0.5f);
							}
						} else {
							float animatingTime = aBA.f_EndDelay * F_Percent_Attack1;
							fromPBM.SkillAttack (animatingTime, list_Attack);
						}
                    }
                    if (list_Recover.Count > 0) {
                        // A recover group tries the close-up only when no attack group came first,
                        // and passes its skill id to it.
                        if (!b_Comed) {
                            b_Comed = true;
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID,skillRecoverID)) {
								yield return new WaitForSeconds (2.2f);
							}
						}
						float animatingTime = aBA.f_EndDelay * F_Percent_Attack1;
                        fromPBM.SkillRecover(animatingTime, list_Recover);
                    }
                    // Cast-debuff entries play only when neither an attack nor a recover group ran
                    // in this action.
                    if (list_CastDebuff.Count > 0 && !b_Comed) {
						b_Comed = true;
						if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID)) {
							yield return new WaitForSeconds (2.7f);
						}
						float animatingTime = aBA.f_EndDelay * F_Percent_Attack1;
						fromPBM.SkillCastDebuff (animatingTime, list_CastDebuff);
                    }

					// Collects the skill ids to display per pet. b_ShowUpper switches the final
					// display to the upper variant for every pet if any Underwing entry appears.
					PetShowSkillManager aPSSM = new PetShowSkillManager ();
                    bool b_ShowUpper=false;
                    foreach (BattleActionOnceSkill aBAOS in aBAS.skills) {
						// The skill shows over the target, which gets one mercy round at once.
						if (aBAOS.skillType == BattleAction.SkillType.Speacial) {
							BattleActionOnceSkillSpecial aBAOSS = aBAOS as BattleActionOnceSkillSpecial;
							aPSSM.AddSkill (aBAOSS.i_TargetID, aBAOSS.i_SkillID);
							PetBattleModel targetPBM=Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBAOSS.i_TargetID);
							targetPBM.i_MercyRounds=1;
							targetPBM.MercyEffect ();
						}else if (aBAOS.skillType == BattleAction.SkillType.CastDisease) {
							BattleActionOnceSkillCastDisease aBAOSCD = aBAOS as BattleActionOnceSkillCastDisease;
							aPSSM.AddSkill (aBAS.i_SelfID, aBAOSCD.i_SkillID);
							PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBAOSCD.i_TargetID);
							if (targetPBM == null) {
								Debug.LogError ("targetPBM == null");
							}
							targetPBM.myStateView.RecieveDisease (aBAOSCD.i_CurRound,aBAOSCD.i_SkillID);
						}else if (aBAOS.skillType == BattleAction.SkillType.CastFrozen) {
							BattleActionOnceSkillCastFrozen aBAOSCF = aBAOS as BattleActionOnceSkillCastFrozen;
							aPSSM.AddSkill (aBAS.i_SelfID, aBAOSCF.i_SkillID);
							PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBAOSCF.i_TargetID);
							targetPBM.myStateView.RecieveFrozen (aBAOSCF.i_CurRound,aBAOSCF.i_SkillID);
						}else if (aBAOS.skillType == BattleAction.SkillType.CastPoison) {
							BattleActionOnceSkillCastPoison aBAOSCP = aBAOS as BattleActionOnceSkillCastPoison;
							aPSSM.AddSkill (aBAS.i_SelfID, aBAOSCP.i_SkillID);
							PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBAOSCP.i_TargetID);
							targetPBM.myStateView.RecievePoison (aBAOSCP.i_CurRound,aBAOSCP.i_SkillID,-1,-1);
						}else if (aBAOS.skillType == BattleAction.SkillType.CastSeal) {
							BattleActionOnceSkillCastSeal aBAOSCS = aBAOS as BattleActionOnceSkillCastSeal;
							aPSSM.AddSkill (aBAS.i_SelfID, aBAOSCS.i_SkillID);
							PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBAOSCS.i_TargetID);
							targetPBM.myStateView.RecieveSealed (aBAOSCS.i_CurRound,aBAOSCS.i_SkillID);
						}else if (aBAOS.skillType == BattleAction.SkillType.CastGood) {
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID)) {
								yield return new WaitForSeconds(2.4f);
							}
							BattleActionOnceSkillCastGood aBAOSCG = aBAOS as BattleActionOnceSkillCastGood;
							aPSSM.AddSkill (aBAS.i_SelfID, aBAOSCG.i_SkillID);
							if (fromPBM != null) {
								fromPBM.DisappearSkillIcon ();
							}
							foreach (int tempIndex in aBAOSCG.list_TargetID) {
								PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (tempIndex);
								switch (aBAOSCG.myWhichType) {
								case BattleActionOnceSkillCastGood.WhichType.IcePiece:
									targetPBM.myStateView.i_IcePieceLeftRound = aBAOSCG.i_CurRound;
									targetPBM.myStateView.RecieveGood ();
									break;
								case BattleActionOnceSkillCastGood.WhichType.EnhanceBWH:
									targetPBM.myStateView.i_EnhanceBWHLeftRound = aBAOSCG.i_CurRound;
									targetPBM.myStateView.RecieveGood ();
									break;
								}
							}


                        } else if (aBAOS.skillType == BattleAction.SkillType.Speak)
                        {
							// Speak only records the skill for the final display.
							aPSSM.AddSkill (aBAS.i_SelfID, aBAOS.i_SkillID);
                            
                        }
						else if (aBAOS.skillType == BattleAction.SkillType.RecieveDisease) {
							// The Recieve family applies to the acting pet itself, aBA.i_SelfID,
							// not to a separate target id.
							BattleActionOnceSkillRecieveDisease aBAOSRD = aBAOS as BattleActionOnceSkillRecieveDisease;
							PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBA.i_SelfID);
							targetPBM.myStateView.RecieveDisease (aBAOSRD.i_CurRound,aBAOSRD.i_SkillID);
						}else if (aBAOS.skillType == BattleAction.SkillType.RecieveFrozen) {
							BattleActionOnceSkillRecieveFrozen aBAOSRF = aBAOS as BattleActionOnceSkillRecieveFrozen;
							PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBA.i_SelfID);
							targetPBM.myStateView.RecieveFrozen (aBAOSRF.i_CurRound,aBAOSRF.i_SkillID);
						}else if (aBAOS.skillType == BattleAction.SkillType.RecievePoison) {
							BattleActionOnceSkillRecievePoison aBAOSRP = aBAOS as BattleActionOnceSkillRecievePoison;
							PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBA.i_SelfID);
							if (targetPBM != null) {
								targetPBM.PoisonHurt (aBAOSRP.i_Damage, aBAOSRP.i_Hp, aBAOSRP.i_CurRound, aBAOSRP.i_SkillID,aBAOSRP.i_ShieldEnergy);
							} else {
								Debug.LogWarning ("can not find this index:" + aBA.i_SelfID);
							}
						}else if (aBAOS.skillType == BattleAction.SkillType.RecieveSeal) {
							BattleActionOnceSkillRecieveSeal aBAOSRS = aBAOS as BattleActionOnceSkillRecieveSeal;
							PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBA.i_SelfID);
							targetPBM.myStateView.RecieveSealed (aBAOSRS.i_CurRound,aBAOSRS.i_SkillID);
						}else if (aBAOS.skillType == BattleAction.SkillType.RecieveGood) {
							// Looks up by i_Index and skips silently when the model or its view is
							// missing. Roar is stored as i_CurRound + 1, so after the
							// once-per-round decrement at the end of this coroutine the view holds
							// i_CurRound again, for example 2 becomes 3, then 2.
							BattleActionOnceSkillRecieceGood aBAOSRG = aBAOS as BattleActionOnceSkillRecieceGood;
							PetBattleModel targetPBM=Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBAOSRG.i_Index);
							if (targetPBM != null && targetPBM.myStateView != null) {
								switch (aBAOSRG.myWhichType) {
								case BattleActionOnceSkillRecieceGood.WhichType.IcePiece:
									targetPBM.myStateView.i_IcePieceLeftRound = aBAOSRG.i_CurRound;
									targetPBM.myStateView.RecieveGood ();
									break;
								case BattleActionOnceSkillRecieceGood.WhichType.EnhanceBWH:
									targetPBM.myStateView.i_EnhanceBWHLeftRound = aBAOSRG.i_CurRound;
									targetPBM.myStateView.RecieveGood ();
									break;
								case BattleActionOnceSkillRecieceGood.WhichType.Roar:
									targetPBM.myStateView.i_RoarLeftRound = aBAOSRG.i_CurRound + 1;
									targetPBM.myStateView.RecieveGood ();
									break;
								}
							}
						} else if (aBAOS.skillType == BattleAction.SkillType.RecieveOtherDebuff) {
							BattleActionOnceSkillRecieveDebuff aBAOSRD = aBAOS as BattleActionOnceSkillRecieveDebuff;
							PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBA.i_SelfID);
                            // Debuff index 10 goes through the model's sheep handler. Every other
                            // index goes to the state view with a 0.1 second delay.
                            if (aBAOSRD.i_DebuffIndex == 10)
                            {
                                targetPBM.RecieveSheep(aBAOSRD.i_CurRound, aBAOSRD.i_SkillID);
                            }
                            else if (aBAOSRD.i_DebuffIndex == 11)
                            {
								targetPBM.myStateView.ReciveveOtherDebuff (aBAOSRD.i_CurRound, aBAOSRD.i_SkillID,0.1f,aBAOSRD.i_DebuffIndex);
                            }
							else {
								targetPBM.myStateView.ReciveveOtherDebuff (aBAOSRD.i_CurRound, aBAOSRD.i_SkillID,0.1f,aBAOSRD.i_DebuffIndex);
							}
						} else if (aBAOS.skillType == BattleAction.SkillType.RecieveBrambles) {
							// Brambles and Cripple register fixed debuff indices 3 and 5 on the
							// acting pet. The hurt is applied only when the entry carries one.
							BattleActionOnceSkillRecieveBrambles aBAOSRB = aBAOS as BattleActionOnceSkillRecieveBrambles;
							PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBA.i_SelfID);
							targetPBM.myStateView.ReciveveOtherDebuff (aBAOSRB.i_CurRound, aBAOSRB.i_SkillID,0.1f,3);
							if (aBAOSRB.aBAOH != null) {
								targetPBM.Hurt (aBAOSRB.aBAOH);
							}
						} else if (aBAOS.skillType == BattleAction.SkillType.RecieveCripple) {
							BattleActionOnceSkillRecieveCripple aBAOSRC = aBAOS as BattleActionOnceSkillRecieveCripple;
							PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBA.i_SelfID);
							targetPBM.myStateView.ReciveveOtherDebuff (aBAOSRC.i_CurRound, aBAOSRC.i_SkillID,0.1f,5);
							if (aBAOSRC.aBAOH != null) {
								targetPBM.Hurt (aBAOSRC.aBAOH);
							}
						} else if (aBAOS.skillType == BattleAction.SkillType.Reflect) {
							// The reflecting pet's skill is shown under i_AttackerIndex. The
							// reflected hurt hits aBAOH's target with primitive and shield values
							// of 0 and the target's own custom hurt type.
							BattleActionOnceSkillReflect aBAOSF = aBAOS as BattleActionOnceSkillReflect;
							aPSSM.AddSkill (aBAOSF.i_AttackerIndex, aBAOSF.i_SkillID);
							PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBAOSF.aBAOH.i_TargetID);
							targetPBM.Hurt (0,aBAOSF.aBAOH.i_FinalHurtHp,aBAOSF.aBAOH.i_LeftHp,BanTools.TransTypeInt(targetPBM.GetCustomMadeType(BattleActionOnceHurt.Type.Others)),0,aBAOSF.aBAOH.i_GodFarm);
						}else if (aBAOS.skillType == BattleAction.SkillType.GodLess) {
							// Only records the skill under the real user's index for display.
							BattleActionOnceSkillGodLess aBAOSG = aBAOS as BattleActionOnceSkillGodLess;
							aPSSM.AddSkill (aBAOSG.i_RealUserIndex, aBAOSG.i_SkillID);
						}else if (aBAOS.skillType == BattleAction.SkillType.Shiled) {
							// Shield, Taunt, DoMercy and ContinueRecover share one shape: an
							// optional 2.2 second close-up, then the buff is added to the acting
							// pet with 85 percent of f_EndDelay as animation time.
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID)) {
								yield return new WaitForSeconds (2.2f);
							}
							BattleActionOnceSkillShield aBAOSS = aBAOS as BattleActionOnceSkillShield;
                            float animatingTime = aBA.f_EndDelay * F_Percent_Attack1;
							PetBattleModel targetPBM=Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBA.i_SelfID);
							targetPBM.AddShieldTo(animatingTime, aBAOSS);
						}else if (aBAOS.skillType == BattleAction.SkillType.Sacrifice) {
							// No close-up or null checks here. The real user shows the skill
							// toward the beneficiary and takes its hurt after f_EndDelay, using
							// the beneficiary's custom type. The beneficiary's recovery shows
							// after 0.35 seconds.
							BattleActionOnceSkillSacrifice aBAOSS = aBAOS as BattleActionOnceSkillSacrifice;
							PetBattleModel pbm1=Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBAOSS.i_RealUserIndex);
							PetBattleModel pbm2 = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBAOSS.i_benefitIndex);

                            pbm1.ShowSkillTo(new int[] { aBAOSS.i_SkillID },aBAOSS.i_benefitIndex);
                            pbm1.HurtDelay(aBA.f_EndDelay,aBAOSS.aBAOH.i_PrimitiveHurtHp, aBAOSS.aBAOH.i_FinalHurtHp, aBAOSS.aBAOH.i_LeftHp, BanTools.TransTypeInt(pbm2.GetCustomMadeType(BattleActionOnceHurt.Type.Others)), aBAOSS.aBAOH.i_ShieldEnergy, aBAOSS.aBAOH.i_GodFarm);
                            Manager.St_Self.StartCoroutine(pbm2.myStateView.BeRecoveredDelay(0.35f,aBAOSS.aBAOR.i_RecoverHp, aBAOSS.aBAOR.i_FinalHp));

						} else if (aBAOS.skillType == BattleAction.SkillType.Underwing) {
							// The reflected-style hurt is applied only if the target exists, with
							// the trailing flag set. Setting b_ShowUpper affects how every
							// collected skill in this action is displayed.
							BattleActionOnceSkillUnderwing aBAOSU = aBAOS as BattleActionOnceSkillUnderwing;
							aPSSM.AddSkill (aBAOSU.i_AttackerIndex, aBAOSU.i_SkillID);
							PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBAOSU.aBAOH.i_TargetID);
							if (targetPBM != null) {
								targetPBM.Hurt (0,aBAOSU.aBAOH.i_FinalHurtHp,aBAOSU.aBAOH.i_LeftHp,BanTools.TransTypeInt(targetPBM.GetCustomMadeType(BattleActionOnceHurt.Type.Others)),aBAOSU.aBAOH.i_ShieldEnergy,aBAOSU.aBAOH.i_GodFarm,true);
							}
							b_ShowUpper = true;
						}else if (aBAOS.skillType == BattleAction.SkillType.Taunt) {
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID)) {
								yield return new WaitForSeconds (2.2f);
							}
							BattleActionOnceSkillTaunt aBAOST = aBAOS as BattleActionOnceSkillTaunt;
							float animatingTime = aBA.f_EndDelay * F_Percent_Attack1;
							PetBattleModel targetPBM=Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBA.i_SelfID);
							targetPBM.AddTauntTo(animatingTime, aBAOST);
						}else if (aBAOS.skillType == BattleAction.SkillType.DoMercy) {
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID)) {
								yield return new WaitForSeconds (2.2f);
							}
							BattleActionOnceSkillDoMercy aBAOSDM = aBAOS as BattleActionOnceSkillDoMercy;
							float animatingTime = aBA.f_EndDelay * F_Percent_Attack1;
							PetBattleModel targetPBM=Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBA.i_SelfID);
							targetPBM.AddMercyTo(animatingTime, aBAOSDM);
						}else if (aBAOS.skillType == BattleAction.SkillType.ContinueRecover) {
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID, aBAOS.i_SkillID)) {
								yield return new WaitForSeconds (2.2f);
							}
							BattleActionOnceSkillContinueRecover aBAOSCR = aBAOS as BattleActionOnceSkillContinueRecover;
							float animatingTime = aBA.f_EndDelay * F_Percent_Attack1;
							PetBattleModel targetPBM=Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBA.i_SelfID);
							targetPBM.AddContinueRecoverTo(animatingTime, aBAOSCR);
						}else if (aBAOS.skillType == BattleAction.SkillType.Violentrage) {
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID)) {
								yield return new WaitForSeconds (2.5f);
							}
                            BattleActionOnceSkillViolentrage aBAOSV = aBAOS as BattleActionOnceSkillViolentrage;
                            float animatingTime = aBA.f_EndDelay * F_Percent_Attack1;
                            BattleActionOnceHurt aBAOH=aBAOSV.aBAOH;
                            PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBAOH.i_TargetID);
                            targetPBM.Hurt(aBAOH.i_PrimitiveHurtHp, aBAOH.i_FinalHurtHp, aBAOH.i_LeftHp, BanTools.TransTypeInt(1), aBAOH.i_ShieldEnergy, aBAOH.i_GodFarm);
						} else if (aBAOS.skillType == BattleAction.SkillType.RecieveStun) {
							// Stun lands on the acting pet and is skipped with a warning when its
							// model is missing.
							BattleActionOnceSkillRecieveStun aBAOSRS = aBAOS as BattleActionOnceSkillRecieveStun;
							PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBA.i_SelfID);
							if (targetPBM != null) {
								targetPBM.myStateView.RecieveStun (aBAOSRS.i_Round, aBAOSRS.i_SkillID);
							} else {
								Debug.LogWarning ("can not find index:" + aBA.i_SelfID);
							}
						} else if (aBAOS.skillType == BattleAction.SkillType.Charge) {
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID)) {
								yield return new WaitForSeconds (2.5f);
							}
							BattleActionOnceSkillCharge aBAOSC = aBAOS as BattleActionOnceSkillCharge;
							PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBA.i_SelfID);
							if (targetPBM != null) {
								targetPBM.ChargeEffect ();
							} else {
								Debug.LogWarning ("can not find index:" + aBA.i_SelfID);
							}
						} else if (aBAOS.skillType == BattleAction.SkillType.Roar) {
							// The primary target is hurt. Each listed ally then gets roar rounds
							// of i_CurRound + 1 and a RecieveGood call with 0.3.
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID)) {
								yield return new WaitForSeconds (2.5f);
							}
							BattleActionOnceSkillRoar aBAOSR = aBAOS as BattleActionOnceSkillRoar;
							PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBAOSR.aBAOH.i_TargetID);
							targetPBM.Hurt (aBAOSR.aBAOH);
							foreach (BattleActionOnceSkillRecieceGood aBAOSRG in aBAOSR.list_BAOSRG) {
								PetBattleModel otherPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBAOSRG.i_Index);
								otherPBM.myStateView.i_RoarLeftRound = aBAOSRG.i_CurRound + 1;
								otherPBM.myStateView.RecieveGood (0.3f);
							}
						} else if (aBAOS.skillType == BattleAction.SkillType.GodFarm) {
							// The caster plays its effect and hides its skill icon. Each
							// beneficiary then gets a 0.4 second cast line and the god-farm
							// effect.
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID)) {
								yield return new WaitForSeconds (2.5f);
							}
							PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBA.i_SelfID);
							targetPBM.CastSkillEffect ();
							targetPBM.DisappearSkillIcon ();
							BattleActionOnceSkillGodFarm aBAOSGF = aBAOS as BattleActionOnceSkillGodFarm;
							foreach (int index in aBAOSGF.list_Benefit) {
								PetBattleModel otherPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (index);
                                targetPBM.CastSkillTo(otherPBM,aBAOSGF.i_SkillID,0.4f);
                                otherPBM.GodFarmEffect ();
							}
						} else if (aBAOS.skillType == BattleAction.SkillType.EmpireDefend) {
                            // The count is stored before the effect coroutine starts, so the
                            // coroutine and the end-of-round replay see the new value.
                            if (Manager.St_Self.CloseUpAPet(aBA.i_SelfID, aBAOS.i_SkillID))
                            {
                                yield return new WaitForSeconds(2.5f);
                            }
                            BattleActionOnceSkillEmpireDefend aBAOSED = aBAOS as BattleActionOnceSkillEmpireDefend;
							PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBAOSED.i_Index);
							float animatingTime = aBA.f_EndDelay * F_Percent_Attack1;
							targetPBM.i_EmpireDefendCount = aBAOSED.i_RoundCount;
							Manager.St_Self.StartCoroutine(targetPBM.EmpireDefendEffectIE(animatingTime));
						} else if (aBAOS.skillType == BattleAction.SkillType.EmpireDefendBuffer) {
							// Each targeted pet takes its hurt after 0.3 seconds; missing models
							// are skipped.
							BattleActionOnceSkillEmpireDefendBuffer aBAOSEDB = aBAOS as BattleActionOnceSkillEmpireDefendBuffer;
							foreach (BattleActionOnceHurt baoh in aBAOSEDB.list_TargetEmpire) {
								PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (baoh.i_TargetID);
								if (targetPBM != null) {
									targetPBM.HurtDelay (0.3f,baoh);
								}
							}
						} else if (aBAOS.skillType == BattleAction.SkillType.ChangePearl) {
							// After an optional 2.6 second close-up, the caster's effect plays,
							// and 2 more seconds pass before the pearls are changed.
							// ChangePearlArr below follows the same timing with its own payload
							// type.
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID, aBAOS.i_SkillID)) {
								yield return new WaitForSeconds (2.6f);
							}
							fromPBM.ChangePearlEffect ();
							yield return new WaitForSeconds (2);
							BattleActionOnceSkillChangePearl aBAOSCP = aBAOS as BattleActionOnceSkillChangePearl;
							Manager.St_Self.ZhuanZhu (aBAOSCP.from, aBAOSCP.to);
						} else if (aBAOS.skillType == BattleAction.SkillType.ChangePearlArr) {
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID, aBAOS.i_SkillID)) {
								yield return new WaitForSeconds (2.6f);
							}
							fromPBM.ChangePearlEffect ();
							yield return new WaitForSeconds (2);
							BattleActionOnceSkillChangePearlArr aBAOSCP = aBAOS as BattleActionOnceSkillChangePearlArr;
							Manager.St_Self.ZhuanZhu (aBAOSCP.from, aBAOSCP.to);
						}else if(aBAOS.skillType==BattleAction.SkillType.CastCalm){
							// CastCalm, AddAttack, Bare, DamageAdd and DamageReduce share one
							// shape. The caster is looked up from `from`, a 0.4 second cast line
							// goes to each index in `to`, and each beneficiary gets round + 1
							// rounds, so round 2 stores 3. The end-of-round loop replays these
							// effects while rounds stay positive.
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID, aBAOS.i_SkillID)) {
								yield return new WaitForSeconds (2.5f);
							}
							BattleActionOnceSkillCastCalm aBAOSCC = aBAOS as BattleActionOnceSkillCastCalm;
							PetBattleModel targetPBM=Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBAOSCC.from);
							targetPBM.CastSkillEffect();
							foreach(int index in aBAOSCC.to){
								targetPBM.CastSkillTo(index, aBAOSCC.i_SkillID, 0.4f);
								PetBattleModel benefitPBM=Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(index);
								benefitPBM.i_CalmRounds=aBAOSCC.round+1;
								benefitPBM.CalmEffect();
							}
						}else if(aBAOS.skillType==BattleAction.SkillType.AddAttack){
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID, aBAOS.i_SkillID)) {
								yield return new WaitForSeconds (2.5f);
							}
							BattleActionOnceSkillAddAttack aBAOSAA = aBAOS as BattleActionOnceSkillAddAttack;
							PetBattleModel targetPBM=Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBAOSAA.from);
							targetPBM.CastSkillEffect();
							foreach(int index in aBAOSAA.to){
								targetPBM.CastSkillTo(index, aBAOSAA.i_SkillID,0.4f);
								PetBattleModel benefitPBM=Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(index);
								benefitPBM.i_AddAttackRounds=aBAOSAA.round+1;
								benefitPBM.AddAttackEffect();
							}
						}else if(aBAOS.skillType==BattleAction.SkillType.Bare){
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID, aBAOS.i_SkillID)) {
								yield return new WaitForSeconds (2.5f);
							}
							BattleActionOnceSkillBare aBAOSB = aBAOS as BattleActionOnceSkillBare;
							PetBattleModel targetPBM=Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBAOSB.from);
							targetPBM.CastSkillEffect();
							foreach(int index in aBAOSB.to){
								targetPBM.CastSkillTo(index, aBAOSB.i_SkillID, 0.4f);
								PetBattleModel benefitPBM=Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(index);
								benefitPBM.i_BareRounds=aBAOSB.round+1;
								benefitPBM.BareEffect();
							}
						}else if(aBAOS.skillType==BattleAction.SkillType.DamageAdd){
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID, aBAOS.i_SkillID)) {
								yield return new WaitForSeconds (2.5f);
							}
							BattleActionOnceSkillDamageAdd aBAOSDA = aBAOS as BattleActionOnceSkillDamageAdd;
							PetBattleModel targetPBM=Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBAOSDA.from);
							targetPBM.CastSkillEffect();
							foreach(int index in aBAOSDA.to){
								targetPBM.CastSkillTo(index, aBAOSDA.i_SkillID, 0.4f);
								PetBattleModel benefitPBM=Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(index);
								benefitPBM.i_DamageAddRounds=aBAOSDA.round+1;
								benefitPBM.DamageAddEffect();
							}
						}else if(aBAOS.skillType==BattleAction.SkillType.DamageReduce){
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID, aBAOS.i_SkillID)) {
								yield return new WaitForSeconds (2.5f);
							}
							BattleActionOnceSkillDamageReduce aBAOSDR = aBAOS as BattleActionOnceSkillDamageReduce;
							PetBattleModel targetPBM=Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBAOSDR.from);
							targetPBM.CastSkillEffect();
							foreach(int index in aBAOSDR.to){
								targetPBM.CastSkillTo(index, aBAOSDR.i_SkillID, 0.4f);
								PetBattleModel benefitPBM=Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(index);
								benefitPBM.i_DamageReduceRounds=aBAOSDR.round+1;
								benefitPBM.DamageReduceEffect();
							}
						}else if(aBAOS.skillType==BattleAction.SkillType.Bang){
							// Targets are hit one at a time. Each gets a 0.5 second bang
							// animation, a 0.2 second wait, then its hurt. Shared hurts add
							// another 0.2 seconds, an immediate link effect and 0.1 second delayed
							// hurts. Negative reactions are awaited in full, so three targets with
							// shared hurts take at least 1.2 seconds.
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID,aBAOS.i_SkillID)) {
								yield return new WaitForSeconds (2.6f);
							}
							BattleActionOnceSkillBang aBAODB = aBAOS as BattleActionOnceSkillBang;
							PetBattleModel aPBM=Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBA.i_SelfID);
                            float anmiTime = 0.5f;
							bool hasAttack = false;
							foreach (BattleActionOnceEntireHurt aBAOEH in aBAODB.list_Hurt) {
                                hasAttack = true;
                                PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBAOEH.i_TargetID);
								aPBM.BangAttack (targetPBM, anmiTime);
								yield return new WaitForSeconds (0.2f);
								targetPBM.Hurt (aBAOEH);

                                if (aBAOEH.list_SharedHurt != null && aBAOEH.list_SharedHurt.Count > 0)
                                {
                                    yield return new WaitForSeconds(0.2f);
                                    SoulConnect(aPBM.myType == PetBattleModel.Type._3DModel);
                                    foreach (BattleActionOnceHurt aBAOH in aBAOEH.list_SharedHurt)
                                    {
                                        PetBattleModel toPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBAOH.i_TargetID);
                                        if (toPBM != null)
                                        {
                                            if (aBAOH.myType == BattleActionOnceHurt.Type.Others)
                                            {
                                                toPBM.HurtDelay(0.1f, 0, aBAOH.i_FinalHurtHp, aBAOH.i_LeftHp, BanTools.TransTypeInt(fromPBM.GetCustomMadeType(BattleActionOnceHurt.Type.Others)), aBAOH.i_ShieldEnergy, aBAOH.i_GodFarm);
                                            }
                                            else
                                            {
                                                toPBM.HurtDelay(0.1f, 0, aBAOH.i_FinalHurtHp, aBAOH.i_LeftHp, aBAOH.myType, aBAOH.i_ShieldEnergy, aBAOH.i_GodFarm);
                                            }
                                        }
                                        else
                                        {
                                            Debug.LogError(string.Empty + aBAOH.i_TargetID);
                                        }
                                    }
                                }

                                if (aBAOEH.list_NegSkill != null && aBAOEH.list_NegSkill.Count > 0) {
                                    // Yielding on the started coroutine holds this action until
                                    // HandleEnemyBreathe finishes, including its 0.5 second end
                                    // delay.
                                    yield return Manager.St_Self.StartCoroutine(HandleEnemyBreathe(aBAOEH.list_NegSkill, aBA.i_SelfID, 0, 0.5f));
                                }
                            }

						}else if(aBAOS.skillType==BattleAction.SkillType.Revive){
							// Revive spawns a fresh 3D enemy. Its position comes from BanEnemyPos,
							// and b_StandAlone follows whether that lookup found a slot. The new
							// model is registered in the enemy index list and list_AllPets only;
							// no drop or debuff data is read for it.
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID, aBAOS.i_SkillID)) {
								yield return new WaitForSeconds (2.5f);
							}
							PetBattleModel releasePBM=Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBA.i_SelfID);
							if (releasePBM.myPlayAnim_FX != null) {
								releasePBM.myPlayAnim_FX.Skill ();
							}
							BattleActionOnceSkillRevive aBAOSR = aBAOS as BattleActionOnceSkillRevive;
                            PlayAnim_FX aPlayAnim_FX = StageManager.Instance.GenerateEnemy(aBAOSR.aPet.number);
                            bool canFind;
                            aPlayAnim_FX.transform.position = BanEnemyPos.Instance.Get(aBAOSR.aPet.pveIndex, out canFind);
                            if (canFind)
                            {
                                aPlayAnim_FX.b_StandAlone = true;
                            }
                            else
                            {
                                aPlayAnim_FX.b_StandAlone = false;
                            }
							PetBattleModel aPBM=new PetBattleModel (aBAOSR.aPet,aPlayAnim_FX);

							list_EnemyPetsIndex.Add (aBAOSR.aPet.pveIndex);
							list_AllPets.Add (aPBM);
						}else if(aBAOS.skillType==BattleAction.SkillType.SuperFire){
							// SuperFire works in two phases. The first loop starts each target's
							// fire animation and debuff 12 with a 0.8 second animation time, plus
							// shared hurts and awaited reactions. Then a single 0.8 second wait
							// runs, and the second loop applies every stored hurt, so hp bars
							// change after the animations land.
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID, aBAOS.i_SkillID)) {
								yield return new WaitForSeconds (2.5f);
							}
							BattleActionOnceSkillFireFrameNew aBAOSS = aBAOS as BattleActionOnceSkillFireFrameNew;
							bool hasAttack = false;
                            float anmiTime = F_DelayTime_Attack;
                            if (aBAOSS.list_Hurt != null && aBAOSS.list_Hurt.Count > 0)
                            {
                                foreach (BattleActionOnceEntireHurt aBAOEH in aBAOSS.list_Hurt)
                                {
                                    PetBattleModel toPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBAOEH.i_TargetID);
                                    fromPBM.AttackFireFrame(toPBM, anmiTime);
                                    toPBM.myStateView.ReciveveOtherDebuff(aBAOSS.i_Count, aBAOSS.i_SkillID, anmiTime, 12);
                                    hasAttack = true;

                                    if (aBAOEH.list_SharedHurt != null && aBAOEH.list_SharedHurt.Count > 0)
                                    {
                                        Manager.St_Self.StartCoroutine(SoulConnectDelay(anmiTime, fromPBM.myType == PetBattleModel.Type._3DModel));
                                        foreach (BattleActionOnceHurt aBAOH in aBAOEH.list_SharedHurt)
                                        {
                                            PetBattleModel sharedPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBAOH.i_TargetID);
                                            if (sharedPBM != null)
                                            {
                                                if (aBAOH.myType == BattleActionOnceHurt.Type.Others)
                                                {
                                                    sharedPBM.HurtDelay(0.5f, 0, aBAOH.i_FinalHurtHp, aBAOH.i_LeftHp, BanTools.TransTypeInt(fromPBM.GetCustomMadeType(BattleActionOnceHurt.Type.Others)), aBAOH.i_ShieldEnergy, aBAOH.i_GodFarm);
                                                }
                                                else
                                                {
                                                    sharedPBM.HurtDelay(0.5f, 0, aBAOH.i_FinalHurtHp, aBAOH.i_LeftHp, aBAOH.myType, aBAOH.i_ShieldEnergy, aBAOH.i_GodFarm);
                                                }
                                            }
                                            else
                                            {
                                                Debug.LogError(string.Empty + aBAOH.i_TargetID);
                                            }
                                        }
                                    }

                                    if (aBAOEH.list_NegSkill != null && aBAOEH.list_NegSkill.Count > 0)
                                    {
                                        yield return Manager.St_Self.StartCoroutine(HandleEnemyBreathe(aBAOEH.list_NegSkill, aBA.i_SelfID, 0, 0.5f));
                                    }
                                }
                                if (hasAttack) {
                                    yield return new WaitForSeconds(anmiTime);
                                }
                                foreach (BattleActionOnceEntireHurt aBAOEH in aBAOSS.list_Hurt) {
                                    PetBattleModel toPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBAOEH.i_TargetID);
                                    toPBM.Hurt(aBAOEH);
                                }
                            }
						}else if(aBAOS.skillType==BattleAction.SkillType.AttackCombo){
							// Same two-phase pattern as SuperFire with a 0.5 second animation and
							// normal skill attacks. The caster's skill icon is restored first.
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID, aBAOS.i_SkillID)) {
								yield return new WaitForSeconds (2.5f);
							}
							BattleActionOnceSkillAttackCombo aBAOSS = aBAOS as BattleActionOnceSkillAttackCombo;
							fromPBM.ResumeSkillIcon();
							bool hasAttack = false;
							float anmiTime = 0.5f;
							if (aBAOSS.list_Hurt != null && aBAOSS.list_Hurt.Count > 0) {
								foreach (BattleActionOnceEntireHurt aBAOEH in aBAOSS.list_Hurt) {
									PetBattleModel toPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBAOEH.i_TargetID);
									fromPBM.AttackNormalSkill (toPBM, anmiTime);
									hasAttack = true;

									if (aBAOEH.list_SharedHurt != null && aBAOEH.list_SharedHurt.Count > 0) {
										Manager.St_Self.StartCoroutine (SoulConnectDelay (anmiTime, fromPBM.myType == PetBattleModel.Type._3DModel));
										foreach (BattleActionOnceHurt aBAOH in aBAOEH.list_SharedHurt) {
											PetBattleModel sharedPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBAOH.i_TargetID);
											if (sharedPBM != null) {
												if (aBAOH.myType == BattleActionOnceHurt.Type.Others) {
													sharedPBM.HurtDelay (0.5f, 0, aBAOH.i_FinalHurtHp, aBAOH.i_LeftHp, BanTools.TransTypeInt (fromPBM.GetCustomMadeType (BattleActionOnceHurt.Type.Others)), aBAOH.i_ShieldEnergy, aBAOH.i_GodFarm);
												} else {
													sharedPBM.HurtDelay (0.5f, 0, aBAOH.i_FinalHurtHp, aBAOH.i_LeftHp, aBAOH.myType, aBAOH.i_ShieldEnergy, aBAOH.i_GodFarm);
												}
											} else {
												Debug.LogError (string.Empty + aBAOH.i_TargetID);
											}
										}
									} 

									if (aBAOEH.list_NegSkill != null && aBAOEH.list_NegSkill.Count > 0) {
										yield return Manager.St_Self.StartCoroutine (HandleEnemyBreathe (aBAOEH.list_NegSkill, aBA.i_SelfID, 0, 0.5f));
									}
								}
								if (hasAttack) {
									yield return new WaitForSeconds (anmiTime);
								}
								foreach (BattleActionOnceEntireHurt aBAOEH in aBAOSS.list_Hurt) {
									PetBattleModel toPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBAOEH.i_TargetID);
									toPBM.Hurt (aBAOEH);
								}
							}
						}else if(aBAOS.skillType==BattleAction.SkillType.StunNew){
							// Two-phase like SuperFire. Each target gets i_Count + 1 stun rounds
							// and the stun effect. Outside ball mode, its PVP skill cold count is
							// refreshed after 0.8 + 0.05 = 0.85 seconds.
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID, aBAOS.i_SkillID)) {
								yield return new WaitForSeconds (2.6f);
							}
							BattleActionOnceSkillStumNew aBAOSS = aBAOS as BattleActionOnceSkillStumNew;
							bool hasAttack = false;
                            float anmiTime = F_DelayTime_Attack;
                            if (aBAOSS.list_Hurt != null && aBAOSS.list_Hurt.Count > 0)
                            {
                                foreach (BattleActionOnceEntireHurt aBAOEH in aBAOSS.list_Hurt)
                                {
                                    PetBattleModel toPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBAOEH.i_TargetID);
                                    fromPBM.AttackStun(toPBM, anmiTime);
                                    toPBM.i_StunRounds = aBAOSS.i_Count + 1;
                                    toPBM.EnemyStunEffect(anmiTime, aBAOSS.i_SkillID);

									if (!(BanBattle.g_B_UseBall)) {
										BanPvpSkill aBanPvpSkill = BanPvpBattle.Instance.GetPvpSkill (aBAOEH.i_TargetID);
										if (aBanPvpSkill != null) {
											aBanPvpSkill.SetColdCount (aBanPvpSkill.i_LeftRound,anmiTime+0.05f);
										}
									}

                                    hasAttack = true;

                                    if (aBAOEH.list_SharedHurt != null && aBAOEH.list_SharedHurt.Count > 0)
                                    {
                                        Manager.St_Self.StartCoroutine(SoulConnectDelay(anmiTime, fromPBM.myType == PetBattleModel.Type._3DModel));
                                        foreach (BattleActionOnceHurt aBAOH in aBAOEH.list_SharedHurt)
                                        {
                                            PetBattleModel sharedPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBAOH.i_TargetID);
                                            if (sharedPBM != null)
                                            {
                                                if (aBAOH.myType == BattleActionOnceHurt.Type.Others)
                                                {
                                                    sharedPBM.HurtDelay(anmiTime, 0, aBAOH.i_FinalHurtHp, aBAOH.i_LeftHp, BanTools.TransTypeInt(fromPBM.GetCustomMadeType(BattleActionOnceHurt.Type.Others)), aBAOH.i_ShieldEnergy, aBAOH.i_GodFarm);
                                                }
                                                else
                                                {
                                                    sharedPBM.HurtDelay(anmiTime, 0, aBAOH.i_FinalHurtHp, aBAOH.i_LeftHp, aBAOH.myType, aBAOH.i_ShieldEnergy, aBAOH.i_GodFarm);
                                                }
                                            }
                                            else
                                            {
                                                Debug.LogError(string.Empty + aBAOH.i_TargetID);
                                            }
                                        }
                                    }
                                    if (aBAOEH.list_NegSkill != null && aBAOEH.list_NegSkill.Count > 0)
                                    {
                                        yield return Manager.St_Self.StartCoroutine(HandleEnemyBreathe(aBAOEH.list_NegSkill, aBA.i_SelfID, 0, 0.5f));
                                    }
                                }
                                if (hasAttack)
                                {
                                    yield return new WaitForSeconds(anmiTime);
                                }
                                foreach (BattleActionOnceEntireHurt aBAOEH in aBAOSS.list_Hurt)
                                {
                                    PetBattleModel toPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBAOEH.i_TargetID);
                                    if (toPBM != null)
                                    {
                                        toPBM.Hurt(aBAOEH);
                                    }
                                   
                                }
                            }
						}
						else if (aBAOS.skillType == BattleAction.SkillType.EnemyDisable) {
							// All disable animations start together, followed by one 0.5 second
							// wait. Then each target's whole hp is set from the Pet data, it gets
							// round + 1 disable rounds and the effect, and outside ball mode its
							// PVP skill cold count is refreshed.
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID, aBAOS.i_SkillID)) {
								yield return new WaitForSeconds (2.5f);
							}
							BattleActionOnceSkillEnemyDisable aBAOSED = aBAOS as BattleActionOnceSkillEnemyDisable;
							float anmiTime = 0.5f;
							bool hasAttack = false;
							foreach (Pet aPet in aBAOSED.listPet) {
								hasAttack = true;
								PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aPet.pveIndex);
								fromPBM.DisableAttack (targetPBM, anmiTime);
							}
							if (hasAttack) {
								yield return new WaitForSeconds (anmiTime);
							}
							foreach (Pet aPet in aBAOSED.listPet) {
								PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aPet.pveIndex);
								targetPBM.myStateView.SetWholeHp (aPet.totalHp, aPet.curHp);
								targetPBM.i_EnemyDisableRounds = aBAOSED.round+1;
								targetPBM.EnemyDisableEffect ();
								if (!BanBattle.g_B_UseBall) {
									BanPvpSkill aBanPvpSkill = BanPvpBattle.Instance.GetPvpSkill (targetPBM.index);
									if (aBanPvpSkill != null) {
										aBanPvpSkill.SetColdCount (aBanPvpSkill.i_LeftRound);
									}
								}
							}
						}
						else if (aBAOS.skillType == BattleAction.SkillType.Weaken) {
							// Weaken, Strong and Scorpion share one shape. The counter is set to
							// i_Round + 1 before the animation, the wait is 1.5 * 0.8 = 1.2
							// seconds, and then the effect plays and the counter is incremented
							// again, so i_Round 2 ends at 4.
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID, aBAOS.i_SkillID)) {
								yield return new WaitForSeconds (2.5f);
							}
							BattleActionOnceSkillWeaken aBAOSW = aBAOS as BattleActionOnceSkillWeaken;
							bool hasAttack = false;
							float anmiTime = 1.5f;
							foreach (int index in aBAOSW.list_Index) {
								PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (index);
								targetPBM.i_WeakenRound = aBAOSW.i_Round + 1;
								fromPBM.AttackWeaken (targetPBM, anmiTime);
								hasAttack = true;
							}
							if (hasAttack) {
								yield return new WaitForSeconds (anmiTime * F_DelayTime_Attack);
                                foreach(int index in aBAOSW.list_Index)
                                {
                                    PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(index);
                                    targetPBM.WeakenEffect();
									targetPBM.i_WeakenRound++;
                                }
							}
						} else if (aBAOS.skillType == BattleAction.SkillType.EntireAttack) {
							// One SkillAttack covers all targets over 1.2 seconds. Shared hurts
							// from every target are then gathered into one link effect with 0.1
							// second delayed hurts and a 0.2 second wait. Every target's negative
							// reactions are merged into a single awaited HandleEnemyBreathe call.
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID, aBAOS.i_SkillID)) {
								yield return new WaitForSeconds (2.5f);
							}
							BattleActionOnceSkillEntireAttack aBAOSEA = aBAOS as BattleActionOnceSkillEntireAttack;
							if (aBAOSEA.list_Hurt != null && aBAOSEA.list_Hurt.Count > 0) {
								fromPBM.SkillAttack (1.2f, aBAOSEA.list_Hurt);
								yield return new WaitForSeconds (1.2f);
								List<BattleActionOnceHurt> list_SoulHurt = new List<BattleActionOnceHurt> ();
								foreach (BattleActionOnceEntireHurt aBAOEH in aBAOSEA.list_Hurt) {
									list_SoulHurt.AddRange (aBAOEH.list_SharedHurt);
								}
								if (list_SoulHurt.Count > 0) {
									SoulConnect (fromPBM.myType == PetBattleModel.Type._3DModel);
									foreach (BattleActionOnceHurt aBAOH in list_SoulHurt) {
										PetBattleModel toPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBAOH.i_TargetID);
										if (toPBM != null) {
											if (aBAOH.myType == BattleActionOnceHurt.Type.Others) {
												toPBM.HurtDelay (0.1f, 0, aBAOH.i_FinalHurtHp, aBAOH.i_LeftHp, BanTools.TransTypeInt (fromPBM.GetCustomMadeType (BattleActionOnceHurt.Type.Others)), aBAOH.i_ShieldEnergy, aBAOH.i_GodFarm);
											} else {
												toPBM.HurtDelay (0.1f, 0, aBAOH.i_FinalHurtHp, aBAOH.i_LeftHp, aBAOH.myType, aBAOH.i_ShieldEnergy, aBAOH.i_GodFarm);
											}
										}else {
											Debug.LogError (string.Empty + aBAOH.i_TargetID);
										}
									}
									yield return new WaitForSeconds (0.2f);
								}

								List<BattleActionOnceSkill> list_NegSkill = new List<BattleActionOnceSkill> ();
								foreach (BattleActionOnceEntireHurt aBAOEH in aBAOSEA.list_Hurt) {
									list_NegSkill.AddRange (aBAOEH.list_NegSkill);
								}
								if (list_NegSkill.Count > 0) {
									yield return Manager.St_Self.StartCoroutine (HandleEnemyBreathe (list_NegSkill, aBA.i_SelfID,0, 0.5f));
								}
							}
						}
						else if (aBAOS.skillType == BattleAction.SkillType.Daze) {
							// Shows the entry's text as speech over the acting pet.
							BattleActionOnceSkillEnemyDaze aBAOSED = aBAOS as BattleActionOnceSkillEnemyDaze;
							PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBA.i_SelfID);
							targetPBM.ShowSpeak (aBAOSED.str_Text);
						}else if (aBAOS.skillType == BattleAction.SkillType.DoubleHit) {
							// The close-up is tried only in ball mode. Each target is then
							// attacked in turn and waited on for 0.8 seconds, followed by an
							// immediate link effect and a 0.2 second wait when it has shared
							// hurts, and any reactions, which are awaited.
							if (BanBattle.g_B_UseBall && Manager.St_Self.CloseUpAPet (aBA.i_SelfID,aBAOS.i_SkillID)) {
								yield return new WaitForSeconds (2.5f);
							}
							BattleActionOnceSkillDoubleHit aBAOSDH = aBAOS as BattleActionOnceSkillDoubleHit;
							if (aBAOSDH.list_Hurt != null && aBAOSDH.list_Hurt.Count > 0) {
								foreach (BattleActionOnceEntireHurt aBAOEH in aBAOSDH.list_Hurt) {
									PetBattleModel toPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBAOEH.i_TargetID);
									fromPBM.Attack (F_DelayTime_Attack, toPBM, aBAOEH);
									yield return new WaitForSeconds (F_DelayTime_Attack);
									if (aBAOEH.list_SharedHurt != null && aBAOEH.list_SharedHurt.Count > 0) {
										SoulConnect (fromPBM.myType == PetBattleModel.Type._3DModel);
										foreach (BattleActionOnceHurt aBAOH in aBAOEH.list_SharedHurt) {
											PetBattleModel sharedPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBAOH.i_TargetID);
											if (sharedPBM != null) {
												if (aBAOH.myType == BattleActionOnceHurt.Type.Others) {
													sharedPBM.HurtDelay (0.1f, 0, aBAOH.i_FinalHurtHp, aBAOH.i_LeftHp, BanTools.TransTypeInt (fromPBM.GetCustomMadeType (BattleActionOnceHurt.Type.Others)), aBAOH.i_ShieldEnergy, aBAOH.i_GodFarm);
												} else {
													sharedPBM.HurtDelay (0.1f, 0, aBAOH.i_FinalHurtHp, aBAOH.i_LeftHp, aBAOH.myType, aBAOH.i_ShieldEnergy, aBAOH.i_GodFarm);
												}
											} else {
												Debug.LogError (string.Empty + aBAOH.i_TargetID);
											}
										}
										yield return new WaitForSeconds (0.2f);
									}
									if (aBAOEH.list_NegSkill.Count > 0) {
										yield return Manager.St_Self.StartCoroutine (HandleEnemyBreathe (aBAOEH.list_NegSkill, aBA.i_SelfID, 0, 0.5f));
									}
								}
							}
						}else if (aBAOS.skillType == BattleAction.SkillType.HolyDamage) {
							// Same two-phase pattern and 0.8 second timing as SuperFire, using the
							// holy attack animation.
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID, aBAOS.i_SkillID)) {
								yield return new WaitForSeconds (2.5f);
							}
							BattleActionOnceSkillHolyDamage aBAOSHD = aBAOS as BattleActionOnceSkillHolyDamage;
							bool hasAttack = false;
                            float anmiTime = F_DelayTime_Attack;
                            if (aBAOSHD.list_Hurt != null && aBAOSHD.list_Hurt.Count > 0)
                            {
                                foreach (BattleActionOnceEntireHurt aBAOEH in aBAOSHD.list_Hurt)
                                {
                                    PetBattleModel toPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBAOEH.i_TargetID);
                                    fromPBM.HolyAttack(toPBM, anmiTime);
                                    hasAttack = true;

                                    if (aBAOEH.list_SharedHurt != null && aBAOEH.list_SharedHurt.Count > 0)
                                    {
                                        Manager.St_Self.StartCoroutine(SoulConnectDelay(anmiTime, fromPBM.myType == PetBattleModel.Type._3DModel));
                                        foreach (BattleActionOnceHurt aBAOH in aBAOEH.list_SharedHurt)
                                        {
                                            PetBattleModel sharedPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBAOH.i_TargetID);
                                            if (sharedPBM != null)
                                            {
                                                if (aBAOH.myType == BattleActionOnceHurt.Type.Others)
                                                {
                                                    sharedPBM.HurtDelay(anmiTime, 0, aBAOH.i_FinalHurtHp, aBAOH.i_LeftHp, BanTools.TransTypeInt(fromPBM.GetCustomMadeType(BattleActionOnceHurt.Type.Others)), aBAOH.i_ShieldEnergy, aBAOH.i_GodFarm);
                                                }
                                                else
                                                {
                                                    sharedPBM.HurtDelay(anmiTime, 0, aBAOH.i_FinalHurtHp, aBAOH.i_LeftHp, aBAOH.myType, aBAOH.i_ShieldEnergy, aBAOH.i_GodFarm);
                                                }
                                            }
                                            else
                                            {
                                                Debug.LogError(string.Empty + aBAOH.i_TargetID);
                                            }
                                        }
                                    }

                                    if (aBAOEH.list_NegSkill != null && aBAOEH.list_NegSkill.Count > 0)
                                    {
                                        yield return Manager.St_Self.StartCoroutine(HandleEnemyBreathe(aBAOEH.list_NegSkill, aBA.i_SelfID, 0, 0.5f));
                                    }
                                }
                                if (hasAttack)
                                {
                                    yield return new WaitForSeconds(anmiTime);
                                }
                                foreach (BattleActionOnceEntireHurt aBAOEH in aBAOSHD.list_Hurt)
                                {
                                    PetBattleModel toPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBAOEH.i_TargetID);
                                    toPBM.Hurt(aBAOEH);
                                }
                            }
						}else if (aBAOS.skillType == BattleAction.SkillType.Strong) {
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID, aBAOS.i_SkillID)) {
								yield return new WaitForSeconds (2.5f);
							}
							BattleActionOnceSkillStrong aBAOSS = aBAOS as BattleActionOnceSkillStrong;
							bool hasAttack = false;
							float anmiTime = 1.5f;
							foreach (int index in aBAOSS.list_Index) {
								PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (index);
								targetPBM.i_StrongRound = aBAOSS.i_Round + 1;
								fromPBM.AttackStrong (targetPBM, anmiTime);
								hasAttack = true;
							}
							if (hasAttack) {
								yield return new WaitForSeconds (anmiTime * F_DelayTime_Attack);
								foreach (int index in aBAOSS.list_Index) {
									PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (index);
									targetPBM.StrongEffect ();
									targetPBM.i_StrongRound++;
								}
							}
						}
						else if (aBAOS.skillType == BattleAction.SkillType.Scorpion) {
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID, aBAOS.i_SkillID)) {
								yield return new WaitForSeconds (2.5f);
							}
							BattleActionOnceSkillScorpion aBAOSS = aBAOS as BattleActionOnceSkillScorpion;
							bool hasAttack = false;
							float anmiTime = 1.5f;
							foreach (int index in aBAOSS.list_Index) {
								PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (index);
								targetPBM.i_ScorpionRound = aBAOSS.i_Round + 1;
								fromPBM.AttackScorpion (targetPBM, anmiTime);
								hasAttack = true;
							}
							if (hasAttack) {
								yield return new WaitForSeconds (anmiTime * F_DelayTime_Attack);
								foreach (int index in aBAOSS.list_Index) {
									PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (index);
									targetPBM.ScorpionEffect ();
									targetPBM.i_ScorpionRound++;
								}
							}
						}
						else if (aBAOS.skillType == BattleAction.SkillType.GuardBroken) {
							// The caster's skill icon is restored first. In ball mode, an icon
							// caster plays its effect and each target gets i_Round + 1 broken
							// rounds and the broken effect. Otherwise each target's shield and
							// god-farm objects are destroyed, and 3D targets get a guard-broken
							// effect bound to their character.
							if (Manager.St_Self.CloseUpAPet (aBA.i_SelfID, aBAOS.i_SkillID)) {
								yield return new WaitForSeconds (2.5f);
							}
							BattleActionOnceSkillGuardBroken aBAOSGB = aBAOS as BattleActionOnceSkillGuardBroken;
							fromPBM.ResumeSkillIcon ();
							if (BanBattle.g_B_UseBall) {
								if (fromPBM.myType == PetBattleModel.Type.Icon) {
									fromPBM.CastSkillEffect ();
								}
								foreach (int index in aBAOSGB.list_Index) {
									PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (index);
									targetPBM.i_BrokenRounds = aBAOSGB.i_Round + 1;
									targetPBM.BrokenEffect ();
								}
							} else {
								foreach (int index in aBAOSGB.list_Index) {
									PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (index);
									if (targetPBM.go_Shield != null) {
										GameObject.Destroy (targetPBM.go_Shield);
										targetPBM.go_Shield = null;
									}
									if (targetPBM.go_GodFarm != null) {
										GameObject.Destroy (targetPBM.go_GodFarm);
										targetPBM.go_GodFarm = null;
									}
									if (targetPBM.myType == PetBattleModel.Type._3DModel) {
										EmptyLoad.CreateObj (BanBattle.prefab_GuardBroken).GetComponent <FXAutoScale> ().InputCharacer = targetPBM.myPlayAnim_FX;
									}
								}
							}
						}
                    }

                    // Collected skills are displayed last, once per pet, so every entry of this
                    // action is already applied before the names appear.
                    foreach (PetShowSkill aPSS in aPSSM.list_PetShowSkill) {
                        PetBattleModel curPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aPSS.identification);
                        if (curPBM != null) {
                            if (b_ShowUpper) {
                                curPBM.ShowSKillUpper(aPSS.list_Skills.ToArray());
                            } else {
                                curPBM.ShowSkill(aPSS.list_Skills.ToArray());
                            }
                        } else {
                            Debug.LogWarning(aPSS.identification);
                        }

                    }
                } else {
                    Debug.LogError("一个都没有,你上这来");
                }

            }else if(aBA.type == BattleAction.Type.SkillFull){
				// In the main loop only RoundPrompt lists are handled, and only when the first
				// entry is one. Each prompt becomes debuff 14 with its left rounds on the named
				// pet after 0.2 seconds.
				BattleActionSkillFull aBASF = aBA as BattleActionSkillFull;
				if (aBASF.skills != null && aBASF.skills.Count > 0 && aBASF.skills [0].skillType == BattleAction.SkillType.RoundPrompt) {
					foreach (BattleActionOnceSkillRoundPrompt aBAOSRP in aBASF.skills) {
						if (aBAOSRP.skillType == BattleAction.SkillType.RoundPrompt) {
							PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBAOSRP.i_pveIndex);
							if (targetPBM != null) {
								targetPBM.myStateView.ReciveveOtherDebuff (aBAOSRP.i_LeftRound, aBAOSRP.i_SkillID,0.2f,14);
							}
						}
					}
				}
			}else{
				Debug.LogError ("could not come here");
			}
			// The end delay always runs after the branch, which is what the 85 percent animation
			// times are sized against.
			yield return new WaitForSeconds (aBA.f_EndDelay);
		}
        
		// Dead pets are removed only after the whole queue has played, so every action above could
		// still look them up.
		if (BattleProcess.Instance.list_DeadPetIndex.Count > 0){
			for(int i=0;i<BattleProcess.Instance.list_DeadPetIndex.Count;i++){
				int curIndex=BattleProcess.Instance.list_DeadPetIndex[i];
                RemovePetBattleModelUsePvpIndex(curIndex);
            }
			// When the last enemy has been removed, every charge object on our pets is destroyed
			// and its count reset.
			if (list_EnemyPetsIndex.Count == 0) {
				foreach (int index in list_OurPetsIndex) {
					PetBattleModel aPBM = GetBattleModelUsePvpIndex (index);
					if (aPBM.go_Charge != null) {
						GameObject.Destroy (aPBM.go_Charge);
						aPBM.go_Charge = null;
						aPBM.i_ChargeCount = 0;
					}
				}
			}
        }
		// Keep-fighting replay and the state change run only in PVE mode. Other modes go straight
		// to the effect refresh below.
		if (Manager.mode == Manager.Mode.PVE) {
            if (BanBattle.curKeepFighting != null)
            {
                // Refills the same BattleProcess list that the first loop just emptied.
                BattleProcess.Instance.HandleResult(BanBattle.curKeepFighting);
                while (BattleProcess.Instance.list.Count > 0)
                {
                    BattleAction aBA = BattleProcess.Instance.list[0];
                    BattleProcess.Instance.list.RemoveAt(0);
                    // State() runs on each action before its start delay.
                    aBA.State();
                    yield return new WaitForSeconds(aBA.f_StartDelay);

                    if (aBA.type == BattleAction.Type.Skill)
                    {
                        BattleActionSkill aBAS = aBA as BattleActionSkill;
                        if (aBAS.skills.Count > 0)
                        {
                            PetBattleModel fromPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBAS.i_SelfID);

                            foreach (BattleActionOnceSkill aBAOS in aBAS.skills)
                            {
                                // For each target, the skill is shown on the caster and any
                                // reactions are awaited. After one 0.3 second wait, every target
                                // takes its hurt.
                                if (aBAOS.skillType == BattleAction.SkillType.ScorpionNew)
                                {
                                    BattleActionOnceSkillScorpionNew aBAOSS = aBAOS as BattleActionOnceSkillScorpionNew;
                                    bool hasAttack = false;
                                    float anmiTime = F_ActionInjureTime;
                                    if (aBAOSS.list_Hurt != null && aBAOSS.list_Hurt.Count > 0)
                                    {
                                        foreach (BattleActionOnceEntireHurt aBAOEH in aBAOSS.list_Hurt)
                                        {
                                            PetBattleModel toPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBAOEH.i_TargetID);
                                            fromPBM.ShowSkill(new int[] { aBAOSS.i_SkillID });
                                            hasAttack = true;

                                            if (aBAOEH.list_NegSkill != null && aBAOEH.list_NegSkill.Count > 0)
                                            {
                                                yield return Manager.St_Self.StartCoroutine(HandleEnemyBreathe(aBAOEH.list_NegSkill, aBA.i_SelfID, 0, 0.5f));
                                            }
                                        }
                                        if (hasAttack)
                                        {
                                            yield return new WaitForSeconds(anmiTime);
                                        }
                                        foreach (BattleActionOnceEntireHurt aBAOEH in aBAOSS.list_Hurt)
                                        {
                                            PetBattleModel toPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBAOEH.i_TargetID);
                                            toPBM.Hurt(aBAOEH);
                                        }
                                    }
                                }
                            }
                        }
                    }else if(aBA.type == BattleAction.Type.SkillFull)
                    {
                        BattleActionSkillFull aBASF = aBA as BattleActionSkillFull;
                        // Only the first entry is checked to pick the Pursue path. All pursue
                        // hurts are gathered, and the last entry's skill id is the one shown. The
                        // hurts use type TransTypeInt(-1) after 0.5 seconds, and the icon is
                        // hidden again after 0.5 seconds.
                        if (aBASF.skills[0].skillType==BattleAction.SkillType.Pursue)
                        {
                            PetBattleModel fromPBM = GetBattleModelUsePvpIndex(aBASF.i_SelfID);
                            List<BattleActionOnceHurt> list_Hurt = new List<BattleActionOnceHurt>();
                            int skillID = 0;
                            foreach (BattleActionOnceSkillPursue aBAOSP in aBASF.skills)
                            {
                                if (aBAOSP.skillType == BattleAction.SkillType.Pursue)
                                {
                                    list_Hurt.AddRange(aBAOSP.list_BAOH);
                                    skillID = aBAOSP.i_SkillID;
                                }
                            }
                            if (list_Hurt.Count > 0)
                            {
                                foreach (BattleActionOnceHurt aBAOH in list_Hurt)
                                {
                                    PetBattleModel hurtPBM = GetBattleModelUsePvpIndex(aBAOH.i_TargetID);
                                    if (hurtPBM != null)
                                    {
                                        hurtPBM.HurtDelay(0.5f, aBAOH.i_PrimitiveHurtHp, aBAOH.i_FinalHurtHp, aBAOH.i_LeftHp,BanTools.TransTypeInt(-1), aBAOH.i_ShieldEnergy, aBAOH.i_GodFarm);
                                    }
                                }
                                if (fromPBM != null)
                                {
                                    fromPBM.ActiveSkillIcon(skillID);
                                    fromPBM.DisappearSkillIconDelay(0.5f);
                                }
                            }
                        }
                        else
                        {
                            PetBattleModel fromPBM = GetBattleModelUsePvpIndex(aBASF.i_SelfID);

                            if (fromPBM == null)
                            {
                                // continue also skips the f_EndDelay wait at the bottom of the
                                // loop for this action.
                                continue;
                            }
                            List<BattleActionOnceSkill> list_Suck = new List<BattleActionOnceSkill>();
                            foreach (BattleActionOnceSkill aBAOS in aBASF.skills)
                            {
                                if (aBAOS.skillType == BattleAction.SkillType.Suck)
                                {
                                    list_Suck.Add(aBAOS);
                                }
                            }
                            List<BattleActionOnceSkill> list_Recover = new List<BattleActionOnceSkill>();
                            foreach (BattleActionOnceSkill aBAOS in aBASF.skills)
                            {
                                if (aBAOS.skillType == BattleAction.SkillType.Recover)
                                {
                                    list_Recover.Add(aBAOS);
                                }
                             }

                            if (list_Suck != null && list_Suck.Count > 0)
                            {
                                foreach (BattleActionOnceSkillSuck aBAOSS in list_Suck)
                                {
                                    // If any hurt target is missing, the skill icon and the
                                    // recoveries are skipped for that entry, but hurts already
                                    // sent to the targets that were found stay applied.
                                    bool b_Enable = true;
                                    foreach (BattleActionOnceHurt aBAOH in aBAOSS.list_BAOH)
                                    {
                                        PetBattleModel hurtPBM = GetBattleModelUsePvpIndex(aBAOH.i_TargetID);

                                        if (hurtPBM != null)
                                        {
                                            hurtPBM.HurtDelay(0.5f, aBAOH.i_PrimitiveHurtHp, aBAOH.i_FinalHurtHp, aBAOH.i_LeftHp, BanTools.TransTypeInt(-1), aBAOH.i_ShieldEnergy, aBAOH.i_GodFarm);
                                        }
                                        else
                                        {
                                            b_Enable = false;
                                        }
                                    }
                                    if (b_Enable)
                                    {
                                        fromPBM.ActiveSkillIcon(aBAOSS.i_SkillID);
                                        foreach (BattleActionOnceRecover aBAOR in aBAOSS.list_BAOR)
                                        {
                                            PetBattleModel recoverPBM = GetBattleModelUsePvpIndex(aBAOR.i_TargetID);
                                            Manager.St_Self.StartCoroutine(recoverPBM.myStateView.BeRecoveredDelay(0.5f, aBAOR.i_RecoverHp, aBAOR.i_FinalHp));
                                        }
                                        fromPBM.DisappearSkillIconDelay(0.5f);
                                    }
                                }
                            }

                            if (list_Recover != null && list_Recover.Count > 0)
                            {
                                fromPBM.ActiveSkillIcon(list_Recover[0].i_SkillID);
                                // Recovery animates in f_EndDelay minus 0.5 seconds, so an end
                                // delay of 1.5 gives 1.0.
                                fromPBM.SkillRecover(aBA.f_EndDelay - 0.5f, list_Recover);
                            }
                        }
                    }
                    else if (aBA.type == BattleAction.Type.Group)
                    {
						// Inside a group, only SkillFull members' recover entries are played, and
						// they use the outer group's f_EndDelay for timing.
						Debug.Log ("aBA.type == BattleAction.Type.Group");
                        BattleActionGroup aBAG = aBA as BattleActionGroup;
                        foreach (BattleAction aInnerBA in aBAG.list_BA)
                        {
                            if (aInnerBA.type == BattleAction.Type.SkillFull)
                            {
                                BattleActionSkillFull aBASF = aInnerBA as BattleActionSkillFull;
                                PetBattleModel fromPBM = GetBattleModelUsePvpIndex(aBASF.i_SelfID);

                                if (fromPBM != null)
                                {
                                    List<BattleActionOnceSkill> list_Recover = new List<BattleActionOnceSkill>();
                                    foreach (BattleActionOnceSkill aBAOS in aBASF.skills)
                                    {
                                        if (aBAOS.skillType == BattleAction.SkillType.Recover)
                                        {
                                            list_Recover.Add(aBAOS);
                                        }
                                    }
                                    if (list_Recover != null && list_Recover.Count > 0)
                                    {
                                        fromPBM.ActiveSkillIcon(list_Recover[0].i_SkillID);
                                        fromPBM.SkillRecover(aBA.f_EndDelay - 0.5f, list_Recover);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        Debug.LogWarning("Can not be here");
                    }

                    yield return new WaitForSeconds(aBA.f_EndDelay);
                }
                // Removes pets that died during the keep-fighting replay.
                if (BattleProcess.Instance.list_DeadPetIndex.Count > 0)
                {
                    for (int i = 0; i < BattleProcess.Instance.list_DeadPetIndex.Count; i++)
                    {
                        int curIndex = BattleProcess.Instance.list_DeadPetIndex[i];
                        RemovePetBattleModelUsePvpIndex(curIndex);
                    }
                }
                // The manager matching the battle kind gets its last keep-fighting hp check and
                // its skill round check, and has its current keep-fighting cleared.
                if (Manager.St_Self.b_IsTechBattle) {
                    CheckHpChange (Manager.St_Self.myPvpManager.lastKeepFighting);
                    Manager.St_Self.myPvpManager.CheckSkillRound ();
                    Manager.St_Self.myPvpManager.curKeepFighting = null;
                } else {
                    CheckHpChange (Manager.St_Self.myPveManager.lastKeepFighting);
                    Manager.St_Self.myPveManager.CheckSkillRound ();
                    Manager.St_Self.myPveManager.curKeepFighting = null;
                }
            }
            
			// With no next round block and no win yet, the coroutine waits 0.2 seconds, and
			// outside ball mode also advances the PVP round counter and waits its round effect
			// time, before returning to Input. Otherwise it goes to Ready.
			if (Manager.St_Self.b_IsTechBattle) {
				if (Manager.St_Self.myPvpManager.nextRB==null && !Manager.St_Self.b_HasWin) {
					yield return new WaitForSeconds (0.2f);
					if (!(BanBattle.g_B_UseBall)) {
						BanPvpBattle.Instance.roundSinceStart += 1;
						yield return new WaitForSeconds (BanPvpBattle.Instance.roundEffectTime);
					}
					Manager.St_Self.SetState (Manager.State.Input);
				} else {
					Manager.St_Self.SetState (Manager.State.Ready);
				}
			}else{
				if (Manager.St_Self.myPveManager.nextRB==null && !Manager.St_Self.b_HasWin) {
					yield return new WaitForSeconds (0.2f);
					if (!(BanBattle.g_B_UseBall)) {
						BanPvpBattle.Instance.roundSinceStart += 1;
						yield return new WaitForSeconds (BanPvpBattle.Instance.roundEffectTime);
					}
					Manager.St_Self.SetState (Manager.State.Input);
				} else {
					Manager.St_Self.SetState (Manager.State.Ready);
				}
			}
		}
        
		// Runs in every mode. After all attack messages are restored, each model's lasting effects
		// are re-shown while their counters are positive, and the roar counter is decremented once
		// per call.
		Manager.St_Self.myAttackManager.ResumeListAttackMessage ();
		foreach(PetBattleModel aPBM in list_AllPets){
			if (aPBM != null) {
				if (aPBM.i_DamageAddRounds > 0) {
					aPBM.DamageAddEffect ();
				}
				if (aPBM.i_DamageReduceRounds > 0) {
					aPBM.DamageReduceEffect ();
				}
				if (aPBM.i_BareRounds > 0) {
					aPBM.BareEffect ();
				}
				if (aPBM.i_AddAttackRounds > 0) {
					aPBM.AddAttackEffect ();
				}
				if (aPBM.i_CalmRounds > 0) {
					aPBM.CalmEffect ();
				}
				if (aPBM.i_TauntRounds > 0) {
					aPBM.TauntEffect ();
				}
				if (aPBM.i_BrokenRounds > 0) {
					aPBM.BrokenEffect ();
				}
				if (aPBM.i_MercyRounds > 0) {
					aPBM.MercyEffect ();
				}
				if (aPBM.i_EmpireDefendCount > 0) {
					aPBM.ShowEmpireDefendEffect ();
				}
				if (aPBM.go_SkillIcon != null) {
					aPBM.ResumeSkillIcon ();
				}
				if (aPBM.i_StunRounds > 0) {
					aPBM.EnemyStunEffect (0,3331);
				}
				if (aPBM.i_EnemyDisableRounds > 0) {
					aPBM.EnemyDisableEffect ();
				}
				if (aPBM.i_WeakenRound > 0) {
					aPBM.WeakenEffect ();
				}
				if (aPBM.i_StrongRound > 0) {
					aPBM.StrongEffect ();
				}
				if (aPBM.i_ScorpionRound > 0) {
					aPBM.ScorpionEffect ();
				}
				if (aPBM.myStateView.i_RoarLeftRound > 0) {
					aPBM.myStateView.i_RoarLeftRound--;
					aPBM.myStateView.RecieveGood (0);
				}
			}
		}
    }

	/// <summary>
	/// Null-safe down the whole KeepFighting chain. For each team pet with a matching model, a
	/// changed total hp replaces the view's max hp, and the current hp is set again so the bar
	/// redraws against the new maximum.
	/// </summary>
	private void CheckHpChange(KeepFighting aKF){
		if (aKF != null && aKF.petTeam!=null && aKF.petTeam.team != null && aKF.petTeam.team.Count > 0) {
			foreach (Pet aPet in aKF.petTeam.team) {
				if (aPet != null) {
					PetBattleModel aPBM = null;
					foreach(PetBattleModel tempPBM in list_AllPets){
						if(tempPBM.index==aPet.pveIndex){
							aPBM=tempPBM;
							break;
						}
					}
					if (aPBM != null) {
						if (aPBM.myStateView.i_MaxHp != aPet.totalHp) {
							aPBM.myStateView.i_MaxHp = aPet.totalHp;
							aPBM.myStateView.SetHp (aPBM.myStateView.i_CurHp);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Adds the suckBlood of every op 2 entry to suckHP, while finalHP keeps the curHp of the last
	/// such entry. For example, entries 30 then 20 with curHp 500 then 520 add 50 and leave finalHP
	/// at 520.
	/// </summary>
	private void HandSuck(ref int suckHP, ref int finalHP, List<NegativeEffect> list){
		if (list != null && list.Count > 0) {
			foreach (NegativeEffect aNE in list) {
				if (aNE.op == 2) {//如果是吸血
					Suck aS = (Suck)aNE;
					suckHP += aS.suckBlood;
					finalHP = aS.curHp;
				}
			}
		}
	}

	/// <summary>
	/// Plays reactions triggered by a hit after startDelay, using a subset of the skill types from
	/// the main loop. It shows the collected skill names and then waits endDelay, so a caller that
	/// yields on it with 0 and 0.5 is held for about 0.5 seconds plus a frame.
	/// </summary>
	private IEnumerator HandleEnemyBreathe(List<BattleActionOnceSkill> list_BAOS,int fromID,float startDelay,float endDelay){
		yield return new WaitForSeconds (startDelay);
		PetShowSkillManager aPSSM=new PetShowSkillManager();
		bool b_ShowUpper = false;
		if (list_BAOS != null && list_BAOS.Count > 0) {
			foreach (BattleActionOnceSkill aBAOS in list_BAOS) {
				if (aBAOS.skillType == BattleAction.SkillType.Speak) {
					aPSSM.AddSkill (fromID, aBAOS.i_SkillID);

				} else if (aBAOS.skillType == BattleAction.SkillType.Reflect) {
					BattleActionOnceSkillReflect aBAOSF = aBAOS as BattleActionOnceSkillReflect;
					aPSSM.AddSkill (aBAOSF.i_AttackerIndex, aBAOSF.i_SkillID);
					PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBAOSF.aBAOH.i_TargetID);
					targetPBM.Hurt (0,aBAOSF.aBAOH.i_FinalHurtHp,aBAOSF.aBAOH.i_LeftHp,BanTools.TransTypeInt(targetPBM.GetCustomMadeType(BattleActionOnceHurt.Type.Others)),0,aBAOSF.aBAOH.i_GodFarm);
				}else if (aBAOS.skillType == BattleAction.SkillType.GodLess) {
					BattleActionOnceSkillGodLess aBAOSG = aBAOS as BattleActionOnceSkillGodLess;
					aPSSM.AddSkill (aBAOSG.i_RealUserIndex, aBAOSG.i_SkillID);
				} else if (aBAOS.skillType == BattleAction.SkillType.Sacrifice) {
					BattleActionOnceSkillSacrifice aBAOSS = aBAOS as BattleActionOnceSkillSacrifice;
					PetBattleModel pbm1=Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aBAOSS.i_RealUserIndex);
					PetBattleModel pbm2 = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBAOSS.i_benefitIndex);

					pbm1.ShowSkillTo(new int[]{aBAOSS.i_SkillID},aBAOSS.i_benefitIndex);
					// The sacrificing pet's hurt is delayed by endDelay here, rather than by the
					// action's f_EndDelay used in the main loop.
					pbm1.HurtDelay(endDelay,aBAOSS.aBAOH.i_PrimitiveHurtHp,aBAOSS.aBAOH.i_FinalHurtHp,aBAOSS.aBAOH.i_LeftHp,BanTools.TransTypeInt(pbm2.GetCustomMadeType(BattleActionOnceHurt.Type.Others)),aBAOSS.aBAOH.i_ShieldEnergy,aBAOSS.aBAOH.i_GodFarm);
					Manager.St_Self.StartCoroutine(pbm2.myStateView.BeRecoveredDelay(0.35f,aBAOSS.aBAOR.i_RecoverHp, aBAOSS.aBAOR.i_FinalHp));

				}else if (aBAOS.skillType == BattleAction.SkillType.Underwing) {
					BattleActionOnceSkillUnderwing aBAOSU = aBAOS as BattleActionOnceSkillUnderwing;
					aPSSM.AddSkill (aBAOSU.i_AttackerIndex, aBAOSU.i_SkillID);
					PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBAOSU.aBAOH.i_TargetID);
					if (targetPBM != null) {
						targetPBM.Hurt (0,aBAOSU.aBAOH.i_FinalHurtHp,aBAOSU.aBAOH.i_LeftHp,BanTools.TransTypeInt(targetPBM.GetCustomMadeType(BattleActionOnceHurt.Type.Others)),aBAOSU.aBAOH.i_ShieldEnergy,aBAOSU.aBAOH.i_GodFarm,true);
					}
					b_ShowUpper = true;
				} else if (aBAOS.skillType == BattleAction.SkillType.Speacial) {
					BattleActionOnceSkillSpecial aBAOSS = aBAOS as BattleActionOnceSkillSpecial;
					aPSSM.AddSkill (aBAOSS.i_TargetID, aBAOSS.i_SkillID);
					PetBattleModel targetPBM=Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aBAOSS.i_TargetID);
					targetPBM.i_MercyRounds=1;
					targetPBM.MercyEffect ();
				}
                else if (aBAOS.skillType == BattleAction.SkillType.EmpireDefendBuffer)
                {
                    BattleActionOnceSkillEmpireDefendBuffer aBAOSEDB = aBAOS as BattleActionOnceSkillEmpireDefendBuffer;
                    foreach (BattleActionOnceHurt baoh in aBAOSEDB.list_TargetEmpire)
                    {
                        PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(baoh.i_TargetID);
                        // Here each buffer target is hurt at once, instead of after the 0.3 second
                        // delay used in the main loop.
                        targetPBM.Hurt(baoh);
                    }
                }
            }
        }
		// Names are shown only after every reaction is applied, in the upper variant if any
		// Underwing reaction was seen.
		if (aPSSM.list_PetShowSkill.Count > 0) {
			foreach (PetShowSkill aPSS in aPSSM.list_PetShowSkill) {
				PetBattleModel curPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex (aPSS.identification);
				if (curPBM != null) {
					if (b_ShowUpper) {
						curPBM.ShowSKillUpper (aPSS.list_Skills.ToArray ());
					} else {
						curPBM.ShowSkill (aPSS.list_Skills.ToArray ());
					}
				} else {
					Debug.LogWarning (aPSS.identification);
				}

			}		
		}
		yield return new WaitForSeconds (endDelay);
	}

    /// <summary>
    /// Snapshot of enemy 3D models that have any of the six listed round counters above zero, in
    /// list_EnemyPetsIndex order. Enemies with none active, or of icon type, are left out.
    /// </summary>
    public EnemyPetInfomation[] GetEnemyPetInfomation()
    {
        List<EnemyPetInfomation> aList = new List<EnemyPetInfomation>();
        foreach (int curIndex in list_EnemyPetsIndex)
        {
			
			PetBattleModel aPBM = GetBattleModelUsePvpIndex(curIndex);
			if (aPBM != null && aPBM.myType == PetBattleModel.Type._3DModel) {
				if (aPBM.i_AddAttackRounds > 0 || aPBM.i_BareRounds > 0 
					|| aPBM.i_CalmRounds>0 || aPBM.i_LeafRounds>0 || aPBM.i_DamageAddRounds>0 || aPBM.i_DamageReduceRounds>0) {
					aList.Add (new EnemyPetInfomation (curIndex, aPBM.i_CalmRounds,aPBM.i_AddAttackRounds,aPBM.i_BareRounds,aPBM.i_LeafRounds,aPBM.i_DamageAddRounds,aPBM.i_DamageReduceRounds));
				}
			}
        }
        return aList.ToArray();
    }

    /// <summary>
    /// One entry for each of our icon models still registered, whatever its counters. The active
    /// skill id is reported as -1 unless the model has a skill icon object.
    /// </summary>
    public OurPetInfomation[] GetOurPetInfomation()
    {
        List<OurPetInfomation> aList = new List<OurPetInfomation>();
        foreach(int curIndex in list_OurPetsIndex)
        {
            PetBattleModel aPBM = GetBattleModelUsePvpIndex(curIndex);
			if (aPBM != null && aPBM.myType==PetBattleModel.Type.Icon) {
				int activeSkillID = -1;
				if (aPBM.go_SkillIcon != null) {
					activeSkillID=aPBM.i_ActiveSkillID;
				}
				OurPetInfomation aOPI = new OurPetInfomation (aPBM.index, aPBM.i_ShieldType, 
					aPBM.i_LeafRounds, aPBM.i_TauntRounds, aPBM.i_BrokenRounds, 
					aPBM.myStateView.GetSkillProcess(), activeSkillID, aPBM.i_ChargeCount,
					aPBM.myStateView.i_IcePieceLeftRound,aPBM.myStateView.i_EnhanceBWHLeftRound, 
					aPBM.i_MercyRounds,aPBM.myStateView.i_RoarLeftRound,aPBM.i_EmpireDefendCount,
					aPBM.i_StunRounds,aPBM.i_EnemyDisableRounds,aPBM.i_WeakenRound,aPBM.i_StrongRound,
					aPBM.i_ScorpionRound);
				aList.Add (aOPI);
			}
		}

		return aList.ToArray ();
    }

    /// <summary>
    /// Delays the link effect so it lines up with an attack animation started at the same time.
    /// </summary>
    public IEnumerator SoulConnectDelay(float delayTime,bool ourPetHurt)
    {
        yield return new WaitForSeconds(delayTime);
        SoulConnect(ourPetHurt);
    }

    /// <summary>
    /// With ourPetHurt true, lightning prefabs are spawned along our row, 3 units back along z. The
    /// six layout gets five at x offsets 0.5 + i * 1.04 from its anchor, and the five layout gets
    /// four at 0.55 + i * 1.25, for example i = 2 gives 2.58 and 3.05. With false, every enemy
    /// model with a PlayAnim_FX is fed to the link-line effect.
    /// </summary>
    public void SoulConnect(bool ourPetHurt)
    {
        if (ourPetHurt)
        {
            if (Manager.St_Self.b_IsSix)
            {
                for (int i = 0; i < 5; i++)
                {
                    GameObject go = EmptyLoad.CreateObj(myBattleEffect.prefab_ShanDian);
                    go.transform.position = Manager.St_Self.go_MyPetStartPos_Six.transform.position + new Vector3(0.5f + i * 1.04f, 0) + Vector3.back * 3;
                }
            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    GameObject go = EmptyLoad.CreateObj(myBattleEffect.prefab_ShanDian);
                    go.transform.position = Manager.St_Self.v3_MyPetStartPos + new Vector3(0.55f + i * 1.25f, 0) + Vector3.back * 3;
                }
            }
        }
        else
        {
            List<GameObject> list_PlayAnim_FX=new List<GameObject>();
            foreach (int curIndex in Manager.St_Self.myPetManager.list_EnemyPetsIndex)
            {
                PetBattleModel aPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(curIndex);
                if (aPBM != null && aPBM.myPlayAnim_FX!=null) {
                    list_PlayAnim_FX.Add(aPBM.myPlayAnim_FX.gameObject);
                }
            }
            BanBattle.ralsalix_SoulConnect.InPut = list_PlayAnim_FX.ToArray();
            BanBattle.ralsalix_SoulConnect.FX_Attack_WakanLine();
        }
    }

    /// <summary>
    /// After the delay, the link effect plays and each shared-damage target's hp is set directly to
    /// the given value.
    /// </summary>
    IEnumerator SoulConnectReal(float delayTime,List<SharedDamage> list_SharedAttack, bool ourPetHurt)
    {
        yield return new WaitForSeconds(delayTime);
		SoulConnect (ourPetHurt);
        for (int i = 0; i < list_SharedAttack.Count;i++)
        {
            SharedDamage aSharedDamage = list_SharedAttack[i];
            PetBattleModel targetPBM = GetBattleModelUsePvpIndex(aSharedDamage.pve_index);
            targetPBM.myStateView.SetHp(aSharedDamage.curhp);
        }

    }
	/// <summary>
	/// Returns true as soon as one of our registered pets has an attribute equal to type, and false
	/// when none match or our list is empty.
	/// </summary>
	public bool HasAttribute(int type){
		foreach (int index in list_OurPetsIndex) {
			PetBattleModel pbm=Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(index);
			if (pbm.attribute == type) {
				return true;
			}
		}
		return false;
	}
}
