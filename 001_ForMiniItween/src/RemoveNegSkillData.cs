/// <summary>
/// A skill removed: its (1-based) slot index and the gems it cost.
/// </summary>
public class RemoveNegSkillData
{
    public int index;
    public int stone;
}
