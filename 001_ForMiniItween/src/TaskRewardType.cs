/// <summary>
/// Integer codes for reward item kinds: coin, pet, stone, power, pet experience and skill.
/// </summary>
public class TaskRewardType
{
	public const int COIN=1;
	public const int PET=2;
	public const int STONE=3;
	public const int POWER=4;
	public const int PET_EXP=5;
	public const int SKILL=6;
}
