/// <summary>
/// One row per skill level; SkillController keys it by "skillid_skilllevel".
/// </summary>
public class upgrade_passive_skill
{
	public int skillid;			// 技能的ID，  = 【技能表】->skill_id
	public int skilllevel;		// 等级
	public int skillround;	    // 冷却时间
	public int feedexp;			// 本级技能书中技能书提供的经验
	public int nextexp;			// 达到下一级技能书所需的累计经验（从1级到当前等级的所有经验）
}
