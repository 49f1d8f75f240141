/*
 * Keeps the player's pets, skill books and battle teams in memory and applies server responses to
 * them. The private constructor, reached once through CreateInstance, loads the evolution-material
 * table before the pet data table, because each pet row looks up its materials in the first table.
 * Most reward and shop handlers route each received item by its number: 3000 to 4999 becomes a
 * skill book, other positive numbers below PowerBottle.POWER_BOTTLE_NUMBER_MIN become pets, and
 * larger numbers go to power bottles or batteries. Pets and skill books share one id map so that
 * no id is added twice, and teams filled from the server hold the same Pet objects as the owned
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using JsonFx.Json;

/// <summary>
/// Sealed with a private constructor, so the only instance is the one CreateInstance builds; every
/// handler below mutates that shared state.
/// </summary>
public sealed class PetDataController
{
    /// <summary>
    /// Set to true by fullfillIfExtendTeamSuccess, and by the team fetch when the server sends at
    /// least twice NonFixationGameParam.TEAMCOUNT entries; set back to false by a fetch that
    /// returns fewer.
    /// </summary>
    public bool hasBeenExtendedTeam;//记录是否履行过扩展队伍行为...
    /// <summary>
    /// Untyped list whose entries are all Pet objects; entries arrive through AddPet, so each one
    /// also has its id in IdHelper. Its order is what sortPetBoxWithType and teamSort leave behind,
    /// and index lookups such as getPetIndex depend on that order.
    /// </summary>
    public ArrayList ownedPetsArray;
    /// <summary>
    /// Maps pet_materialid to PetEvoMat; filled line by line in loadEvoMaterial and read in
    /// loadStaticPetData through each pet's evoEating value.
    /// </summary>
    public Hashtable evoMatTable;
    //需要在静态文件读取的时候，读取这个pet可以
    public Dictionary<int, PetData> petDataArray;
    //SkillBooks
    public List<SkillBook> ownedSkillBookArray;
    //Dictionary存储宠物图鉴数据
    public Dictionary<int, PetIllustrationsData> dic_PetIllustrations;

    /// <summary>
    /// Set to 0 by the constructor and not otherwise touched in this class.
    /// </summary>
    public int _id;
    /// <summary>
    /// Remembers the last sort order passed to sortPetBoxWithType.
    /// </summary>
    public SortType _sortType;

    /// <summary>
    /// Fixed at 1; the constructor sizes pvpTeam with it, so the PvP team array always has exactly
    /// one slot.
    /// </summary>
    public int pvpTeamCount
    {
        get
        {
            return 1;
        }
    }
    /// <summary>
    /// One PetTeam per normal team type, indexed by team type minus 1; the constructor fills every
    /// slot, so entries are not null unless replaced later.
    /// </summary>
    public PetTeam[] myTeams;
    /// <summary>
    /// Indexed by team type minus PVPTEAMTYPE, so team type 5 maps to pvpTeam[0].
    /// </summary>
    public PetTeam[] pvpTeam;

    public int _maxCapacityOfPetBox;
    /// <summary>
    /// Refreshed by getCurPetCount to the current size of ownedPetsArray.
    /// </summary>
    public int _currentCapacityOfPetBox;

    /// <summary>
    /// Maps an owned id to its pet or book number. Pets and skill books share this one map, so an
    /// id already held by a pet blocks a skill book with the same id, and the reverse; every add
    /// and remove below keeps it in step with the two owned lists.
    /// </summary>
    private Dictionary<int, int> IdHelper = new Dictionary<int, int>();

    public int newPetCount;

    /// <summary>
    /// Per-number pet status store; AddPet records a status for each newly added pet and the full
    /// pet-list fetch calls its Update after rebuilding.
    /// </summary>
    public PetStatusController statusCtrl;

    /// <summary>
    /// Team type value the code treats as the first PvP team; together with PVPTEAMCOUNT it accepts
    /// only type 5 as a PvP type.
    /// </summary>
    private const int PVPTEAMTYPE = 5;
    private const int PVPTEAMCOUNT = 1;
    /// <summary>
    /// Item numbers from SKILL_BOOK_NUMBER_MIN inclusive to SKILL_BOOK_NUMBER_MAX exclusive are
    /// skill books; this test runs before the pet test in every router, so 3000 to 4999 never
    /// becomes a pet.
    /// </summary>
    private const int SKILL_BOOK_NUMBER_MIN = 3000;
    private const int SKILL_BOOK_NUMBER_MAX = 5000;
    /// <summary>
    /// Upper bound for a pet's skill slots: handleExtendSlot never raises slot above it, and
    /// converToPetUnSafe starts new pets at this value.
    /// </summary>
    private const int MAX_DRAGON_SLOT_COUNT = 4;
    /// <summary>
    /// Bonus arrays from the server are read only when they hold exactly this many entries (attack,
    /// HP, recovery, speed); ReconvertToPet writes arrays of this length.
    /// </summary>
    private const int ADDITIONAL_PROPERTY_COUNT = 4;
    private const int LEVEL_ONE = 1;
    private const int ONE_ADDITIONAL = 1;
    private const int PASSIVE_LEVEL = 1;
    /// <summary>
    /// Indices into myTeams used by the skill and upgrade handlers to refresh the four normal teams
    /// that may contain a changed pet.
    /// </summary>
    private const int ORIGIONAL_NORMAL_TEAM = 0;
    private const int ORIGIONAL_PlAY_WITH_FRIEND_TEAM = 1;
    private const int ORIGIONAL_GIFT_TEAM = 2;
    private const int ORIGIONAL_FVARIENT_TEAM = 3;

    /// <summary>
    /// Double-checked locking: the first null test skips the lock once the instance exists, and the
    /// second test inside the lock stops two threads that both passed the first test from each
    /// building one. _instance is volatile, so a thread never reads a reference before the
    /// constructor has finished storing it.
    /// </summary>
    public static PetDataController CreateInstance()
    {
        if (_instance == null)
        {
            lock (lockHelper)
            {
                if (_instance == null)
                {
                    _instance = new PetDataController();
                }
            }
        }
        return _instance;
    }

    /// <summary>
    /// Adds the pet only when its id is not yet in IdHelper, so adding the same server pet twice
    /// leaves a single entry. The status write runs only for a real insertion and can be turned
    /// off, as WinBattle_OnResponse does for battle drops.
    /// </summary>
    public void AddPet(Pet pet, bool updateStatus = true)
    {
        if (!IdHelper.ContainsKey(pet.id))
        {
            IdHelper.Add(pet.id, pet.number);
            ownedPetsArray.Add(pet);

            if (updateStatus)
            {
                statusCtrl.savePetStatus(pet.number, 1);
            }
        }
    }

    /// <summary>
    /// Removes from both IdHelper and the list, and does nothing when the id is unknown. The list
    /// removal uses ArrayList.Remove, which drops the first entry equal to the given object.
    /// </summary>
    public void RmPet(Pet pet)
    {
        if (IdHelper.ContainsKey(pet.id))
        {
            IdHelper.Remove(pet.id);
            ownedPetsArray.Remove(pet);
        }
    }

    /// <summary>
    /// Same duplicate guard as AddPet, using the id map shared with pets; a book whose id is
    /// already taken is silently dropped.
    /// </summary>
    public void AddSkillBook(SkillBook sb)
    {
        if (!IdHelper.ContainsKey(sb.id))
        {
            IdHelper.Add(sb.id, sb.number);
            ownedSkillBookArray.Add(sb);
        }
    }

    /// <summary>
    /// Mirror of RmPet for skill books; removeSkillBookFromId does the same work by id instead of
    /// by object.
    /// </summary>
    public void RmSkillBook(SkillBook sb)
    {
        if (IdHelper.ContainsKey(sb.id))
        {
            IdHelper.Remove(sb.id);
            ownedSkillBookArray.Remove(sb);
        }
    }
    //find how many monsters with the same number.
    public int findMaterialCount(int petNum)
    {
        int count = 0;
        // Counts every owned pet of the given number, including pets sitting in teams or marked as
        // preference.
        foreach (Pet _p in this.ownedPetsArray)
        {
            if (_p.number == petNum)
                count++;
        }
        return count;
    }

    /// <summary>
    /// Owned pets of petNum, minus how often petNum already appears in nums. Example: three owned
    /// pets of number 5 and nums = {5, 5, 7} gives 3 - 2 = 1. The result is not clamped, so it goes
    /// below zero when nums lists petNum more often than it is owned.
    /// </summary>
    public int findMaterialCount(int[] nums, int petNum)
    {
        int count = 0;
        foreach (Pet _p in this.ownedPetsArray)
        {
            if (_p.number == petNum)
            {
                count++;
            }
        }

        // Each entry in nums equal to petNum removes one from the count.
        foreach (int num in nums)
        {
            if (num == petNum) count--;
        }

        return count;
    }

    /// <summary>
    /// Counts owned pets whose type equals either of the two values tested here.
    /// </summary>
    public int getMaterialCount()
    {
        int count = 0;
        foreach (Pet p in ownedPetsArray)
        {
            if (p.type == 7 || p.type == 8)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Also stores the count in _currentCapacityOfPetBox, so reading the field directly is only
    /// current after this call.
    /// </summary>
    public int getCurPetCount()
    {
        _currentCapacityOfPetBox = ownedPetsArray.Count;
        return _currentCapacityOfPetBox;
    }

    /// <summary>
    /// Converts one round of monsters into enemy pets in copy. With append false the list is
    /// emptied first. A null monster still adds a null entry, so copy keeps one slot per monster in
    /// order. teamtype is not read by this overload.
    /// </summary>
    public void CopyTeam(int teamtype, OneRound oneRound, List<Pet> copy, bool append)
    {
        if (!append)
        {
            // Clearing happens only here, so with append true the new enemies go after whatever
            // copy already holds.
            copy.Clear();
        }
        foreach (Monster monster in oneRound.monsters)
        {
            Pet pet = convertToPet(monster);
            if (pet != null)
            {
                // Every converted monster is placed in the enemy camp with the AI type that has no
                // skills; convertToPet itself leaves camp unset.
                pet.camp = CAMP_TYPE.CAMP_ENMEY_ARMY;
                pet.enemyType = ENEMEY_TYPE.CAMP_ENEMY_AI_WITHOUT_SKILL;
            }
            copy.Add(pet);
        }
    }
    /// <summary>
    /// Shortcut that always replaces the contents of copy; the list object itself is reused, not
    /// reassigned.
    /// </summary>
    public void CopyTeam(int teamtype, OneRound oneRound, ref List<Pet> copy)
    {
        CopyTeam(teamtype, oneRound, copy, false);
    }

    /// <summary>
    /// Builds a new PetTeam from clones of the members of team teamtype, so battle changes to the
    /// copy do not touch the player's team. Slots 0 to 3 are always copied, slot 4 only when
    /// GiftBattle.openFivePet() is true.
    /// </summary>
    public void CopyTeam(int teamtype, Pet aimPet, int isFriend, out PetTeam copy)
    {
        copy = new PetTeam();
        copy.isFriendOrStranger = isFriend;
        // getMemberCopy returns null for an empty slot or an unknown team type, so the copy may
        // have null members.
        copy.setMember(0, getMemberCopy(teamtype, 0), false);
        copy.setMember(1, getMemberCopy(teamtype, 1), false);
        copy.setMember(2, getMemberCopy(teamtype, 2), false);
        copy.setMember(3, getMemberCopy(teamtype, 3), false);
        if (GiftBattle.openFivePet())
        {
            copy.setMember(4, getMemberCopy(teamtype, 4), false);
        }
        if (aimPet != null)
        {
            // The aim pet is cloned as well, so the caller's object stays unchanged.
            copy.setAimPet(aimPet.Clone() as Pet);
        }
        // Runs after all members and the aim pet are set, so the derived team data sees the final
        // lineup.
        copy.generateTeamData();
    }
    /// <summary>
    /// Generates the pet team the guide battle use.
    /// </summary>
    /// <param name="guideData">Guide data.</param>
    public void GeneratePetTeam(UserGuideData guideData)
    {
        // Fills team 0 with the guide battle's lineup; a null guide, null member list or empty
        // list leaves team 0 unchanged.
        if (guideData != null && guideData.member != null && guideData.member.Count > 0)
        {
            // Marks team 0 with the value 2 in isFriendOrStranger before the guide members are
            // written.
            myTeams[0].isFriendOrStranger = 2;
            int index = 0;
            foreach (UserGuidePetData netInfo in guideData.member)
            {
                // index advances only for non-null entries, so null guide entries do not leave
                // gaps; entries past Consts.TEAM_MEMBER_COUNT are ignored.
                if (netInfo != null && index < Consts.TEAM_MEMBER_COUNT)
                {
                    // The guide pet starts as a level-1 pet built from static data, then only its
                    // level is taken from the guide record.
                    Pet p = generatePetFromNum(netInfo.pet_id, netInfo.pet_num);
                    p.level = netInfo.pet_level;
                    myTeams[0].team[index++] = p;
                }
            }
            // Clears the slots after the last guide pet so members left from the previous lineup
            // do not remain. Example: with five member slots and three guide pets, slots 3 and 4
            // become null.
            if (index < Consts.TEAM_MEMBER_COUNT)//fill null...
            {
                for (int i = index; i < Consts.TEAM_MEMBER_COUNT; i++)
                    myTeams[0].team[i] = null;
            }

            myTeams[0].generateTeamData();
        }
    }

    /// <summary>
    /// teamtype is 1-based: values up to PetTeam.MAX_TEAM_COUNT select myTeams[teamtype - 1], and
    /// PVPTEAMTYPE selects pvpTeam[0]; any other value gives null. The result is a clone, so
    /// callers may change it freely.
    /// </summary>
    public Pet getMemberCopy(int teamtype, int idx)
    {
        Pet ans = null;
        Pet tempValue = null;
        if (teamtype <= PetTeam.MAX_TEAM_COUNT)
        {
            if (myTeams[teamtype - 1] != null)
            {
                ans = myTeams[teamtype - 1].getMember(idx);
            }
        }
        else if (teamtype == PVPTEAMTYPE)
        {
            // teamtype equals PVPTEAMTYPE here, so this index is always 0.
            if (pvpTeam[teamtype - PVPTEAMTYPE] != null)
            {
                ans = pvpTeam[teamtype - PVPTEAMTYPE].getMember(idx);
            }
        }
        if (ans != null)
        {
            // Clone returns object, hence the cast; a null slot stays null.
            tempValue = ans.Clone() as Pet;
        }
        return tempValue;
    }

    /// <summary>
    /// Unlike getMemberCopy this returns the live Pet held by the team and covers only the normal
    /// teams, not the PvP team.
    /// </summary>
    public Pet getMember(int teamtype, int idx)
    {
        Pet ans = null;
        if ((teamtype <= PetTeam.MAX_TEAM_COUNT) && (myTeams[teamtype - 1] != null))
        {
            ans = myTeams[teamtype - 1].getMember(idx);
        }
        return ans;
    }

    /// <summary>
    /// Returns the live leader object of a normal team, or null when teamtype is above
    /// PetTeam.MAX_TEAM_COUNT.
    /// </summary>
    public Pet getLeader(int teamtype)
    {
        Pet ans = null;
        if ((teamtype <= PetTeam.MAX_TEAM_COUNT) && (myTeams[teamtype - 1] != null))
        {
            ans = myTeams[teamtype - 1].getLeader();
        }
        return ans;
    }

    /// <summary>
    /// Packs the team leader into a protocol PetInfo. When the team has no leader the method still
    /// returns a new, empty PetInfo rather than null, so callers cannot test for null to detect a
    /// missing leader.
    /// </summary>
    public SFS.Proto.PetInfo getLeaderInfo(int teamtype)
    {
        SFS.Proto.PetInfo leaderInfo = new SFS.Proto.PetInfo();
        Pet leader = onApplicationLaunched.petController.getLeader(teamtype);
        if (leader != null)
        {
            // Bonus points are weighted by fixed factors: attack and recovery gain 3 per point, HP
            // gains 20. Example: att 200 with additionalAtt 4 sends 212; HP 1000 with additionalHP
            // 5 sends 1100.
            leaderInfo.atk = leader.att + leader.additionalAtt * 3;
            leaderInfo.hp = leader.HP + leader.additionalHP * 20;
            leaderInfo.id = leader.number;
            leaderInfo.level = leader.level;
            leaderInfo.manualSkill = leader.pSkill.id;
            leaderInfo.recovery = leader.cure + leader.additionalCure * 3;
            leaderInfo.speed = leader.speed;
            leaderInfo.teamSkill = leader.lSkill;
            if (leader.skills != null)
            {
                foreach (NegSkillInfo info in leader.skills)
                {
                    // Only the d value of each skill entry is sent.
                    leaderInfo.skills.Add(info.d);
                }
            }
        }
        return leaderInfo;
    }
    /// <summary>
    /// Same packing as getLeaderInfo for an explicit pet; a null pet gives an empty PetInfo.
    /// </summary>
    public SFS.Proto.PetInfo getAimPetInfo(Pet aimPet)
    {
        SFS.Proto.PetInfo leaderInfo = new SFS.Proto.PetInfo();
        if (aimPet != null)
        {
            leaderInfo.atk = aimPet.att + aimPet.additionalAtt * 3;
            leaderInfo.hp = aimPet.HP + aimPet.additionalHP * 20;
            leaderInfo.id = aimPet.number;
            leaderInfo.level = aimPet.level;
            leaderInfo.manualSkill = aimPet.pSkill.id;
            leaderInfo.recovery = aimPet.cure + aimPet.additionalCure * 3;
            leaderInfo.speed = aimPet.speed;
            leaderInfo.teamSkill = aimPet.lSkill;
            if (aimPet.skills != null)
            {
                foreach (NegSkillInfo info in aimPet.skills)
                {
                    leaderInfo.skills.Add(info.d);
                }
            }
        }
        return leaderInfo;
    }
    /// <summary>
    /// Returns an array with one entry per team slot; entries stay null where getMember returns no
    /// pet.
    /// </summary>
    public SFS.Proto.PetInfo[] getTeamMember(int teamtype)
    {
        SFS.Proto.PetInfo[] tempArr = new SFS.Proto.PetInfo[Consts.TEAM_MEMBER_COUNT];
        // i runs from 1 to Consts.TEAM_MEMBER_COUNT and is passed unchanged to getMember; the
        // packed entry goes to tempArr[i - 1].
        for (int i = 1; i <= Consts.TEAM_MEMBER_COUNT; i++)
        {
            Pet pet = onApplicationLaunched.petController.getMember(teamtype, i);
            if (pet != null)
            {
                SFS.Proto.PetInfo leaderInfo = new SFS.Proto.PetInfo();
                leaderInfo.atk = pet.att + pet.additionalAtt * 3;
                leaderInfo.hp = pet.HP + pet.additionalHP * 20;
                leaderInfo.id = pet.number;
                leaderInfo.level = pet.level;
                leaderInfo.manualSkill = pet.pSkill.id;
                leaderInfo.recovery = pet.cure + pet.additionalCure * 3;
                leaderInfo.speed = pet.speed;
                leaderInfo.teamSkill = pet.lSkill;
                // pvpindex carries the 1-based position i, while the array slot is i - 1.
                leaderInfo.pvpindex = i;
                if (pet.skills != null)
                {
                    foreach (NegSkillInfo info in pet.skills)
                    {
                        leaderInfo.skills.Add(info.d);
                    }
                }
                tempArr[i - 1] = leaderInfo;
            }
        }
        return tempArr;
    }

    /// <summary>
    /// Applies a successful team-extension response. Nothing happens unless the response is
    /// present, not an error, and holds exactly NonFixationGameParam.TEAMCOUNT entries.
    /// </summary>
    public void fullfillIfExtendTeamSuccess(ExtendTeamCountResponse response)
    {
        // fetch normal team data.
        if (response != null && response.status != Response.ERROR && response.data != null)
        {
            // Each entry's type is a 1-based team type and picks myTeams[type - 1].
            ExtendTeamData[] data = response.data;
            int _arrayCount = data.Length;
            //assign value to data model.
            if (_arrayCount == NonFixationGameParam.TEAMCOUNT)
            {
                hasBeenExtendedTeam = true;
                //two passes...
                const int JUST_LEADER = 0;
                for (int i = JUST_LEADER; i < _arrayCount; i++)
                {
                    PetTeam tempTeam = myTeams[data[i].type - 1];
                    tempTeam.team_id = data[i].id;
                    tempTeam.rank = data[i].rank;
                    tempTeam.team_type = data[i].type;
                    // The leader of team 0 is read again on each pass and placed in slot 0 of each
                    // extended team, so the new teams start with the main team's leader and no
                    // other members.
                    Pet leader = myTeams[0].getLeader();
                    tempTeam.setMember(0, leader, false);//just set the leader...
                    if (GiftBattle.openFivePet())
                    {
                        // Runs before generateTeamData so the fifth slot exists when team data is
                        // built.
                        tempTeam.enlargePetTeam();
                    }
                    tempTeam.generateTeamData();
                }
            }
            else
            {
                // Any other entry count only logs and leaves the teams and flag untouched.
                GeneralDebugger.ConsoleDebug("The amount of extention team is two.");
            }
        }
    }
    /// <summary>
    /// Applies the server's team list. When exactly NonFixationGameParam.TEAMCOUNT entries arrive,
    /// only the normal and play-with-friend types are accepted. Otherwise each entry selects a
    /// normal team by type, or the PvP team for type 5, and unknown types are skipped. Members are
    /// resolved from the owned list by id, so the pet list must already be loaded or every slot
    /// ends up null.
    /// </summary>
    public void fullfillByNetwork(PetTeamInfoResponse response)
    {
        // fetch normal team data.
        if (response.status != Response.ERROR && response.data != null)
        {
            if (response.data.Length == NonFixationGameParam.TEAMCOUNT)
            {
                // The short list carries no extended teams, so the flag is cleared.
                onApplicationLaunched.petController.hasBeenExtendedTeam = false;//expand team false...
                //assign value to data model.
                foreach (PetTeamInfo info in response.data)
                {
                    PetTeam tempTeam;
                    if (info.type == PetTeam.NORMAL_TEAM)
                    {
                        tempTeam = myTeams[0];
                    }
                    else if (info.type == PetTeam.PLAY_WITH_FRIEND_TEAM)
                    {
                        tempTeam = myTeams[1];
                    }
                    else
                    {
                        // Any other type in the short list aborts the whole call with an
                        // exception; teams already updated earlier in the loop keep their new
                        // data.
                        throw new DragonException("The amount of team is two.");
                    }
                    tempTeam.team_id = info.team_id;
                    tempTeam.team_type = info.type;
                    tempTeam.rank = info.rank;
                    // getPetObjectFromID returns null for id 0 or an id not owned, so such slots
                    // become empty; members are the owned Pet objects themselves, not clones.
                    tempTeam.setMember(0, getPetObjectFromID(info.cap_id), true);
                    tempTeam.setMember(1, getPetObjectFromID(info.com1_id), true);
                    tempTeam.setMember(2, getPetObjectFromID(info.com2_id), true);
                    tempTeam.setMember(3, getPetObjectFromID(info.com3_id), true);
                    if (GiftBattle.openFivePet())
                    {
                        // Enlarged first so that slot 4 exists before com4_id is stored in it.
                        tempTeam.enlargePetTeam();
                        tempTeam.setMember(4, getPetObjectFromID(info.com4_id), true);
                    }
                    tempTeam.generateTeamData();
                }
            }
            else
            {
                // At least twice TEAMCOUNT entries means the extended teams are present.
                if (response.data.Length >= 2 * NonFixationGameParam.TEAMCOUNT)// pvp team 数据有增加
                {
                    onApplicationLaunched.petController.hasBeenExtendedTeam = true;
                }
                else
                {
                    onApplicationLaunched.petController.hasBeenExtendedTeam = false;
                }
                foreach (PetTeamInfo info in response.data)
                {
                    if (info != null)
                    {
                        PetTeam tempTeam = null;
                        // Types 1 to PetTeam.MAX_TEAM_COUNT map to myTeams[type - 1].
                        if (info.type <= PetTeam.MAX_TEAM_COUNT)
                        {
                            tempTeam = myTeams[info.type - 1];
                        }
                        else if (info.type >= PVPTEAMTYPE && info.type <= PVPTEAMTYPE + PVPTEAMCOUNT - 1)
                        {
                            // With PVPTEAMCOUNT equal to 1 the range holds only type 5, which maps
                            // to pvpTeam[0].
                            tempTeam = pvpTeam[info.type - PVPTEAMTYPE];
                        }
                        // Entries of any other type leave tempTeam null and are skipped without
                        // error.
                        if (tempTeam != null)
                        {
                            tempTeam.team_id = info.team_id;
                            tempTeam.team_type = info.type;
                            tempTeam.rank = info.rank;
                            tempTeam.setMember(0, getPetObjectFromID(info.cap_id), true);
                            tempTeam.setMember(1, getPetObjectFromID(info.com1_id), true);
                            tempTeam.setMember(2, getPetObjectFromID(info.com2_id), true);
                            tempTeam.setMember(3, getPetObjectFromID(info.com3_id), true);
                            if (GiftBattle.openFivePet())
                            {
                                tempTeam.enlargePetTeam();
                                tempTeam.setMember(4, getPetObjectFromID(info.com4_id), true);
                            }
                            tempTeam.generateTeamData();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the whole inventory from the server's pet list. IdHelper and both owned lists are
    /// cleared first, so anything not in the response is gone afterwards. Skill-book numbers become
    /// books, other positive numbers below the power-bottle range become pets, and everything else
    /// in this list is ignored.
    /// </summary>
    public void fullfillByNetwork(GetPetListResponse response)
    {
        if (response.status != Response.ERROR && response.data != null)
        {
            // The map must be cleared together with the lists; otherwise the duplicate guards in
            // AddPet and AddSkillBook would reject every re-sent id.
            IdHelper.Clear();
            ownedPetsArray.Clear();
            ownedSkillBookArray.Clear();
            int netPetsCount = response.data.Length;
            for (int i = 0; i < netPetsCount; i++)
            {
                // The count comes from response.data but each entry is read from
                // response.easyData, so the two arrays are taken to be the same length.
                PetList p = response.easyData[i];
                if (p != null)
                {
                    if (p.pet_num >= SKILL_BOOK_NUMBER_MIN && p.pet_num < SKILL_BOOK_NUMBER_MAX)
                    {
                        addSkillBook(p);
                    }
                    else if (p.pet_num > 0 && p.pet_num < PowerBottle.POWER_BOTTLE_NUMBER_MIN)
                    {
                        addNetPet(p);
                    }
                }
            }
            Debug.Log("####### GET ALL PET IS OK !!! #######");
            // Refreshes the status store after all pets are in place.
            statusCtrl.Update();
        }
    }

    /// <summary>
    /// Copies an owned pet's id onto each team-0 member that has the same number. When several
    /// owned pets share that number, the last one in list order decides the id.
    /// </summary>
    public void fullfillPetTeam()
    {
        if (myTeams[0] != null)
        {
            List<Pet> team_0 = myTeams[0].team;
            foreach (Pet p in team_0)
            {
                if (p != null && ownedPetsArray != null)
                    foreach (Pet pt in ownedPetsArray)
                    {
                        if (pt.number == p.number)
                            p.id = pt.id;
                    }
            }
        }
    }

    /// <summary>
    /// Adds accumulated-reward items. Each Gambling entry is routed by number: skill book, pet, or
    /// power bottle stored with pet_level as its level; numbers of zero or below are dropped.
    /// </summary>
    public void ReceivedAddUpReward(AddUpResponse response)
    {
        if (response != null && response.status != Response.ERROR && response.data != null)
        {
            if (response.data.rs != null && response.data.rs.pet != null)
            {
                int petCount = response.data.rs.pet.Length;
                for (int i = 0; i < petCount; i++)
                {
                    // GetValue with an as-cast yields null for entries that are missing or of
                    // another type, and those are skipped.
                    Gambling p = response.data.rs.pet.GetValue(i) as Gambling;
                    if (p != null)
                    {
                        if (p.pet_num >= SKILL_BOOK_NUMBER_MIN && p.pet_num < SKILL_BOOK_NUMBER_MAX)
                        {
                            addSkillBook(p);
                        }
                        else if (p.pet_num > 0 && p.pet_num < PowerBottle.POWER_BOTTLE_NUMBER_MIN)
                        {
                            addNetPet(p);
                        }
                        else if (p.pet_num >= PowerBottle.POWER_BOTTLE_NUMBER_MIN)
                        {
                            onApplicationLaunched.playerController.add_PowerBottle(p.pet_num, p.pet_level);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Coin and stone are replaced with the server's totals, not added, and only when the sent
    /// value is above zero, so a zero keeps the current amount.
    /// </summary>
    public void ReceivedNewLevelReward(ReceiveNewLevelRewardResponse response)
    {
        if (response.status != Response.ERROR && response.data != null)
        {
            if (response.data.coin > 0)
            {
                onApplicationLaunched.playerController.ur_coin = response.data.coin;
            }
            if (response.data.stone > 0)
            {
                onApplicationLaunched.playerController.ur_stone = response.data.stone;
            }
        }
        // Same guard as above, repeated for the reward items; they use the common three-way
        // routing.
        if (response.status != Response.ERROR && response.data != null)
        {
            if (response.data.pet != null)
            {
                int petCount = response.data.pet.Length;
                for (int i = 0; i < petCount; i++)
                {
                    Gambling p = response.data.pet.GetValue(i) as Gambling;
                    if (p != null)
                    {
                        if (p.pet_num >= SKILL_BOOK_NUMBER_MIN && p.pet_num < SKILL_BOOK_NUMBER_MAX)
                        {
                            addSkillBook(p);
                        }
                        else if (p.pet_num > 0 && p.pet_num < PowerBottle.POWER_BOTTLE_NUMBER_MIN)
                        {
                            addNetPet(p);
                        }
                        else if (p.pet_num >= PowerBottle.POWER_BOTTLE_NUMBER_MIN)
                        {
                            onApplicationLaunched.playerController.add_PowerBottle(p.pet_num, p.pet_level);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unlike most handlers this one does not test response.status; any response with data applies
    /// the bought item and the new soul count.
    /// </summary>
    public void BuyDragonSoulShopItem(DragonSoulShopItemResponse response)
    {
        if (response != null && response.data != null)
        {
			//add pet
            Gambling p = response.data.pet;
            // A single bought item, routed with the same three-way number test as the reward
            // handlers.
            if (p != null)
            {
				if (p.pet_num >= SKILL_BOOK_NUMBER_MIN && p.pet_num < SKILL_BOOK_NUMBER_MAX)
				{
					addSkillBook(p);
				}
				else if (p.pet_num > 0 && p.pet_num < PowerBottle.POWER_BOTTLE_NUMBER_MIN)
				{
					addNetPet(p);
				}
				else if (p.pet_num >= PowerBottle.POWER_BOTTLE_NUMBER_MIN)
				{
					onApplicationLaunched.playerController.add_PowerBottle(p.pet_num, p.pet_level);
				}
            }

            // Update surplus_dillsoul
            DragonSoulManager.getInstance().curDragonSoul = response.data.lh;

        }
    }

    /// <summary>
    /// Applies a gift list with the common routing; power-bottle numbers go to add_PowerBottle with
    /// the entry's pet_level.
    /// </summary>
    public void fullfillByNetwork(PresentGiftResponse response)
    {
        if (response.status != Response.ERROR && response.data != null)
        {
            int petCount = response.data.Length;
            for (int i = 0; i < petCount; i++)
            {
                Gambling p = response.data.GetValue(i) as Gambling;
                if (p != null)
                {
                    if (p.pet_num >= SKILL_BOOK_NUMBER_MIN && p.pet_num < SKILL_BOOK_NUMBER_MAX)
                    {
                        addSkillBook(p);
                    }
                    else if (p.pet_num > 0 && p.pet_num < PowerBottle.POWER_BOTTLE_NUMBER_MIN)
                    {
                        addNetPet(p);
                    }
                    else if (p.pet_num >= PowerBottle.POWER_BOTTLE_NUMBER_MIN)
                    {
                        onApplicationLaunched.playerController.add_PowerBottle(p.pet_num, p.pet_level);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 由于多项目率作为参数传递 需要拆分开来...
    /// </summary>
    /// <param name="_reward">Reward.</param>
    public void fullfillBless(RewardData[] _reward)
    {
        // Only reward entries of type 2 or 3 are read, and each of those carries at most one item
        // in rw_pet; other types are left to other code.
        if (_reward != null && _reward.Length > 0)
        {
            int rewardCount = _reward.Length;
            for (int i = 0; i < rewardCount; i++)
            {
                RewardData rd = _reward.GetValue(i) as RewardData;
                if (rd != null)
                {
                    if (rd.type == 0x2 || rd.type == 0x03)
                    {
                        Gambling p = rd.rw_pet;
                        if (p != null)
                        {
                            if (p.pet_num >= SKILL_BOOK_NUMBER_MIN && p.pet_num < SKILL_BOOK_NUMBER_MAX)
                            {
                                addSkillBook(p);
                            }
                            else if (p.pet_num > 0 && p.pet_num < PowerBottle.POWER_BOTTLE_NUMBER_MIN)
                            {
                                addNetPet(p);
                            }
                            else if (p.pet_num >= PowerBottle.POWER_BOTTLE_NUMBER_MIN)
                            {
                                onApplicationLaunched.playerController.add_PowerBottle(p.pet_num, p.pet_level);
                            }
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// After a skill slot is bought, the stone balance is replaced with response.data and the slot
    /// count of the pet named in the request grows by one.
    /// </summary>
    public void handleExtendSlot(Request request, AddNegSlotResponse response)
    {
        if (request != null && response != null)
        {
            // response.data is the new total stone amount and is assigned, not subtracted.
            onApplicationLaunched.playerController.ur_stone = response.data;
            string tempWithParam = request.paramToJson();
            if (!string.IsNullOrEmpty(tempWithParam))
            {
                // The target pet id is recovered from the request's own parameters, not from the
                // response.
                AddNegSlotParam param = JsonReader.Deserialize<AddNegSlotParam>(tempWithParam);
                if (param != null)
                {
                    Pet _p = getPetObjectFromID(param.pid);
                    if (_p != null)
                    {
                        // Capped at MAX_DRAGON_SLOT_COUNT. Example: slot 3 becomes 4, and a pet
                        // already at 4 stays at 4.
                        _p.slot = _p.slot < MAX_DRAGON_SLOT_COUNT
                                    ? _p.slot + 1 : MAX_DRAGON_SLOT_COUNT;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Task rewards add only skill books and pets; power-bottle numbers in this list are ignored.
    /// </summary>
    public void fullfillTaskReward(GetTaskRewardResponse response)
    {
        if (response != null && response.status != Response.ERROR && response.data != null)
        {
            if (response.data.p != null)
            {
                int petCount = response.data.p.Length;
                for (int i = 0; i < petCount; i++)
                {
                    Gambling p = response.data.p.GetValue(i) as Gambling;
                    if (p != null)
                    {
                        if (p.pet_num >= SKILL_BOOK_NUMBER_MIN && p.pet_num < SKILL_BOOK_NUMBER_MAX)
                        {
                            addSkillBook(p);
                        }
                        else if (p.pet_num > 0 && p.pet_num < PowerBottle.POWER_BOTTLE_NUMBER_MIN)
                        {
                            addNetPet(p);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same routing as fullfillTaskReward, also without a power-bottle branch.
    /// </summary>
    public void fullfillDailyReward(QQDailyRewardGetResponse response)
    {
        if (response != null && response.status != Response.ERROR && response.data != null)
        {
            if (response.data.pet != null)
            {
                int petCount = response.data.pet.Length;
                for (int i = 0; i < petCount; i++)
                {
                    Gambling p = response.data.pet.GetValue(i) as Gambling;
                    if (p != null)
                    {
                        if (p.pet_num >= SKILL_BOOK_NUMBER_MIN && p.pet_num < SKILL_BOOK_NUMBER_MAX)
                        {
                            addSkillBook(p);
                        }
                        else if (p.pet_num > 0 && p.pet_num < PowerBottle.POWER_BOTTLE_NUMBER_MIN)
                        {
                            addNetPet(p);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 处理删除龙魂技能网络请求的handle...
    /// </summary>
    /// <param name="request">Request.</param>
    public void HandleRmoveNegSkillByNetwork(Request request, RemoveNegSkillResponse response)
    {
        // Removes one skill from the pet named in the request and charges the stone cost; nothing
        // happens without a request, a response or response data.
        if (request != null)
        {
            if (response != null)//protoBuf merge from stream is null.
                if (response.status != Response.ERROR && response.data != null)
                {
                    Pet _p = null;
                    string tempParam = request.paramToJson();
                    RemoveNegSkillParam param = JsonReader.Deserialize<RemoveNegSkillParam>(tempParam);
                    _p = getPetObjectFromID(param.petId);
                    // The server's index is 1-based, hence the removal at idx - 1. Example: three
                    // skills and index 3 removes skills[2]; an index above the skill count removes
                    // nothing but the stone is still charged.
                    int idx = response.data.index;
                    if (_p != null && _p.skills != null && _p.skills.Count >= idx)
                    {
                        _p.skills.RemoveAt(idx - 1);
                    }
                    // The cost is subtracted before the balance is passed to
                    // MathHelper.KeepCreateZero.
                    onApplicationLaunched.playerController.ur_stone -= response.data.stone;
                    MathHelper.KeepCreateZero(ref onApplicationLaunched.playerController.ur_stone);
                }
        }
    }

    /// <summary>
    /// Applies a lottery draw: first the local balance is charged according to randType from the
    /// request, then the won items are added. Power-bottle numbers here become batteries through
    /// addBattery, not power bottles.
    /// </summary>
    public void fullfillByNetwork(Request request, GamblingResponse response)
    {
        if (response.status != Response.ERROR && response.data != null)
        {
            //cost the gambling fee...
            string tempParam = request.paramToJson();
            // randType is read from the request that was sent, since the response does not say
            // which lottery was used.
            GamblingParam param = JsonReader.Deserialize<GamblingParam>(tempParam);
            // Each lottery kind subtracts its fee from friendship value or stones and clamps the
            // balance at zero; an unknown randType charges nothing but still adds the items.
            if (param.randType.Equals("friendShip"))
            {
                onApplicationLaunched.playerController.ur_fvalue -= GameUtils.getFpLottery();
                if (onApplicationLaunched.playerController.ur_fvalue < 0)
                {
                    onApplicationLaunched.playerController.ur_fvalue = 0;
                }
            }
            if (param.randType.Equals("stone"))
            {
                onApplicationLaunched.playerController.ur_stone -= GameUtils.getEggLottery();
                if (onApplicationLaunched.playerController.ur_stone < 0)
                {
                    onApplicationLaunched.playerController.ur_stone = 0;
                }
            }
            if (param.randType.Equals("book"))
            {
                onApplicationLaunched.playerController.ur_stone -= GameUtils.getSuperBookLottery();
                if (onApplicationLaunched.playerController.ur_stone < 0)
                {
                    onApplicationLaunched.playerController.ur_stone = 0;
                }
            }
            if (param.randType.Equals("egg12"))
            {
                onApplicationLaunched.playerController.ur_stone -= GameUtils.getSuperEggLottery();
                if (onApplicationLaunched.playerController.ur_stone < 0)
                {
                    onApplicationLaunched.playerController.ur_stone = 0;
                }
            }
            if (param.randType.Equals("12FdEgg"))
            {
                // This kind charges eleven single friendship draws. Example: if
                // GameUtils.getFpLottery() returned 200, the fee would be 2200.
                onApplicationLaunched.playerController.ur_fvalue -= 11 * GameUtils.getFpLottery();
                if (onApplicationLaunched.playerController.ur_fvalue < 0)
                {
                    onApplicationLaunched.playerController.ur_fvalue = 0;
                }
            }
            if (param.randType.Equals("feast"))
            {
                onApplicationLaunched.playerController.ur_stone -= GameUtils.getHollwenStore();
                if (onApplicationLaunched.playerController.ur_stone < 0)
                {
                    onApplicationLaunched.playerController.ur_stone = 0;
                }
            }

            //add the gambling get...
            int petCount = response.data.Length;
            // Items are added only after the fee, using the common number routing.
            for (int i = 0; i < petCount; i++)
            {
                Gambling p = response.data.GetValue(i) as Gambling;
                if (p != null)
                {
                    if (p.pet_num >= SKILL_BOOK_NUMBER_MIN && p.pet_num < SKILL_BOOK_NUMBER_MAX)
                    {
                        addSkillBook(p);
                    }
                    else if (p.pet_num > 0 && p.pet_num < PowerBottle.POWER_BOTTLE_NUMBER_MIN)
                    {
                        addNetPet(p);
                    }
                    else if (p.pet_num >= PowerBottle.POWER_BOTTLE_NUMBER_MIN)
                    {
                        addBattery(p);
                    }
                }
            }
        }
    }

    /// <summary>
    /// VIP shop purchase: each item is routed by number, with power-bottle numbers turned into
    /// batteries.
    /// </summary>
    public void buyVipItemSuccess(BuyVipItemResponse response)
    {
        if (response.status != Response.ERROR && response.data.p != null)
        {
            foreach (Gambling g in response.data.p)
            {
                if (g != null)
                {
                    if (g.pet_num >= SKILL_BOOK_NUMBER_MIN && g.pet_num < SKILL_BOOK_NUMBER_MAX)
                    {
                        addSkillBook(g);
                    }
                    else if (g.pet_num > 0 && g.pet_num < PowerBottle.POWER_BOTTLE_NUMBER_MIN)
                    {
                        addNetPet(g);
                    }
                    else if (g.pet_num >= PowerBottle.POWER_BOTTLE_NUMBER_MIN)
                    {
                        addBattery(g);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Network fullfill By peer
    /// </summary>
    /// <param name="response"></param>
    public void fullfillByNetwork(BuySecretItemResponse response)
    {
        // Nothing happens unless the pets array is present, so a response without items also
        // leaves the stone balance alone.
        if (response.status != Response.ERROR && response.data != null && response.data.pets != null)
        {
            // The stone cost is subtracted as sent; no clamp is applied here.
            onApplicationLaunched.playerController.ur_stone -= response.data.stoneCost;
            int secretShopItemCount = response.data.pets.Length;
            for (int i = 0; i < secretShopItemCount; i++)
            {
                Gambling gb = response.data.pets.GetValue(i) as Gambling;
                if (gb != null)
                {
                    if (gb.pet_num >= SKILL_BOOK_NUMBER_MIN && gb.pet_num < SKILL_BOOK_NUMBER_MAX)
                    {
                        addSkillBook(gb);
                    }
                    else if (gb.pet_num > 0 && gb.pet_num < PowerBottle.POWER_BOTTLE_NUMBER_MIN)
                    {
                        addNetPet(gb);
                    }
                    else if (gb.pet_num >= PowerBottle.POWER_BOTTLE_NUMBER_MIN)
                    {
                        addBattery(gb);
                    }
                }
            }
        }
    }

    /// <summary>
    /// System rewards add coin and stone to the current balances, unlike ReceivedNewLevelReward,
    /// which replaces them.
    /// </summary>
    public void fullfillByNetwork(GetSystemRewardResponse response)
    {
        if (response.status != Response.ERROR && response.data != null)
        {
            onApplicationLaunched.playerController.ur_coin += response.data.coin;
            onApplicationLaunched.playerController.ur_stone += response.data.stone;
            if (response.data.pets != null)
            {

                int petCount = response.data.pets.Length;
                for (int i = 0; i < petCount; i++)
                {
                    Gambling p = response.data.pets.GetValue(i) as Gambling;
                    if (p != null)
                    {
                        if (p.pet_num >= SKILL_BOOK_NUMBER_MIN && p.pet_num < SKILL_BOOK_NUMBER_MAX)
                        {
                            addSkillBook(p);
                        }
                        else if (p.pet_num > 0 && p.pet_num < PowerBottle.POWER_BOTTLE_NUMBER_MIN)
                        {
                            addNetPet(p);
                        }
                        else if (p.pet_num >= PowerBottle.POWER_BOTTLE_NUMBER_MIN)
                        {
                            // Power bottles from this message always get level 1.
                            onApplicationLaunched.playerController.add_PowerBottle(p.pet_num, 1);//消息体没有标示品质...
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Experience inside the current level: total experience minus the cumulative threshold of that
    /// level. Example: threshold 5000 at level 10 and totalExp 5600 give 600. An unknown pet number
    /// gives 0.
    /// </summary>
    public int calculateCurExp(int pet_num, int totalExp, int level)
    {
        int ans = 0;
        PetData p = null;
        if (petDataArray.TryGetValue(pet_num, out p))
        {
            ans = totalExp - p.getPrivotExp(level);
        }
        return ans;
    }

    /// <summary>
    /// Builds an enemy-side Pet from a battle monster; a null monster gives null. Current HP,
    /// defense and speed start equal to their base values.
    /// </summary>
    public Pet convertToPet(Monster monster)
    {
        Pet ans = null;
        if (monster != null)
        {
            ans = new Pet();
            ans.att = monster.attack;
            ans.HP = monster.hp;
            ans.level = monster.lev;
            ans.defense = monster.defense;
            ans.curDefense = monster.defense;
            ans.speed = monster.speed;
            ans.curSpeed = monster.speed;
            ans.curHp = monster.hp;
            ans.number = monster.num;
            ans.attribute = monster.property;
            ans.type = monster.kind;
            ans.AI = monster.Ai;
            ans.totalHp = monster.hp;
            // A monster counts as a boss only when isboss equals NonFixationGameParam.ISBOSS.
            ans.isBoss = monster.isboss == NonFixationGameParam.ISBOSS;
        }
        return ans;
    }

    /// <summary>
    /// Builds a display Pet for a VIP shop item: level and bonuses come from the item, base stats
    /// are computed from static data at that level. An item number missing from the table yields a
    /// pet with only number, level, bonuses and skills set.
    /// </summary>
    public Pet convertToPet(VipShopItem vipItem)
    {
        Pet ans = null;
        if (vipItem != null)
        {
            ans = new Pet();
            ans.number = (int)vipItem.id;
            ans.level = vipItem.lv;
            // Bonuses are applied only when the array has exactly four values; otherwise they stay
            // at their defaults.
            if (vipItem.a != null && vipItem.a.Length == ADDITIONAL_PROPERTY_COUNT)
            {
                ans.additionalAtt = vipItem.a[PropertyAdditionalType.ADDITIONAL_ATTACK];
                ans.additionalHP = vipItem.a[PropertyAdditionalType.ADDITIONAL_HP];
                ans.additionalCure = vipItem.a[PropertyAdditionalType.ADDITIONAL_RECOVER];
                ans.additionalSpeed = vipItem.a[PropertyAdditionalType.ADDITIONAL_SPEED];
            }
            PetData data = null;
            if (petDataArray.TryGetValue((int)vipItem.id, out data))
            {
                ans.totalExp = data.getPrivotExp(ans.level);
                ans.att = data.getPrivotAttack(ans.level);
                ans.HP = data.getPrivoteHp(ans.level);
                ans.cure = data.getPriovteRecovery(ans.level);
                ans.speed = data.getSpeed(ans.level);
                ans.type = data.type;
                ans.name = data.name;
                ans.maxLevel = data.maxLevel;
                ans.rarity = data.rarity;
                ans.teamOverload = data.teamOverload;
                //其实vip商品checkBox相关内容不必有它需要的。。
                ans.lSkill = data.lSkill;
                // A passive skill is created only for a positive static pSkill id, at level 1 with
                // 0 experience.
                if (data.pSkill > 0)
                {
                    ans.pSkill = new PassiveSkillInfo(data.pSkill, 1, 0);
                }
            }
            if (vipItem.s != null)
            {
                // slot counts every entry of the item's skill array, while only non-null entries
                // are cloned into skills, so slot can be larger than the skill count.
                ans.slot = vipItem.s.Length;
                foreach (NegSkillInfo info in vipItem.s)
                {
                    if (info != null)
                        ans.skills.Add(info.clone());
                }
            }
        }
        return ans;
    }

    /// <summary>
    /// A friend is represented by the captain pet returned by getFdCaptain, converted through the
    /// SimplePetList overload.
    /// </summary>
    public Pet convertToPet(FriendList oneFriend)
    {
        SimplePetList captainPet = oneFriend.getFdCaptain();
        Pet _p = convertToPet(captainPet);
        return _p;
    }
    /// <summary>
    ///由Number 是无法完全构造一个Pet，原来的同事在PetData加载的时候有进一步的处理，我这边
    ///将其拆分为一个convertToPetByNum,一个convertleader给全局函数再处理一次，从而减少开销...         
    /// </summary>
    /// <returns>The valueby key.</returns>
    /// <param name="simPetInfo">Simplifier.</param>
    public Pet convertToPet(SimplePetList simPetInfo)
    {
        // Stats and level come from the simple record, while attribute, type, name, level cap,
        // rarity and overload come from static data for the same number.
        Pet ans = null;
        if (simPetInfo != null)
        {
            ans = new Pet();
            ans.number = simPetInfo.num;
            ans.att = simPetInfo.attack;
            ans.HP = simPetInfo.hp;
            ans.cure = simPetInfo.recover;
            ans.speed = simPetInfo.speed;
            if (simPetInfo.add != null && simPetInfo.add.Length == ADDITIONAL_PROPERTY_COUNT)
            {
                ans.additionalAtt = simPetInfo.add[PropertyAdditionalType.ADDITIONAL_ATTACK];
                ans.additionalHP = simPetInfo.add[PropertyAdditionalType.ADDITIONAL_HP];
                ans.additionalCure = simPetInfo.add[PropertyAdditionalType.ADDITIONAL_RECOVER];
                ans.additionalSpeed = simPetInfo.add[PropertyAdditionalType.ADDITIONAL_SPEED];
            }
            ans.level = simPetInfo.level;
            ans.totalExp = simPetInfo.exp;
            PetData data = null;
            // The lookup result is not checked; the lines below read data directly.
            petDataArray.TryGetValue(simPetInfo.num, out data);
            ans.attribute = data.attribute;
            ans.type = data.type;
            // exp in the simple record is cumulative, so the threshold of the current level is
            // subtracted to get experience within the level.
            ans.currentExp = simPetInfo.exp - data.getPrivotExp(ans.level);
            ans.name = data.name;
            ans.lSkill = simPetInfo.easySkill.cap;
            ans.pSkill = simPetInfo.easySkill.com;
            ans.maxLevel = data.maxLevel;
            ans.rarity = data.rarity;
            ans.teamOverload = data.teamOverload;
            if (simPetInfo.easySkill.own != null)
            {
                foreach (NegSkillInfo info in simPetInfo.easySkill.own)
                {
                    ans.skills.Add(info);
                }
            }
            ans.slot = simPetInfo.easySkill.n;
        }
        return ans;
    }

    /// <summary>
    /// Inverse of convertToPet(SimplePetList): packs a Pet into the simple record form, recomputing
    /// cumulative experience from static data.
    /// </summary>
    public SimplePetList ReconvertToPet(Pet pet)
    {
        SimplePetList ans = null;
        if (pet != null)
        {
            ans = new SimplePetList();
            ans.num = pet.number;
            ans.attack = pet.att;
            ans.hp = pet.HP;
            ans.recover = pet.cure;
            ans.speed = pet.speed;
            // Bonuses are written by PropertyAdditionalType index into a fresh array of four.
            ans.add = new int[ADDITIONAL_PROPERTY_COUNT];
            ans.add[PropertyAdditionalType.ADDITIONAL_ATTACK] = pet.additionalAtt;
            ans.add[PropertyAdditionalType.ADDITIONAL_HP] = pet.additionalHP;
            ans.add[PropertyAdditionalType.ADDITIONAL_RECOVER] = pet.additionalCure;
            ans.add[PropertyAdditionalType.ADDITIONAL_SPEED] = pet.additionalSpeed;
            ans.level = pet.level;
            ans.exp = pet.totalExp;
            PetData data = null;
            petDataArray.TryGetValue(ans.num, out data);
            // This overwrites the totalExp value set just above with currentExp plus the level
            // threshold. Example: currentExp 300 at a level whose threshold is 4500 gives exp
            // 4800.
            ans.exp = pet.currentExp + data.getPrivotExp(pet.level);
            ans.easySkill = new PetSkill();
            ans.easySkill.cap = pet.lSkill;
            ans.easySkill.com = pet.pSkill;
            if (pet.skills != null)
            {
                // ToArray makes a new array, but it holds the same NegSkillInfo objects as the
                // pet.
                ans.easySkill.own = pet.skills.ToArray();
            }
            ans.easySkill.n = pet.slot;
        }
        return ans;
    }

    /// <summary>
    /// Builds a SkillBook from a server pet-list entry. Name, description, rarity, level and book
    /// type come from the skill table; when the skill number is not in that table, no book is
    /// added.
    /// </summary>
    public void addSkillBook(PetList netPet)
    {
        if (netPet != null)
        {
            SkillBook sb = new SkillBook();
            sb.id = netPet.ur_petid;
            sb.number = netPet.pet_num;
            skill skillInfo = onApplicationLaunched.skillController.getSkill(sb.number);
            if (skillInfo != null)
            {
                sb.name = skillInfo.name;
                sb.description = skillInfo.remark;
                sb.rarity = skillInfo.skillrarity;
                sb.level = skillInfo.skilllevel;
                sb.isNew = false;
                sb.bookType = skillInfo.booktype;
                // A book is flagged new when its id is in the player's lastedSkillbook list;
                // lookUpSkillBook later removes it from that list.
                foreach (int _id in onApplicationLaunched.playerController.manual.lastedSkillbook)
                {
                    if (sb.id == _id)
                    {
                        sb.isNew = true;
                        break;
                    }
                }
                // Goes through AddSkillBook, so an id already owned is not added again.
                AddSkillBook(sb);
            }
        }
    }

    /// <summary>
    /// Same construction as the PetList overload, from a reward or shop entry.
    /// </summary>
    public void addSkillBook(Gambling netPet)
    {
        if (netPet != null)
        {
            SkillBook sb = new SkillBook();
            sb.id = netPet.ur_petid;
            sb.number = netPet.pet_num;
            skill skillInfo = onApplicationLaunched.skillController.getSkill(sb.number);
            if (skillInfo != null)
            {
                sb.name = skillInfo.name;
                sb.description = skillInfo.remark;
                sb.rarity = skillInfo.skillrarity;
                sb.level = skillInfo.skilllevel;
                sb.isNew = false;
                sb.bookType = skillInfo.booktype;
                foreach (int _id in onApplicationLaunched.playerController.manual.lastedSkillbook)
                {
                    if (sb.id == _id)
                    {
                        sb.isNew = true;
                        break;
                    }
                }
                AddSkillBook(sb);
            }
        }
    }

    /// <summary>
    /// Builds a Pet from a full pet-list entry. Stats, level and experience come from the server;
    /// name, attribute, rarity, type and level cap come from static data. A number missing from the
    /// table still adds the pet, just without those static fields and with isNew left at its
    /// default.
    /// </summary>
    public void addNetPet(PetList netPet)
    {
        if (netPet != null)
        {
            Pet p = new Pet();
            p.enable = true;
            //the detail data is on the way.
            p.id = netPet.ur_petid;
            p.number = netPet.pet_num;
            p.level = netPet.pet_level;
            p.totalExp = netPet.pet_exp;
            p.HP = netPet.pet_hp;
            p.att = netPet.pet_attack;
            p.cure = netPet.pet_recover;
            p.speed = netPet.pet_speed;
            // Bonus order in this array is HP, attack, recovery, then speed; speed is read only
            // when all four values are present.
            if (netPet.add != null && netPet.add.Length > 0)
            {
                p.additionalAtt = netPet.add[1];
                p.additionalCure = netPet.add[2];
                p.additionalHP = netPet.add[0];
                if (netPet.add.Length == ADDITIONAL_PROPERTY_COUNT)
                {
                    p.additionalSpeed = netPet.add[3];
                }
            }
            // Set after stats and bonuses so the pet starts at full health.
            p.curHp = p.getHp();//初始化的时候，最大血等于当前的血
            if (netPet.pet_skill != null)
            {
                p.lSkill = netPet.pet_skill.cap;
                if (netPet.pet_skill.com != null)
                {
                    p.pSkill = netPet.pet_skill.com.clone();
                }
                if (netPet.pet_skill.own != null)
                {
                    for (int i = 0; i < netPet.pet_skill.own.Length; i++)
                    {
                        p.skills.Add(netPet.pet_skill.own[i].clone());
                    }
                }
                // slot is taken only when skill data is present; otherwise it keeps the Pet
                // default.
                p.slot = netPet.pet_skill.n;//just..
            }

            PetData data = null;
            if (petDataArray.TryGetValue(netPet.pet_num, out data))
            {
                p.name = data.name;
                p.attribute = data.attribute;
                p.rarity = data.rarity;
                p.teamOverload = data.teamOverload;
                p.size = data.size;
                p.type = data.type;
                p.maxLevel = data.maxLevel;
                // Experience within the current level: cumulative total minus the level's
                // threshold.
                p.currentExp = p.totalExp - data.getPrivotExp(p.level);

                p.currentMaxExp = (int)Math.Pow(p.level / 98d, data.exp1) * data.lv99Exp;
                p.isNew = false;

                // Pets whose id is in lastedPets are flagged new until lookUpPet clears them.
                foreach (int _id in onApplicationLaunched.playerController.manual.lastedPets)
                {
                    if (_id == p.id)
                    {
                        p.isNew = true;
                        break;
                    }
                }
            }

            // AddPet both deduplicates by id and records the pet's status.
            AddPet(p);
        }
    }

    /// <summary>
    /// Turns a battery item into a counter increase chosen by the static rarity of its number; any
    /// other rarity or an unknown number adds nothing.
    /// </summary>
    public void addBattery(Gambling netPet)
    {
        if (netPet != null)
        {
            PetData _pd = getPetDataFromNum(netPet.pet_num);
            if (_pd != null)
            {
                // Purple rarity adds to battery 2, gold to battery 3 and blue to battery 1.
                switch (_pd.rarity)
                {
                    case Pet.PET_COL_PURPLE:
                        onApplicationLaunched.playerController.ur_battery2++;
                        break;
                    case Pet.PET_COL_GOLD:
                        onApplicationLaunched.playerController.ur_battery3++;
                        break;
                    case Pet.PET_COL_BLUE:
                        onApplicationLaunched.playerController.ur_battery1++;
                        break;
                    default:
                        break;
                }
            }
        }
    }
    //网络

    public void addNetPet(Gambling netPet)
    {
        // Same construction as the PetList overload, with two differences: bonuses are read only
        // when exactly four values are sent, and null skill entries are skipped.
        if (netPet != null)
        {
            Pet p = new Pet();
            p.enable = true;
            //the detail data is on the way.
            p.id = netPet.ur_petid;
            p.number = netPet.pet_num;
            p.level = netPet.pet_level;
            p.totalExp = netPet.pet_exp;
            p.HP = netPet.pet_hp;
            p.att = netPet.pet_attack;
            p.cure = netPet.pet_recover;
            p.speed = netPet.pet_speed;
            // Index order matches the PetList overload: 0 is HP, 1 attack, 2 recovery, 3 speed.
            if (netPet.pet_add != null && netPet.pet_add.Length == ADDITIONAL_PROPERTY_COUNT)
            {
                p.additionalAtt = netPet.pet_add[1];
                p.additionalCure = netPet.pet_add[2];
                p.additionalHP = netPet.pet_add[0];
                p.additionalSpeed = netPet.pet_add[3];
            }
            p.curHp = p.getHp();//初始化的时候，最大血等于当前的血
            if (netPet.easySkill != null)
            {
                p.lSkill = netPet.easySkill.cap;
                if (netPet.easySkill.com != null)
                {
                    p.pSkill = netPet.easySkill.com.clone();
                }
                if (netPet.easySkill.own != null)
                {
                    for (int i = 0; i < netPet.easySkill.own.Length; i++)
                    {
                        NegSkillInfo info = netPet.easySkill.own[i];
                        if (info != null)
                        {
                            p.skills.Add(info.clone());
                        }

                    }
                }
                p.slot = netPet.easySkill.n;//just..
            }

            PetData data = null;
            if (petDataArray.TryGetValue(netPet.pet_num, out data))
            {
                p.name = data.name;
                p.attribute = data.attribute;
                p.rarity = data.rarity;
                p.teamOverload = data.teamOverload;
                p.size = data.size;
                p.type = data.type;
                p.maxLevel = data.maxLevel;
                p.currentExp = p.totalExp - data.getPrivotExp(p.level);
                p.currentMaxExp = (int)Math.Pow(p.level / 98d, data.exp1) * data.lv99Exp;
                p.isNew = false;

                foreach (int _id in onApplicationLaunched.playerController.manual.lastedPets)
                {
                    if (_id == p.id)
                    {
                        p.isNew = true;
                        break;
                    }
                }
            }

            AddPet(p);
        }
    }

    /// <summary>
    /// Reads the embedded evolution-material config, one JSON object per line, into evoMatTable. It
    /// must run before loadStaticPetData, which reads this table.
    /// </summary>
    private void loadEvoMaterial()
    {
        Debug.Log("Load evolution material here..");

        Performance.getInstance().startAnalyze("EVO Material");
        // The bytes come from InstanceOnce.St_Self, so that object must be ready before the
        // constructor runs.
        using (StreamReader sr = new StreamReader(new MemoryStream(InstanceOnce.St_Self.config_Eatingmat_Bytes)))
        {
            string _evo_material = null;
            while ((_evo_material = sr.ReadLine()) != null)//Evolution.Material
            {
                try
                {
                    PetEvoMat econfig = fastJSON.JSON.Instance.ToObject<PetEvoMat>(_evo_material);
                    // Hashtable.Add throws on a repeated pet_materialid; the catch below logs that
                    // line and the first entry is kept.
                    evoMatTable.Add(econfig.pet_materialid, econfig);
                }
                catch (Exception)
                {
                    // A line that fails to parse or to insert is logged and skipped, and reading
                    // goes on with the next line.
                    Debug.LogError(_evo_material);//就是首行没有内容...
                }
            }
        }

        Performance.getInstance().endAnalyze();
        Performance.getInstance().report();
    }

    /// <summary>
    /// Loads the pet table and the illustration table from embedded config, one JSON object per
    /// line; the whole load is timed as one Performance span.
    /// </summary>
    public void loadStaticPetData()
    {
        Debug.Log("Load pet data here..");
        Performance.getInstance().startAnalyze("Pet Data");
        using (StreamReader sr = new StreamReader(new MemoryStream(InstanceOnce.St_Self.config_PetData_Bytes)))
        {
            string _petDataStr = null;
            while ((_petDataStr = sr.ReadLine()) != null)
            {
                try
                {
                    PetData petConfig = fastJSON.JSON.Instance.ToObject<PetData>(_petDataStr);
                    // The Hashtable indexer returns null for a missing key, so a pet without a
                    // material entry takes the zero branch below instead of failing.
                    PetEvoMat evoMat = evoMatTable[petConfig.evoEating] as PetEvoMat;
                    if (evoMat != null)
                    {
                        petConfig.evoMaterial_1 = evoMat.material_pet_num1;
                        petConfig.evoMaterial_2 = evoMat.material_pet_num2;
                        petConfig.evoMaterial_3 = evoMat.material_pet_num3;
                        petConfig.evoMaterial_4 = evoMat.material_pet_num4;
                        petConfig.evoMaterial_5 = evoMat.material_pet_num5;
                    }
                    else
                    {
                        // All five material numbers set to 0 mean the pet has no evolution
                        // materials.
                        petConfig.evoMaterial_1 = petConfig.evoMaterial_2 = 0;
                        petConfig.evoMaterial_3 = petConfig.evoMaterial_4 = 0;
                        petConfig.evoMaterial_5 = 0;
                    }

                    // A repeated pet number makes Dictionary.Add throw; the catch logs the line
                    // and the first entry stays.
                    petDataArray.Add(petConfig.number, petConfig);
                }
                catch (Exception)
                {
                    Debug.LogError(_petDataStr);
                }
            }
        }


        //PetInfo

        using (StreamReader petInfoSR = new StreamReader(new MemoryStream(InstanceOnce.St_Self.config_PetInfo_Bytes)))
        {
            string _petInfoStr;
            while ((_petInfoStr = petInfoSR.ReadLine()) != null)
            {
                try
                {
                    PetIllustrationsData tempValue = fastJSON.JSON.Instance.ToObject<PetIllustrationsData>(_petInfoStr);
                    // Illustration rows are keyed by number; duplicates and parse failures are
                    // logged with the exception text and skipped.
                    dic_PetIllustrations.Add(tempValue.number, tempValue);
                }
                catch (Exception err)
                {
                    Debug.LogError(_petInfoStr + '\n' + err.ToString());
                }
            }
        }
        Performance.getInstance().endAnalyze();
        Performance.getInstance().report();
    }


    /// <summary>
    /// Marks a pet as preference; getSkillBookFromNum uses the same flag on skill books to pass
    /// them over.
    /// </summary>
    public void setPreference(Pet pet)
    {
        pet.isPreference = true;
    }
    //取消
    public void resetPreference(Pet pet)
    {
        pet.isPreference = false;
    }

    //sort the book.
    public void sortBookSkillWithType(BookSortType sortType)
    {
        // Each sort type selects its comparer; an unknown value throws NotSupportedException and
        // the list order is left as it was.
        IComparer<SkillBook> skillBook_Comparer;
        switch (sortType)
        {
            case BookSortType.SORT_BY_ID:
                skillBook_Comparer = new bookIdComparer();
                break;
            case BookSortType.SORT_BY_NUMBER:
                skillBook_Comparer = new bookNumberComparer();
                break;
            case BookSortType.SORT_BY_PREFERENCE:
                skillBook_Comparer = new bookPreferenceComparer();
                break;
            case BookSortType.SORT_BY_TYPE:
                skillBook_Comparer = new bookTypeComparer();
                break;
            default:
                throw new System.NotSupportedException();
        }

        // List.Sort is not stable, so books that compare equal may change their relative order
        // between sorts.
        ownedSkillBookArray.Sort(skillBook_Comparer);
    }

    /// <summary>
    /// Sorts the owned pets by the chosen key. With isInTeam true, every distinct pet in any normal
    /// or PvP team is then moved to the front, in the same comparer order, ahead of all other pets.
    /// </summary>
    public void sortPetBoxWithType(SortType type, bool isInTeam)
    {
        _sortType = type;
        //sort the origional
        IComparer _PetComparer;
        switch (type)
        {
            case SortType.SORT_BY_ATTRIBUTE:
                _PetComparer = new attributeComparer();
                break;
            case SortType.SORT_BY_PREFERENCE:
                _PetComparer = new preferenceComparer();
                break;
            case SortType.SORT_BY_ATTACK:
                _PetComparer = new attackComparer();
                break;
            case SortType.SORT_BY_HP:
                _PetComparer = new HPComparer();
                break;
            case SortType.SORT_BY_CURE:
                _PetComparer = new cureComparer();
                break;
            case SortType.SORT_BY_ID:
                _PetComparer = new idComparer();
                break;
            case SortType.SORT_BY_GS:
                _PetComparer = new gsComparer();
                break;
            case SortType.SORT_BY_OVERLOAD:
                _PetComparer = new overComparer();
                break;
            case SortType.SORT_BY_LEVEL:
                _PetComparer = new levelComparer();
                break;
            case SortType.SORT_BY_SPEED:
                _PetComparer = new speedComparer();
                break;
            default:
                throw new System.NotSupportedException();
        }
        // An unknown sort type has already thrown above, so the list is only reordered with a
        // valid comparer.
        ownedPetsArray.Sort(_PetComparer);
        if (isInTeam)
        {
            //提取所有队伍的队员，去掉重复项
            ArrayList allTeams = new ArrayList();
            // ArrayList.Contains uses Equals, so a pet placed in several teams is collected once.
            foreach (PetTeam p in this.myTeams)
            {
                if (p != null)
                    foreach (Pet _pet in p.team)
                    {
                        if (_pet != null && !allTeams.Contains(_pet))
                            allTeams.Add(_pet);
                    }
            }
            foreach (PetTeam p in this.pvpTeam)
            {
                if (p != null)
                    foreach (Pet _pet in p.team)
                    {
                        if (_pet != null && !allTeams.Contains(_pet))
                            allTeams.Add(_pet);
                    }
            }
            // Team members are sorted with the same comparer so the moved block keeps the chosen
            // order.
            allTeams.Sort(_PetComparer);
            // Example: owned list [A, B, C, D] with team members C and A sorted as [A, C] becomes
            // [A, C, B, D].
            teamSort(allTeams);
        }
    }

    /// <summary>
    /// Moves each listed pet to the next front position of ownedPetsArray, in list order. Pets not
    /// found in the owned list are skipped and do not use up a front position.
    /// </summary>
    void teamSort(ArrayList tempTeam)
    {

        int teamIdx = 0;
        foreach (Pet pet in tempTeam)
        {
            // IndexOf is searched again each time because earlier moves shift the positions.
            int index = ownedPetsArray.IndexOf(pet);
            if (index >= 0)
            {
                ownedPetsArray.RemoveAt(index);
                // Removing before inserting keeps the list length unchanged; teamIdx grows only
                // after a real move.
                ownedPetsArray.Insert(teamIdx, pet);
                teamIdx++;
            }
        }
    }

    /// <summary>
    /// Writes one console line per entry with name, number, rarity and attribute; each entry is
    /// cast to Pet. The last line prints the collection's own ToString.
    /// </summary>
    public static void PrintIndexAndValues(IEnumerable myList)
    {
        int i = 0;
        foreach (object obj in myList)
        {
            System.Console.WriteLine("\t[{0}]:\tname--{1}\tnumber--{2}\tvalue--{3}\tattribute--{4}", i++, (obj as Pet).name, (obj as Pet).number, (obj as Pet).rarity, (obj as Pet).attribute);
        }
        System.Console.WriteLine(myList.ToString());
    }
    ///Exp calcute methods...
    public int getMaxExpWithPetAndLv(Pet pet, int level)
    {
        // Cumulative experience needed to reach level for this pet's number; an unknown number
        // gives 0.
        double ans = 0;
        PetData data = null;
        if (petDataArray.TryGetValue(pet.number, out data))
        {
            ans = data.getPrivotExp(level);
        }
        return (int)ans;
    }

    /// <summary>
    /// Feeds owned pets to pet: their experience is summed, each food is removed, the sum is scaled
    /// by successType and added, then level and stats are recomputed and the coin cost is charged.
    /// </summary>
    public void eatThesePets(Pet pet, Pet[] foods, float successType)
    {
        int ExpSum = 0;
        int countNeed = 0;
        if (foods != null)
        {
            foreach (Pet food in foods)
            {
                // Only foods still in the owned list count, so a null or already removed entry
                // adds no experience and is not removed twice.
                if (food != null && ownedPetsArray.Contains(food))
                {
                    ExpSum += PetData.eatMaterialExp(pet, food);
                    RmPet(food);
                    countNeed++;
                }
            }
        }
        // Scaled by successType and rounded through MathHelper.MidpointRounding. Example: 1000
        // summed experience with successType 1.5 gives 1500.
        ExpSum = MathHelper.MidpointRounding(ExpSum * successType);
        pet.totalExp += ExpSum;
        // Must run before the stat update, which reads the new level.
        dealWithExpIncreasement(pet);
        PetData _p = null;
        // Stats are rebuilt for the new level and HP is refilled; with an unknown number the stats
        // keep their old values.
        if (petDataArray.TryGetValue(pet.number, out _p))
        {
            pet.att = _p.getPrivotAttack(pet.level);
            pet.cure = _p.getPriovteRecovery(pet.level);
            pet.HP = _p.getPrivoteHp(pet.level);
            pet.speed = _p.getSpeed(pet.level);
            pet.curHp = pet.getHp();
            pet.enable = true;
        }

        // The cost is computed from the full foods array, including entries skipped above, and the
        // coin balance is not clamped here.
        onApplicationLaunched.playerController.ur_coin -= PetData.eatMaterialCost(pet, foods);
    }

    /// <summary>
    /// Sets level and in-level experience from totalExp. Pets at or above the level-99 threshold go
    /// straight to the maximum level; otherwise levels are searched upward from the next level
    /// until a threshold exceeds totalExp. The level never goes down, because the search starts one
    /// above the current level.
    /// </summary>
    public void dealWithExpIncreasement(Pet pet)
    {
        PetData data = null;
        // Pets at the cap show a full bar: currentExp equals currentMaxExp.
        if (petDataArray.TryGetValue(pet.number, out data) && pet.totalExp >= data.lv99Exp)
        {
            pet.level = data.maxLevel;
            pet.currentMaxExp = getMaxExpWithPetAndLv(pet, (pet.level + 1)) - getMaxExpWithPetAndLv(pet, pet.level);
            pet.currentExp = pet.currentMaxExp;
            return;
        }
        //not the max level pet,resume the method.
        int tempLv = pet.level + 1;
        // tempLv starts at the level above the current one.
        int tempExp = 0;
        while (true)
        {
            tempExp = getMaxExpWithPetAndLv(pet, tempLv);
            // Example: level 5 with thresholds 600, 900 and 1300 for levels 6, 7 and 8, and
            // totalExp 1000: levels 6 and 7 are reached, 8 is not, so the level becomes 7 with
            // currentExp 100 and currentMaxExp 400.
            if (pet.totalExp < tempExp)
            {
                //re-assign...
                pet.level = tempLv - 1;
                pet.currentExp = pet.totalExp - getMaxExpWithPetAndLv(pet, pet.level);
                pet.currentMaxExp = getMaxExpWithPetAndLv(pet, (pet.level + 1)) - getMaxExpWithPetAndLv(pet, pet.level);
                break;
            }
            tempLv++;
            // The search stops with an exception when it passes the pet's maximum level.
            if (tempLv > data.maxLevel)
            {
                throw new NotSupportedException("Beyond the max level of the pet !!");
            }
        }
    }

    /// <summary>
    /// Clears the new flag on the owned pet with this id and removes the id from the player's
    /// lastedPets, writing the shortened list to prefs as a new array.
    /// </summary>
    public void lookUpPet(int petId)
    {
        foreach (Pet p in this.ownedPetsArray)
        {
            if (p.id == petId)
            {
                p.isNew = false;
            }
        }
        PlayerController playerController = onApplicationLaunched.playerController;
        // Contains and Remove are each applied once, so if the id occurs more than once only the
        // first occurrence is removed.
        if (playerController.manual.lastedPets.Contains(petId))
        {
            playerController.manual.lastedPets.Remove(petId);
            playerController.prefs.lastedPets = playerController.manual.lastedPets.ToArray();
        }
    }

    /// <summary>
    /// Same as lookUpPet for skill books and the lastedSkillbook list.
    /// </summary>
    public void lookUpSkillBook(int sbId)
    {
        foreach (SkillBook p in this.ownedSkillBookArray)
        {
            if (p.id == sbId)
            {
                p.isNew = false;
            }
        }
        PlayerController playerController = onApplicationLaunched.playerController;
        if (playerController.manual.lastedSkillbook.Contains(sbId))
        {
            playerController.manual.lastedSkillbook.Remove(sbId);
            playerController.prefs.lastedSkillbook = playerController.manual.lastedSkillbook.ToArray();
        }
    }

    /// <summary>
    /// Builds a self-side Pet for a helper pet: stats for its level come from static data, bonuses
    /// and skills from the helper record. An unknown number gives null.
    /// </summary>
    public Pet getPetObject(AssisPet assPet)
    {
        Pet ans = null;
        PetData data = null;
        if (petDataArray.TryGetValue(assPet.petNum, out data))
        {
            ans = new Pet();
            ans.number = assPet.petNum;
            ans.level = assPet.level;
            ans.enable = true;
            ans.camp = CAMP_TYPE.CAMP_SELF_ARMY;
            ans.HP = data.getPrivoteHp(assPet.level);
            ans.att = data.getPrivotAttack(assPet.level);
            ans.cure = data.getPriovteRecovery(assPet.level);
            ans.speed = data.getSpeed(assPet.level);
            // Bonuses are applied only when all four are sent.
            if (assPet.adds != null && assPet.adds.Length == ADDITIONAL_PROPERTY_COUNT)
            {
                ans.additionalHP = assPet.adds[PropertyAdditionalType.ADDITIONAL_HP];
                ans.additionalAtt = assPet.adds[PropertyAdditionalType.ADDITIONAL_ATTACK];
                ans.additionalCure = assPet.adds[PropertyAdditionalType.ADDITIONAL_RECOVER];
                ans.additionalSpeed = assPet.adds[PropertyAdditionalType.ADDITIONAL_SPEED];
            }
            ans.curHp = ans.getHp();//初始化的时候，最大血等于当前的血
            //petInfo ....
            ans.lSkill = assPet.cap;
            ans.pSkill = assPet.com;
            // Each skill is rebuilt from its d and e values, so later changes to this pet's skills
            // do not reach the helper record.
            if (assPet.own != null)//必须开辟一块新的空间来构造这个Skill，否则Assis的内存也发生改变...
            {
                foreach (NegSkillInfo info in assPet.own)
                {
                    if (info != null)
                        ans.skills.Add(new NegSkillInfo(info.d, info.e));
                }
            }

            ans.slot = assPet.n;
            ans.name = data.name;
            ans.attribute = data.attribute;
            ans.rarity = data.rarity;
            ans.teamOverload = data.teamOverload;
            ans.size = data.size;
            ans.type = data.type;
            ans.maxLevel = data.maxLevel;
            ans.speed = data.getSpeed(ans.level);
            // Experience fields are set from level thresholds: currentExp and totalExp both hold
            // the current level's threshold and currentMaxExp holds the next level's.
            ans.currentExp = data.getPrivotExp(ans.level);
            ans.totalExp = ans.currentExp;
            ans.currentMaxExp = data.getPrivotExp(ans.level + 1);
        }
        return ans;
    }

    //not safe...the method using this method call http after load static data, or crash...
    public Pet converToPetUnSafe(int petNum)
    {
        // Builds a level-1 self-side pet from static data alone. It returns null for any number
        // not in petDataArray, including every number while static data is not loaded yet.
        Pet ans = null;
        PetData data = null;
        if (petDataArray.TryGetValue(petNum, out data))
        {
            ans = new Pet();
            ans.number = petNum;
            ans.level = LEVEL_ONE;
            ans.enable = true;
            ans.camp = CAMP_TYPE.CAMP_SELF_ARMY;
            ans.HP = data.getPrivoteHp(ans.level);
            ans.att = data.getPrivotAttack(ans.level);
            ans.cure = data.getPriovteRecovery(ans.level);
            ans.speed = data.getSpeed(ans.level);
            //补丁代码...
            if (ans.number == BattleHelper.HP_INCREASE_PET)
            {
                // The four BattleHelper pet numbers each get one bonus point in their matching
                // stat; all other pets start with no bonus.
                ans.additionalHP = ONE_ADDITIONAL;
            }
            if (ans.number == BattleHelper.ATTACK_INCREASE_PET)
            {
                ans.additionalAtt = ONE_ADDITIONAL;
            }
            if (ans.number == BattleHelper.CURE_INCREASE_PET)
            {
                ans.additionalCure = ONE_ADDITIONAL;
            }
            if (ans.number == BattleHelper.SPEED_INCREASE_PET)
            {
                ans.additionalSpeed = ONE_ADDITIONAL;
            }
            ans.curHp = ans.getHp();//初始化的时候，最大血等于当前的血
            //petInfo ....
            ans.lSkill = data.lSkill;
            ans.pSkill = new PassiveSkillInfo(data.pSkill, PASSIVE_LEVEL, 0);
            // A fresh empty list, so callers can add skills without a null check.
            ans.skills = new List<NegSkillInfo>();//Cannot be null...
            // New pets of this kind start with all MAX_DRAGON_SLOT_COUNT slots.
            ans.slot = MAX_DRAGON_SLOT_COUNT;

            ans.name = data.name;
            ans.attribute = data.attribute;
            ans.rarity = data.rarity;
            ans.teamOverload = data.teamOverload;
            ans.size = data.size;
            ans.type = data.type;
            ans.maxLevel = data.maxLevel;
            ans.speed = data.getSpeed(ans.level);
            ans.currentExp = data.getPrivotExp(ans.level);
            ans.totalExp = ans.currentExp;
            ans.currentMaxExp = data.getPrivotExp(ans.level + 1);
        }
        return ans;
    }


    /// <summary>
    /// Returns the first owned pet with this number in the current list order, or null.
    /// </summary>
    public Pet getPetObjectFromNumber(int number)
    {
        foreach (Pet p in this.ownedPetsArray)
        {
            if (p.number == number)
            {
                return p;
            }
        }
        return null;
    }

    /// <summary>
    /// 进阶的时候传这个东西...返回所有的这个宠物，不在队伍里面而且不在提供的id列表里面
    /// </summary>
    /// <returns>The object from number.</returns>
    /// <param name="petIDs">Pet Id.</param>
    /// <param name="number">Pet num.</param>
    /// <param name="status">Code UI status to update information.</param>
    public Pet getPetObjectFromNumber(List<int> petIDs, int number, ref int status)
    {
        // Picks an evolution material of the given number, skipping ids in petIDs. A pet outside
        // the first four normal teams is preferred; only when none exists is an in-team pet
        // returned, and then the team bit is set in status.
        Pet p = null;
        Pet inTeam = null;
        // Only myTeams entries 0 to 3 are checked; pvpTeam is not.
        PetTeam[] teamCopy = onApplicationLaunched.petController.myTeams;
        foreach (Pet pet in this.ownedPetsArray)
        {
            // petIDs holds materials already chosen, so the same pet is not offered twice.
            if (!petIDs.Contains(pet.id) && pet.number == number)
            {
                bool isIn, isOut;
                isIn = teamCopy[0].checkInTeam(pet.id);
                isOut = teamCopy[1].checkInTeam(pet.id);
                bool isPlayWithFriendTeam = teamCopy[2].checkInTeam(pet.id);
                bool isPVPTeam = teamCopy[3].checkInTeam(pet.id);
                // In-team matches are remembered and the search goes on; inTeam ends up holding
                // the last such match in list order.
                if (isIn || isOut || isPlayWithFriendTeam || isPVPTeam)
                {
                    inTeam = pet;
                    continue;
                }
                p = pet;
                break;
            }
        }
        // Example: status 0 and only in-team matches gives status equal to
        // UIBitMask.INCLUDING_EVO_MATERIAL_WITH_TEAM and returns that pet; other bits already in
        // status are kept.
        if (inTeam != null && p == null)
        {
            status = status | UIBitMask.INCLUDING_EVO_MATERIAL_WITH_TEAM;
            p = inTeam;
        }
        return p;
    }

    /// <summary>
    /// Linear search of the owned pets; skill books are not searched.
    /// </summary>
    public Pet getPetObjectFromID(long id)
    {
        // Id 0 is treated as an empty team slot and always gives null.
        if (id == 0) return null;
        foreach (Pet p in this.ownedPetsArray)
        {
            if (p.id == id)
            {
                return p;
            }
        }
        return null;
    }
    /// <summary>
    /// 通过一系列的ids 批量取得对应的Pet对象,这个方法用于战斗前和进阶之前的cache获取
    /// </summary>
    /// <param name="id">Identifier.</param>
    public List<Pet> getPetObjectsFromIDs(List<int> ids, bool notFoundReturnNull = true)
    {
        // A null or empty id list gives null, not an empty list.
        if (ids == null || ids.Count < 1) return null;
        List<Pet> ans = new List<Pet>();
        // Results follow ownedPetsArray order, not the order of ids.
        foreach (Pet p in this.ownedPetsArray)
        {
            if (ids.Contains(p.id))//包含定义的行为...
            {
                ans.Add(p);
            }
        }
        // With notFoundReturnNull true, one missing id makes the whole result null. Example: ids
        // {7, 9, 12} with only 7 and 12 owned gives null, or [7, 12] when the flag is false. A
        // repeated id can never be matched twice, so it also leads to null.
        if (notFoundReturnNull && ans.Count < ids.Count)
        {
            return null;
        }
        return ans;
    }

    /// <summary>
    /// Builds a preview of the evolved form: the evolution target number at the current level,
    /// keeping the current bonuses. A number of zero or below gives null.
    /// </summary>
    public Pet createEvoPet(Pet apet)
    {
        if (apet.number > 0)
        {
            PetData data = getPetDataFromNum(apet.number);
            Pet p = new Pet();
            // The target number is evoToNumber from the current form's static data.
            p.number = data.evoToNumber;
            p.level = apet.level;
            p.maxLevel = data.maxLevel;
            // updatePet runs first; the bonuses are copied after it.
            p.updatePet();
            ////叠加宠物过程中属性是有问题的，54级的小警察升级以后，属性没有计算上去
            ////情况是这样的：叠加一只宠物后，属性显示的是叠加前的属性，重新进入叠加界面后正常了。
            p.additionalAtt = apet.additionalAtt;
            p.additionalCure = apet.additionalCure;
            p.additionalHP = apet.additionalHP;
            p.additionalSpeed = apet.additionalSpeed;
            return p;
        }
        return null;
    }

    /// <summary>
    /// Thin wrapper over the static table; null when the number is not loaded.
    /// </summary>
    public PetData getPetDataFromNum(int num)
    {
        PetData data = null;
        petDataArray.TryGetValue(num, out data);
        return data;
    }

    /// <summary>
    /// Maps an owned pet's id to its static data; null when no owned pet has that id.
    /// </summary>
    public PetData getPetDataFromId(int id)
    {
        Pet p = getPetObjectFromID(id);
        if (p != null)
        {
            return getPetDataFromNum(p.number);
        }
        return null;
    }
    /// <summary>
    /// Gets the index.
    /// </summary>
    /// <returns>The index.</returns>
    /// <param name="pet">Pet.</param>
    public int getPetIndex(Pet pet)
    {
        // Compares by reference, because items from the ArrayList are typed as object, so an equal
        // but different Pet object gives -1.
        int count = ownedPetsArray.Count;
        for (int i = 0; i < count; i++)
        {
            if (pet == ownedPetsArray[i])
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Index of the first owned pet with this id, or -1.
    /// </summary>
    public int getPetIndex(int petId)
    {
        int idx = -1;
        foreach (Pet item in ownedPetsArray)
        {
            idx++;
            if (item.id == petId)
            {
                return idx;
            }
        }
        return -1;
    }

    /// <summary>
    /// First skill book with this id, or null; null entries are skipped.
    /// </summary>
    public SkillBook getSkillBookFromId(int id)
    {
        SkillBook sb = null;
        foreach (SkillBook book in ownedSkillBookArray)
        {
            if (book != null && book.id == id)
            {
                sb = book;
                break;
            }
        }
        return sb;
    }

    public SkillBook getSkillBookFromNum(int num)
    {
        SkillBook sb = null;
        foreach (SkillBook book in ownedSkillBookArray)
        {
            // Books marked as preference are passed over, so a preferred book is never chosen
            // here.
            if (book != null && book.number == num && !book.isPreference)
            {
                sb = book;
                break;
            }
        }
        return sb;
    }

    public SkillBook getSkillBookFromNum(int num, bool usePreference)
    {
        SkillBook sb = null;
        foreach (SkillBook book in ownedSkillBookArray)
        {
            if (book != null && book.number == num)
            {
                // usePreference true skips preferred books, like the one-argument overload; false
                // lets any book of the number be returned.
                if (usePreference && book.isPreference)
                {
                    continue;
                }
                sb = book;
                break;
            }
        }
        return sb;
    }

    /// <summary>
    /// Removes the first book with this id and its IdHelper entry; an unknown id changes nothing.
    /// </summary>
    public void removeSkillBookFromId(int id)
    {
        int idx = -1;
        int curIdx = 0;
        foreach (SkillBook book in ownedSkillBookArray)
        {
            if (book != null && book.id == id)
            {
                idx = curIdx;
                break;
            }
            curIdx++;
        }
        // The index is found first and removed afterwards, so the list is never changed during the
        // foreach.
        if (idx >= 0)
        {
            ownedSkillBookArray.RemoveAt(idx);
            IdHelper.Remove(id);
        }
    }

    /// <summary>
    /// Builds a book from the skill table without adding it; the skill lookup result is used
    /// directly.
    /// </summary>
    public SkillBook generateSbFromNum(int petid, int num)
    {
        SkillBook book = new SkillBook();
        book.id = petid;
        book.number = num;
        skill skillInfo = onApplicationLaunched.skillController.getSkill(num);
        book.level = skillInfo.skilllevel;
        book.name = skillInfo.name;
        book.rarity = skillInfo.skillrarity;
        book.description = skillInfo.remark;
        book.bookType = skillInfo.booktype;
        return book;
    }

    /// <summary>
    /// Starts from a level-1 static pet and overwrites level, stats and experience with the
    /// reward's values.
    /// </summary>
    public Pet generatePetFromLevelReward(LevelRewardPet petInfo)
    {
        Pet ans = this.generatePetFromNum(petInfo.ur_petid, petInfo.pet_num);
        ans.level = petInfo.pet_level;
        ans.att = petInfo.pet_attack;
        ans.HP = petInfo.pet_hp;
        ans.speed = petInfo.pet_speed;
        ans.cure = petInfo.pet_recover;
        ans.totalExp = petInfo.pet_exp;
        // Example: thresholds 4500 at level 10 and 5400 at level 11 with pet_exp 4800 give
        // currentExp 300 and currentMaxExp 900.
        ans.currentExp = ans.totalExp - getMaxExpWithPetAndLv(ans, ans.level);
        // currentMaxExp is recomputed only below the level cap.
        if (ans.maxLevel > ans.level)
        {
            ans.currentMaxExp = getMaxExpWithPetAndLv(ans, ans.level + 1) - getMaxExpWithPetAndLv(ans, ans.level);
        }
        if (petInfo.easySkill != null)
        {
            ans.slot = petInfo.easySkill.n;
        }

        if (petInfo.pet_add != null && petInfo.pet_add.Length == ADDITIONAL_PROPERTY_COUNT)
        {
            ans.additionalAtt = petInfo.pet_add[PropertyAdditionalType.ADDITIONAL_ATTACK];
            ans.additionalHP = petInfo.pet_add[PropertyAdditionalType.ADDITIONAL_HP];
            ans.additionalCure = petInfo.pet_add[PropertyAdditionalType.ADDITIONAL_RECOVER];
            ans.additionalSpeed = petInfo.pet_add[PropertyAdditionalType.ADDITIONAL_SPEED];
        }
        return ans;
    }

    /// <summary>
    /// Same pattern as generatePetFromLevelReward for a battle PetInfo, also taking slot directly
    /// from it.
    /// </summary>
    public Pet generatePetFromNum(PetInfo petinfo)
    {
        Pet ans = this.generatePetFromNum(petinfo.petid, petinfo.num);
        ans.level = petinfo.level;
        ans.HP = petinfo.hp;
        ans.cure = petinfo.recover;
        ans.att = petinfo.attack;
        ans.totalExp = petinfo.expValue;
        ans.currentExp = ans.totalExp - getMaxExpWithPetAndLv(ans, ans.level);
        if (ans.maxLevel > ans.level)
        {
            ans.currentMaxExp = getMaxExpWithPetAndLv(ans, ans.level + 1) - getMaxExpWithPetAndLv(ans, ans.level);
        }
        ans.speed = petinfo.speed;
        ans.slot = petinfo.slot;

        if (petinfo.adds != null && petinfo.adds.Length == ADDITIONAL_PROPERTY_COUNT)
        {
            ans.additionalAtt = petinfo.adds[PropertyAdditionalType.ADDITIONAL_ATTACK];
            ans.additionalHP = petinfo.adds[PropertyAdditionalType.ADDITIONAL_HP];
            ans.additionalCure = petinfo.adds[PropertyAdditionalType.ADDITIONAL_RECOVER];
            ans.additionalSpeed = petinfo.adds[PropertyAdditionalType.ADDITIONAL_SPEED];
        }
        return ans;
    }

    /// <summary>
    /// This method will generate a pet only has one available attribute.
    /// </summary>
    /// <returns>The pet from number.</returns>
    /// <param name="num">Number.</param>
    public Pet generatePetFromNum(int petid, int num)
    {
        // Builds a level-1 pet with minimum stats from static data, keeping the given server id;
        // an unknown number gives null.
        Pet ans = null;
        PetData data = null;
        if (petDataArray.TryGetValue(num, out data))
        {
            ans = new Pet();
            ans.id = petid;
            ans.number = num;
            ans.level = LEVEL_ONE;
            ans.enable = true;
            // Base stats use the table's minimum values rather than the per-level getters used
            // elsewhere.
            ans.HP = data.minHP;
            ans.att = data.minAtt;
            ans.cure = data.minCure;
            ans.curHp = ans.getHp();//初始化的时候，最大血等于当前的血
            //petInfo ....
            ans.lSkill = data.lSkill;
            ans.pSkill = new PassiveSkillInfo(data.pSkill, PASSIVE_LEVEL, 0);
            ans.name = data.name;
            ans.attribute = data.attribute;
            ans.rarity = data.rarity;
            ans.teamOverload = data.teamOverload;
            ans.size = data.size;
            ans.type = data.type;
            ans.maxLevel = data.maxLevel;
            ans.speed = data.getSpeed(ans.level);
            // The new pet has no experience inside level 1; totalExp holds the level-1 threshold.
            ans.currentExp = 0;
            ans.totalExp = data.getPrivotExp(ans.level);
            // At the level cap currentMaxExp is left at its default.
            if (ans.level < ans.maxLevel)
                ans.currentMaxExp = data.getPrivotExp(ans.level + 1);
        }
        return ans;
    }

    /// <summary>
    /// Moves the old pet's skills and slot count onto the evolved pet, and takes bonuses from the
    /// response when it holds exactly one entry with bonus data. The skill objects are shared with
    /// the old pet, not copied.
    /// </summary>
    public void generatePetFromOld(ref Pet newone, int oldone, PetEvolutionResponse response)
    {
        Pet oldOne = getPetObjectFromID(oldone);
        if (oldOne != null && oldOne.skills != null)
        {
            foreach (NegSkillInfo skill in oldOne.skills)
            {
                newone.skills.Add(skill);
            }
            newone.slot = oldOne.slot;
        }
        //the server will return the additionb after evolution
        if ((response != null) && response.data != null && (response.data.Length == 1) && response.data[0].add != null)
        {
            newone.additionalAtt = response.data[0].add[PropertyAdditionalType.ADDITIONAL_ATTACK];
            newone.additionalHP = response.data[0].add[PropertyAdditionalType.ADDITIONAL_HP];
            newone.additionalCure = response.data[0].add[PropertyAdditionalType.ADDITIONAL_RECOVER];
            newone.additionalSpeed = response.data[0].add[PropertyAdditionalType.ADDITIONAL_SPEED];
        }
    }

    /// <summary>
    /// Each id is looked up as a pet first and as a skill book only when no pet has it; unknown ids
    /// are ignored.
    /// </summary>
    public void removePet(int[] petIds)
    {
        if (petIds != null)
        {
            foreach (int id in petIds)
            {
                Pet p = getPetObjectFromID(id);
                if (p != null)
                {
                    RmPet(p);
                }
                else
                {
                    SkillBook sb = getSkillBookFromId(id);
                    if (sb != null)
                    {
                        RmSkillBook(sb);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Swaps an owned pet for a new one. The old entry leaves both the list and IdHelper, and the
    /// new pet is appended at the end through AddPet, so it does not take the old position.
    /// </summary>
    public void replaceWith(int oldPetid, Pet newOne)
    {
        int idx = getPetIndex(oldPetid);
        if (idx >= 0)
        {
            ownedPetsArray.RemoveAt(idx);
            IdHelper.Remove(oldPetid);
        }
        // Runs even when the old id was not found, so the new pet is added either way.
        AddPet(newOne);
    }

    /// <summary>
    /// Charges the coin fee for consuming a skill book; levels other than 1 and 2 use the level-3
    /// fee. The balance is clamped at zero, and an unknown book id charges nothing.
    /// </summary>
    public void eatingBookForFee(int skillbookId)
    {
        SkillBook sb = getSkillBookFromId(skillbookId);
        if (sb != null)
        {
            int eatingFee = 0;
            switch (sb.level)
            {
                case SkillBookLevelType.BOOK_LEVEL_1:
                    eatingFee = GameUtils.getSkillBookLevel1();
                    break;
                case SkillBookLevelType.BOOK_LEVEL_2:
                    eatingFee = GameUtils.getSkillBookLevel2();
                    break;
                default:
                    eatingFee = GameUtils.getSkillBookLevel3();
                    break;
            }
            onApplicationLaunched.playerController.ur_coin -= eatingFee;
            if (onApplicationLaunched.playerController.ur_coin < 0)
            {
                onApplicationLaunched.playerController.ur_coin = 0;
            }
        }
    }

    /// <summary>
    /// Only sends the sell request; the local list changes in Sell_OnResponse once the server
    /// answers.
    /// </summary>
    public void prepareSell(int[] PetIds)
    {
        if (PetIds != null)
        {
            onApplicationLaunched.networkEngine.httpEngine
                .sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.SELL_TO_NPC,
                new SellPetParam(onApplicationLaunched.playerController.ur_id, PetIds)));
        }
    }

    /// <summary>
    /// Removes the sold ids taken from the original request and adds the coin from the first
    /// response entry.
    /// </summary>
    public void Sell_OnResponse(Request request, SellPetResponse response)
    {
        if (response.status != Response.ERROR)
        {
            string tempParam = request.paramToJson();
            SellPetParam param = JsonReader.Deserialize<SellPetParam>(tempParam);
            removePet(param.petList);
            onApplicationLaunched.playerController.ur_coin += response.data[0].ur_coin;
        }
    }
    /// <summary>
    /// Sends the upgrade request; local changes happen later in Upgrade_OnResponse.
    /// </summary>
    public void prepareUpgrade(int up_petid, int[] foodIds, int type)
    {
        Pet[] foodPets = new Pet[foodIds.Length];
        for (int i = 0; i < foodIds.Length; i++)
        {
            foodPets[i] = getPetObjectFromID(foodIds[i]);
        }
        if (foodIds != null)
        {
            onApplicationLaunched.networkEngine.httpEngine
                .sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.PET_UPGRADE,
                new PetUpgradeParam(onApplicationLaunched.playerController.ur_id, up_petid, foodIds, type)));
        }
    }

    /// <summary>
    /// 补丁函数，用于arrayList的回包解析...
    /// </summary>
    /// <returns>The prepare upgrade.</returns>
    /// <param name="up_petid">Up petid.</param>
    /// <param name="foodIds">Food identifiers.</param>
    /// <param name="type">Type.</param>
    public Request getPrepareUpgrade(int up_petid, int[] foodIds, int type)
    {
        // Builds the same upgrade request as prepareUpgrade but returns it instead of sending it.
        Pet[] foodPets = new Pet[foodIds.Length];
        for (int i = 0; i < foodIds.Length; i++)
        {
            foodPets[i] = getPetObjectFromID(foodIds[i]);
        }
        PetUpgradeParam param = new PetUpgradeParam(onApplicationLaunched.playerController.ur_id, up_petid, foodIds, type);
        return RequestFactory.instanceHttpRequest(RequestType.PET_UPGRADE, param);
    }

    /// <summary>
    /// Replaces the pet's skills with the server's list, refreshes each of the four normal teams
    /// that contains the pet, then removes the consumed skill book.
    /// </summary>
    public void LearnSkill_OnResponse(Request request, SkillLearnResponse response)
    {
        if (response.status != Response.ERROR && response.data != null)
        {

            string tempParam = request.paramToJson();
            SkillLearnParam param = JsonReader.Deserialize<SkillLearnParam>(tempParam);
            Pet p = onApplicationLaunched.petController.getPetObjectFromID(param.pet_id);
            // Clearing first means the pet ends up with exactly the server's non-null skills.
            p.skills.Clear();
            foreach (NegSkillInfo info in response.data.own)//流程方面答案:retain find...
            {
                if (info != null)
                {
                    p.skills.Add(info);
                }
            }
            // 若在队伍当中就必须更新队伍当中的数据哈...
            if (myTeams[ORIGIONAL_NORMAL_TEAM].checkInTeam(param.pet_id))
            {
                myTeams[ORIGIONAL_NORMAL_TEAM].generateTeamData();
            }
            if (myTeams[ORIGIONAL_PlAY_WITH_FRIEND_TEAM].checkInTeam(param.pet_id))
            {
                myTeams[ORIGIONAL_PlAY_WITH_FRIEND_TEAM].generateTeamData();
            }

            if (myTeams[ORIGIONAL_GIFT_TEAM].checkInTeam(param.pet_id))
            {
                myTeams[ORIGIONAL_GIFT_TEAM].generateTeamData();
            }

            if (myTeams[ORIGIONAL_FVARIENT_TEAM].checkInTeam(param.pet_id))
            {
                myTeams[ORIGIONAL_FVARIENT_TEAM].generateTeamData();
            }

            // The book is removed only after the teams are refreshed; no coin fee is charged for
            // learning.
            removeSkillBookFromId(param.skill_id);
        }
    }

    /// <summary>
    /// Replaces the pet's skills with the server's list, then charges a fee for each consumed book
    /// and removes it.
    /// </summary>
    public void UpgradeSkill_OnResponse(Request request, SkillUpgradeResponse response)
    {
        if (response.status != Response.ERROR && response.data != null)
        {
            string tempParam = request.paramToJson();
            SkillUpgradeParam param = JsonReader.Deserialize<SkillUpgradeParam>(tempParam);
            Pet p = onApplicationLaunched.petController.getPetObjectFromID(param.pet_id);
            p.skills.Clear();
            UpgradeSkillInfo info = response.data;
            foreach (NegSkillInfo dragonSkill in info.own)//流程方面答案:retain find...
            {
                if (dragonSkill != null)
                {
                    p.skills.Add(dragonSkill);
                }
            }
            foreach (int id in param.skillIds)
            {
                // The fee must be charged before removal, because eatingBookForFee looks the book
                // up by id to read its level; after removal it would find nothing and charge
                // nothing.
                eatingBookForFee(id);
                removeSkillBookFromId(id);
            }
        }
    }
    /// <summary>
    /// 我们在服务端协议配置了宠物可能出现的最小级别 - 1
    /// </summary>
    /// <param name="response">Response.</param>
    public void Upgrade_OnResponse(Request request, PetUpgradeResponse response)
    {
        // Applies an upgrade result that holds exactly one entry; any other length is ignored.
        if (response.status != Response.ERROR && response.data != null && response.data.Length == 1)
        {
            string tempParam = request.paramToJson();
            PetUpgradeParam param = JsonReader.Deserialize<PetUpgradeParam>(tempParam);
            int petid = param.up_petid;
            Pet p = null;
            p = getPetObjectFromID(petid);
            // Type 1 updates level, experience and bonuses; any other type only replaces the
            // passive skill with the server's id, level and experience.
            if (param.type == 1)
            {
                p.level = response.data[0].level;
                p.totalExp = response.data[0].expValue;
                p.currentExp = calculateCurExp(p.number, p.totalExp, p.level);
                p.updatePet();
                if (response.data[0].add != null && response.data[0].add.Length > 0)
                {
                    p.additionalHP = response.data[0].add[PropertyAdditionalType.ADDITIONAL_HP];
                    p.additionalAtt = response.data[0].add[PropertyAdditionalType.ADDITIONAL_ATTACK];
                    p.additionalCure = response.data[0].add[PropertyAdditionalType.ADDITIONAL_RECOVER];
                    p.additionalSpeed = response.data[0].add[PropertyAdditionalType.ADDITIONAL_SPEED];
                }
            }
            else
            {
                // The server's skill, skl and skexp become the new passive skill's id, level and
                // experience.
                p.pSkill = new PassiveSkillInfo(response.data[0].skill, response.data[0].skl, response.data[0].skexp);
            }

            // 若在队伍当中就必须更新队伍当中的数据哈...
            if (myTeams[ORIGIONAL_NORMAL_TEAM].checkInTeam(petid))
            {
                myTeams[ORIGIONAL_NORMAL_TEAM].generateTeamData();
            }
            if (myTeams[ORIGIONAL_PlAY_WITH_FRIEND_TEAM].checkInTeam(petid))
            {
                myTeams[ORIGIONAL_PlAY_WITH_FRIEND_TEAM].generateTeamData();
            }

            if (myTeams[ORIGIONAL_GIFT_TEAM].checkInTeam(petid))
            {
                myTeams[ORIGIONAL_GIFT_TEAM].generateTeamData();
            }

            if (myTeams[ORIGIONAL_FVARIENT_TEAM].checkInTeam(petid))
            {
                myTeams[ORIGIONAL_FVARIENT_TEAM].generateTeamData();
            }

            // Material pets listed in the request are removed after the teams are refreshed.
            if (param.mat_petList != null)
            {
                removePet(param.mat_petList);
            }
            // The coin balance is clamped at zero. Example: 500 coin with needcoin 800 leaves 0.
            onApplicationLaunched.playerController.ur_coin = onApplicationLaunched.playerController.ur_coin <= response.data[0].needcoin ? 0 : onApplicationLaunched.playerController.ur_coin - response.data[0].needcoin;
        }
    }
    /// <summary>
    /// Replaces an evolved pet with a new one built from the evolution target number and the
    /// server's new id, carrying over skills, slot and bonuses, then removes the materials and puts
    /// the new pet into the four normal teams.
    /// </summary>
    public void Evolution_OnResponse(Request request, PetEvolutionResponse response)
    {
        if (response.status != Response.ERROR && response.data != null && response.data.Length == 1)
        {
            string tempParam = request.paramToJson();
            PetEvolutionParam param = JsonReader.Deserialize<PetEvolutionParam>(tempParam);
            int petid = param.var_petid;
            // Must happen before replaceWith, because it finds the static data through the old
            // pet's id in the owned list.
            PetData data = getPetDataFromId(petid);
            int number = data.evoToNumber;
            int req_petid = response.data[0].ur_petid;
            // The evolved pet starts as a level-1 pet with minimum stats; only passive skill,
            // skills, slot and bonuses are added afterwards.
            Pet p = generatePetFromNum(req_petid, number);
            //LSkill value is not suitable to assign this way
            if (response.data[0].easySkill != null && response.data[0].easySkill.com != null)
            {
                p.pSkill = response.data[0].easySkill.com;
            }
            generatePetFromOld(ref p, petid, response);
            p.isNew = true;
            // The new id is recorded as unseen and saved to prefs as a new array.
            onApplicationLaunched.playerController.manual.lastedPets.Add(req_petid);
            onApplicationLaunched.playerController.prefs.lastedPets = onApplicationLaunched.playerController.manual.lastedPets.ToArray();
            // The owned list swaps the old pet for the new one, which is appended at the end.
            replaceWith(petid, p);
            removePet(param.mat_petList);
            // Each of the four normal teams replaces the old id with the new pet.
            myTeams[0].replaceWith(petid, p);
            myTeams[1].replaceWith(petid, p);
            myTeams[2].replaceWith(petid, p);
            myTeams[3].replaceWith(petid, p);
            //cost the game money...
            onApplicationLaunched.playerController.ur_coin -= response.data[0].needcoin;
        }
    }
    /// <summary>
    /// 这个方法用于服务端处理宠物等绝对数据...
    /// </summary>
    /// <param name="request">Request.</param>
    /// <param name="response">Response.</param>
    public void GetKakaoInvitationGift_OnResponse(Request request, InviteKakaoGiftResponse response)
    {
        // Applies invitation rewards, then marks the matching invitation step as received.
        if (response.status != Response.ERROR && response.data != null)
        {
            if (response.data.co != null && response.data.co.Length > 0)
            {
                // The server sends the new absolute stone total; the old value is saved to turn
                // co[0] into a difference.
                int originalStone = onApplicationLaunched.playerController.ur_stone;
                onApplicationLaunched.playerController.ur_stone = response.data.co[0];
                // Example: 300 stones before and co[0] 450 leaves ur_stone 450 and co[0] 150, so
                // code reading the response later sees the gain.
                response.data.co[0] = response.data.co[0] - originalStone;
            }

            if (response.data.p != null && response.data.p.Length > 0)
            {
                int petCount = response.data.p.Length;
                for (int i = 0; i < petCount; i++)
                {
                    Gambling p = response.data.p.GetValue(i) as Gambling;
                    if (p != null)
                    {
                        if (p.pet_num >= SKILL_BOOK_NUMBER_MIN && p.pet_num < SKILL_BOOK_NUMBER_MAX)
                        {
                            addSkillBook(p);
                        }
                        else if (p.pet_num > 0 && p.pet_num < PowerBottle.POWER_BOTTLE_NUMBER_MIN)
                        {
                            addNetPet(p);
                        }
                        else if (p.pet_num >= PowerBottle.POWER_BOTTLE_NUMBER_MIN)
                        {
                            onApplicationLaunched.playerController.add_PowerBottle(p.pet_num, p.pet_level);
                        }
                    }
                }
            }
            //匹配之前储存的host...
            string tempParam = request.paramToJson();
            InviteKakaoGiftParam param = JsonReader.Deserialize<InviteKakaoGiftParam>(tempParam);
            if (param != null)
            {
                // Marks only the first entry whose inv_count equals the level in the request.
                for (int i = 0; i < KakaoInvatationGiftManager.getInstance().privote.Count; i++)
                {
                    if (KakaoInvatationGiftManager.getInstance().privote[i].inv_count == param.lv)
                    {
                        KakaoInvatationGiftManager.getInstance().privote[i].hasGotten = true;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies a won battle: sale info, auto-battle count, dropped pets and books, the quick-win
    /// fee, friendship gain, player level and currency, then the change values for the result
    /// screen. Nothing happens unless the response holds exactly one data entry.
    /// </summary>
    public void WinBattle_OnResponse(Request request, WinBattleReponse response)
    {
        if (response.status != Response.ERROR && response.data != null && response.data.Length == 1)
        {
            if (response.onSale != null && response.onSale.d != null)
            {
                OnSale.getInstance().initialize(response.onSale.d, response.onSale.n);
            }
            PlayerController pctroller = onApplicationLaunched.playerController;
            // A quick win does not update the auto-battle count.
            if (request.Type != RequestType.QUICK_WIN)
            {
                pctroller.autoBattleCount = response.data[0].te;
            }
            // Drops are routed by number; power-bottle numbers are ignored in this handler.
            foreach (PetInfo info in response.Pets)
            {
                if (info.num >= SKILL_BOOK_NUMBER_MIN && info.num < SKILL_BOOK_NUMBER_MAX)
                {
                    SkillBook sb = generateSbFromNum(info.petid, info.num);
                    sb.level = info.level;
                    sb.isNew = true;
                    pctroller.manual.lastedSkillbook.Add(info.petid);
                    pctroller.prefs.lastedSkillbook = pctroller.manual.lastedSkillbook.ToArray();
                    AddSkillBook(sb);
                }
                else if (info.num > 0 && info.num < PowerBottle.POWER_BOTTLE_NUMBER_MIN)
                {
                    Pet p = generatePetFromNum(info);
                    p.isNew = true;
                    pctroller.manual.lastedPets.Add(info.petid);
                    pctroller.prefs.lastedPets = pctroller.manual.lastedPets.ToArray();
                    bool updateState = false; //在手中多了一片宠物，在pet的光볼显示中更新一下根本不需要
                    // Battle drops skip the status write in AddPet.
                    AddPet(p, updateState);
                }
            }
            //cost the game money...付了奖励以后，再支付报酬...
            if (request.Type == RequestType.QUICK_WIN)
            {
                // The quick-win fee is charged after the rewards are added and is not clamped.
                pctroller.ur_stone -= GameUtils.getQuickWinFee();
            }
            string tempParam = request.paramToJson();
            WinBattleParam param = JsonReader.Deserialize<WinBattleParam>(tempParam);
            if (param != null)
            {
                if (param.flag == BattleHelper.FRIEND)
                {
                    pctroller.ur_fvalue += GameUtils.gainFromFriend();
                }
                else if (param.flag == BattleHelper.STRANGER)
                {
                    pctroller.ur_fvalue += GameUtils.gainFromStranger();
                }
                //当前的数值不能大于 10000
                pctroller.ur_fvalue = pctroller.ur_fvalue <= 10000 ? pctroller.ur_fvalue : 10000;
            }

            //升级操作...
            int overload = pctroller.levelController.getCurrentOverload(pctroller.ur_level);
            // Overload and power for the old level are read before any change so the increases
            // shown afterwards can be computed.
            int power = pctroller.levelController.getCurrentPower(pctroller.ur_level);
            int _expend = pctroller.ur_expand_friend;
            // Overload and power are recomputed only when the level rises.
            if (response.data[0].ur_level > pctroller.ur_level)
            {
                pctroller.teamOverload = pctroller.levelController.getCurrentOverload(response.data[0].ur_level);
                pctroller.ur_power = pctroller.levelController.getCurrentPower(response.data[0].ur_level);

                //处理vip形象的数据...
                if (response.data[0].ur_level >= GameUtils.getVipFromLevel() && pctroller.ur_vip < 1)
                {
                    // Crossing the VIP level for a non-VIP player sets VIP 1 and sets the extra
                    // friend slots.
                    pctroller.ur_vip = 1;
                    pctroller.ur_expand_friend = GameUtils.getFdNumFromVip();
                }
            }

            //更新数据走势面板...
            TALVENODataManager.getInstance().mOverLoadAdd = pctroller.teamOverload - overload;
            // Example: power 50 before and 55 after the level rise gives 5; without a level rise
            // it gives 0.
            TALVENODataManager.getInstance().mPowerIsAdd = pctroller.ur_power - power;
            TALVENODataManager.getInstance().mOldPlayerLevel = pctroller.ur_level;
            // Read before ur_level changes, since getMaxFriendCount depends on the player's state.
            int haveMaxFriend = pctroller.getMaxFriendCount();
            pctroller.ur_level = response.data[0].ur_level;
            // Recomputed after the new level is stored.
            pctroller.maxfriend = pctroller.getMaxFriendCount();
            pctroller.ur_exp = response.data[0].ur_exp;
            pctroller.ur_coin += response.data[0].gainCoin;
            pctroller.ur_stone += response.data[0].gainStone;
            pctroller.totalGiftPoint += response.data[0].genius;
            // Sum of the two friend-limit increases. Example: maxfriend 30 to 35 and extra slots 0
            // to 5 give 10.
            TALVENODataManager.getInstance().mFriendNumAdd = pctroller.maxfriend - haveMaxFriend + pctroller.ur_expand_friend - _expend;
            TALVENODataManager.getInstance().mGiftPointAdd = response.data[0].genius;
            //Genius 等级提升的时候胸怀的属性会改变
            //补丁代码
            if (myTeams[0] != null) { myTeams[0].enlargePetTeam(); }
            if (myTeams[1] != null) { myTeams[1].enlargePetTeam(); }
            if (myTeams[2] != null) { myTeams[2].enlargePetTeam(); }
            if (myTeams[3] != null) { myTeams[3].enlargePetTeam(); }
        }
    }
    /// <summary>
    /// Sends the evolution request; local changes happen later in Evolution_OnResponse.
    /// </summary>
    public void prepareEvolution(int petid, int[] matIds)
    {
        Pet[] matPets = new Pet[matIds.Length];
        for (int i = 0; i < matIds.Length; i++)
        {
            matPets[i] = getPetObjectFromID(matIds[i]);
        }
        onApplicationLaunched.networkEngine.httpEngine
            .sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.PET_EVOLUTION,
            new PetEvolutionParam(onApplicationLaunched.playerController.ur_id, petid, matIds)));
    }

    /// <summary>
    /// Fills the PvP team at index only when its team_id is zero or less, so a PvP team that
    /// already has an id is never overwritten. Members are clones of team 1's members.
    /// </summary>
    public void fullfillPVPTeam(int id, int type, int rank = 0, int index = 0)
    {
        if (pvpTeam[index].team_id <= 0)
        {
            PetTeam tempTeam = pvpTeam[index];
            tempTeam.team_id = id;
            tempTeam.rank = rank;
            tempTeam.team_type = type;
            // getMemberCopy clones each member, so later edits to the PvP team do not change team
            // 1.
            tempTeam.setMember(0, getMemberCopy(1, 0), false);
            tempTeam.setMember(1, getMemberCopy(1, 1), false);
            tempTeam.setMember(2, getMemberCopy(1, 2), false);
            tempTeam.setMember(3, getMemberCopy(1, 3), false);
            if (GiftBattle.openFivePet())
            {
                tempTeam.setMember(4, getMemberCopy(1, 4), false);
            }
            pvpTeam[index] = tempTeam;

            // Enlarged before generateTeamData so the team data covers the full slot count.
            tempTeam.enlargePetTeam();
            tempTeam.generateTeamData();
            GeneralDebugger.ConsoleDebug(JsonWriter.Serialize(tempTeam));
        }
    }
#region single module
    /// <summary>
    /// volatile pairs with the lock in CreateInstance so other threads see a fully built instance.
    /// </summary>
    private static volatile PetDataController _instance = null;
    private static readonly object lockHelper = new object();
    #region CONTRUCTORY...
    /// <summary>
    /// Creates all collections and teams, then loads static data; loadEvoMaterial must come before
    /// loadStaticPetData, whose rows look up evolution materials in evoMatTable.
    /// </summary>
    private PetDataController() //constructory...
    {
        petDataArray = new Dictionary<int, PetData>();
        ownedPetsArray = new ArrayList();
        evoMatTable = new Hashtable();
        ownedSkillBookArray = new List<SkillBook>();
        dic_PetIllustrations = new Dictionary<int, PetIllustrationsData>();
        // Every normal team slot gets an empty PetTeam, so team lookups by index do not meet null.
        myTeams = new PetTeam[PetTeam.MAX_TEAM_COUNT];
        for (int i = 0; i < PetTeam.MAX_TEAM_COUNT; i++)
        {
            myTeams[i] = new PetTeam();
        }
        // pvpTeamCount is 1, so exactly one PvP team is created.
        pvpTeam = new PetTeam[pvpTeamCount];
        for (int i = 0; i < pvpTeamCount; i++)
        {
            pvpTeam[i] = new PetTeam();
        }
        _id = 0;
        loadEvoMaterial();
        loadStaticPetData();
        // The status controller is fetched and loaded last, after the pet tables exist.
        statusCtrl = PetStatusController.getInstance();
        statusCtrl.load();
    }
    #endregion

#endregion
}
