// Attack skill cast by an enemy, with the pets it hit.
using System.Collections.Generic;

public class EnemyCastSkill : Skill_Cast
{
    public int pveIndex;
    public int trigger_pskill;
    public List<Action> sufferList = new List<Action>();
    public EnemyCastSkill(int op) : base(op)
    {
    }
}
