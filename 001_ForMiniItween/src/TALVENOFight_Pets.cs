/*
 * Plays the reward-reveal sequence after a fight and can also lay the same rewards out statically.
 * AnimationWithPetInfo puts one egg in each slot and pops them in one after another. When the last
 * egg settles, ShowSeenAnimation steps through the list by curIndex. An item can get the
 * full-screen reveal, which waits for OnBtnBack to continue, or go straight to OneChangeAnimation.
 * That method flashes the slot white and swaps the egg for a pet or book view.
 * OneChangeAnimationEnd then advances curIndex and loops until the last item, when myAnimationEnd
 * is raised. UpdateWithPetInfo is separate and reuses pooled views without animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TALVENOFight_Pets : MonoBehaviour {
	public MDSQYText lab_GetPetTitle;
	public MDSQYText lab_Num;
	
	/// <summary>
	/// Slot anchors, one per reward. There must be at least as many slots as PetInfo entries, since
	/// both layout paths index them by item position.
	/// </summary>
	[SerializeField] List<GameObject> go_PetList;
	private List<TALVENOPetView> cs_PetList;
	private List<TALVENOSkillView> cs_skillList;
	
	private List<PetInfo> listPetInfo;
	
	private List<TALVENOEggView> listEggView;
	
	/// <summary>
	/// Index of the item whose reveal is in progress. It is reset to 0 per batch and advanced only
	/// in OneChangeAnimationEnd.
	/// </summary>
	private int curIndex;
	
	public delegate void animationEnd();
	public event animationEnd myAnimationEnd;
	
	private TALVENOWhiteView whiteView;
	
	/// <summary>
	/// The fight-win panel is moved to this offset while the full-screen reveal plays and moved
	/// back to v3_InLocalPos afterwards.
	/// </summary>
	private Vector3 v3_OutLocalPos = new Vector3(14.5f, 0, 0);
	private Vector3 v3_InLocalPos = new Vector3(0, 0, 0);

	void Start () {
		lab_GetPetTitle.text = StringsController.GetString(1154);
	}
	
	public void AnimationWithPetInfo(List<PetInfo> pInfo) {
		if (listEggView == null) {
			listEggView = new List<TALVENOEggView>();
		}
		listEggView.Clear();
		curIndex = 0;
		PetDataController pc = onApplicationLaunched.petController;
		SkillController sc = onApplicationLaunched.skillController;
		listPetInfo = pInfo;
		lab_Num.text = "+" + pInfo.Count;
		
		Pet tempPet = null;
		
		for (int i = 0; i < listPetInfo.Count; i++) {
			TALVENOEggView eggItem = TALVENOEggView.CreateEgg();
			eggItem.transform.parent = go_PetList[i].transform;
			eggItem.transform.localPosition = Vector3.zero;
			eggItem.eggIndex = i;
			
			PetInfo pif = listPetInfo[i];
			// Type 0 pets cap the egg look at 5 (rarity 6 gives 5). Type 1 books use skillrarity +
			// 7 (skillrarity 2 gives 9). Type 3 uses the raw rarity, and other types keep the
			// egg's default.
			if (pif.type == 0) {
				PetData pd = pc.getPetDataFromNum(pif.num);
				eggItem.petType =  pd.rarity <= 4 ? pd.rarity : 5;
				
				Pet tP = onApplicationLaunched.petController.getPetObjectFromID(pif.petid);
				PetData td = onApplicationLaunched.petController.getPetDataFromNum(pif.num);
				// Keeps the best pet of data rarity 5 or more in the batch. A new pet replaces the
				// current one if its rarity is higher, or else if its getGs value is higher. Only
				// that one pet is posted after the loop.
				if (td != null && td.rarity >= 5) {
					if (tempPet != null) {
						if (tP.rarity > tempPet.rarity) {
							tempPet = tP;
						} else if (tP.getGs() > tempPet.getGs()) {
							tempPet = tP;
						}
					} else {
						tempPet = tP;
					}
				}
			} else if (pif.type == 1) {
				skill sk = sc.getSkill(pif.num);
				eggItem.petType = sk.skillrarity + 7;
			} else if (pif.type == 3) {
				PetData pd = pc.getPetDataFromNum(pif.num);
				eggItem.petType  = pd.rarity;
			}
			
			// Eggs stay hidden until their coroutine fires. Egg i appears at (i+1)*0.05 s, so the
			// third egg appears at 0.15 s.
			eggItem.gameObject.SetActiveRecursively(false);
			listEggView.Add(eggItem);
			StartCoroutine(showEgg(eggItem.gameObject, (i + 1) * 0.05f));
		}
		
		if (tempPet != null) {
			TALVENOPart4Controller.Instance.Post5StarPetDataOnWall(tempPet.id);
		}
	}
	
	IEnumerator showEgg(GameObject egg, float time) {
		
		yield return new WaitForSeconds(time);
		
		
		
		egg.SetActiveRecursively(true);
		// The egg pops in at double size and shrinks to normal over 0.3 s.
		egg.transform.localScale = new Vector3(2, 2, 1);
		MiniItween mit = MiniItween.ScaleTo(egg, Vector3.one, 0.3f, MiniItween.EasingType.Normal);
		mit.myDelegateFuncWithObject += showEggEnd;
	}
	
	/// <summary>
	/// Only the tween end of the last egg starts the reveal chain. All eggs use the same duration
	/// and start in index order, so the last egg finishes last.
	/// </summary>
	void showEggEnd(GameObject egg) {
		TALVENOEggView ev = egg.GetComponent<TALVENOEggView>();
		if (ev != null) {
			if (ev.eggIndex == listPetInfo.Count - 1) {
				StartCoroutine(changeToItemAnimation());
			}
		}
		
	}
	
	IEnumerator changeToItemAnimation() {
		yield return new WaitForSeconds(0.5f);
		// The white flash view is created once per batch and kept hidden until the first flash. It
		// is destroyed after the last item.
		if (whiteView == null) {
			whiteView = TALVENOWhiteView.CreateWhiteView();
			whiteView.gameObject.SetActiveRecursively(false);
		}
		ShowSeenAnimation();
	}
	
	void ShowSeenAnimation() {
		// While the tutorial is active, every item skips the full-screen reveal and gets only the
		// quick flash.
		if (TALVENOHelpManager.self.needShowHelp()) {
			StartCoroutine(OneChangeAnimation(0.01f, curIndex));
			return;
		}
		
		if (curIndex < listPetInfo.Count) {
			PetInfo salePetInfo = listPetInfo[curIndex];
			if (listPetInfo[curIndex].type == 0) {
				
				// The pet's status is saved and then read back. Only when lasted equals 1 does the
				// full reveal run; otherwise the item gets the quick flash.
				onApplicationLaunched.petController.statusCtrl.savePetStatus(listPetInfo[curIndex].num, 1);
				PetStatusData statusData = onApplicationLaunched.petController.statusCtrl.getPetStatus(listPetInfo[curIndex].num);
				TALVENO.Log("==========" + statusData.lasted);
				if (statusData.lasted == 1) {
					PetDataController pc = onApplicationLaunched.petController;
				PetData saledPetData = pc.getPetDataFromNum(salePetInfo.num);

				int t = 0;
				// Any positive total of the adds entries makes adds true for GenerateEnemy.
				for (int i = 0; i < salePetInfo.adds.Length; i++) {
					t += salePetInfo.adds[i];
				}

				bool adds = t > 0 ? true : false;

				// Hides the top, bottom and background UI and moves the fight-win panel out before
				// the reveal. OneChangeAnimation later re-enables the top info and background and
				// moves the panel back.
				SQYUIController.uiCtrlInstance.Title_Cur2None();
                SQYUIController.uiCtrlInstance.SetTopInfoActive(false);
                SQYUIController.uiCtrlInstance.SetBottomActive(false);
                SQYUIController.uiCtrlInstance.SetBackgroundActive(false, 0.3f);
				TALVENOFightWin.fightWin.transform.localPosition = v3_OutLocalPos;
				
				Pet pet = onApplicationLaunched.petController.getPetObjectFromID(listPetInfo[curIndex].petid);
				TALVENOPart1Controller.part1Instance.setShowNetPet(pet);
				
					// Rarity is turned into a 0-based value capped at 4: rarity 3 gives 2, and
					// rarity 7 gives 4.
					ShowOne.lotteryInstance.GenerateEnemy(salePetInfo.num, saledPetData.rarity <= 4 ? saledPetData.rarity - 1 : 4, adds);
				ShowOne.lotteryInstance.myOverShowEggAnimation += ShowPetInfomation;
				} else {
					StartCoroutine(OneChangeAnimation(0.01f, curIndex));
				}
			} else {
				StartCoroutine(OneChangeAnimation(0.01f, curIndex));
			}
		} else {
			StartCoroutine(OneChangeAnimation(0.01f, curIndex));
		}
		
	}
	
	/// <summary>
	/// Runs when the full-screen reveal ends. Rarity 3 or higher adds a rare-egg animation,
	/// replacing any earlier one, which ShowPetDataRarityEnd disposes when it signals. The chain
	/// pauses here until OnBtnBack.
	/// </summary>
	void ShowPetInfomation() {
		PetDataController pc = onApplicationLaunched.petController;
		PetData t_petData = pc.getPetDataFromNum(listPetInfo[curIndex].num);
		if (t_petData.rarity >= 3) {
			if (mPlayRareEgg != null) {
				mPlayRareEgg.DeleteMe();
			}
			
			mPlayRareEgg = PlayRareEggAnimation.Create(t_petData.rarity);
			mPlayRareEgg.myShowInfo += ShowPetDataRarityEnd;
		}
		TALVENOPart1Controller.part1Instance.showGetNewPetAtFightWin();
	}
	
	/// <summary>
	/// User continuation after the new-pet panel: it drops any rare animation and flashes the
	/// current slot.
	/// </summary>
	public void OnBtnBack() {
		if (mPlayRareEgg != null) {
			mPlayRareEgg.DeleteMe();
			mPlayRareEgg = null;
		}
		StartCoroutine(OneChangeAnimation(0.01f, curIndex));
	}
	
	private PlayRareEggAnimation mPlayRareEgg;
	
	void ShowPetDataRarityEnd() {
		if (mPlayRareEgg != null) {
			mPlayRareEgg.DeleteMe();
			mPlayRareEgg = null;
		}
	}
	
	/// <summary>
	/// Moves the white view in front of the slot at z -0.1, fades it from alpha 0.1 to 1 and grows
	/// it to 1.2. At the same time the egg fades to alpha 0.2 and grows over 0.21 s, and the end of
	/// that egg tween calls OneChangeAnimationMiddel.
	/// </summary>
	IEnumerator OneChangeAnimation(float time, int index) {
	
		ShowPetDataRarityEnd();
		
		SQYUIController.uiCtrlInstance.SetTopInfoActive(true);
	
		SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
		TALVENOFightWin.fightWin.transform.localPosition = v3_InLocalPos;
		
		yield return new WaitForSeconds(time);
		TALVENOEggView egg = listEggView[index];
		
		whiteView.gameObject.SetActiveRecursively(true);
		whiteView.transform.parent = go_PetList[index].transform;
		whiteView.transform.localPosition = new Vector3(0, 0, -0.1f);
		whiteView.img_WhiteView.SetColor(new Color(1, 1, 1, 0.1f));
		whiteView.transform.localScale = Vector3.one;
		
		MiniItween.ScaleTo(whiteView.gameObject, new Vector3(1.2f, 1.2f, 1), 0.2f, MiniItween.EasingType.Normal);
		MiniItween.ColorTo(whiteView.img_WhiteView.gameObject, new V4(1, 1, 1, 1), 0.2f, MiniItween.EasingType.Normal);
		MiniItween.ColorTo(egg.img_EggIcon.gameObject, new V4(1, 1, 1, 0.2f), 0.2f, MiniItween.EasingType.Normal);
		MiniItween mit = MiniItween.ScaleTo(egg.gameObject, new Vector3(1.2f, 1.2f, 1), 0.21f, MiniItween.EasingType.Normal);
		mit.myDelegateFuncWithObject += OneChangeAnimationMiddel;
	}
	
	/// <summary>
	/// Reverses the flash, starts the step to the next item, and puts a pet or book view in the
	/// slot at scale 1.1 settling to 1. Type 3 items get no replacement view.
	/// </summary>
	void OneChangeAnimationMiddel(GameObject go) {
		MiniItween.ScaleTo(whiteView.gameObject, Vector3.one, 0.2f, MiniItween.EasingType.Normal);
		MiniItween.ColorTo(whiteView.img_WhiteView.gameObject, new V4(1, 1, 1, 0.1f), 0.2f, MiniItween.EasingType.Normal);
		
		TALVENOEggView ev = go.GetComponent<TALVENOEggView>();
		
		PetInfo epi = listPetInfo[ev.eggIndex];
		StartCoroutine(OneChangeAnimationEnd(ev));
		
		if (epi.type == 0) {
			TALVENOPetView pv = TALVENOPetView.CreatePetView();
			pv.IconID= epi.num;
			pv.levelActive = true;
			pv.Level = epi.level;
			pv.transform.parent = go_PetList[ev.eggIndex].transform;
			pv.transform.localPosition = Vector3.zero;
			
			pv.transform.localScale = new Vector3(1.1f, 1.1f, 1);
			
			MiniItween.ScaleTo(pv.gameObject, Vector3.one, 0.2f, MiniItween.EasingType.Normal);
		} else if (epi.type == 1) {
			skill sk = onApplicationLaunched.skillController.getSkill(epi.num);
			TALVENOBookView sv = TALVENOBookView.CreateBookView();
			sv.bookID = epi.num;
			sv.skillName = sk.name;
			sv.skillType = sk.booktype;
			sv.transform.parent = go_PetList[ev.eggIndex].transform;
			sv.transform.localPosition = Vector3.zero;
			
			sv.transform.localScale = new Vector3(1.1f, 1.1f, 1);
			MiniItween.ScaleTo(sv.gameObject, Vector3.one, 0.2f, MiniItween.EasingType.Normal);
			
		}
	}
	
	IEnumerator OneChangeAnimationEnd(TALVENOEggView egg) {
		
		// curIndex is advanced before the wait, so the next ShowSeenAnimation call reads the next
		// item.
		curIndex ++;
		yield return new WaitForSeconds(0.2f);
		
		if (egg.eggIndex == listPetInfo.Count - 1) {
			
			allAnimationEnd();
			Destroy(whiteView.gameObject);
			whiteView = null;
		} else {
			ShowSeenAnimation();
		}
		// The egg is destroyed whether or not more items remain.
		Destroy(egg.gameObject);
	}
	
	void allAnimationEnd() {
		if (myAnimationEnd != null) {
			myAnimationEnd();
		}
	}
	
	/// <summary>
	/// Static layout that reuses pooled views. Only types 0 and 1 are shown. All pooled views are
	/// hidden first, then as many as needed are reactivated or created.
	/// </summary>
	public void UpdateWithPetInfo(List<PetInfo> pInfo) {
		if (cs_PetList == null) {
			cs_PetList = new List<TALVENOPetView>();
		}
		
		if (cs_skillList == null) {
			cs_skillList = new List<TALVENOSkillView>();
		}
		
		List<PetInfo> petInfos = new List<PetInfo>();
		List<PetInfo> bookInfos = new List<PetInfo>();
		
		for (int i = 0; i < pInfo.Count; i++) {
			if (pInfo[i].type == 1) {
				bookInfos.Add(pInfo[i]);
			} else if (pInfo[i].type == 0) {
				petInfos.Add(pInfo[i]);
			}
		}
		
		foreach (TALVENOPetView pv in cs_PetList) {
			pv.gameObject.SetActiveRecursively(false);
		}
		
		foreach (TALVENOSkillView sv in cs_skillList) {
			sv.gameObject.SetActiveRecursively(false);
		}
		
		for (int i = 0; i < petInfos.Count; i++) {
			if (i < cs_PetList.Count) {
				cs_PetList[i].gameObject.SetActiveRecursively(true);
			} else {
				TALVENOPetView pv = TALVENOPetView.CreatePetView();
				pv.transform.parent = this.transform;
				cs_PetList.Add(pv);
			}
			
			cs_PetList[i].transform.position = go_PetList[i].transform.position;
			cs_PetList[i].bActive = true;
			cs_PetList[i].IconID = petInfos[i].num;
			cs_PetList[i].levelActive = true;
			cs_PetList[i].Level = petInfos[i].level;
			
			cs_PetList[i].blackState = 0;
			cs_PetList[i].selectNumIndex =0;
		}
		
		SkillController sk = onApplicationLaunched.skillController;
		
		for (int i = 0; i < bookInfos.Count; i++) {
			if (i < cs_skillList.Count) {
				cs_skillList[i].gameObject.SetActiveRecursively(true);
			} else {
				TALVENOSkillView sv = TALVENOSkillView.CreateSkillView();
				sv.transform.parent = this.transform;
				cs_skillList.Add(sv);
			}
			
			skill t_sk = sk.getSkill(bookInfos[i].num);
			
			cs_skillList[i].iconID = t_sk.id;
			
			cs_skillList[i].bSkillNameActive = true;
			cs_skillList[i].skillName = t_sk.name;
			cs_skillList[i].skillType = t_sk.booktype;
			cs_skillList[i].bStarActive = false;
			
			// Books take the slots after the pets: with 2 pets, book 0 goes into slot 2.
			cs_skillList[i].transform.position = go_PetList[i + petInfos.Count].transform.position;
		}
	}
}
