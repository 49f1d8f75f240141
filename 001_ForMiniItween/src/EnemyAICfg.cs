/*
 * Holds one enemy AI instruction's settings and its runtime cast state, and decides on each call
 * whether a skill is cast. createAICfgFrom builds it from an AiIns. canCastSKill is then called
 * repeatedly and counts down a cooldown set by generateCastSkillCd, which also has
 * generateCastSkill choose the next skill in advance. Casting ends once castCnt reaches
 * maxCastCnt.
 */
using System.Collections.Generic;

public class EnemyAICfg
{
	public int incId;

	public string incName;

	public int enterConId;

	public int outConId;

	public int firstCD;

	public int triggerRate;

	public int normalCD;

	public int maxCastCnt;

	public ConParameter enterConPara;

	public ConParameter outConPara;

	public bool beEnter;

	public bool beOver;

	public bool bePassFirstCd;

	public int castCnt;

	public List<List<EnemySkill>> skillCfg = new List<List<EnemySkill>>();

	public int castSkillIndex;

	public int castSkillCd = -1;

	public int castSkillType = -1;

	public bool caledCastSkill;

	public bool canCastSKill(ref int castSkill)
	{
		castSkill = -1;
		if (!this.beEnter || this.beOver)
		{
			return false;
		}
		// The first active call only arms the first cooldown and casts nothing.
		if (this.castSkillCd == -1)
		{
			this.generateCastSkillCd(true);
			return false;
		}
		this.castSkillCd--;
		if (this.castSkillCd <= 0)
		{
			castSkill = this.getNextCastSkillId();
			this.castCnt++;
			if (this.castCnt >= this.maxCastCnt)
			{
				this.beOver = true;
			}
			else
			{
				this.generateCastSkillCd(false);
			}
			return true;
		}
		return false;
	}

	public void generateCastSkillCd(bool beGenerateFirstCast)
	{
		if (beGenerateFirstCast)
		{
			this.bePassFirstCd = true;
			this.castSkillCd = this.firstCD;
		}
		else
		{
			this.castSkillCd = this.normalCD;
		}
		// Adds one to the cooldown for each failed happen roll before the first success.
		int i = 0;
		while (!PseudoRandom.getInstance().happen(this.triggerRate * 10))
		{
			i++;
		}
		this.castSkillCd += i;
		if (this.castSkillCd == 0)
		{
			this.castSkillCd++;
		}
		this.generateCastSkill();
	}

	public void generateCastSkill()
	{
		// Groups are used in rotation: from the initial -1, the first call picks group 0, then
		// group 1, wrapping at the group count.
		this.castSkillType = (this.castSkillType + 1) % this.skillCfg.Count;
		List<EnemySkill> list = this.skillCfg[this.castSkillType];
		int i = 0;
		foreach (EnemySkill current in list)
		{
			i += current.triggerRate;
		}
		int num = PseudoRandom.getInstance().next(i);
		this.castSkillIndex = 0;
		i = 0;
		// This is a weighted pick. With weights 3 and 5 (total 8), num 2 breaks at the second
		// check with index 1, which is decremented to 0. Num 4 runs out the loop at index 2,
		// giving 1.
		foreach (EnemySkill current2 in list)
		{
			if (num < i)
			{
				break;
			}
			i += current2.triggerRate;
			this.castSkillIndex++;
		}
		this.castSkillIndex--;
		this.caledCastSkill = true;
	}

	public int getNextCastSkillId()
	{
		// Valid only after generateCastSkill has set castSkillType and castSkillIndex.
		return this.skillCfg[this.castSkillType][this.castSkillIndex].skillId;
	}

	public static EnemyAICfg createAICfgFrom(AiIns ins)
	{
		EnemyAICfg enemyAICfg = new EnemyAICfg();
		enemyAICfg.incId = ins.incId;
		enemyAICfg.incName = ins.incName;
		enemyAICfg.enterConId = ins.enterConId;
		enemyAICfg.outConId = ins.outConId;
		enemyAICfg.firstCD = ins.firstCD;
		enemyAICfg.triggerRate = ins.triggerRate;
		enemyAICfg.normalCD = ins.normalCD;
		enemyAICfg.maxCastCnt = ins.maxCastCnt;
		enemyAICfg.enterConPara = ins.enterPara;
		enemyAICfg.outConPara = ins.outParam;
		int[][] skillId = ins.skillId;
		for (int i = 0; i < skillId.Length; i++)
		{
			int[] array = skillId[i];
			int num = array.Length;
			List<EnemySkill> list = new List<EnemySkill>();
			// Each inner array is read as consecutive value pairs for EnemySkill, and an odd
			// trailing value is dropped.
			for (int j = 0; j < num / 2; j++)
			{
				list.Add(new EnemySkill(array[j * 2], array[j * 2 + 1]));
			}
			enemyAICfg.skillCfg.Add(list);
		}
		return enemyAICfg;
	}
}
