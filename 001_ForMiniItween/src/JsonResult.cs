/*
 * Holds battle state for one pet, and progress and rewards for a dungeon run; a pet's effect lists
 * start empty and its round count is kept as text with a random fraction added.
 */
using System;
using System.Collections.Generic;


public class PetInformation
{
	/// <summary> 技能</summary>
	public skill pSkill = null;
	
	/// <summary> 回合数_算上小数的情况</summary>
	private string _leftRound;

	public int num = 0;
	public int Hp = 0;
	public int HpAdd = 0;

	public int attack = 0;
	public int attackAdd = 0;

	public int recovery = 0;
	public int recoveryAdd = 0;

	public int speed = 0;
	public int speedAdd = 0;

	public List<skill> buff = null;
	public List<skill> debuff = null;

	public List<Dgift> buff_gift = null;

	/// <summary>
	/// The lists are created here, so callers can add effects without checking for null.
	/// </summary>
	public PetInformation()
	{
		buff = new List<skill>();
		debuff = new List<skill>();
		buff_gift = new List<Dgift>();
	}

	/// <summary> 回合数</summary>
	public int leftRound
	{
		get
		{
			// Casting the parsed float to int drops the fraction, so a stored "3.025" reads back
			// as 3.
			return (int)System.Convert.ToSingle(_leftRound);
		}

		set
		{
			// Adds 0.001 times PseudoRandom's next(60) to the count, so 3 with a draw of 25 stores
			// "3.025".
			_leftRound = System.Convert.ToString(value + 0.001f * PseudoRandom.getInstance().next(60));
		}
	}
}

public class DungeonsInformation
{
	public int SubDungeonsId;
	public int curWave;
	public int totalWave;
	public string DungeonsName;
	public string SubDungeonsName;
	public int gainedCoin;
	public int gainedEgg;
	public int gainedExp;
	public int gainedChest;
	public int status;
	
	public DungeonsInformation()
	{
	}
}
