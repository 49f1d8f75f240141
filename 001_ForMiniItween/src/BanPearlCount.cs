/*
 * Keeps running battle statistics in a lazily created singleton. AddSample adds one round, the
 * average properties divide totals by totalRound, and ReadData and WriteData move the values to
 * and from PlayerPrefs. Counters are kept as text, so Init or ReadData must run before any getter,
 * before AddSample, or before assigning Instance, whose setter logs the averages through State.
 */
using UnityEngine;

public class BanPearlCount
{
	static private BanPearlCount _Instance;
	
	public BanPearlCount()
	{

	}
	
	static public BanPearlCount Instance
	{
		get{
			if(_Instance == null)
			{
				_Instance = new BanPearlCount();
			}
			return _Instance;
		}set{
			_Instance = value;
			_Instance.State();
		}
	}
	
	/// <summary>
	/// Each counter's backing string is its number followed by this suffix. Setting totalRound to
	/// 12 stores "12Red", and the getter cuts off the last 3 characters and parses "12".
	/// </summary>
	const string Str_Confuse = "Red";
	
	/// <summary>
	/// Starts empty, so until a value is set the getter passes a negative length to Substring and
	/// throws.
	/// </summary>
	string _totalRound = string.Empty;
	public int totalRound{
		get{
			return int.Parse(_totalRound.Substring(0 , _totalRound.Length - Str_Confuse.Length));
		}set{
			_totalRound = string.Empty + value + Str_Confuse;
		}
	}
	string _autoBattleRound = string.Empty;
	public int autoBattleRound{
		get{
			return int.Parse(_autoBattleRound.Substring(0 , _autoBattleRound.Length - Str_Confuse.Length));
		}set{
			_autoBattleRound = string.Empty + value + Str_Confuse;
		}
	}
	
	string _totalPower = string.Empty;
	public float totalPower{
		get{
			return float.Parse(_totalPower.Substring(0 , _totalPower.Length - Str_Confuse.Length));
		}set{
			_totalPower = string.Empty + value + Str_Confuse;
		}
	}
	
	string _totalCombo = string.Empty;
	public int totalCombo{
		get{
			return int.Parse(_totalCombo.Substring(0 , _totalCombo.Length - Str_Confuse.Length));
		}set{
			_totalCombo = string.Empty + value + Str_Confuse;
		}
	}
	
	string _totalSkill_1 = string.Empty;
	public int totalSkill_1{
		get{
			return int.Parse(_totalSkill_1.Substring(0 , _totalSkill_1.Length - Str_Confuse.Length));
		}set{
			_totalSkill_1 = string.Empty + value + Str_Confuse;
		}
	}
	
	string _totalSkill_2 = string.Empty;
	public int totalSkill_2{
		get{
			return int.Parse(_totalSkill_2.Substring(0 , _totalSkill_2.Length - Str_Confuse.Length));
		}set{
			_totalSkill_2 = string.Empty + value + Str_Confuse;
		}
	}
	
	string _totalSkill_3 = string.Empty;
	public int totalSkill_3{
		get{
			return int.Parse(_totalSkill_3.Substring(0 , _totalSkill_3.Length - Str_Confuse.Length));
		}set{
			_totalSkill_3 = string.Empty + value + Str_Confuse;
		}
	}
	
	string _totalSkill_4 = string.Empty;
	public int totalSkill_4{
		get{
			return int.Parse(_totalSkill_4.Substring(0 , _totalSkill_4.Length - Str_Confuse.Length));
		}set{
			_totalSkill_4 = string.Empty + value + Str_Confuse;
		}
	}
	
	string _totalSkill_5 = string.Empty;
	public int totalSkill_5{
		get{
			return int.Parse(_totalSkill_5.Substring(0 , _totalSkill_5.Length - Str_Confuse.Length));
		}set{
			_totalSkill_5 = string.Empty + value + Str_Confuse;
		}
	}
	
	string _inner_maxComboCount = string.Empty;
	int _maxComboCount{
		get{
			return int.Parse(_inner_maxComboCount.Substring(0 , _inner_maxComboCount.Length - Str_Confuse.Length));
		}set{
			_inner_maxComboCount = string.Empty + value + Str_Confuse;
		}
	}
	
