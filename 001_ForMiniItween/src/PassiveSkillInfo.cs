// A pet's active skill as the server sends it: id, level and exp.

public class PassiveSkillInfo
{
    public int id;
    public int level;
    public int exp;
    public PassiveSkillInfo()
    {
    }
    public PassiveSkillInfo(int id, int level, int exp)
    {
        this.id = id;
        this.level = level;
        this.exp = exp;
    }
    public PassiveSkillInfo clone()
    {
    return (PassiveSkillInfo)MemberwiseClone();
    }
}
