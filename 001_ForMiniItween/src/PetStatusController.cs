/*
 * Keeps per-item display flags (favorite, new and a numeric status) for pets, skill books and
 * friends, and saves them through SharedPrefs. PetStatusController is a lazily created singleton
 * that holds a dictionary of PetStatusData keyed by pet number. load fills that dictionary from
 * the stored PetStatus_DB, and savePetStatus merges new entries into it, with a lower status
 * number taking priority. Dispose copies owned pets, skill books, friends and the dictionary into
 * the DB, and writes the DB out unless cache is true. SufferAtt is a plain container for attack
 * data that its constructors fill.
 */
using System.Collections.Generic;
using System.Collections;

public class SufferAtt
{
    public int BattleType;
    public Pet attacker;
    public float damage;
    public skill whatSkill;
    public Effect enemyEffect;
    public EnemyCastSkill enemySkill;
    public PetTeam selfTeam;
    public AttackParameter param;
    public Property_Type attcker_type = Property_Type.NONE;
	
    public SufferAtt()
    {
    }
	
    public SufferAtt(skill skill, Effect eff)
    {
        this.whatSkill = skill;
        this.enemyEffect = eff;
    }
    /// <summary>
    /// Fields that a constructor does not set keep their defaults, and attcker_type stays NONE on
    /// every overload.
    /// </summary>
    public SufferAtt(Pet attacker, float damage, PetTeam selfTeam, AttackParameter param, int BattleType=1)
    {
        this.attacker = attacker;
        this.damage = damage;
        this.selfTeam = selfTeam;
        this.param = param;
        this.BattleType = BattleType;
    }
    public SufferAtt(PetTeam selfTeam, AttackParameter param, int BattleType=1)
    {
        this.selfTeam = selfTeam;
        this.param = param;
        this.BattleType = BattleType;
    }
}


public class PetStatusData {
	public int favorite;
	public int lasted;
	public int status;
	public int pet_id;
	public int pet_num;
	
	public PetStatusData ()
	{
	}
	
	/// <summary>
	/// The two booleans are stored as 1 or 0, and update in PetStatus_DB turns them back into
	/// booleans by testing for exactly 1.
	/// </summary>
	public PetStatusData (int petId, int petNum, int status, bool isNew, bool isPreference)
	{
		if (isPreference) {
			this.favorite = 1;
		} else {
			this.favorite = 0;
		}
		
		if (isNew) {
			this.lasted = 1;
		} else {
			this.lasted = 0;
		}
		
		this.pet_id = petId;
		this.pet_num = petNum;
		this.status = status;
	}
}

public class PetStatus_DB {
	public PetStatusData[] petStatictisArray;
	public PetStatusData[] petStatusArray;
	public PetStatusData[] skillStatusArray;
	public PetStatusData[] friendArray;
	
	public PetStatus_DB ()
	{
	}
	
	/// <summary>
	/// Each array is replaced only when its source is non-null, so a null source leaves that array
	/// as it was. Friends are stored with number -1 and status -1, keeping only the id and the
	/// favorite flag. Passing cache as true refreshes the arrays in memory without writing them.
	/// </summary>
	public void saveToFile (ArrayList petData, List<SkillBook> skillData, List<FriendList> fdList, Dictionary<int, PetStatusData> petStatusDic, bool cache)
	{
		List<PetStatusData> catchData = new List<PetStatusData>();
		List<PetStatusData> skillStatuslist = new List<PetStatusData>();
		List<PetStatusData> friendStatuslist = new List<PetStatusData>();
		List<PetStatusData> allPetStatusList = new List<PetStatusData>();
		if (petData != null) {
			foreach (Pet pet in petData) {
				catchData.Add (new PetStatusData (pet.id, pet.number, pet.curStatus, pet.isNew, pet.isPreference));
			}
			this.petStatusArray = catchData.ToArray ();
		}
		if (skillData != null) {
			foreach (SkillBook sb in skillData) {
				skillStatuslist.Add (new PetStatusData (sb.id, sb.number, sb.curStatus, sb.isNew, sb.isPreference));
			}
			this.skillStatusArray = skillStatuslist.ToArray ();
		}
		if (fdList != null) {
			foreach (FriendList friend in fdList) {
				friendStatuslist.Add (new PetStatusData (friend.ur_id, -1, -1, false, friend.isPreference));
			}
			this.friendArray = friendStatuslist.ToArray ();
		}
		if (petStatusDic != null) {
			foreach (PetStatusData data in petStatusDic.Values) {
				allPetStatusList.Add (data);
			}
			this.petStatictisArray = allPetStatusList.ToArray ();
		}
		if( !cache )
			saveToFile ();
	}
	
