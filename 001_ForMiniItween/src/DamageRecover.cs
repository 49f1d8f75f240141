// Attack that heals the attacker's side by part of the damage done.
using System.Collections.Generic;

public class DamageRecover : Skill_Cast
{
    public int pveIndex;
    public int trigger_pskill;
    public Property_Type type;
    public List<EveryRound_Hurt> hurt = new List<EveryRound_Hurt>();
    public EveryRound_Recover reco;
    public DamageRecover(int op) : base(op)
    {
    }
}
