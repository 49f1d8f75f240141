// Blood sucked by a skill between turns: the hits and the heal.
using System.Collections.Generic;

public class EveryRound_SuckBlood : Skill_Cast
{
    public int pve_index;
    public int skillId;
    public EveryRound_Recover recover;
    public List<EveryRound_Hurt> hurt = new List<EveryRound_Hurt>();
    public EveryRound_SuckBlood() : base(0)
    {
    }
}
