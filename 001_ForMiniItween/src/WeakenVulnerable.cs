// A debuff of a skill laid on one enemy.

public class WeakenVulnerable : Skill_Cast
{
    public int attack_index;
    public int suffer_index;
    public Effect negEf;
    public int debufEffectId;
    public int trigger_skill_Id;
    public WeakenVulnerable(int op) : base(op)
    {
    }
    /// <summary>
    /// Each call overwrites all five fields, and skillId is stored as trigger_skill_Id.
    /// </summary>
    public void process(int attack_index, int suffer_index, Effect negEf, int skillId)
    {
    this.attack_index = attack_index;
    this.suffer_index = suffer_index;
    this.negEf = negEf;
    this.trigger_skill_Id = skillId;
    // The debuff id is read from negEf.parameter.type, or is 0 when negEf is null.
    debufEffectId = negEf != null ? negEf.parameter.type : 0;
    }
}
