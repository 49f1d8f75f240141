
/// <summary>
/// Pairs an identification number with the PetBattleModel it targets.
/// </summary>
public class SkillNeedFlyTo
{
	public int identification;
	public PetBattleModel targetPBM;
	public SkillNeedFlyTo(int identification, PetBattleModel targetPBM)
	{
		this.identification = identification;
		this.targetPBM = targetPBM;
	}
}
