// Battle playback record: one target's hit of a skill that strikes several fighters.
using System.Collections.Generic;

/// <summary>A hit of a many-target skill, with the damage shared on from it and the target's negative skills it set off.</summary>
public class BattleActionOnceEntireHurt : BattleActionOnceHurt
{
    public List<BattleActionOnceHurt> list_SharedHurt = new List<BattleActionOnceHurt>();
    public List<BattleActionOnceSkill> list_NegSkill = new List<BattleActionOnceSkill>();

    public BattleActionOnceEntireHurt(int targetID, int primitiveHurt, int finalHurt, int leftHp, int shieldEnergy, int godFarm, int attribute)
        : base(targetID, primitiveHurt, finalHurt, leftHp, shieldEnergy, godFarm, attribute)
    {
    }

    public BattleActionOnceEntireHurt(int targetID, int primitiveHurt, int finalHurt, int leftHp, int shieldEnergy, int godFarm, Property_Type property)
        : base(targetID, primitiveHurt, finalHurt, leftHp, shieldEnergy, godFarm, property)
    {
    }
}
