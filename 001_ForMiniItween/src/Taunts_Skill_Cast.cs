// Taunt: enemies must attack this pet for some rounds.

public class Taunts_Skill_Cast : Skill_Cast
{
    public int pveindex;
    public int trigger_skill_Id;
    public int duration;
    public Taunts_Skill_Cast(int op) : base(op)
    {
    }
}
