/// <summary>
/// Skills trained: the pet's skills after it (own) and the rate of success (ext) the animation
/// shows.
/// </summary>
public class UpgradeSkillInfo
{
    public NegSkillInfo[] own;
    public float ext;
}
