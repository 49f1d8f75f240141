/*
 * Holds the skill IDs collected for one pet index.
 */
using System.Collections.Generic;

public class PetShowSkill
{
	public int identification;
	public List<int> list_Skills = new List<int>();
	
	public PetShowSkill(int petIndex)
	{
		identification = petIndex;
	}
}
