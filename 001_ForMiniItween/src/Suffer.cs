// The hit one pet took in an attack: damage before and after defence, HP left, shields.
using System.Collections.Generic;

public class Suffer
{
    public int pve_index;
    public int curhp;
    public int primitiveDamage;
    public int finalDamage;
    public List<TrigglerInfo> triggerInfos;
    public int shieldEnegy;
    public int godShieldEnegy;
    public int attackType;
    /// <summary>
    /// NegAttack starts as an empty list rather than null, so callers can add effects without a
    /// check. triggerInfos, by contrast, stays null unless the third constructor sets it.
    /// </summary>
    public List<NegativeEffect> NegAttack = new List<NegativeEffect>();
    public Suffer(int pve_index, int curhp, int primitiveDamage, int finalDamage)
    {
    this.pve_index = pve_index;
    this.curhp = curhp;
    this.primitiveDamage = primitiveDamage;
    this.finalDamage = finalDamage;
    }
    /// <summary>
    /// The Property_Type is stored as its int value. The other two constructors leave attackType at
    /// 0.
    /// </summary>
    public Suffer(int pve_index, int curhp, int primitiveDamage, int finalDamage, Property_Type attackType) : this(pve_index, curhp, primitiveDamage, finalDamage)
    {
    this.attackType = (int)attackType;
    }
    /// <summary>
    /// The trigger list is kept by reference, so later changes to the caller's list show up here.
    /// Shield values default to 0 through the other constructors.
    /// </summary>
    public Suffer(int pve_index, int curhp, int primitiveDamage, int finalDamage, List<TrigglerInfo> triggerInfos, int shieldEnegy, int godShieldEnegy) : this(pve_index, curhp, primitiveDamage, finalDamage)
    {
    this.triggerInfos = triggerInfos;
    this.shieldEnegy = shieldEnegy;
    this.godShieldEnegy = godShieldEnegy;
    }
}