	private void saveToFile ()
	{
		SharedPrefs sharedPrefs = SharedPrefs.getInstance ();
		// Passes the same arguments to saveValue as the list overload does, so both write the
		// whole object the same way.
		sharedPrefs.saveValue (this, 5, true);
	}
	
	private void saveToFile (List<PetStatusData> petData, List<PetStatusData> skillData)
	{
		if (petData != null) {
			this.petStatusArray = petData.ToArray ();
			this.skillStatusArray = skillData.ToArray ();
			SharedPrefs sharedPrefs = SharedPrefs.getInstance ();
			sharedPrefs.saveValue (this, 5, true);
		}
	}

	//從檔案讀取狀態
	public void loadFromFile ()
	{
		// friendArray is not copied from the loaded object, so it keeps whatever value it already
		// had in memory.
		SharedPrefs sharedPrefs = SharedPrefs.getInstance ();
		PetStatus_DB petstatusdb = sharedPrefs.loadPetStatus (true);
		if (petstatusdb != null) {
			this.petStatusArray = petstatusdb.petStatusArray;
			this.skillStatusArray = petstatusdb.skillStatusArray;
			this.petStatictisArray = petstatusdb.petStatictisArray;
		}
		
	}
	/*
	 * 這裡是使用玩家的資料update 狀態
	 */
	public void update (ref ArrayList PetData, ref List<SkillBook> skillData)
	{
		// Keyed by pet_id. When ids repeat, the first entry wins and later ones are ignored.
		Dictionary<int,PetStatusData> petStatusDic = new Dictionary<int, PetStatusData> ();
		if (this.petStatusArray != null) {
			foreach (PetStatusData petStatus in this.petStatusArray) {
				if (!petStatusDic.ContainsKey (petStatus.pet_id)) {
					petStatusDic.Add (petStatus.pet_id, petStatus);
				}
			}
		}
		
		Dictionary<int,PetStatusData> skillStatusDic = new Dictionary<int, PetStatusData> ();
		if (this.skillStatusArray != null) {
			foreach (PetStatusData skillStatus in this.skillStatusArray) {
				if (!skillStatusDic.ContainsKey (skillStatus.pet_id)) {
					skillStatusDic.Add (skillStatus.pet_id, skillStatus);
				}
			}
		}

		//抓到每一頁的狀態
		foreach (Pet pet in PetData) {
			PetStatusData petStatus;
			// Pets with no stored entry keep their current flags untouched.
			if (pet != null && petStatusDic.TryGetValue (pet.id, out petStatus)) {
				update (pet, petStatus);
			}
		}
		
		foreach (SkillBook sb in skillData) {
			PetStatusData skillStatus;
			if (sb != null && skillStatusDic.TryGetValue (sb.id, out skillStatus)) {
				update (sb, skillStatus);
			}
		}
		GeneralDebugger.ConsoleDebug ("####### UPDATE ALL PET STATUS IS OK !!! #######");
	}
	
	private void update (Pet pet, PetStatusData data)
	{
		if (pet != null && data != null) {
			// Any favorite value other than 1 counts as false, and the same holds for lasted
			// below.
			pet.isPreference = data.favorite == 1 ? true : false;
			pet.isNew = data.lasted == 1 ? true : false;
			pet.curStatus = data.status;
		}
	}
	
	private void update (SkillBook sb, PetStatusData data)
	{
		if (sb != null && data != null) {
			sb.isPreference = data.favorite == 1 ? true : false;
			sb.isNew = data.lasted == 1 ? true : false;
			sb.curStatus = data.status;
		}
	}
}

