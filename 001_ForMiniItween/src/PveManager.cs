/*
 * Drives a client-side PvE battle. Init either restores an interrupted fight or starts a new one,
 * and Update then takes one queued server message per frame from the MessageLoop. Each kind of
 * message goes to a handler that loads pets, stores the next enemy wave or the match result, or
 * queues skill-round data. Every frame, MyUpdate checks the stored wave or result against
 * StageManager and the drop manager to spawn the wave, advance the stage, or end in a win or loss.
 * b_OurTeamOk and b_EnemyTeamOK gate the move from Ready to Input, and b_NeedCheckSkillRound makes
 * the next frame apply queued skill-round data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.adjust.sdk;
using UnityEngine;

public class PveManager : MonoBehaviour {
    public MessageLoop loop;
    public Battle battle;

    private PetTeam myPetTeam;
    /// <summary>
    /// Pending enemy wave from a RoundBegin message. CheckEnemyTeamInfo spawns it and sets it back
    /// to null, and while it is non-null any later RoundBegin message is dropped.
    /// </summary>
    public RoundBegin nextRB;
    /// <summary>
    /// Match result kept until CheckEnemyTeamInfo can play the win or loss, then cleared once it
    /// does.
    /// </summary>
    private MatchEnd myMatchEnd;

    /// <summary>
    /// Set once our team arrives in a MatchBegin message; together with b_EnemyTeamOK it lets
    /// CheckReadyToGo leave the Ready state.
    /// </summary>
    private bool b_OurTeamOk = false;
    [NonSerialized]
    public bool b_EnemyTeamOK = false;
    /// <summary>
    /// When true, the next MyUpdate applies the queued KeepFighting data and then clears this flag.
    /// </summary>
    private bool b_NeedCheckSkillRound = false;
    private bool b_InShowRoundBeginSkill;

    /// <summary>
    /// True only after restoring an interrupted fight, so that the first pending wave is spawned
    /// without waiting for StageManager to allow generation; it is cleared when that wave is
    /// spawned.
    /// </summary>
    [NonSerialized]
    public bool b_CanDirectGenerate = false;

    /// <summary>
    /// Reads from myPetTeam, which stays null until a MatchBegin message has been handled, so
    /// reading this earlier throws.
    /// </summary>
    public int i_AverageRecover {
        get {
            return myPetTeam.getAvgRecovery();
        }
    }

    /// <summary>
    /// Queued KeepFighting messages; they pile up until CheckSkillRound handles the newest one and
    /// clears them all.
    /// </summary>
    private List<KeepFighting> _list_KeepFighting = new List<KeepFighting>();

    /// <summary>
    /// The getter returns the oldest queued entry or null. The setter appends rather than replaces,
    /// and only null clears the queue. Example: after messages A then B, this getter returns A
    /// while lastKeepFighting returns B.
    /// </summary>
    public KeepFighting curKeepFighting {
        get {
            if (_list_KeepFighting.Count > 0) {
                return _list_KeepFighting[0];
            }
            else {
                return null;
            }
        }
        set {
            if (value == null) {
                _list_KeepFighting.Clear();
            }
            else {
                _list_KeepFighting.Add(value);
            }
        }
    }

    /// <summary>
    /// Needs at least one queued entry, because an empty list makes the index -1 and throws.
    /// CheckSkillRound reads it only after checking that curKeepFighting is non-null.
    /// </summary>
    public KeepFighting lastKeepFighting {
        get {
            return _list_KeepFighting[_list_KeepFighting.Count - 1];
        }
    }

    public OurPetInfomation[] myOurPetInfomation; //用于战斗中断还原

    #region EnemyInfomation Test

    /// <summary>
    /// Both lists only grow, and within this class they are read only by ShowTeamInfo for logging;
    /// null team members and null enemies are skipped when filling them.
    /// </summary>
    private List<Pet> list_OurTeam = new List<Pet>();
    private List<EnemyInfo> list_EnemyInfo = new List<EnemyInfo>();

    #endregion

    /// <summary>
    /// Starts analytics and builds a fresh MessageLoop and Battle. It then either restores an
    /// interrupted fight from saved battle data or starts a new one from TALVENODataManager.
    /// </summary>
    public void Init() {

        var config = new AdjustConfig("{ADJUST_APP_TOKEN}", AdjustEnvironment.Production);
        config.setStartAutomatically (true);
        config.setLogLevel(AdjustLogLevel.Verbose);
        Adjust.start(config);

        Debug.LogError("Init");
        // A new loop and battle are made on every call, so Update reads only messages placed in
        // this loop from here on.
        loop = new MessageLoop();
        battle = new Battle();

        GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TAP_BATTLE,null,null);
        var adjustEvent = new AdjustEvent ("TAP_BATTLE_EVENT_TOKEN");
        Adjust.trackEvent (adjustEvent);
        // Restore path: battle.reload fills the loop from the saved data, and the stage, pet and
        // enemy info, enemy positions and cube weights all come from the same BattleData.
        if (onApplicationLaunched.playerController.prefs.isBattleInterrupt) {
            BattleData bd = BattleDataController.loadBattleData ();
            battle.reload (bd, ref loop);//读取战斗中的服务器数据,发送给MessageLoop进行解析
            Manager.St_Self.i_PriviousPearList = bd.pearlList;
            StageManager.defaultStageIndex = StageManager.getCityType (bd);
            // Stage indexes of 16 and above are capped at 15; the new-fight path applies the same
            // cap.
            if (StageManager.defaultStageIndex >= 16) StageManager.defaultStageIndex = 15;
            StageManager.myStageData = bd.stage;

            myOurPetInfomation = bd.myOurPetInfomation;//赋值我方还原数据列表

            BanBattle.myEnemyPetInfomation = bd.myEnemyPetInfomation;

            BanBattle.myEnemyPetInfomation = bd.myEnemyPetInfomation;//赋值敌方数据列表 All Enemy Info

            BanEnemyPos.Instance.Load (bd.banEnemyPos);//加载刷布数据
            // Lets CheckEnemyTeamInfo spawn the first stored wave at once instead of waiting for
            // StageManager.b_CanGeneratePets.
            b_CanDirectGenerate = true;

            BanPearlCount.Instance.ReadData();//读取魔石数据
            TALVENODataManager talveno = TALVENODataManager.getInstance();
            Manager.St_Self.CubeWeight = bd.cubeWeight;

            // The halt is resumed with the saved lastTime and maxTime, as a coroutine running on
            // Manager rather than on this component.
            if (bd.inHalt) {
                Manager.St_Self.StartCoroutine (Manager.St_Self.ResumeHalt (bd.lastTime, bd.maxTime));//判断是否处于战斗中断状态
            }
        }
        else {
            BanTools.Log ("is not Interrupt");
            // A new fight clears any pearl list left over from an earlier restored fight.
            Manager.St_Self.i_PriviousPearList = null;
            TALVENODataManager talveno = TALVENODataManager.getInstance ();
            // Without dungeon data the battle is not initialised and only a warning is logged;
            // pearl counts are still initialised below.
            if (talveno != null && talveno.mDungones != null) {
                battle.Init (talveno.curBattleResp, talveno.mSubDungones, talveno.mPetTeamIndex, talveno.curFriendHelper.isFriend, talveno.mHelperPet, ref loop);
                // The index is stageType minus one: 3 gives 2, while 20 gives 19 and is then
                // capped to 15.
                StageManager.defaultStageIndex = talveno.mDungones.stageType - 1;
                if (StageManager.defaultStageIndex >= 16) StageManager.defaultStageIndex = 15;

                // The six dungeon settings go into CubeWeight in a fixed permuted order:
                // setting[0] goes to slot 3 and setting[5] goes to slot 0. Reordering either side
                // changes which cube gets which weight. Six entries are read, so at least six are
                // required.
                if (talveno.mDungones.setting != null && talveno.mDungones.setting.Length >= 6) {
                    Manager.St_Self.CubeWeight[3] = talveno.mDungones.setting [0];
                    Manager.St_Self.CubeWeight[4] = talveno.mDungones.setting [1];
                    Manager.St_Self.CubeWeight[2] = talveno.mDungones.setting [2];
                    Manager.St_Self.CubeWeight[5] = talveno.mDungones.setting [3];
                    Manager.St_Self.CubeWeight[1] = talveno.mDungones.setting [4];
                    Manager.St_Self.CubeWeight[0] = talveno.mDungones.setting [5];
                }
            }
            else {
                BanTools.LogWarning ("TALVENO is null");
            }
            BanPearlCount.Instance.Init ();
        }
       

        // Runs on both paths. Only sub-dungeon ids 1001, 2001 and 5001 switch the flag on, and
        // nothing here switches it off.
        if (battle != null) { //增加X气
            int id = battle.getCurDungeonsInfo ().SubDungeonsId;
            if (id == 1001 || id == 2001 || id == 5001) {
                BanGameData.b_XiongQiEnalbe = true;
            } 
        }
    }

    private void Update() {
        // Only one message is taken per frame, so several waiting messages are handled over
        // several frames.
        BaseParameter bp = loop.Dequeue();
        if (bp != null) {
            GeneralDebugger.ConsoleWrite(bp.dump());
            
            // The op value picks the message type and the cast that follows; a message with an op
            // not listed here is only logged.
            if (bp.Op == 6)
            {
                KeepFighting kf = bp as KeepFighting;
                ReciveSkillRound(kf);
            }
            else if (bp.Op == 3) {
                RoundBegin rb = bp as RoundBegin;
                // The wave is stored only if none is pending; the log below marks a RoundBegin
                // that also carries round-begin skill actions.
                OnRecieveEnemyTeamInfo(rb);
                if (rb.sa != null) {
                    Debug.Log("-----------------------十亿重力-------------------------");
                }
            }
            else if (bp.Op == 2) {

                MatchBegin mb = bp as MatchBegin;
                OnRevieveOurTeamInfo(mb);
            }
            else if (bp.Op == 1) {
                ActionParameter ap = bp as ActionParameter;
                HandleResult(ap);
            }
            else if(bp.Op == 5){
                MatchEnd me = bp as MatchEnd;
                if (me.isWin) {
                    Manager.St_Self.b_HasWin = true;
                }
                myMatchEnd = me;
            }
            else if (bp.Op == 10) {
                Invoke("EnableNeedCheck", 0.05f);
                Debug.Log("pa.Op == BaseParameter.OP_MATCH_REVIVE");
                Manager.St_Self.SetState(Manager.State.Input);
                MatchRevive mr = bp as MatchRevive;
                if (Manager.St_Self.myPetManager != null) {
                    Manager.St_Self.myPetManager.ReadPets(mr.FriendTeam.team.ToArray());
                } else {
                    Debug.LogError("Error");
                }
            }
        }

        // MyUpdate runs after this frame's message has been handled, so a wave or result stored
        // above can be acted on in the same frame.
        MyUpdate();
    }

    private void EnableNeedCheck() {
        b_NeedCheckSkillRound = true;
    }

    /// <summary>
    /// Applies only the newest queued KeepFighting, refreshes the highest attack, then empties the
    /// whole queue, so older queued entries are not applied.
    /// </summary>
    public void CheckSkillRound() {
        if (curKeepFighting != null) {
            HandleSkillRound(lastKeepFighting);
            Manager.St_Self.UpdateHighestAttack();
            curKeepFighting = null;
        }
    }

    //战斗开始，获得我方战队
    private void OnRevieveOurTeamInfo(MatchBegin aMB) {
        // The team is kept for i_AverageRecover. The full team array, nulls included, goes to the
        // pet manager, while only non-null pets go to the debug list.
        myPetTeam = aMB.FriendTeam;
        for (int i = 0; i < aMB.FriendTeam.team.Count; i++) {
            Pet aPet = aMB.FriendTeam.team[i];
            if (aPet != null) {
                list_OurTeam.Add(aPet);
            }
        }
        if (Manager.St_Self.myPetManager != null) {
            Manager.St_Self.myPetManager.ReadPets(aMB.FriendTeam.team.ToArray());
        } else {
            Debug.LogError("Error");
        }
        b_OurTeamOk = true;
        CheckReadyToGo();
    }

    private void CheckEnemyTeamInfo() {
        // Nothing moves on while connecting; the match result and the pending wave stay stored
        // until the state changes.
        if (Manager.St_Self.GetState() == Manager.State.Connecting) {
            return;
        }

        if(myMatchEnd != null){
            if (myMatchEnd.isWin) {
                // A win is played only when no enemies remain and the drop manager is done; until
                // it is done, each frame asks it to handle the round-end results.
                if (StageManager.Instance.list_Enemy != null && StageManager.Instance.list_Enemy.Count == 0) {
                    if (Manager.St_Self.myPetManager.myPetDropManager.IsDone()) {
                        Manager.St_Self.Win();
                        myMatchEnd = null;
                    } else {
                        Manager.St_Self.myPetManager.myPetDropManager.HandleResultInRoundEnd();
                    }
                }
            } else {
                // A loss is played once our pet index list is empty; while pets remain, the result
                // stays stored.
                if (Manager.St_Self.myPetManager.list_OurPetsIndex != null && Manager.St_Self.myPetManager.list_OurPetsIndex.Count == 0) {
                    Manager.St_Self.Lose();
                    myMatchEnd = null;
                }
            }
        }
        else if(nextRB != null){
            // The pending wave waits first until the field has no enemies, then until drops
            // finish, before any spawning or stage movement happens.
            if (StageManager.Instance.list_Enemy != null && StageManager.Instance.list_Enemy.Count == 0) {
                if (Manager.St_Self.myPetManager.myPetDropManager.IsDone()) {
                    if (b_CanDirectGenerate) {//如果可以直接生成，这个bool只会在中断读取时是true
                        b_CanDirectGenerate = false;
                        HandleEnemyTeamInfo (nextRB);
                        nextRB = null;
                        StageManager.Instance.b_CanGeneratePets = false;
                    } else {
                        if (StageManager.Instance.b_CanGeneratePets) {//如果可以生成宠物，某些动作触发后会设为true，生成宠物后设为false
                            HandleEnemyTeamInfo (nextRB);
                            nextRB = null;
                            StageManager.Instance.b_CanGeneratePets = false;
                        } else {
                            // Spawning is not allowed yet. Any enemy with isBoss equal to 1,
                            // together with a final wave, starts the boss sequence; otherwise the
                            // stage moves on with Go_Go. This branch runs again on every frame in
                            // which these conditions still hold.
                            bool b_FinalBoss = false;
                            foreach (EnemyInfo aEI in nextRB.EnemyTeam) {
                                if (aEI.isBoss == 1) {
                                    b_FinalBoss = true;
                                    break;
                                }
                            }
                            if (b_FinalBoss) {
                                if (BanBattle.IsFinalWave ()) {//如果是最后一关，进入boss模式，调用stageManager的Boss方法
                                    GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_FINAL_BOSS,null,null);
                                    var finalboss = new AdjustEvent ("FINAL_BOSS_EVENT_TOKEN");
                                    Adjust.trackEvent (finalboss);
                                    StageManager.Instance.Boss_Go ();
                                } else {//如果不是最后一关，但是有boss，有波数小怪，有坠落和传送速度，进入go模式
                                    StageManager.Instance.Go_Go ();
                                }
                            } else {
                                StageManager.Instance.Go_Go ();
                            }
                        }
                    }
                    
                } else {
                    Manager.St_Self.myPetManager.myPetDropManager.HandleResultInRoundEnd();
                }
            }
        }
    }

    private void OnRecieveEnemyTeamInfo(RoundBegin aRB) {
        // Only the first wave is kept; a RoundBegin that arrives while another is pending is
        // dropped, not queued.
        if (nextRB == null) {
            nextRB = aRB;
        }
    }

    private void HandleEnemyTeamInfo(RoundBegin aRB) {
        // The array keeps the server's positions, nulls included, for ReadPets, while the debug
        // list gets only non-null entries.
        EnemyInfo[] aei = new EnemyInfo[aRB.EnemyTeam.Count];
        //读取敌人数据
        for (int i = 0; i < aRB.EnemyTeam.Count; i++) {
            EnemyInfo aEnemyInfo = (EnemyInfo)aRB.EnemyTeam[i];
            aei[i] = aEnemyInfo;
            if (aEnemyInfo != null) {
                list_EnemyInfo.Add(aEnemyInfo);
            }
        }

        // Round-begin skills start before the enemy pets are loaded, and coroutines delay their
        // effects by one second.
        CheckRoundBeginSkill(aRB);

        // Even with zero delay, ReadPets runs inside a coroutine past its first yield, so enemy
        // pets are loaded after this method returns rather than inline.
        Manager.St_Self.StartCoroutine(HandleEnemyTeamInfo(0.0f, aei));

        // The flag is set through Manager's myPveManager reference, so CheckReadyToGo on this
        // instance sees it only when that reference is this instance.
        Manager.St_Self.myPveManager.b_EnemyTeamOK = true;
        CheckReadyToGo();
    }

    /// <summary>
    /// Started on Manager, so disabling this component does not stop it.
    /// </summary>
    private IEnumerator HandleEnemyTeamInfo(float delayTime, EnemyInfo[] enemyInfos) {

        yield return new WaitForSeconds(delayTime);
        Manager.St_Self.myPetManager.ReadPets(enemyInfos);
    }

    private void CheckRoundBeginSkill(RoundBegin aRB) {
        if (aRB.sa != null) {
            Debug.Log("-----------------------Billion Gravity-------------------------");
            // For each action the attacker's skill is shown now. After one second each sufferer
            // takes its hit and CheckReadyToGo runs again, once per action.
            foreach (SimpleAction aSA in aRB.sa) {

                PetBattleModel aPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aSA.attacker_index);
                aPBM.ShowSkill(new int[] { aSA.triggerSkill });
                Manager.St_Self.StartCoroutine(CheckRoundBeginSkillDelay(1.0f, aSA.sufferAttack));

                Manager.St_Self.StartCoroutine(CheckRoundBeginSkillDelay(1.0f));
            }
        } else {
            // With no round-begin skills the ready check runs at once, and HandleEnemyTeamInfo
            // runs it once more right after.
            CheckReadyToGo();
        }
    }

    private IEnumerator CheckRoundBeginSkillDelay(float delayTime, ArrayList list) {
        yield return new WaitForSeconds(delayTime);
        foreach (SimpleSuffer aSimpleSuffer in list) {
            PetBattleModel aPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aSimpleSuffer.pve_index);
            // The same hurt value fills both damage arguments, along with the sufferer's curhp
            // from the server and the Fire hurt type.
            aPBM.Hurt(aSimpleSuffer.hurt, aSimpleSuffer.hurt, aSimpleSuffer.curhp, BattleActionOnceHurt.Type.Fire, 0,0);
        }
    }

    private IEnumerator CheckRoundBeginSkillDelay(float delayTime) {
        yield return new WaitForSeconds(delayTime);
        CheckReadyToGo();
    }

    private void CheckReadyToGo() {
        // From Ready, moving to Input needs both teams loaded; from any other state the switch
        // happens regardless. In both cases the next frame applies queued skill-round data.
        if (Manager.St_Self.GetState() == Manager.State.Ready) {
            if (b_OurTeamOk && b_EnemyTeamOK) {
                Manager.St_Self.SetState(Manager.State.Input);
                b_NeedCheckSkillRound = true;
            }
        } else {
            Manager.St_Self.SetState(Manager.State.Input);
            b_NeedCheckSkillRound = true;
        }
    }

    private void ReciveSkillRound(KeepFighting aKF) {
        curKeepFighting = aKF;

    }

    private void HandleSkillRound(KeepFighting aKF) {
        // Only our pet indexes are looked up. TryGetValue leaves the entry null when a pet has no
        // skill-round data, so that pet is skipped, and the model is found by the entry's own
        // pve_index.
        for (int i = 0; i < Manager.St_Self.myPetManager.list_OurPetsIndex.Count; i++) {
            int j = Manager.St_Self.myPetManager.list_OurPetsIndex[i];
            Skill_Round aSkillRound;
            aKF.SkillRound.TryGetValue(j, out aSkillRound);
            if (aSkillRound != null) {
                PetBattleModel aModel = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aSkillRound.pve_index);
                aModel.UpdateSkill(aSkillRound);
            }
        }
    }

    #region EnemyInfomation Test

    /// <summary>
    /// Debug dump of every pet collected so far; the enemy list spans all waves received in this
    /// battle.
    /// </summary>
    private void ShowTeamInfo(bool b_IsOurs) {
        if (b_IsOurs) {
            Debug.Log("=============================OurTeamInfomation==========================");
            for (int i = 0; i < list_OurTeam.Count; i++) {
                Pet aPet = list_OurTeam[i];
                Debug.Log("===========PveIndex: " + aPet.pveIndex + "===========");
                Debug.Log("==ID:" + aPet.number);
                Debug.Log("==Hp:" + aPet.HP);
                Debug.Log("==Attack:" + aPet.att);
                Debug.Log("==Defence" + aPet.curDefense);
                Debug.Log("==Speed:" + aPet.speed);
            }
        } else {
            Debug.Log("=============================EnemyTeamInfomation==========================");
            for (int i = 0; i < list_EnemyInfo.Count; i++) {
                EnemyInfo aEI = list_EnemyInfo[i];
                Pet aPet = aEI.enemy;
                Debug.Log("===========PveIndex: " + aPet.pveIndex + "==============");
                Debug.Log("==ID" + aPet.number);
                Debug.Log("==Hp:" + aPet.HP);
                Debug.Log("==Attack:" + aPet.att);
                Debug.Log("==Defence" + aPet.curDefense);
                Debug.Log("==Speed:" + aPet.speed);
            }
        }
    }

    //在此进行操作
    private void AttackEnemy() {
        Debug.Log("========================= Send My Attack Message =========================");
        // Sends a fixed attack request through BanBattle using hard-coded arguments.
        BanBattle.AttackButton(1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 5, 3, 3, 3, 3, 3, 3);
    }

    #endregion


    private void MyUpdate() {
        // Pressing O logs the current Manager state and has no other effect.
        if (Input.GetKeyDown(KeyCode.O)) {
            switch (Manager.St_Self.GetState()) {
            case Manager.State.Check:
                Debug.Log("Check");
                break;
            case Manager.State.Combo:
                Debug.Log("Combo");
                break;
            case Manager.State.ConfirmSkill:
                Debug.Log("ConfirmSkill");
                break;
            case Manager.State.Connecting:
                Debug.Log("Connecting");
                break;
            case Manager.State.Input:
                Debug.Log("Input");
                break;
            case Manager.State.Lose:
                Debug.Log("Lose");
                break;
            case Manager.State.Menu:
                Debug.Log("Menu");
                break;
            case Manager.State.Ready:
                Debug.Log("Ready");
                break;
            case Manager.State.Win:
                Debug.Log("Win");
                break;
            }
        }

        // The wave and result check runs before the skill-round check, so a CheckReadyToGo
        // triggered inside it takes effect in this same frame.
        CheckEnemyTeamInfo();
        if (b_NeedCheckSkillRound) {
            CheckSkillRound();
            b_NeedCheckSkillRound = false;
        }

    }

    private void HandleResult(ActionParameter aAP) {
        // Action results go straight to the pet manager's HandleRoundResult; this class keeps
        // nothing from them.
        Manager.St_Self.myPetManager.HandleRoundResult(aAP);
    }
}