	/// <summary>
	/// The setter only raises the stored value, so assigning 4 after 7 leaves 7. Init and ReadData
	/// write _maxComboCount directly so they can reset or lower it.
	/// </summary>
	public int maxComboCount{
		set{
			if(value > _maxComboCount)
			{
				_maxComboCount = value;
			}
		}get{
			return _maxComboCount;
		}
	}
	
	/// <summary>
	/// Unlike the other counters, this is a plain int starting at 0, so it reads as 0 even before
	/// Init; its setter also only raises the value.
	/// </summary>
	int _maxSingleDamage = 0;
	public int maxSingleDamage{
		set{
			if(value > _maxSingleDamage)
			{
				_maxSingleDamage = value;
			}
		
		}get{
			return _maxSingleDamage;
		}
	}
	
	/// <summary>
	/// totalPower is a float, so this divides as float; the other averages cast their int totals to
	/// float to avoid integer division. With zero rounds the result is NaN or Infinity rather than
	/// an exception.
	/// </summary>
	public float averagePower{
		get{
			return ( totalPower / totalRound);
		}
	}
	
	public float averageCombo{
		get{
			return ( ( float ) totalCombo / totalRound);
		}
	}
	
	public float averageSkill_1{
		get{
			return ( ( float ) totalSkill_1 / totalRound);
		}
	}
	
	public float averageSkill_2{
		get{
			return ( ( float ) totalSkill_2 / totalRound);
		}
	}
	
	public float averageSkill_3{
		get{
			return ( ( float ) totalSkill_3 / totalRound);
		}
	}
	
	public float averageSkill_4{
		get{
			return ( ( float ) totalSkill_4 / totalRound);
		}
	}
	
	public float averageSkill_5{
		get{
			return ( ( float ) totalSkill_5 / totalRound);
		}
	}
	
	/// <summary>
	/// Scales the average power by 1000 and truncates, so 1.25 gives 1250.
	/// </summary>
	public int singeBattleTrickScore{
		get{
			return (int)(this.averagePower * 1000f);
		}
	}
	

	/// <summary>
	/// Missing keys read as 0. The two maxima are written to their backing members, so loaded
	/// values replace the current ones instead of competing with them.
	/// </summary>
	public void ReadData()
	{
		Debug.LogWarning("ReadData");
		this.totalRound  = PlayerPrefs.GetInt("PearCount_totalRound",0);
		this.autoBattleRound = PlayerPrefs.GetInt("PearCount_autoBattleRound",0);
		this.totalPower  = PlayerPrefs.GetFloat("PearCount_totalPower",0f);
		this.totalCombo  = PlayerPrefs.GetInt("PearCount_totalCombo",0);
		this.totalSkill_1  = PlayerPrefs.GetInt("PearCount_totalSkill_1",0);
		this.totalSkill_2  = PlayerPrefs.GetInt("PearCount_totalSkill_2",0);
		this.totalSkill_3  = PlayerPrefs.GetInt("PearCount_totalSkill_3",0);
		this.totalSkill_4  = PlayerPrefs.GetInt("PearCount_totalSkill_4",0);
		this.totalSkill_5  = PlayerPrefs.GetInt("PearCount_totalSkill_5",0);
		_maxComboCount = PlayerPrefs.GetInt("PearCount_MaxComboCount",0);
		_maxSingleDamage = PlayerPrefs.GetInt("PearCount_MaxSingleDamage",0);
	}
	
	public void WriteData()
	{
		Debug.LogWarning("WriteData");
		
		PlayerPrefs.SetInt("PearCount_totalRound" , this.totalRound);
		PlayerPrefs.SetInt("PearCount_autoBattleRound" , this.autoBattleRound);
		PlayerPrefs.SetFloat("PearCount_totalPower" , this.totalPower);
		PlayerPrefs.SetInt("PearCount_totalCombo" , this.totalCombo);
		PlayerPrefs.SetInt("PearCount_totalSkill_1" , this.totalSkill_1);
		PlayerPrefs.SetInt("PearCount_totalSkill_2" , this.totalSkill_2);
		PlayerPrefs.SetInt("PearCount_totalSkill_3" , this.totalSkill_3);
		PlayerPrefs.SetInt("PearCount_totalSkill_4" , this.totalSkill_4);
		PlayerPrefs.SetInt("PearCount_totalSkill_5" , this.totalSkill_5);
		
		PlayerPrefs.SetInt("PearCount_MaxComboCount", this._maxComboCount);
		PlayerPrefs.SetInt("PearCount_MaxSingleDamage", this._maxSingleDamage);
	}
	
