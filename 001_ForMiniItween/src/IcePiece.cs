// Ice passive laid on the listed pets for some rounds.
using System.Collections.Generic;

public class IcePiece : Skill_Cast
{
    public int trigger_skill_Id;
    public int duration;
    public List<int> benifit_Pet = new List<int>();
    public IcePiece(int op) : base(op)
    {
    }
}