public class PetStatusController
{
	private PetStatus_DB db;
	
	/// <summary>
	/// Created on the first getInstance call and shared by every later caller.
	/// </summary>
	private static PetStatusController petStatusCtrl;
	
	/// <summary>
	/// Keyed by pet number, not by the pet_id used in PetStatus_DB.update.
	/// </summary>
	private Dictionary<int, PetStatusData> petStatusDic = new Dictionary<int, PetStatusData> ();
	
	private PetStatusController ()
	{
		db = new PetStatus_DB ();
 	}
	
	//打開所有主人擁有寵物的狀態
	private void update ()
	{
		// Records each owned pet with status 1, which can mark it new as worked out in
		// savePetStatus.
		foreach (Pet pet in onApplicationLaunched.petController.ownedPetsArray) {
			if (pet != null) {
				savePetStatus (pet.number, 1);
			}
		}
	}
	
	public static PetStatusController getInstance ()
	{
		if (petStatusCtrl == null) {
			petStatusCtrl = new PetStatusController ();
		}
		return petStatusCtrl;
	}
	
	public void Dispose (bool cache)
	{
	 	db.saveToFile (onApplicationLaunched.petController.ownedPetsArray, onApplicationLaunched.petController.ownedSkillBookArray, onApplicationLaunched.playerController.friendCtrl.FdList, petStatusDic, cache);
	}
	
	public void Update ()
	{
		// Stored flags are applied to owned items first, and only then is every owned pet recorded
		// with status 1.
		db.update(ref onApplicationLaunched.petController.ownedPetsArray, ref onApplicationLaunched.petController.ownedSkillBookArray);
		update ();
	}
	
	public void load ()
	{
		db.loadFromFile ();
		// Adds to the existing entries without clearing them, and a pet number already present
		// keeps its current entry.
		if (db.petStatictisArray != null) {
			foreach (PetStatusData ps in db.petStatictisArray) {
				if (ps != null && !petStatusDic.ContainsKey (ps.pet_num)) {
					petStatusDic.Add (ps.pet_num, ps);
				}
			}
		}
	}
	
	public void savePetStatus (int pet_num, int status)
	{
		// Any status other than 1 always gives isnew false. With status 1, a stored status of 2
		// gives true because 2 > 1. A stored status of 1 gives false, and a missing record gives
		// true.
		bool isnew = false;
		PetStatusData ps;
		//只有 status 為 1 時改才有可能一開始為 not new
		if (status == 1) {
			ps = getPetStatus (pet_num);
			if (ps != null) {
				//如果新狀態的 status 優先權高才 new == true
				if (ps.status > status) {
					isnew = true;
				} else {
					isnew = false;
				}
			} else { //ps == null 表示資料庫根本不存在這個卡 == new == true
				isnew = true;
			}
		}
		PetStatusData data = new PetStatusData (-1, pet_num, status, isnew, false);

		// A lower status replaces the whole entry. For example, stored 2 and new 1 store the new
		// record with lasted 1. Otherwise only lasted changes, so stored 1 and new 1 leave status
		// 1 and set lasted to 0.
		if (petStatusDic.ContainsKey (pet_num)) {
			if (petStatusDic[pet_num].status > status)
				petStatusDic[pet_num] = data;
			else
				petStatusDic [pet_num].lasted = isnew ? 1 : 0;
		} else {
			petStatusDic.Add (pet_num, data);
		}
	}
	
	public PetStatusData getPetStatus (int pet_num)
	{
		PetStatusData ps = null;
		// Types 7 and 8 with no entry get a fresh record with status 2 that is not added to the
		// dictionary, so each call builds a new one. Any other missing number returns null.
		if (petStatusDic.TryGetValue (pet_num, out ps)) {
			return ps;
		} else {
			PetData baseData = onApplicationLaunched.petController.getPetDataFromNum (pet_num);
			if( baseData != null ){
				if (baseData.type == 8 || baseData.type == 7) {
					PetStatusData data = new PetStatusData (-1, pet_num, 2, false, false);
					return data;
				}
			}
			return null;
		}
	}
}
