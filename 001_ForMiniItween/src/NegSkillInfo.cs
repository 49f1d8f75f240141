// A negative (passive) skill a pet knows: id, level (d) and exp (e).

public class NegSkillInfo
{
    public int id;
    public int d;
    public int e;
    public int level { get { return d; } set { d = value; } }
    public NegSkillInfo()
    {
    }
    public NegSkillInfo(int id, int level)
    {
        this.id = id;
        this.d = level;
    }
    public NegSkillInfo clone()
    {
    return (NegSkillInfo)MemberwiseClone();
    }
}
