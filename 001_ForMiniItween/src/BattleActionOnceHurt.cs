// Battle playback record: one hit on one fighter.

/// <summary>
/// A hit on fighter i_TargetID: damage before and after defence, hp left, shield and god-farm
/// energy left, and the element that colours the numbers.
/// </summary>
public class BattleActionOnceHurt
{
    public enum Type
    {
        Dark,
        Light,
        Water,
        Fire,
        Leaf,
        Others,
    }

    public int i_TargetID;
    public int i_PrimitiveHurtHp;
    public int i_FinalHurtHp;
    public int i_LeftHp;
    public int i_ShieldEnergy;
    public int i_GodFarm;
    public Type myType;

    public BattleActionOnceHurt(int targetID, int primitiveHurt, int finalHurt, int leftHp, int shieldEnergy, int godFarm, Property_Type property)
    {
        i_TargetID = targetID;
        i_PrimitiveHurtHp = primitiveHurt;
        i_FinalHurtHp = finalHurt;
        i_LeftHp = leftHp;
        i_ShieldEnergy = shieldEnergy;
        i_GodFarm = godFarm;
        myType = BanTools.TransType(property);
    }

    /// <summary>The element given as a pet attribute number (1 fire … 5 dark, as Property_Type).</summary>
    public BattleActionOnceHurt(int targetID, int primitiveHurt, int finalHurt, int leftHp, int shieldEnergy, int godFarm, int attribute)
        : this(targetID, primitiveHurt, finalHurt, leftHp, shieldEnergy, godFarm, (Property_Type)attribute)
    {
    }

    /// <summary>Damage shared through a soul link: no primitive part and no element.</summary>
    public BattleActionOnceHurt(SharedDamage shared)
        : this(shared.pve_index, 0, shared.sharedDamage, shared.curhp, shared.shieldEnegy, shared.godShieldEnegy, Property_Type.All)
    {
    }

    public BattleActionOnceHurt(Suffer suffer)
        : this(suffer.pve_index, suffer.primitiveDamage, suffer.finalDamage, suffer.curhp, suffer.shieldEnegy, suffer.godShieldEnegy, suffer.attackType)
    {
    }
}
