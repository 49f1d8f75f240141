// One skill of an enemy AI entry and its chance in percent.

public class EnemySkill
{
    public int skillId;
    public int triggerRate;
    public EnemySkill(int skillId, int triggerRate)
    {
        this.skillId = skillId;
        this.triggerRate = triggerRate;
    }
}
