using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The new player's way in: the register screen's input is kept here, the account is registered
/// once the guide's first messages are through (REGISTER_NEW_ACCOUNT, or
/// REGISTER_WITH_THIRDPARTY_ACCOUNT for a signed-in Google player; EventCenter logs in on
/// success), and the tutorial step is kept in the account folder. Reaching the second tutorial
/// (step 300 and up) tells the server the first is done (FINISHED_USERGUIDE), as does skipping it.
/// The first tutorial's helpers, fights, feeding, evolution, gift and revive ask no server: the replies
/// are built here from the player's pets and the tables, applied to the controllers as EventCenter
/// applies a server's reply, and handed to the screen that waits for it.
/// </summary>
public class UserGuide
{
    private const string FILE_NAME = "userguide";

    /// <summary>
    /// isFriend of the guide's helpers: neither friend nor stranger, so they give no friend points.
    /// </summary>
    public const int GUIDE_HELPER = 3;

    // level of the pets the guide's helpers lend: a starter pet's level
    private const int STARTER_LEVEL = 1;
    // gift points each new player level gives
    private const int GIFT_POINTS_PER_LEVEL = 1;
    // a plain feeding: the food's exp as it is (1.5 and 2 are the great successes)
    private const float PLAIN_FEEDING = 1f;
    // the guide fight whose feeding and evolution follow it (HS_WillMerge, HS_WillEvolution)
    private const int FEEDING_FIGHT = 2;
    // PetData.type of a material pet (the feeding box takes none as the pet to feed)
    private const int MATERIAL_TYPE = 7;

    private static UserGuide _guide;

    public UserGuideData data;

    private UserGuide(bool fresh)
    {
        if (!fresh)
        {
            data = loadFromFile();
        }
        if (data == null)
        {
            data = new UserGuideData();
        }
    }

    public static UserGuide getInstance()
    {
        return getInstance(false);
    }

    /// <summary>
    /// fresh: a new record, for a player about to register.
    /// </summary>
    public static UserGuide getInstance(bool fresh)
    {
        if (_guide == null || fresh)
        {
            _guide = new UserGuide(fresh);
        }
        return _guide;
    }

    /// <summary>
    /// The register screen is up: the tutorial starts at its first step.
    /// </summary>
    public void startUserGuide()
    {
        GooglePlusAccountManager.getInstance().isTutorialStarted = true;
        saveCurStep(TALVENO_HELP_STATE.HS_Registor);
    }

    /// <summary>
    /// The name, sex, head icon and first pet chosen on the register screen.
    /// </summary>
    public void saveUserInput(string nickName, int sex, int icon, int basicPetNum)
    {
        data.nickName = nickName;
        data.sex = sex;
        data.icon = icon;
        data.basicPetNum = basicPetNum;
        saveToFile();
    }

    /// <summary>
    /// The step reached. Passing from the first tutorial into the second (300 and up) tells the
    /// server that the first is done.
    /// </summary>
    public void saveCurStep(TALVENO_HELP_STATE step)
    {
        int before = data.curStep;
        data.curStep = (int)step;
        saveToFile();
        if (before < (int)TALVENO_HELP_STATE.H2S_Lottery_End && data.curStep >= (int)TALVENO_HELP_STATE.H2S_Lottery_End)
        {
            sendFinished();
        }
    }

