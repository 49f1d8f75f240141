// A debuff shown on an enemy: which debuff (debufId), the skill that laid it and the rounds left.

public class DeBuffInfo
{
    public int debufId;
    public int skillId;
    public int round;
}
