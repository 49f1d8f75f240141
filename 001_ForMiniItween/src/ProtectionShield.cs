// Shield laid on the listed pets.
using System.Collections.Generic;

public class ProtectionShield : Skill_Cast
{
    public int trigger_pskill;
    public int shieldvalue;
    public List<int> pveIndexList = new List<int>();
    public ProtectionShield(int op) : base(op)
    {
    }
}
