// A skill that fired during a hit, and the pet that owns it.

public class TrigglerInfo
{
    public int pveIndex;
    public int skillId;
    public TrigglerInfo(int pveIndex, int skillId)
    {
        this.pveIndex = pveIndex;
        this.skillId = skillId;
    }
}
