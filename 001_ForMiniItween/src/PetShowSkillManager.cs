/*
 * Gathers skill IDs into one PetShowSkill entry per pet index.
 */
using System.Collections.Generic;

public class PetShowSkillManager 
{
	public List<PetShowSkill> list_PetShowSkill = new List<PetShowSkill>();
	
	public PetShowSkillManager ()
	{
	}
	
	public void AddSkill(int petIndex, int skillID)
	{
		// Adds to the first matching entry; a new entry is created only when none matches.
		// Repeated skill IDs are kept.
		foreach(PetShowSkill var in list_PetShowSkill)
		{
			if(var.identification == petIndex)
			{
				var.list_Skills.Add(skillID);
				return;
			}
		}
		PetShowSkill petShowSkill = new PetShowSkill(petIndex);
		petShowSkill.list_Skills.Add(skillID);
		list_PetShowSkill.Add(petShowSkill);
	}
}
