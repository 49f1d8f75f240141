// A pet's skills unpacked: captain skill (cap), active skill with level and exp (com), active-skill slots (n) and learned negative skills (own).
public class PetSkill
{
    public int cap;
    public PassiveSkillInfo com;
    public int n;
    public NegSkillInfo[] own;
}
