
public class BattleData {
	public const int BATTLE_PVE = 1;
	public const int BATTLE_PVP = 2;
	
	public TechBattleInitData InitData;
	public int[] selfPaCast;//T PVP右手
	public int[] enemyPaCast;//T PVP左手
	public Skill_Round[] selfPaSkillRound;
	public Skill_Round[] enemyPaSkillRound;
	public int status;
	public int curRound;//当前回合
	public int curWave;//当前波次
	public BattleResponse battleResp;//战斗结束后的记录
	public PetTeam selfTeam;//自己宠物队伍
	public Pet[] enemyTeam;//对方宠物队伍

	public SubDungeons subDungeons;
	/*障碍掉落，需要表现出来加到界面显示*/
	public int item_egg_count;
	public int item_power_count;
	public int item_box_count;
	public int item_coin;
	public int exp;
	
	public int AttackTimeInRound;//一个回合里面该怪可以攻击的次数

	public int auto;//是否使用战斗策略 0不使用
	//策略中会引用到的变量
	//（如果目标宠物吐珠方式repeat_for_pet 且 吐珠数回合数达到pet_pearl_turn_num
	//或者目标宠物吐珠方式为repeat_out 且 吐珠数达到repeat_out_num 清空珠子）
	public int isFriendOrStranger; // -1：敌人无限  0：都没有  1：自己无限
	/// <summary>
	/// Holds -1 for the enemy, 0 to 5 for own slots, 7 for friend or stranger skills and 8 for pet
	/// equipment effects.
	/// </summary>
	public int[] whoCast; //播放技能所在角色 -1表示敌人，0~5表示己方，7表示友情和陌生人技能， 8表示宠物装备技能效果
	public int[] changePealWho;//换珠操作者是谁，-1表示敌人，0~5表示己方宠物位置
	public Skill_Round[] skillRound;//技能播放数据
	public Skill_Round[] durSkill;//持续技能播放数据
	public Player assistant;//援护信息
	//晶化处理后的珠子
	public int[] pearlList;
	public StageData stage;

	/// <summary>
	/// Defaults to PVE, so a battle that never sets this reads its dungeon from InitData.
	/// </summary>
	public int battleType = BATTLE_PVE;
	/// <summary>
	/// Counts only eggs, power items and boxes; coins and experience are excluded.
	/// </summary>
	public int getItemCount(){
		return item_egg_count + item_power_count + item_box_count;
	}
	
	public int getCoin(){
		return item_coin;
	}

	/// <summary>
	/// In PVE the dungeon comes from InitData, so InitData must be set; in PVP the subDungeons
	/// field is returned and may be null.
	/// </summary>
	public SubDungeons getSubDungeons() {
		if (battleType == BATTLE_PVE)
			return InitData.subDungeons;
		else
			return subDungeons;
	}

	public OurPetInfomation[] myOurPetInfomation;//己方宠物数据信息
	public EnemyPetInfomation[] myEnemyPetInfomation;//敌方宠物数据信息

	/*冰冻宠物，不能移动与施放技能*/
	public float[] cubeWeight;
	public bool inHalt;
	public float lastTime;
	public float maxTime;

	/*敌人能攻击的位置，限制敌人施放技能的效果*/
	public BanEnemyPosItem[] banEnemyPos;

}
