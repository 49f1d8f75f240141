/*
 * Holds the player's account state on the client: currencies, power, energy bottles, progress ids,
 * rewards and timers. It lives as one shared instance that getInstance creates and
 * getReloadInstance replaces. login chooses between a registration check, a device check and a
 * direct login request. The server's replies come back through the fullfillByNetwork overloads and
 * the *_Response handlers, which either overwrite fields with server totals or adjust them by the
 * amounts a reply carries. hasReady turns true only after fullfillByNetwork(LoginResponse) has
 * run, and several handlers go through onApplicationLaunched.playerController rather than this, so
 * they assume that reference is this same instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PlayerController {

	//test for nullo
	public static bool test=false;



    /// <summary>
    /// Starts as the id stored in Preference, is replaced by the server's id at login, and that id
    /// is then written back to Preference.
    /// </summary>
    public int ur_id;
    public int ur_level;
    public int ur_race;
    public string ur_name;
    public int ur_icon;
    public int ur_exp;
    public int ur_stone;
    public int ur_coin;
    /// <summary>
    /// Set from the server at login. Battles lower it with a floor of 0, and recovery adds to it up
    /// to the level maximum from LevelInformationController.
    /// </summary>
    public int ur_power;
    /// <summary>
    /// Capped at 10000 when loaded at login, so 12000 becomes 10000. Later additions from purchases
    /// and rewards are not capped.
    /// </summary>
    public int ur_fvalue;
    public int ur_petBox;

	public int ur_sex;
	public int ur_vip;
	
    public int ur_load;
    public int ur_friendnum;       //当前好友数
    public int ur_expand_friend;   //扩展的好友上限
    public long ur_creattime;
    public long ur_floortime;
    public long ur_logintime;
    public long changePowerTime;
    public int continuousDay;

    public int  totalDay;
    public int totalGiftPoint;

    public int expValue;
    public int maxpower;
    public int maxfriend;
    /// <summary>
    /// Filled from the server field maxcost at login.
    /// </summary>
    public int teamOverload;

    /// <summary>
    /// Bottle item numbers 6001, 6002 and 6003, and shop ids 4, 5 and 6, map to bottles 1, 2 and 3
    /// respectively.
    /// </summary>
    public int ur_battery1;
    public int ur_battery2;
    public int ur_battery3;

    public int autoBattleCount;
    public int vip_autoBattleCount;


    public int inner25Day;
    public int monthCardStone;
    /// <summary>
    /// Kept only while the login time lies inside the card's start and end times; otherwise it is
    /// cleared together with monthCardStone. Purchases can replace it with a clone.
    /// </summary>
    public MonthCard monthCard;
    public long now;
    /// <summary>
    /// Always four entries; not filled anywhere here.
    /// </summary>
    public int[] team_ranking=new int[4];

    public int trick_point;
 
    /// <summary>
    /// Set to true at the end of the login fill, whether or not the login response reported an
    /// error.
    /// </summary>
    private bool isReady;

    //玩家今日可领取的签到礼物
    public GiftController giftController;
    //玩家升级信息
    public LevelInformationController levelController;



    /// <summary>
    /// Loaded from file when possible; otherwise the Preference singleton is used.
    /// </summary>
    public Preference prefs;
    public AssistantController assistantCtrl;
    public FriendController friendCtrl;
    public MonsterManual manual;

    //粉丝
    public int festival;
    /// <summary>
    /// Copy of the server's name list, with null or empty entries stored as null. It keeps its
    /// previous value when the server sends no names.
    /// </summary>
    public string[] fname;

    public int finishedSubDungonsId;
    public int finishedHeavensSubDungonsId;
    public int finishedHeroSUbDungonsId;
    /// <summary>
    /// Ids from the server's lim_fl list. Login appends to this list without clearing it first.
    /// </summary>
    public List<int> finishedSpecSubDungonsIds=new List<int>(); 
    //最近更新时间
    public DateTime localLoginTime;
    /// <summary>
    /// Upgrade entries still active at login, each carrying its remaining duration; login appends
    /// to this list rather than replacing it.
    /// </summary>
    public List<UpgradeInfo> UpgradeInfoList = new List<UpgradeInfo>();
    public List<Reward> levelRewardsUsless = new List<Reward>();
    /// <summary>
    /// Loaded by the RewardListResponse overload. The getters below select entries by type: 3 for
    /// getlevelReward, 4 for getPlayerReward and 5 for getSystemReward.
    /// </summary>
    public List<uReward> RewardList = new List<uReward>();
    /// <summary>
    /// Its countdown is started at login only when s is 1 and the login time lies inside st..et.
    /// </summary>
    public FreeLottery lotteryForFree;
    public int taobaoFlag;
    public int fdApplyCount;
    public AimInfo aimInfo;
    
    public bool hasDayMission=false;

    /// <summary>
    /// Used by getInstance. It loads Preference, copies its id, and passes the same prefs object to
    /// the assistant, friend and manual controllers so they share one settings object.
    /// </summary>
    private PlayerController()
    {
        prefs = Preference.loadFromFile();
        if (prefs == null)
        {
           prefs =Preference.getInstance();
        }
        ur_id = prefs.ur_id;
        giftController = GiftController.getInstance();
        levelController = LevelInformationController.getInstance();
        assistantCtrl = AssistantController.getInstance(prefs);
        friendCtrl = FriendController.getInstance(prefs);
        manual = MonsterManual.getInstance(prefs);
    }

    //覆盖下载的强制释放资源
    private PlayerController(bool useless)
    {
        // Same set-up as the default constructor, but the assistant, friend and manual controllers
        // are taken from their reload instances.
        prefs = Preference.loadFromFile();
        if (prefs == null)
        {
            prefs = Preference.getInstance();
        }
        Debug.Log("WOW:  =====================  prefs.ur_id " + prefs.ur_id);
        ur_id = prefs.ur_id;
        giftController = GiftController.getInstance();
        levelController = LevelInformationController.getInstance();
        assistantCtrl = AssistantController.getReloadInstance(prefs);
        friendCtrl = FriendController.getReloadInstance(prefs);
        manual = MonsterManual.getReloadInstance(prefs);
    }

    /// <summary>
    /// The shared instance: getInstance creates it lazily and getReloadInstance replaces it.
    /// </summary>
    private static PlayerController _player;

	
    /// <summary>
    /// Returns the existing instance and creates it only on the first call, so the constructor's
    /// file load happens once.
    /// </summary>
    public static PlayerController getInstance()
    {
        if (_player == null)
        {
            _player = new PlayerController();
        }

        return _player;

    }
    /// <summary>
    /// Always builds a new instance with the reload constructor and replaces the shared one.
    /// References to the old instance held elsewhere still point at the old object.
    /// </summary>
    public static PlayerController getReloadInstance()
    {   
        _player=new PlayerController(false);
        return _player;
    }
    public void login()
    {
        // A check is needed when binding is required or no id was stored (-1). If bit 0 of the
        // account status is set, or a Google Plus profile with an id exists, CHECK_REGISTER is
        // sent with the MAC, account id and platform id; a profile overrides the account id and
        // sets platform 1. Otherwise only the MAC is checked. A known id goes straight to
        // simpleLogin.
        if(TemporyData.getInstance().requiredBind ||  prefs.ur_id == -1){
            AccountManager ac = AccountManager.getInstance();
            int type=ac.status;
            if((type&1)==1 || 
                (GooglePlusAccountManager.getInstance().profile!=null && GooglePlusAccountManager.getInstance().profile.id!=null))
            {
                if(GooglePlusAccountManager.getInstance().profile!=null)
                {
                  ac.AccountId=GooglePlusAccountManager.getInstance().profile.id;
                  ac.PlatformId=1;
                }
                CheckRegisterParam param = new CheckRegisterParam(DeviceInfo.MAC, ac.AccountId, ac.PlatformId);
                onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.CHECK_REGISTER, param));
            }
            else
            {
                onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.CHECK_MACADDRESS, new CheckMacRequestParam(DeviceInfo.MAC)));
            }
        }else{
            simpleLogin();
        }
    }
    
    public void simpleLogin(){
        CrashReporter cr = CrashReporter.getCrashInstance();
        
        // Parameters are the id of onApplicationLaunched.playerController, the device MAC, the
        // crash reporter's status, a checksum computed from that id, and the native MAC address.
        LoginParam param = new LoginParam(onApplicationLaunched.playerController.ur_id,
                DeviceInfo.MAC, cr.getCrashStatus(),
                DeviceInfo.Exec_CheckSum(onApplicationLaunched.playerController.ur_id),Android_Native_Interface.getMacAddress());
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.LOGIN, param));
        // Called right after the login request is handed to the HTTP engine, not from the login
        // reply.
        afterLogin();
    }

    public void afterLogin(){
        // Sends the assistant request and a world message request for the current id.
        assistantCtrl.sendAssitantRequest();
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest( RequestType.GET_WORLD_MESSAGE, new CommonParam( onApplicationLaunched.playerController.ur_id)));
    }

    public bool hasReady()
    {
        return isReady;
    }

    /**
     * 复活 
     */
    public bool tryToRevive(){
        // Only checks that stones cover the revive price from GameUtils; nothing is deducted here.
        // Revive_Response later replaces the stone total, or spendStoneToRevive lowers it. When
        // stones are short, it sends no request and returns false.
        bool revived = true;
        if(ur_stone < GameUtils.getRevive()){
            revived = false;
        }
        if(revived)
            onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest( RequestType.REVIVE, new CommonParam( ur_id)));
        return revived;
    }
    
    public void fullfillByNetwork(LoginResponse loginResp)
    {
        // Everything below runs only for a non-error response and reads only the first element of
        // data. On error the fields keep their old values, but isReady still becomes true at the
        // end.
        if(loginResp.status != Response.ERROR)
        {
            LoginData data = loginResp.data[0];
            ur_id = data.ur_id;
            ur_level = data.ur_level;
            ur_name = data.ur_name;
            ur_stone = data.ur_stone;
            ur_power = data.ur_power;
            ur_fvalue = Mathf.Min(data.ur_fvalue,10000);
            ur_petBox = data.ur_petBox;
            ur_coin = data.ur_coin;
            ur_race = data.ur_race;
            ur_icon = data.ur_icon;
            ur_friendnum = data.ur_friendnum;
            ur_expand_friend = data.ur_expand_friend;
            ur_exp = data.ur_exp;

            ur_sex = data.ur_sex;
            ur_vip = data.ur_vip;


            changePowerTime = data.changePowerTime;
            continuousDay = data.continuousDay;
            ur_creattime = data.ur_creattime;
            ur_logintime = data.ur_logintime;
            ur_floortime = data.floor_time;
            totalDay = data.totalDay;
            expValue = data.expValue;
            maxpower = data.maxpower;
            maxfriend = data.maxfriend;
            teamOverload = data.maxcost;
             
            ur_load = data.ur_load;
            now = data.now;
            ur_battery1 = data.ur_battery1;
            ur_battery2 = data.ur_battery2;
            ur_battery3 = data.ur_battery3;
            totalGiftPoint = data.ur_genius;
            taobaoFlag = data.tbflag;

            


            autoBattleCount = data.te;
            vip_autoBattleCount = data.nvip;

            finishedSubDungonsId = data.con_fl;
            finishedHeavensSubDungonsId = data.hea_fl;
            finishedHeroSUbDungonsId = data.hero_fl;

            inner25Day = data.eggst;
            trick_point = data.rk;
            monthCardStone = data.m_rw;
            // The card counts only if ur_logintime falls within startTime..endTime inclusive, and
            // the timer then gets endTime minus the login time. For example, end 5000 and login
            // 3800 leave 1200. Outside that window the card and its stone amount are cleared.
            if(data.mon != null)
            {
                monthCard = new MonthCard(data.mon);
                if(ur_logintime >= monthCard.startTime && ur_logintime <= monthCard.endTime)
                {
                    onApplicationLaunched.timerController.setMonthCardLeftTiming(monthCard.endTime - ur_logintime);
                }
                else
                {
                    monthCard = null;
                    monthCardStone = 0;
                }
            }
            //粉丝  未领取的宠物数量
            festival = data.feast;

            // Names are copied into a new array of the same length, so an empty name and a missing
            // one look the same afterwards.
            if(data.fname != null && data.fname.Length>0)
            {
                int length = data.fname.Length;
                fname = new string[length];

                for(int i = 0; i < length;i++)
                {
                    if(!string.IsNullOrEmpty(data.fname[i]))
                    {
                        fname[i] = string.Copy(data.fname[i]);
                    }
                    else
                    {
                        fname[i] = null;
                    }
                }
                
            }
            // True only when sevenDayTask equals 1.
            hasDayMission=data.sevenDayTask==1;

            if(data.free != null)
            {
                lotteryForFree = data.free.Clone();
                // The remaining time handed to the timer is et minus the login time.
                if(lotteryForFree.s == 1 && ur_logintime >= lotteryForFree.st && ur_logintime <=lotteryForFree.et)
                {
                    onApplicationLaunched.timerController.setFreeLotteryLeftTiming(lotteryForFree.et - ur_logintime);
                }
            }
             
            //count down
            if(data.spm != null && data.spm.Length > 0)
            {
                // Null entries and entries outside their st..et window are dropped. For a kept
                // entry, duration is set to et minus the login time before cloning, so both the
                // stored clone and the timer's separate clone carry it.
                foreach (UpgradeInfo info in data.spm)
                {
                    if(info != null && ur_logintime >= info.st && ur_logintime <= info.et)
                    {
                        info.duration = info.et - ur_logintime ;
                        UpgradeInfoList.Add(info.Clone());
                        onApplicationLaunched.timerController.setUpgradeInfo(info.Clone());

                    }
                }
            }
           
            
            if(data.lim_fl != null)
            {
                foreach(int i in data.lim_fl)
                {
                    finishedSpecSubDungonsIds.Add(i);
                }
            }
            
             
            // With ur_help 1, the finished id is first raised to at least 5001. The step is then
            // 1000 when the id is 6003 or more, and 305 otherwise; for example, id 4000 becomes
            // 5001 and gives step 305. The -1 is always overwritten on this path. Any other
            // ur_help value sets step 3.
            if(data.ur_help == 1)
            {
                if(finishedSubDungonsId < 5001)
                {
                    finishedSubDungonsId = 5001;
                }
                UserGuide.getInstance(false).data.curStep = -1;
				if(finishedSubDungonsId >= 6003)
				{
					UserGuide.getInstance(false).data.curStep = 1000;
				}
				else
				{
					UserGuide.getInstance(false).data.curStep = 305;
				}
            }
            else
            {
                UserGuide.getInstance(false).data.curStep = 3;
            }
            // Called after finishedSubDungonsId and the guide step have their final values.
            onApplicationLaunched.dungeonsController.fullfillStatusByNetwork();
            //tishenggift
            if(data.rewards != null)
            {
                foreach (Reward reward in data.rewards)
                {
                    levelRewardsUsless.Add(reward);
                }                
            }            

            AdjustLocalTime.calculateOffsetTime(data.ur_logintime);
            giftController.loadFromNetwork(loginResp);
            
            //准备OnSale数据
            if(data.sale!=null && data.sale.d!=null)
            {                
				OnSale.getInstance().initialize(data.sale.d, data.sale.n);
            }


            // The old current time must move to lastLoginTime before curLoginTime is overwritten,
            // or the earlier login time is lost. ur_id goes into prefs before saving so the next
            // constructor reads the server's id.
            prefs.lastLoginTime = prefs.curLoginTime;
            prefs.curLoginTime = data.ur_logintime;

            prefs.ur_id = ur_id;

            prefs.saveToFile();

            //当前登录时间，为初始化Gacha对象保存积分
            localLoginTime = DateHelper.UnixTimeStampToDateTime(ur_logintime, false);

            // TempData
            onApplicationLaunched.petController._maxCapacityOfPetBox = onApplicationLaunched.playerController.ur_petBox;
            // Initialized last, after the month card, free lottery and upgrade countdowns above
            // have been handed to the timer controller.
            onApplicationLaunched.timerController.initialize();

 
        }
        // Reached for error responses too.
        isReady = true;
    }

    public void GetBattle_OnResponse( BattleResponse response )
    {
        // Power takes the server value. autoBattle is reset to 0 and battleType is set to 1 in the
        // preferences of onApplicationLaunched.playerController.
        if(response.status != Response.ERROR && response.data != null )
        {
            onApplicationLaunched.playerController.ur_power = response.data.power;
            TemporyData.getInstance().autoBattle = 0;
            onApplicationLaunched.playerController.prefs.battleType = 1;
        }
    }

    /// <summary>
    /// 目标码信息
    /// </summary>
    /// <param name="aimResp"></param>
    public void fullfillByNetwork(GetAimInfoResponse aimResp)
    {
        // Accepted only when data holds exactly one entry; otherwise aimInfo keeps its previous
        // value.
        if(aimResp !=null && aimResp.status !=Response.ERROR && aimResp.data !=null && aimResp.data.Length ==1 ){
            AimInfo aimInfo=aimResp.data[0];
            this.aimInfo=aimInfo;
        }
    }

    /// <summary>
    /// 体验关卡奖励列表
    /// </summary>
    /// <param name="rewardResp"></param>
    public void fullfillByNetwork( RewardListResponse rewardResp )
    {
        // The list is cleared only on a valid response, then keeps non-null rewards whose type is
        // neither 1 nor 2. An error response leaves the old list in place.
        if( rewardResp !=null && rewardResp.status !=Response.ERROR && rewardResp.data !=null ) { RewardList.Clear();
            foreach( uReward reward in rewardResp.data ) {
                if( reward != null && reward.type != 1 && reward.type != 2 ){
                    RewardList.Add(reward);                }
            }
        }
    }

    public void Cash91_OnResponse(Cash91Response response)
    {
        // Every amount from the payment is added: gift to totalGiftPoint, fvalue, coin, overload
        // to ur_load, and stone.
        if(response.status != Response.ERROR && response.data != null){
            PayCash pay = response.data;
            totalGiftPoint += pay.gift;
            ur_fvalue += pay.fvalue;
            ur_coin += pay.coin;
            ur_load += pay.overload;
            ur_stone += pay.stone;

            if(response.data.p!=null)
            {
                foreach(Gambling gambling in (response.data.p)){
                    if(gambling!=null)
                    {
                        // Items are routed by pet_num. 3000 to 4999 are skill books, other values
                        // from 1 to 5999 are pets, and 6000 and above are bottles; 0 and negatives
                        // are ignored. For example, 3500 goes to addSkillBook, 5200 to addNetPet
                        // and 6001 to addBattery.
                        if(gambling.pet_num >= 3000 && gambling.pet_num < 5000)
                        {
                            onApplicationLaunched.petController.addSkillBook(gambling);
                        }
                        else if(gambling.pet_num >0 && gambling.pet_num<6000)
                        {
                            onApplicationLaunched.petController.addNetPet( gambling );
                        }
                        else if( gambling.pet_num>=6000)
                        {
                            onApplicationLaunched.petController.addBattery( gambling );
                        }
                    }
                }
            }
            
            // A bought card raises ur_load by its added amount and replaces monthCard with a
            // clone; no month card countdown is started here.
            if(pay.monthCard != null)
            {
                ur_load += pay.monthCard.addedOverlaod;
                onApplicationLaunched.playerController.monthCard = pay.monthCard.Clone() as MonthCard;
            }
        }
    }

    public void MonthlyReward_Update(MonthlyBundle day){
        Debug.LogError("test update");
        ur_stone += day.gems;
        ur_coin += day.coins;
        // Monsters are added only when the array is non-empty and its first number is not 0. Each
        // monsters[i] is paired with petInfo[i], which is parsed by int.Parse, so petInfo needs at
        // least as many numeric entries; a non-numeric one throws FormatException.
        if(day.monsters.Length > 0 && day.monsters[0] != 0)
        {
            for(int i = 0, m = day.monsters.Length; i < m; i++)
            {
                Debug.Log("DEV add pet response.data.petNum : " + day.monsters[i]);
                int petId = int.Parse(day.petInfo[i]);
                int petNum = day.monsters[i];
                Pet p = onApplicationLaunched.petController.generatePetFromNum(petId,petNum);
                if(p != null)
                {
                    // New pets are flagged isNew and passed to AddPet with true.
                    p.isNew = true;
                    onApplicationLaunched.petController.AddPet(p,true);
                }   
            }
        }
    }

	public void LimitedTimePurchase_OnResponse(LimitedTimePurchaseResponse response)
	{
		Debug.Log("DEV limited time purchase response");
		if(response.status != Response.ERROR && response.data.at != null)
		{
			LimitedTimePurchase pay = response.data.at;
            // The loop runs only when monsters_id is non-empty and its first entry is not null.
            // Both petNum[i] and monsters_id[i] are strings parsed by int.Parse.
            if(response.data.at.monsters_id.Length>0 && response.data.at.monsters_id[0] != null)
			{
                Debug.Log("DEV limited time purchase response11121212");
                for(int i = 0, m = response.data.at.monsters_id.Length; i < m; i++)
				{
                    Debug.Log("DEV add pet response.data.petNum : " + response.data.at.petNum[i]);
					int petNum = int.Parse(response.data.at.petNum[i]);
                    int petId = int.Parse(response.data.at.monsters_id[i]);
                    Pet p = onApplicationLaunched.petController.generatePetFromNum(petNum,petId);
					if(p != null)
					{	
                        p.isNew = true;
						onApplicationLaunched.petController.AddPet(p,true);
					}	
				}
			}
            
            Debug.Log("DEV limited time purchase response1");
			// gem and coin arrive as strings and are parsed with int.Parse, so a non-numeric value
			// throws before test is set and HiddenView runs.
			if(pay.gem != null)
			{
				ur_stone += int.Parse(pay.gem);
			}
			if(pay.coin != null){
				ur_coin += int.Parse(pay.coin);
			}
            Debug.Log("DEV limited time purchase response2");

			// Marks that a limited-time purchase was applied, then hides the connecting view.
			test = true;
			Conntecting.HiddenView();
		}
	}

    public void CashAppStone_OnResponse(CashToAppStoneResponse response)
    {
        // Same handling as Cash91_OnResponse: every payment amount is added, items are routed by
        // pet_num, and a month card adds overload and replaces monthCard.
        if(response.status != Response.ERROR && response.data != null){
            PayCash pay = response.data;
            totalGiftPoint += pay.gift;
            ur_fvalue += pay.fvalue;
            ur_coin += pay.coin;
            ur_load += pay.overload;
            ur_stone += pay.stone;
            
            if(response.data.p!=null)
            {
                foreach(Gambling gambling in (response.data.p)){
                    if(gambling!=null)
                    {
                        if(gambling.pet_num >=3000 && gambling.pet_num < 5000)
                        {
                            onApplicationLaunched.petController.addSkillBook(gambling);
                        }
                        else if(gambling.pet_num >0 && gambling.pet_num<6000)
                        {
                            onApplicationLaunched.petController.addNetPet( gambling );
                        }
                        else if(gambling.pet_num>=6000)
                        {
                            onApplicationLaunched.petController.addBattery( gambling );
                        }
                    }
                }
            }
            
            if(pay.monthCard != null)
            {
                ur_load += pay.monthCard.addedOverlaod;
                onApplicationLaunched.playerController.monthCard = pay.monthCard.Clone() as MonthCard;
            }
        }
    }

    public void PPlogin_Response(PPLoginState respose)
    {
    }
    public void Auction_Buy ( Request request, RiseAuctionResponse response)
    {
        if( request != null && response != null && response.status != Response.ERROR )
        {
            // The price is read back from the request by serializing its parameters to JSON and
            // deserializing them as RiseAuctionParam.
            string jsonStr = request.paramToJson();
            RiseAuctionParam param = JsonFx.Json.JsonReader.Deserialize<RiseAuctionParam>( jsonStr );

            // cashtype 1 pays in coins and any other value pays in stones; no floor at 0 is
            // applied.
            if( param.cashtype == 1 )
            {
                onApplicationLaunched.playerController.ur_coin -= param.price;
            }
            else
            {
                onApplicationLaunched.playerController.ur_stone -= param.price;
            }
        }
    }

    public void Taobao_Response(TaobaoResponse respose)
    {
        if(respose != null && respose.status != Response.ERROR && respose.data != null)
        {
            TaobaoData data =respose.data;
            //宝石
            if(data.friendship > 0)
            {
                ur_fvalue += data.friendship;
            }
            if(data.coin > 0)
            {
                ur_coin += data.coin;
            }
            if(data.stone > 0)
            {
                ur_stone += data.stone;
            }

            if(data.pet != null && data.pet.Length > 0)
            {
                foreach(Gambling gambling in data.pet)
                {
                    if(gambling !=null)
                    {
                        // Same pet_num ranges as Cash91_OnResponse: skill books, then pets, then
                        // bottles from 6000 up.
                        if(gambling.pet_num>=3000 && gambling.pet_num<5000)
                        {
                            onApplicationLaunched.petController.addSkillBook(gambling);
                        }
                        else if(gambling.pet_num > 0 && gambling.pet_num < 6000)
                        {
                            onApplicationLaunched.petController.addNetPet(gambling);
                        }
                        else if(gambling.pet_num >= 6000)
                        {
                            onApplicationLaunched.petController.addBattery(gambling);
                        }
                    }
                    
                }
            }
              
        }

    }

    public void RecoveMana_Response( UsePowerResponse response ){
        if( response != null && response.status != Response.ERROR && response.data != null )
        {
            // Power rises by powerInc and is capped only when the level maximum is positive. For
            // example, power 90, increase 30 and maximum 100 give 100.
            ur_power += response.powerInc;
            int maxPower = levelController.getCurrentPower(ur_level);
            if( maxPower > 0 && ur_power > maxPower ) 
            {
                ur_power = maxPower;
            }

            // 6001, 6002 and 6003 each lower bottle 1, 2 or 3 by one, never below 0. Other ids
            // change no bottle.
            switch(response.powerId)
            {
                case 6002:
                    ur_battery2 = ur_battery2>=1 ? ur_battery2-1 : 0;
                    break;
                case 6001:
                    ur_battery1 = ur_battery1>=1 ? ur_battery1-1 : 0;
                    break;
                case 6003:
                    ur_battery3 = ur_battery3>=1 ? ur_battery3-1 : 0;
                    break;
            }
        }

    }

    public void ReceiveSecret_Response(SecretItemResponse secretItemResp) {
        if( secretItemResp != null )
        {
            // The refresh cost is deducted for any non-null response, with no status check and no
            // floor at 0.
            ur_stone -= secretItemResp.data.refreshCost;
        }
    }

    public void RecoveMana_Response( RecoveryManaResponse response )
    {
        if( response != null && response.status != Response.ERROR && response.data != null )
        {
            // Overwrites power and stones with the server's totals instead of adjusting them, so
            // earlier local deductions are replaced.
            ur_power = response.data.power;
            ur_stone = response.data.stone;
        }
    }
    public void Revive_Response(ReviveResponse response)
    {
        // Accepts only exactly one entry and takes its stone total.
        if(response != null && response.status != Response.ERROR && response.data != null && response.data.Length == 1){
            //Revive Data
            ur_stone = response.data[0].ur_stone;
        }
    }

    public void Shop_Response(GetShopResp1 shopResp)
    {
        Debug.Log("####  shopResp - buy coin ######");
        if (shopResp != null && shopResp.status != Response.ERROR && shopResp.data!=null)
        {
            GetShopResp_1 data = shopResp.data;
            // Only type 1 with a positive amount is handled. Coins rise by data.data, and the
            // item's price from the shop controller is taken from stones, floored at 0.
            if(data.type == 1 && data.data >0 )
            {
                
                ur_coin += data.data;
                ShopInfo info = onApplicationLaunched.shopController.getShopItemData(data.propId);
                onApplicationLaunched.playerController.ur_stone -= info.price;
                if (onApplicationLaunched.playerController.ur_stone < 0)
                {
                    onApplicationLaunched.playerController.ur_stone = 0;
                }
            }

        }
    }

    public void Shop_Response(GetShopResp2 shopResp)
    {
        if (shopResp != null && shopResp.status != Response.ERROR && shopResp.data != null)
        {
            GetShopResp_2 data = shopResp.data;
            ShopInfo info = onApplicationLaunched.shopController.getShopItemData(data.propId);
            // Cost is price times quantity: price 50 and nm 3 remove 150 stones, floored at 0. For
            // types other than 5, items are routed as in other purchases, but numbers of 6000 and
            // above are not handled here.
            onApplicationLaunched.playerController.ur_stone -= info.price * data.nm;
            if (onApplicationLaunched.playerController.ur_stone < 0)
            {
                onApplicationLaunched.playerController.ur_stone = 0;
            }
            if(data.type!=5)
            {
                foreach(Gambling gambling in data.data){


                    if(gambling!=null)
                    {
                        if(gambling.pet_num>=3000 && gambling.pet_num<5000)
                        {
                            onApplicationLaunched.petController.addSkillBook(gambling);
                        }
                        else if(gambling.pet_num > 0 && gambling.pet_num < 6000)
                        {
                            onApplicationLaunched.petController.addNetPet(gambling);
                        }
                    }
                }
            }
        }
    }

    public void Shop_Response(GetShopResp3 shopResp)
    {
        if (shopResp != null && shopResp.status != Response.ERROR && shopResp.data != null)
        {
            GetShopResp_3 data = shopResp.data;
            BuyPowerInfo info = data.data;
            int nm = data.nm;
            // 消费钻石
            onApplicationLaunched.playerController.ur_stone -= info.stone;
            if (onApplicationLaunched.playerController.ur_stone < 0)
            {
                onApplicationLaunched.playerController.ur_stone = 0;
            }
            switch(info.shopId)
            {
            case 4:
                ur_battery1 += nm;
                break;
            case 5:
                ur_battery2 += nm;
                break;
            case 6:
                ur_battery3 += nm;
                break;
            }
        }

    }

    public void ModifyProfile_Response(Request request, CommonResponse modResp)
    {
        if (modResp != null && modResp.status != Response.ERROR)
        {
            // The new icon and name are read back from the request's own parameters through a JSON
            // round trip.
            string jsonStr = request.paramToJson();
            ModifyNameParam param = JsonFx.Json.JsonReader.Deserialize<ModifyNameParam>(jsonStr);
            ur_icon = param.head;
            ur_name = param.name;

        }
    }



    /// <summary>
    //1.能量瓶数量增加
    //2.个别类型：银光瓶，闪光瓶，彩光瓶
    /// </summary>
    /// <param name="num"></param>
    public void add_PowerBottle(int num, int count)
    {
        // Negative counts become 0, and numbers other than 6001 to 6003 are ignored.
        count = (count >= 0) ? count : 0;

        switch (num){
            case 6002:
                ur_battery2 += count;
                break;
            case 6001:
                ur_battery1 += count;
                break;
            case 6003:
                ur_battery3 += count;
                break;
        }
    }

    public void buyBettery(BuyPowerResponse response)
    {
        if (response != null && response.data != null)
        {
            BuyPowerInfo data = response.data;
            // There is no status check here. Stones fall by the price, floored at 0, and data.num
            // bottles are added by shop ids 4, 5 and 6.
            onApplicationLaunched.playerController.ur_stone -= data.stone;
            if (onApplicationLaunched.playerController.ur_stone < 0)
            {
                onApplicationLaunched.playerController.ur_stone = 0;
            }
            switch (data.shopId)
            {
                case 4:
                    ur_battery1 += data.num;
                    break;
                case 5:
                    ur_battery2 += data.num;
                    break;
                case 6:
                    ur_battery3 += data.num;
                    break;
            }
        }
    }

    public void getTaskReward(GetTaskRewardResponse response)
    {
        if (response != null && response.data != null)
        {

            if (response.data.batteryList != null)
            {
                foreach (EasyBattery battery in (response.data.batteryList))
                {
                    if (battery != null)
                    {
                        // Goes through add_PowerBottle, so negative counts add nothing.
                        add_PowerBottle(battery.number, battery.count);
                    }
                }
            }

            //get stone
            ur_stone += response.data.stone;
            ur_coin += response.data.coin;
        }
    }

    public void getDailyReward(QQDailyRewardGetResponse response)
    {
        if (response != null && response.data != null)
        {
            if (response.data.battery != null)
            {
                
                foreach (QQRewardItem battery in (response.data.battery))
                {                  
                    if (battery != null)
                    {
                        // p is taken as the bottle number and n as the count.
                        add_PowerBottle((int)battery.p, (int)battery.n);
                    }
                }
            }

            //get stone
            ur_stone += response.data.stone;
            ur_coin += response.data.coin;
            ur_fvalue += response.data.friend;
        }

    }
    public void addUpRewardResp(AddUpResponse response)
    {
        if (response != null && response.status != Response.ERROR && response.data != null && response.data.rs != null)
        {
            // Requires rs; only stones and coins are added.
            ur_stone += response.data.rs.stone;
            ur_coin += response.data.rs.coin;
        }
    }

    
  
    public void getFreeLottery(Request request, GamblingResponse resp)
    {
        if (request != null && resp != null && resp.status != Response.ERROR)
        {
            string jsonStr = request.paramToJson();
            GamblingParam param = JsonFx.Json.JsonReader.Deserialize<GamblingParam>(jsonStr);
            // Only a "free" draw changes state: s becomes 1 and the countdown restarts with the
            // full length d. This path relies on lotteryForFree having been set at login.
            if (param.randType == "free")
            {
                lotteryForFree.s = 1;
                onApplicationLaunched.timerController.setFreeLotteryLeftTiming(lotteryForFree.d);
            }
        }
    }

    public void ExtendBoxResponse(ExtendBoxResponse resp)
    {
        if(resp != null && resp.status != Response.ERROR && resp.data != null && resp.data.Length > 0)
        {
            ExtendBoxData data = resp.data[0];
            // The box size takes the server value, while the price from GameUtils.getExtendPetBox
            // is deducted locally with a floor at 0.
            ur_petBox = data.box;
            ur_stone -= GameUtils.getExtendPetBox();
            if (ur_stone < 0)
            {
                ur_stone = 0;
            }
        }
    }

    /// <summary>
    /// 获取用户等级的奖励列表
    /// </summary>
    /// <returns></returns>
    public List<uReward> getlevelReward()
    {
        // Returns a new list with every type 3 entry, holding the same objects as RewardList; the
        // list is empty when there are none.
        List<uReward> rewards = new List<uReward>();
        if (RewardList != null)
        {
            foreach (uReward temp in RewardList)
            {
                if (temp.type == 3)
                {
                    rewards.Add(temp);
                }
            }
        }
      
        return rewards;
    }



    /// <summary>
    /// 登录累计奖励
    /// </summary>
    /// <returns></returns>
    public uReward getContinueDayReward()
    {
        // The first type 1 entry, or null.
        uReward re = null;
        if (RewardList != null)
        {

            foreach (uReward temp in RewardList)
            {
                if (temp.type == 1)
                {
                    re = temp;
                    break;
                }
            }
        }
        return re;
    }


    public uReward getTotalDayReward()
    {
        // The first type 2 entry, or null.
        uReward re = null;
        if (RewardList != null)
        {

            foreach (uReward temp in RewardList)
            {
                if (temp.type == 2)
                {
                    re = temp;
                    break;
                }
            }
        }
        return re;
    }

    /// <summary>
    /// 获取无级进奖励
    /// </summary>
    /// <returns></returns>
    public uReward getPlayerReward()
    {
        // When no type 4 entry exists, a new empty uReward is returned rather than null.
        uReward re = new uReward();
        if (RewardList != null)
        {

            foreach (uReward temp in RewardList)
            {
                if (temp.type == 4)
                {
                    re = temp;
                    break;
                }
            }
        }
        return re;
    }

    public uReward getSystemReward()
    {
        // The first type 5 entry, or null.
        uReward re = null;
        if( RewardList != null )
        {
            foreach( uReward temp in RewardList )
            {
                if( temp.type == 5 )
                {
                    re = temp;
                    break;
                }
            }
        }
        return re;      
    }

    /// <summary>
    /// 领取了级别的奖励之后，缓存减少
    /// </summary>
    public void setLevelReward(uReward item)
    {
        // Removes by reference, so only an object taken from RewardList itself is removed.
        if (item != null && RewardList.Contains(item))
        {
            this.RewardList.Remove(item);
        }
    }
    /// <summary>
    /// 领取了累计登录奖励之后，删除他
    /// </summary>
    public void setTotalDayReward()
    {
        // Stamps the current local time as a Unix timestamp, which reaches the file only when
        // prefs is saved later. The first type 2 entry, if any, is then removed.
        this.prefs.getTotalTime = DateHelper.DateTimeToUnixTimeStamp(System.DateTime.Now);
        if(RewardList!=null)
            {
                uReward count = null;
                foreach (uReward temp in RewardList)
                {
                    if (temp.type == 2)
                    {
                        count = temp;
                        break;
                    }
                }
                if (count != null)
                {
                    RewardList.Remove(count);
                }
            }
        
    }

    /// <summary>
    /// 领取连续登录的奖励
    /// </summary>
    public void setContinueDayReward()
    {
        
                // Same as setTotalDayReward, but for getConTime and the first type 1 entry.
                this.prefs.getConTime = DateHelper.DateTimeToUnixTimeStamp(System.DateTime.Now);
                if(RewardList!=null)
                {
                    uReward count = null;
                    foreach (uReward temp in RewardList)
                    {
                        if (temp.type == 1)
                        {
                            count = temp;
                            break;
                        }
                    }
                    if (count != null)
                    {
                        RewardList.Remove(count);
                    }
                }
    }

    public float getPlayerExpPercent()
    {
        float exp = 0.0f;
        int upLevelExp = levelController.getCurrentExp(ur_level);
        int thisLevelExp = levelController.getLevelExp(ur_level);
        if (upLevelExp > 0)
        {
            // Experience within the level divided by what the level needs. For example, level
            // start 100, needed 50 and ur_exp 125 give 0.5. The result is not clamped, and it is 0
            // when the needed amount is 0 or less.
            exp = ((float)((float)(ur_exp - thisLevelExp) / (float)upLevelExp));
        }
        return exp;
    }

    /// <summary>
    /// 玩家达到10级或者20级的时候，获得的奖励
    /// </summary>
    public Dictionary<string, int> getSelfReward()
    {
        Dictionary<string, int> dic = new Dictionary<string, int>();
         
        // Each key appears once the level is reached and its prefs flag is still 0. saveSelfReward
        // sets the flag to 1, so a key is offered only until claimed.
        if (prefs.fdLv10 == 0 && ur_level >= 10)
        {
            dic.Add("Lv10", 0);
        }
        if (prefs.fdLv20 == 0 && ur_level >= 20)
        {
            dic.Add("Lv20", 0);
        }

        return dic;

    }

    public void saveSelfReward(string lv)
    {
        // Unknown strings change nothing. "Lv30" sets a flag that getSelfReward does not check.
        if (lv == "Lv10")
        {
            prefs.fdLv10 = 1;
        }
        if (lv == "Lv20")
        {
            prefs.fdLv20 = 1;
        }
        if (lv == "Lv30")
        {
            prefs.fdLv30 = 1;
        }
    }

    public void saveOtherReward(int rwId)
    {
        if (RewardList != null)
        {
            uName item = null;
            // break leaves only the inner gift loop, so every type 4 reward is scanned, and a
            // matching id in each one is marked taken.
            foreach (uReward temp in RewardList)
            {
                if (temp.type == 4)
                {
                    if (temp.gifts != null)
                    {
                        foreach (uName name in temp.gifts)
                        {
                            if (name != null)
                            {

                                if (name.id == rwId)
                                {
                                    item = name;
                                    item.isGetten = 1;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        
    }

    public void saveSystemReward(int rwId)
    {
        if(RewardList != null)
        {
            uName item = null;
            // Same as saveOtherReward, applied to type 5 rewards.
            foreach( uReward temp in RewardList )
            {
                if( temp.type == 5 )
                {
                    if( temp.gifts != null )
                    {
                        foreach( uName name in temp.gifts )
                        {
                            if( name != null )
                            {
                                if( name.id == rwId )
                                {
                                    item = name;
                                    item.isGetten = 1;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    public void handle_ApplyList(RetrieveApplyListResponse response)
    {
        if (response != null && response.status != Response.ERROR && response.data != null)
        {
            // The count is the number of entries returned.
            this.fdApplyCount = response.data.Length;

        }
    }

    /// <summary>
    /// 当前等级到下级需要的经验
    /// </summary>
    /// <returns></returns>
    public int getSubstractExp()
    {
        // The next level's threshold minus current experience, never below 0. For example, a
        // threshold of 300 and ur_exp 250 give 50.
        int total = levelController.getLevelExp((ur_level + 1));
        int result = total - ur_exp;
        result = result <= 0 ? 0 : result;
        return result;
    }



    /// <summary>
    /// 友情抽之后剩余的友情点
    /// </summary>
    /// <returns></returns>
    public int eggFromFd(int times)
    {
        // Each draw costs GameUtils.getFpLottery points. For example, cost 200, 3 draws and 500
        // points give -100, which is stored as 0. The new balance is returned.
        ur_fvalue -= times * GameUtils.getFpLottery();
        if (ur_fvalue < 0)
        {
            ur_fvalue = 0;
        }
        return ur_fvalue;
    }

    /// <summary>
    /// 友情抽的次数
    /// </summary>
    /// <returns></returns>
    public int getEggCount()
    {
        // Whole draws the points can pay for: 450 points at cost 200 give 2. A cost of 0 throws
        // DivideByZeroException.
        return this.ur_fvalue / GameUtils.getFpLottery();
    }

    /// <summary>
    /// 还需要的友情点
    /// </summary>
    /// <returns></returns>
    public int getLeftFd()
    {
        // Points still missing for the next draw: 450 at cost 200 gives 200 - 50 = 150. An exact
        // multiple such as 400 gives the full cost, 200, not 0.
        int total =  GameUtils.getFpLottery() - this.ur_fvalue % GameUtils.getFpLottery();
        return total;
    }


    // 同步数据
    public void saveToFile()
    {
        // Each part is saved only if it is present; the monster manual is not saved here.
        if( prefs != null )
        {
            prefs.saveToFile();
        }
        if( assistantCtrl != null)
        {
            assistantCtrl.saveToFile();
        }
        if( friendCtrl != null )
        {
            friendCtrl.saveToFile();
        }
    }

    public void spendStoneToRevive() {
        // Deducts the revive price with a floor at 0.
        ur_stone -= GameUtils.getRevive();
        if (ur_stone < 0) {
            ur_stone = 0;
        }
    }

    public void spendPowerToBattle( SubDungeons subdungeons )
    {
        if( subdungeons != null ) {
            // Deducts the stage's costPower with a floor at 0; a null stage changes nothing.
            ur_power -= subdungeons.costPower;
            if( ur_power < 0 ) {
                ur_power = 0;
            }
        }
    }
    public int getMaxFriendCount()
    {
        int maxByLevel = 0;

        // The level-based limit plus the purchased extension.
        maxByLevel=levelController.getCurrentFd(ur_level)+ur_expand_friend;

        return maxByLevel;
    }
    public void AddPower(int value)
    {
        // Works on onApplicationLaunched.playerController. Power becomes the smaller of the
        // maximum and old plus value: max 100, old 95 and value 10 give 100. There is no lower
        // bound, and unlike RecoveMana_Response the cap applies even when the maximum is 0 or
        // less.
        int maxPower=onApplicationLaunched.playerController.levelController.getCurrentPower(onApplicationLaunched.playerController.ur_level);
        int old=onApplicationLaunched.playerController.ur_power;
        onApplicationLaunched.playerController.ur_power=Mathf.Min(maxPower,old+value);
    }

};
