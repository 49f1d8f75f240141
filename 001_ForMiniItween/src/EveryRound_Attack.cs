// Attack made by a skill between turns, and the pets it hit.
using System.Collections.Generic;

public class EveryRound_Attack : Skill_Cast
{
    public int pve_index;
    public int skillId;
    public float primitive_attack;
    public List<EveryRound_Hurt> hurt = new List<EveryRound_Hurt>();
    public EveryRound_Attack() : base(0)
    {
    }
}