	/// <summary>
	/// Only resets the values in memory; PlayerPrefs keep the old ones until WriteData runs.
	/// </summary>
	public void ClearData()
	{
		Init();
	}
	
	public void Init()
	{
		totalRound = 0;
		autoBattleRound = 0;
		totalPower = 0;
		totalCombo = 0;
		totalSkill_1 = 0;
		totalSkill_2 = 0;
		totalSkill_3 = 0;
		totalSkill_4 = 0;
		totalSkill_5 = 0;
		_maxComboCount = 0;
		
		_maxSingleDamage  =0;
	}
	
	/// <summary>
	/// Averages the power of the attributes our pets have. With one fire pet and one water pet,
	/// firePower 1.5 and waterPower 0 give (1.5 + 0) / 2 = 0.75. Pets whose attribute is not 1 to 5
	/// add nothing, and if no pet counts, power stays 0.
	/// </summary>
	public void AddSample(float heartPower ,float firePower , float waterPower , float leafPower , float lightPower , float darkPower, int combo , bool skill_1_Enable , bool skill_2_Enable , bool skill_3_Enable , bool skill_4_Enable , bool skill_5_Enable , bool isAuto = false)
	{
		float power = 0;
		int attributeCount = 0;
		foreach( int peT_pvp_index in Manager.St_Self.myPetManager.list_OurPetsIndex)
		{
			PetBattleModel aTempPetModel = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(peT_pvp_index);
			if(aTempPetModel != null)
			{
				if(aTempPetModel.attribute == 1)
				{
					power += firePower;
					attributeCount ++;
				}else if(aTempPetModel.attribute == 2)
				{
					power += waterPower;
					attributeCount ++;
				}else if(aTempPetModel.attribute == 3)
				{
					power += leafPower;
					attributeCount ++;
				}else if(aTempPetModel.attribute == 4)
				{
					power += lightPower;
					attributeCount ++;
				}else if(aTempPetModel.attribute == 5)
				{
					power += darkPower;
					attributeCount ++;
				}else
				{
					Debug.LogWarning("can not come here");
				}
			}
		}
		if(attributeCount > 0)
			power /= attributeCount ;
	
		string s = "Add a Sample (Power:" + power +" Combo:" + combo;
		if(isAuto)
		{s += " isAuto ";}else{s+=" notAuto ";}
		if(skill_1_Enable)
		{s+= " skill_1_Enable";}
		if(skill_2_Enable)
		{s+= " skill_2_Enable";}
		if(skill_3_Enable)
		{s+= " skill_3_Enable";}
		if(skill_4_Enable)
		{s+= " skill_4_Enable";}
		if(skill_5_Enable)
		{s+= " skill_5_Enable";}
		s+=" )";
		
		// Every sample adds one round and its combo, counts an auto round when isAuto is set, and
		// adds one to each enabled skill's total. The max combo updates through its raise-only
		// setter.
		totalRound++;
		if(isAuto)
			autoBattleRound++;
		totalPower += power;
		totalCombo += combo;
	
		if(skill_1_Enable)
		{totalSkill_1++;}
		if(skill_2_Enable)
		{totalSkill_2++;}
		if(skill_3_Enable)
		{totalSkill_3++;}
		if(skill_4_Enable)
		{totalSkill_4++;}
		if(skill_5_Enable)
		{totalSkill_5++;}
		
		this.maxComboCount = combo;
	}
	
	/// <summary>
	/// Reads every average, so with totalRound at 0 the log shows NaN or Infinity values.
	/// </summary>
	public void State()
	{
		Debug.Log("averagePower:" + this.averagePower + " averageCombo:" + this.averageCombo + " averageSkill_1:" + this.averageSkill_1 + " averageSkill_2:" + this.averageSkill_2 + " averageSkill_3:" + this.averageSkill_3 + " averageSkill_4:" + this.averageSkill_4 + " averageSkill_5:" + this.averageSkill_5 + " totalRound:" + this.totalRound );
	}
}
