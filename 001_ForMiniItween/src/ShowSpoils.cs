/*
 * Steps through a list of rewards one at a time. Each is shown as a skill book panel, a short
 * notice for numbers of 6000 and above, or a pet with an egg animation and info panel. The
 * GamblingResponse overload sets CALL_NEXT mode: showSpoil shows each reward, and showNext
 * advances and finally returns to the lottery through resumeEggPanel. The Response and Gambling[]
 * overloads set CALL_SINGLE_NEXT mode: showSingleSpoil shows each reward, and showSingelNext
 * advances and finally calls close. Both paths share curIndex and Count. The rank button calls
 * showSingelNext; it is subscribed in Start and unsubscribed in close and onQuit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShowSpoils : MonoBehaviour {
    [HideInInspector]
    public delegate void DelegateFunc();
    [HideInInspector]
    public event DelegateFunc SpoilsShowOver;

    /// <summary>
    /// Values of kindOfCall; CALL_NEXT is set by the GamblingResponse overload, CALL_SINGLE_NEXT by
    /// the other two initialize overloads.
    /// </summary>
    private const int CALL_SINGLE_NEXT = 1;
    private const int CALL_NEXT = 2;
    /// <summary>
    /// Position in the current reward list, shared by both paths; Count is that list's length.
    /// </summary>
    private int curIndex;
    private int Count;
    private GamblingResponse resp;
    private PresentGiftResponse presResp;
    private GetSystemRewardResponse sysResp;
    private GetRewardResp levelResp;

    private GameObject Go_PetInfo;
    private TALVENOPetInformation petInfoInstance;

    private Panel_Skill_Information sc_skInfo;
    private List<PlayRareEggAnimation> RareEggList = new List<PlayRareEggAnimation>();
    private Pet CurrentPet;
    private int EggID;

    /// <summary>
    /// Set by ShowStar and cleared by ShowFontAnimation. ShowStar adds ShowFontAnimation to the
    /// egg-animation event on every call, so the flag makes the panel fill run once per ShowStar
    /// despite repeated subscriptions.
    /// </summary>
    private bool bCreateFont = false;

    private Gambling[] petList;
    private int kindOfCall;

    void Start() {
        // The rank button acts as the next button. In CALL_NEXT mode showSingelNext only uses it
        // to leave a skill book panel.
        SQYUIController.uiCtrlInstance.myOnBtnRank += showSingelNext;
    }

    public void initialize(GamblingResponse gambling) {
        if(gambling != null) {
            if(gambling.data != null) {
                this.resp = gambling;
                // Count is fixed here for this path; showSingleSpoil recomputes it on each call
                // instead.
                Count = resp.data.Length;
                this.curIndex = 0;
                kindOfCall = CALL_NEXT;

                petInfoInstance = TALVENOPetInformation.CreatePetInfo(false);
                petInfoInstance.transform.position = Vector3.zero;
                // The info panel stays hidden until ShowFontAnimation fills it after the egg
                // animation.
                petInfoInstance.gameObject.SetActiveRecursively(false);
                // Pressing next on the info panel calls showNext, which moves to the next reward.
                petInfoInstance.OneSpoilsShowOver += showNext;

                Go_PetInfo = petInfoInstance.gameObject;
                EmptyLoad.Check(Go_PetInfo);
            }
        }
    }

    public void showSpoil() {
        // Each reward starts with the info panel hidden and placed back at its base position.
        petInfoInstance.gameObject.SetActiveRecursively(false);
        Go_PetInfo.transform.localPosition = Vector3.zero;
        Go_PetInfo.transform.localPosition += new Vector3(0, 0, -1.588949F);

        if(resp != null && curIndex < Count) {
            int petnum = 0;
            Gambling latestPetInfo = resp.data[curIndex];
            petnum = latestPetInfo.pet_num;

            // Numbers 3000 to 4999 are skill books and 6000 and above get a notice; anything else,
            // 5000 to 5999 included, goes to ShowStar as a pet. So 4200 opens a skill panel and
            // 5100 shows a pet.
            if(petnum >= 3000 && petnum < 5000) {
                SkillBook skill = onApplicationLaunched.petController.getSkillBookFromNum(petnum);
                if(skill != null) {
                    Debug.Log("#### show skill book number = " + skill.number);
                    sc_skInfo = Panel_Skill_Information.createSkillPanel();
                    sc_skInfo.show(skill);
                    // Closing the skill panel advances through showNext.
                    sc_skInfo.Close += showNext;

                    SQYUIController.uiCtrlInstance.SetTitleName(skill.name, false);
                    SQYUIController.uiCtrlInstance.Title_Cur2Sub();
                    // The rank button is shown with string 40 as its label; pressing it calls
                    // showSingelNext, which in this mode calls showNext while the skill panel is
                    // open.
                    SQYUIController.uiCtrlInstance.showRankButton(true);
                    SQYUIController.uiCtrlInstance.SetRankName(StringsController.GetString(40), true);
                }
                return;
            } else if(petnum >= 6000) {
                Debug.Log("#### Get Power ####");
                PetData pd = onApplicationLaunched.petController.getPetDataFromNum(petnum);
                if(pd != null) {
                    GetNewPet.getInstance(pd.name);
                    // The object is activated so the coroutine can run, since Unity will not start
                    // one on an inactive object; GoToNext2 deactivates it again.
                    this.active = true;
                    StartCoroutine(GoToNext2());
                }
                return;
            }

            ShowStar(latestPetInfo.ur_petid);
        }
    }

    private void ShowStar(int petID) {
        CurrentPet = onApplicationLaunched.petController.getPetObjectFromID(petID);
        if(CurrentPet != null) {
            SQYUIController.uiCtrlInstance.Title_Cur2None();
            SQYUIController.uiCtrlInstance.SetTopInfoActive(false);
            SQYUIController.uiCtrlInstance.SetBottomActive(false);
            SQYUIController.uiCtrlInstance.SetBackgroundActive(false, 0.3f);
            int index = 0;
            // Rarity comes from the pet data for the pet's number.
            EggID = onApplicationLaunched.petController.getPetDataFromNum(CurrentPet.number).rarity;
            // Rare-egg effects left from the previous reward are removed first.
            for(int i = 0; i < RareEggList.Count; ++i) {
                RareEggList[i].DeleteMe();
            }
            RareEggList.Clear();

            //0 ~ 4
            if(EggID >= 5) {
                index = 4;
            } else if(EggID == 4) {
                index = 3;
            } else if(EggID == 3) {
                index = 2;
            } else if(EggID == 2) {
                index = 1;
            } else if(EggID == 1) {
                index = 0;
            }

            this.bCreateFont = true;

            bool isPromoted = false;

            // A pet counts as promoted when its four additional stats sum to more than zero.
            isPromoted = (CurrentPet.additionalAtt + CurrentPet.additionalCure + CurrentPet.additionalHP + CurrentPet.additionalSpeed > 0) ? true : false;

            ShowOne.lotteryInstance.GenerateEnemy(CurrentPet.number, index, isPromoted);
            ShowOne.lotteryInstance.myOverShowEggAnimation += this.ShowFontAnimation;
        }
    }

    public void ShowFontAnimation() {
        if(bCreateFont) {
            SQYUIController.uiCtrlInstance.SetTopInfoActive(false);
            SQYUIController.uiCtrlInstance.Title_Cur2None();

            // The rare-egg effect is added only above rarity 2, and kept in RareEggList so it can
            // be deleted later.
            if(EggID > 2) {
                PlayRareEggAnimation pre = PlayRareEggAnimation.Create(EggID);
                RareEggList.Add(pre);
            }
            if(petInfoInstance != null) {
                petInfoInstance.gameObject.SetActiveRecursively(true);
                petInfoInstance.updateInfoWithPet(CurrentPet);
                petInfoInstance.ShowPetInfo(CurrentPet.getGs());
                petInfoInstance.ShowBtnNext = true;
                petInfoInstance.ActivateBuy = false;
            }

            this.bCreateFont = false;
        }
    }

    public void initialize(Response response) {
        // Each as cast leaves its field null unless the response is of that type. showSingleSpoil
        // checks presResp, then sysResp, then levelResp, then petList, and curIndex restarts at 0.
        presResp = response as PresentGiftResponse;
        sysResp = response as GetSystemRewardResponse;
        levelResp = response as GetRewardResp;
        curIndex = 0;
        kindOfCall = CALL_SINGLE_NEXT;
    }

    public void showSingleSpoil(bool showStar = false) {
        // Count is recomputed on every call from the first non-null source; for levelResp only the
        // pets of its first data entry count.
        if(presResp != null) {
            Count = presResp.data.Length;
        } else if(sysResp != null) {
            Count = sysResp.data.pets.Length;
        } else if(levelResp != null) {
            if(levelResp.data != null && levelResp.data.Length > 0) {
                Count = levelResp.data[0].pet.Length;
            }
        } else if(petList != null) {
            Count = petList.Length;
        } else {
            Count = 0;
        }

        if(curIndex < Count) {
            int petnum = 0;
            if(presResp != null) {
                petnum = presResp.data[curIndex].pet_num;
            } else if(sysResp != null) {
                petnum = sysResp.data.pets[curIndex].pet_num;
            } else if(levelResp != null) {
                petnum = levelResp.data[0].pet[curIndex].pet_num;
            } else if(petList != null) {
                petnum = petList[curIndex].pet_num;
            }

            // Same number ranges as showSpoil. Here, closing the skill panel calls close and ends
            // the sequence, while the rank button advances through showSingelNext.
            if(petnum >= 3000 && petnum < 5000) {
                SkillBook skill = onApplicationLaunched.petController.getSkillBookFromNum(petnum);
                if(skill != null) {
                    sc_skInfo = Panel_Skill_Information.createSkillPanel();
                    sc_skInfo.show(skill);
                    sc_skInfo.Close += close;

                    SQYUIController.uiCtrlInstance.SetTitleName(skill.name, false);
                    SQYUIController.uiCtrlInstance.Title_Cur2Sub();
                    SQYUIController.uiCtrlInstance.showRankButton(true);
                    SQYUIController.uiCtrlInstance.SetRankName(StringsController.GetString(40), true);
                }
                return;
            } else if(petnum >= 6000) {
                PetData pd = onApplicationLaunched.petController.getPetDataFromNum(petnum);
                if(pd != null) {
                    GetNewPet.getInstance(pd.name);
                    // After the 2-second wait, GoToNext calls showSingelNext to advance.
                    StartCoroutine(GoToNext());
                }
            } else {
                // close sets petInfoInstance to null, so a new panel is made on first use or after
                // a close.
                if(petInfoInstance == null) {
                    petInfoInstance = TALVENOPetInformation.CreatePetInfo(false);
                }
                petInfoInstance.transform.position = Vector3.zero;

                // Closing the pet panel ends the whole sequence through close; this handler is
                // added again for every pet shown.
                petInfoInstance.OneSpoilsShowOver += close;
                Go_PetInfo = petInfoInstance.gameObject;
                EmptyLoad.Check(Go_PetInfo);
                Go_PetInfo.transform.localPosition = Vector3.zero;
                Go_PetInfo.transform.localPosition += new Vector3(0, 0, -1.588949F);

                // Each later non-null source overwrites petID, so petList wins over the response
                // fields when both are set.
                int petID = 0;
                if(presResp != null) {
                    petID = presResp.data[curIndex].ur_petid;
                }
                if(sysResp != null) {
                    petID = sysResp.data.pets[curIndex].ur_petid;
                }
                if(levelResp != null) {
                    petID = levelResp.data[0].pet[curIndex].ur_petid;
                }
                if(petList != null) {
                    petID = petList[curIndex].ur_petid;
                }
                // With showStar, the egg animation runs first and ShowFontAnimation fills the
                // panel afterwards.
                if(showStar) {
                    ShowStar(petID);
                    return;
                }

                Pet rewardPet = onApplicationLaunched.petController.getPetObjectFromID(petID);
                if(rewardPet != null) {
                    petInfoInstance.updateInfoWithPet(rewardPet);

                    petInfoInstance.ShowPetInfo(rewardPet.getGs());
                    petInfoInstance.ShowBtnNext = true;
                    petInfoInstance.setNextBtnName(StringsController.GetString(40));

                    SQYUIController.uiCtrlInstance.Title_Cur2None();
                    SQYUIController.uiCtrlInstance.SetBackgroundActive(false, 0.3f);
                    SQYUIController.uiCtrlInstance.SetBottomActive(false);
                    SQYUIController.uiCtrlInstance.SetTopInfoActive(false);

                    bool isPromoted = (rewardPet.additionalAtt + rewardPet.additionalCure + rewardPet.additionalHP + rewardPet.additionalSpeed > 0) ? true : false;
                    // Egg index is rarity minus one, capped at 4: rarity 3 gives 2, rarity 7 gives
                    // 4.
                    int eggIndex = rewardPet.rarity - 1;
                    eggIndex = (eggIndex <= 4) ? eggIndex : 4;
                    ShowOne.lotteryInstance.GenerateEnemy(rewardPet.number, eggIndex, isPromoted);
                }
            }
        }
    }

    public void close() {
        // The UI restore and egg cleanup run only while a pet panel exists. Clearing petList,
        // dropping the rank handler, removing the skill panel and going back run in every case.
        if(petInfoInstance != null) {
            petInfoInstance.HiddenPetInfoView();
            petInfoInstance = null;
            SQYUIController.uiCtrlInstance.SetTopInfoActive(true);
            SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
            SQYUIController.uiCtrlInstance.SetBottomActive(true);

            ShowOne.lotteryInstance.DeleteShowOne();
            for(int i = 0; i < RareEggList.Count; ++i) {
                RareEggList[i].DeleteMe();
            }
            RareEggList.Clear();

            SQYUIController.uiCtrlInstance.SetTitleName(StringsController.GetString(1036), false);
            SQYUIController.uiCtrlInstance.Title_Cur2Sub();
            SQYUIController.uiCtrlInstance.showRankButton(false);
        }

        petList = null;
        SQYUIController.uiCtrlInstance.myOnBtnRank -= showSingelNext;
        if(sc_skInfo != null) {
            sc_skInfo.animDestory();
            sc_skInfo = null;
        }
		SQYUIController.uiCtrlInstance.OnBtnBack();
		// DontRequireReceiver keeps SendMessage from logging an error when nothing handles
		// RefleshReward.
		SQYUIController.uiCtrlInstance.gameObject.SendMessage("RefleshReward",SendMessageOptions.DontRequireReceiver); //refresh reward num
    }

    public void showSingelNext() {
        if(kindOfCall == CALL_SINGLE_NEXT) {
            // With Count 3, presses move curIndex from 0 to 1 to 2, and the next press calls
            // close.
            if(curIndex < Count - 1) {
                ++curIndex;
                showSingleSpoil();
            } else {
                GeneralDebugger.ConsoleDebug("#### Destory Spoils prefabs.");
                close();
            }
        } else if(kindOfCall == CALL_NEXT && sc_skInfo != null) {
            showNext();
        }
    }

    public void showNext() {
        if(kindOfCall == CALL_NEXT) {
            // A skill book's panel is closed first, whichever button moved on.
            if(sc_skInfo != null) {
                sc_skInfo.animDestory();
                sc_skInfo = null;
                SQYUIController.uiCtrlInstance.showRankButton(false);
            }
            // The last reward returns to the lottery panel through resumeEggPanel rather than
            // close.
            if(curIndex < Count - 1) {
                ++curIndex;
                showSpoil();
            } else {
                GeneralDebugger.ConsoleDebug("#### Destory Spoils prefabs.");
                resumeEggPanel();
            }
        }
    }

    IEnumerator GoToNext() {
        // The delay keeps the GetNewPet notice on screen before advancing.
        yield return new WaitForSeconds(2);
        showSingelNext();
    }
    IEnumerator GoToNext2() {
        yield return new WaitForSeconds(2);
        // Undoes the activation made in showSpoil before moving on.
        this.active = false;
        showNext();
    }

    public void resumeEggPanel() {
        // Cleans up through onQuit, then sets the title to string 41, hides the rank button and
        // resets the egg panel's position.
        onQuit();
        SQYUIController.uiCtrlInstance.SetTitleName(StringsController.GetString(41), false);
        SQYUIController.uiCtrlInstance.Title_Cur2Super();
        SQYUIController.uiCtrlInstance.showRankButton(false);
        TALVENOPart4Controller.Instance.ResetPos();
    }

    public void onQuit() {
        if(petInfoInstance != null) {
            petInfoInstance.HiddenPetInfoView();
            petInfoInstance = null;
        }
        petList = null;
        // Needs a Lottery component on this same object, whose panel is shown again.
        Lottery lotteryInstance = gameObject.GetComponent<Lottery>();
        lotteryInstance.showLottery();
        SQYUIController.uiCtrlInstance.myOnBtnRank -= showSingelNext;
        SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
        SQYUIController.uiCtrlInstance.SetBottomActive(true);
        SQYUIController.uiCtrlInstance.SetTopInfoActive(true);
        SQYUIController.uiCtrlInstance.Title_Position(0);

        ShowOne.lotteryInstance.DeleteShowOne();
        for(int i = 0; i < RareEggList.Count; ++i) {
            RareEggList[i].DeleteMe();
        }
        RareEggList.Clear();

        // check if downloading and fake progress
        if(LoadResourceUI.Instance != null && LoadResourceUI.mIsDownloading) {
            LoadResourceUI.Instance.fakeDownloadProgress();
            LoadResourceUI.Instance.mIsHidden = false;
        }
    }

    public void initialize(Gambling[] _petList) {
        // Loads a plain reward list for the single-step path; showSingleSpoil reads petList only
        // while the three response fields are null.
        this.petList = _petList;
        this.curIndex = 0;
        kindOfCall = CALL_SINGLE_NEXT;

        petInfoInstance = TALVENOPetInformation.CreatePetInfo(false);
        petInfoInstance.transform.position = Vector3.zero;
        petInfoInstance.gameObject.SetActiveRecursively(false);
        petInfoInstance.OneSpoilsShowOver += showNext;

        Go_PetInfo = petInfoInstance.gameObject;
        EmptyLoad.Check(Go_PetInfo);
    }
}
