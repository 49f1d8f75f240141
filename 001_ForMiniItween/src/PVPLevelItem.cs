/*
 * Shows one honor-level row: a flag sprite for the level, its name, its score range and its honor
 * gain. Each setter skips a missing label. The score and honor setters also leave the text
 * unchanged when their template string is empty.
 */
using UnityEngine;

public class PVPLevelItem : MonoBehaviour 
{
	public MDSQYText _name;
	public MDSQYText score;
	public MDSQYText honor;
	public SXSprite flag;
	
	public void Init(PVPLevelInfo _data)
	{
		if (null != _data)
		{
			SetLevel(_data.level);
			SetName(_data.name);
			SetScore(_data.minScore, _data.maxScore);
			SetHonor(_data.addHonor);
		}
	}
	
	void SetLevel(int _level)
	{
		if (null != flag)
		{
			flag.setSpriteName(PVPSystem.GetHonorLevel(_level));
		}
	}
	
	void SetName(string name_)
	{
		if(null != _name)
		{
			_name.text = name_;
		}
	}
	
	
	
	void SetHonor(int _honor)
	{
		if(null != honor)
		{
			string temp = StringsController.GetString(16707);
			if (!string.IsNullOrEmpty(temp))
			{
				// The sign formatting is left to PVPSystem.FillSign.
				temp = temp.Replace("#", PVPSystem.FillSign(_honor));
				honor.text = temp;
			}
		}
	}
	
	void SetScore(int min, int max)
	{
		if(null != score)
		{
			string temp = StringsController.GetString(16706);
			if (!string.IsNullOrEmpty(temp))
			{
				// The template has two slots: "@" takes the minimum and "#" the maximum, so min
				// 100 and max 200 fill as 100 and 200.
				temp = temp.Replace("@", min.ToString());
				temp = temp.Replace("#", max.ToString());
				score.text = temp;
			}
			
		}
	}
}