    /// <summary>
    /// Registers the player with what the register screen kept (id -1: a new player).
    /// </summary>
    public void registerUserGuide()
    {
        AccountManager ac = AccountManager.getInstance();
        RequestType type = RequestType.REGISTER_NEW_ACCOUNT;
        GooglePlusAccountManager gm = GooglePlusAccountManager.getInstance();
        if (gm.profile != null && gm.profile.id != null)
        {
            type = RequestType.REGISTER_WITH_THIRDPARTY_ACCOUNT;
        }
        RegisterParam param = new RegisterParam(data.sex, data.icon, -1, data.basicPetNum, 1, data.nickName,
            DeviceInfo.MAC, ac.AccountId, ac.PlatformId);
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(type, param));
    }

    /// <summary>
    /// The player leaves the tutorial: it counts as done.
    /// </summary>
    public void escapeUserGuide()
    {
        GooglePlusAccountManager.getInstance().isTutorialStarted = false;
        bool wasFirst = data.curStep < (int)TALVENO_HELP_STATE.H2S_Lottery_End;
        data.curStep = (int)TALVENO_HELP_STATE.H2S_STATE_END;
        saveToFile();
        if (wasFirst)
        {
            sendFinished();
        }
    }

    /// <summary>
    /// The helpers of the guide's fights: the starter pets the register screen offers (the string
    /// entries RegisterController.SELECT_HEAD3..5, as that screen reads them) other than the one
    /// the player chose, each lent at the starter level by a helper of the guide (isFriend
    /// GUIDE_HELPER, ids below zero, so none is a player). False when there is none.
    /// </summary>
    public bool getAssistantList(out List<Player> list)
    {
        list = new List<Player>();
        foreach (PetData pet in starters())
        {
            int number = pet.number;
            if (number == data.basicPetNum)
            {
                continue;
            }
            AssisPet lent = new AssisPet();
            lent.petNum = number;
            lent.level = STARTER_LEVEL;
            lent.adds = new int[4];
            lent.cap = pet.lSkill;
            lent.com = new PassiveSkillInfo(pet.pSkill, STARTER_LEVEL, 0);
            Player helper = new Player();
            helper.id = -(list.Count + 1);
            helper.name = pet.name;
            helper.isFriend = GUIDE_HELPER;
            helper.assisPet = lent;
            list.Add(helper);
        }
        return list.Count > 0;
    }

    /// <summary>
    /// The starter pets the register screen offers (the string entries RegisterController.SELECT_HEAD3..5).
    /// </summary>
    private static List<PetData> starters()
    {
        List<PetData> pets = new List<PetData>();
        foreach (int entry in new int[] { RegisterController.SELECT_HEAD3, RegisterController.SELECT_HEAD4, RegisterController.SELECT_HEAD5 })
        {
            int number;
            PetData pet = int.TryParse(StringsController.GetString(entry), out number) ? onApplicationLaunched.petController.getPetDataFromNum(number) : null;
            if (pet != null)
            {
                pets.Add(pet);
            }
        }
        return pets;
    }

    /// <summary>
    /// GET_BATTLE_INFO for the guide's fight n (1..3) on the floor the player chose
    /// (TALVENODataManager.mSubDungones): its waves of monsters and the power left after paying the
    /// floor's cost. The guide's monsters pick their targets at random (ai 0) and never turn
    /// violent (viord 0).
    /// </summary>
    public BattleResponse HeroTrial(int n)
    {
        PlayerController player = onApplicationLaunched.playerController;
        SubDungeons floor = TALVENODataManager.getInstance().mSubDungones;
        Debug.Log("guide fight " + n + " on floor " + floor.floorid);
        BattleResponse resp = new BattleResponse();
        resp.act = RequestFactory.actOf(RequestType.GET_BATTLE_INFO, null);
        resp.data = new HttpBattleData();
        resp.data.fl = trialWaves(floor, n == FEEDING_FIGHT ? feedingPets() : new List<PetData>());
        resp.data.power = Math.Max(0, player.ur_power - floor.costPower);
        resp.handleResponse();
        player.GetBattle_OnResponse(resp);
        return resp;
    }

    /// <summary>
    /// The monsters of a guide fight, an easy one (a starter and its helper win it): one monster
    /// a wave, the starter pets in turn from the floor's place in the floor table, at the starter level
    /// (the server's floors take the whole petData table, at the place plus the wave, where a new
    /// player's team could lose). The last monster of the last wave is the boss and drops its egg.
    /// The waves begin with the pets given, each dropping its egg. Each gives coins (price x level)
    /// and exp (feedExp x level).
    /// </summary>
    private static Monster[][] trialWaves(SubDungeons floor, List<PetData> given)
    {
        List<PetData> table = starters();
        int place = onApplicationLaunched.dungeonsController.getFloorPlace(floor.floorid);
        Monster[][] fl = new Monster[floor.waves][];
        for (int w = 1; w <= floor.waves; w++)
        {
            PetData pet = w <= given.Count ? given[w - 1] : table[(place + w - 1) % table.Count];
            Monster m = new Monster();
            m.num = pet.number;
            m.lev = STARTER_LEVEL;
            m.hp = pet.getPrivoteHp(m.lev);
            m.attack = pet.getPrivotAttack(m.lev);
            m.speed = pet.getSpeed(m.lev);
            m.coin = pet.price * m.lev;
            m.baseExp = pet.feedExp * m.lev;
            if (w == floor.waves)
            {
                m.isboss = NonFixationGameParam.ISBOSS;
            }
            m.egg = w == floor.waves || w <= given.Count ? 1 : 0;
            fl[w - 1] = new Monster[] { m };
        }
        return fl;
    }

    /// <summary>
    /// The pets the guide's feeding and evolution take, which the player has only from the guide's
    /// fights (the boxes' places in id order: the first pet, the first fight's pet put in the team,
    /// then these): the material pet that gives the most exp, then the materials that the first
    /// pet evolves with.
    /// </summary>
    private static List<PetData> feedingPets()
    {
        PetDataController pets = onApplicationLaunched.petController;
        List<PetData> given = new List<PetData>();
        PetData food = null;
        foreach (PetData data in pets.petDataArray.Values)
        {
            if (data.type == MATERIAL_TYPE && (food == null || data.feedExp > food.feedExp))
            {
                food = data;
            }
        }
        if (food != null)
        {
            given.Add(food);
        }
        Pet first = null;
        foreach (Pet p in pets.ownedPetsArray)
        {
            first = first == null || p.id < first.id ? p : first;
        }
        PetData starter = first != null ? pets.getPetDataFromNum(first.number) : null;
        if (starter != null)
        {
            foreach (int num in new int[] { starter.evoMaterial_1, starter.evoMaterial_2, starter.evoMaterial_3, starter.evoMaterial_4, starter.evoMaterial_5 })
            {
                if (num > 0)
                {
                    given.Add(pets.getPetDataFromNum(num));
                }
            }
        }
        return given;
    }

    /// <summary>
    /// WIN_BATTLE for the guide's fight n, won: the coins and exp of every monster of the battle
    /// fought (TALVENODataManager.curBattleResp), the eggs hatched as new pets at the monster's
    /// level (at most the pet's max level) while the pet box has room, the player's level from
    /// the userlevel table with one gift point for each level gained.
    /// </summary>
    public WinBattleReponse championsReward(int n, Request request)
    {
        PlayerController player = onApplicationLaunched.playerController;
        PetDataController pets = onApplicationLaunched.petController;
        BattleResponse battle = TALVENODataManager.getInstance().curBattleResp;
        Debug.Log("guide fight " + n + " won");
        WinBattleReponse resp = new WinBattleReponse();
        WinBattle win = new WinBattle();
        int petid = nextFreeId();
        foreach (OneRound round in battle.rounds)
        {
            foreach (Monster m in round.monsters)
            {
                if (m == null)
                {
                    continue;
                }
                win.gainCoin += m.coin + m.baseCoin;
                win.gainExp += m.baseExp;
                if (m.egg > 0 && pets.ownedPetsArray.Count + resp.Pets.Count < pets._maxCapacityOfPetBox)
                {
                    resp.Pets.Add(hatch(petid++, m.num, m.lev));
                }
            }
        }
        LevelInformationController levels = player.levelController;
        win.ur_exp = player.ur_exp + win.gainExp;
        win.ur_level = player.ur_level;
        while (levels.getCurrentExp(win.ur_level + 1) > 0 && win.ur_exp >= levels.getLevelExp(win.ur_level + 1))
        {
            win.ur_level++;
        }
        win.genius = (win.ur_level - player.ur_level) * GIFT_POINTS_PER_LEVEL;
        win.te = player.autoBattleCount;
        resp.data = new WinBattle[] { win };
        resp.avgBead = player.trick_point;
        resp.act = request.Act;
        pets.WinBattle_OnResponse(request, resp);
        return resp;
    }

    private static PetInfo hatch(int petid, int number, int level)
    {
        PetData data = onApplicationLaunched.petController.getPetDataFromNum(number);
        PetInfo info = new PetInfo();
        info.petid = petid;
        info.num = number;
        info.level = Math.Min(level, data.maxLevel);
        info.hp = data.getPrivoteHp(info.level);
        info.attack = data.getPrivotAttack(info.level);
        info.recover = data.getPriovteRecovery(info.level);
        info.speed = data.getSpeed(info.level);
        info.expValue = data.getPrivotExp(info.level);
        info.adds = new int[4];
        return info;
    }

    /// <summary>
    /// PET_UPGRADE (type 1) of the guide's feeding: the pet of that number eats the pets of the
    /// request; it gains their exp (PetData.eatMaterialExp, a plain feeding), up to the exp of its
    /// max level, and reaches the highest level that exp opens; its bonus points stay; the coins
    /// are PetData.eatMaterialCost.
    /// </summary>
    public PetUpgradeResponse getUpgradeResp(int number, Request request)
    {
        PetDataController pets = onApplicationLaunched.petController;
        PetUpgradeParam param = (PetUpgradeParam)request.Param;
        PetData data = pets.getPetDataFromNum(number);
        Pet pet = pets.getPetObjectFromID(param.up_petid);
        Pet[] foods = new Pet[param.mat_petList.Length];
        for (int i = 0; i < foods.Length; i++)
        {
            foods[i] = pets.getPetObjectFromID(param.mat_petList[i]);
        }
        PetUpgrade up = new PetUpgrade();
        up.flag = PLAIN_FEEDING;
        int gained = MathHelper.MidpointRounding(PetData.eatMaterialExp(pet, foods) * up.flag);
        up.expValue = Math.Min(pet.totalExp + gained, data.getPrivotExp(data.maxLevel));
        up.level = pet.level;
        while (up.level < data.maxLevel && up.expValue >= data.getPrivotExp(up.level + 1))
        {
            up.level++;
        }
        up.add = bonusOf(pet);
        up.needcoin = PetData.eatMaterialCost(pet, foods);
        PetUpgradeResponse resp = new PetUpgradeResponse();
        resp.data = new PetUpgrade[] { up };
        resp.act = request.Act;
        pets.Upgrade_OnResponse(request, resp);
        return resp;
    }

    /// <summary>
    /// PET_EVOLUTION of the guide: the pet of that number becomes a new pet (a new id) of its
    /// evolution target (PetData.evoToNumber, which PetDataController builds), keeping its bonus
    /// points; the materials of the request are eaten; the coins are PetData.Evo_Fee for the pet's
    /// max level and the materials.
    /// </summary>
    public PetEvolutionResponse getEvoResp(int number, Request request)
    {
        PetDataController pets = onApplicationLaunched.petController;
        PetEvolutionParam param = (PetEvolutionParam)request.Param;
        Evolution evo = new Evolution();
        evo.ur_petid = nextFreeId();
        evo.add = bonusOf(pets.getPetObjectFromID(param.var_petid));
        evo.needcoin = PetData.Evo_Fee(pets.getPetDataFromNum(number).maxLevel, param.mat_petList.Length);
        PetEvolutionResponse resp = new PetEvolutionResponse();
        resp.data = new Evolution[] { evo };
        resp.act = request.Act;
        pets.Evolution_OnResponse(request, resp);
        return resp;
    }

    /// <summary>
    /// UPGRADE_GIFT of the guide (GiftController.getPrepareUpgradeGift): the gift of the request
    /// rises a level for one of the points the guide's fights gave.
    /// </summary>
    public CommonResponse getGiftResp(Request request)
    {
        CommonResponse resp = new CommonResponse();
        resp.act = request.Act;
        onApplicationLaunched.playerController.giftController.loadFromNetwork(request, resp);
        return resp;
    }

    /// <summary>
    /// REVIVE in the guide: the player is under level 5, where a revive is free, so the gems stay
    /// as they are.
    /// </summary>
    public ReviveResponse getReviveResp()
    {
        PlayerController player = onApplicationLaunched.playerController;
        ReviveData revive = new ReviveData();
        revive.ur_stone = player.ur_stone;
        ReviveResponse resp = new ReviveResponse();
        resp.data = new ReviveData[] { revive };
        resp.act = RequestFactory.actOf(RequestType.REVIVE, null);
        player.Revive_Response(resp);
        return resp;
    }

    /// <summary>
    /// A pet's bonus points in the order of the replies' add arrays (PropertyAdditionalType).
    /// </summary>
    private static int[] bonusOf(Pet pet)
    {
        int[] add = new int[4];
        add[PropertyAdditionalType.ADDITIONAL_HP] = pet.additionalHP;
        add[PropertyAdditionalType.ADDITIONAL_ATTACK] = pet.additionalAtt;
        add[PropertyAdditionalType.ADDITIONAL_RECOVER] = pet.additionalCure;
        add[PropertyAdditionalType.ADDITIONAL_SPEED] = pet.additionalSpeed;
        return add;
    }

    /// <summary>
    /// An id none of the player's pets and skill books has: one above the highest.
    /// </summary>
    private static int nextFreeId()
    {
        PetDataController pets = onApplicationLaunched.petController;
        int top = 0;
        foreach (Pet p in pets.ownedPetsArray)
        {
            top = Math.Max(top, p.id);
        }
        foreach (SkillBook sb in pets.ownedSkillBookArray)
        {
            top = Math.Max(top, sb.id);
        }
        return top + 1;
    }

    private void sendFinished()
    {
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(
            RequestType.FINISHED_USERGUIDE, new CommonParam(onApplicationLaunched.playerController.ur_id)));
    }

    private void saveToFile()
    {
        string path = AccountManager.getInstance().getAccountFilePath(FILE_NAME);
        if (path == null)
        {
            return;
        }
        lock (this)
        {
            File.WriteAllText(path, JsonFx.Json.JsonWriter.Serialize(data));
        }
    }

    private static UserGuideData loadFromFile()
    {
        string path = AccountManager.getInstance().getAccountFilePath(FILE_NAME);
        if (path == null || !File.Exists(path))
        {
            return null;
        }
        try
        {
            return JsonFx.Json.JsonReader.Deserialize<UserGuideData>(File.ReadAllText(path));
        }
        catch (System.Exception e)
        {
            Debug.LogError("user guide file unreadable: " + e.Message);
            return null;
        }
    }
}
