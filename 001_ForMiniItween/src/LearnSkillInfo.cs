/// <summary>
/// A skill learned: the pet's skills after it (own) and the success rate the animation shows
/// (flag).
/// </summary>
public class LearnSkillInfo
{
    public float flag;
    public NegSkillInfo[] own;
}
