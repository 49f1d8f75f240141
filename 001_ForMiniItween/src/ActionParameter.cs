// The attacks of one battle turn, in order, for the battle screen.
using System.Collections.Generic;

public class ActionParameter : BaseParameter
{
    public List<Action> attacks = new List<Action>();
    public List<Skill_Round> enemyActiveSkill = new List<Skill_Round>();
    public ActionParameter() : base(OP_ACTION_PARAMETER)
    {
    }
    public void appendAction(Action action)
    {
    attacks.Add(action);
    }
}
