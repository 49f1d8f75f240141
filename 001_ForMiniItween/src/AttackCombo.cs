// A combo attack by a passive skill, and the pets it hit.
using System.Collections.Generic;

public class AttackCombo : Skill_Cast
{
    public int pve_index;
    public int trigger_id;
    public int times;
    public int attackType;
    public List<SimpleSuffer> sufferList = new List<SimpleSuffer>();
    public AttackCombo(int op) : base(op)
    {
    }
}
