/// <summary>
/// A pet's skills as the server sends them: cap the leader skill, com the passive skill's id with
/// its level l and exp e, n the number of active-skill slots, own the learned active skills.
/// </summary>
public class NewPetSkill
{
    public int cap;
    public int com;
    public int l;
    public int e;
    public int n;
    public NegSkillInfo[] own;
}
