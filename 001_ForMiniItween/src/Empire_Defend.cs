// Defence stance: the caster reflects damage for some rounds.

public class Empire_Defend : Skill_Cast
{
    public int pveindex;
    public int trigger_id;
    public int reflectRound;
    public int reflectTimes;
    public int stunRound;
    public Empire_Defend(int op) : base(op)
    {
    }
}
