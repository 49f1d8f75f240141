/*
 * Pairs an identification number with a skill icon GameObject.
 */
using UnityEngine;

public class SkillNeedShowUp
{
	public int identification;
	public GameObject skillIcon;
	
	public SkillNeedShowUp(int identification, GameObject skillIcon)
	{
		this.identification = identification;
		this.skillIcon = skillIcon;
	}
}
