// State after a turn: skill cool-downs, buff rounds and heals for the battle screen.
using System.Collections.Generic;

public class KeepFighting : BaseParameter
{
    public PetTeam petTeam;
    /// <summary>
    /// Keyed by pve_index, so each pet has at most one entry; appending replaces an existing entry
    /// instead of adding a duplicate.
    /// </summary>
    public Dictionary<int, Skill_Round> SkillRound = new Dictionary<int, Skill_Round>();
    public Dictionary<int, Skill_Round> ActiveSkill = new Dictionary<int, Skill_Round>();
    public List<Buff> BuffRound = new List<Buff>();
    public List<Debuff> DebuffRound = new List<Debuff>();
    public List<KeepFightRecover> CapRecover = new List<KeepFightRecover>();
    public List<KeepFightRecover> NegRecover = new List<KeepFightRecover>();
    public List<EveryRound_SuckBlood> SuckBlood = new List<EveryRound_SuckBlood>();
    public List<EveryRound_Attack> Scorpion = new List<EveryRound_Attack>();
    public List<EnemyCastSkill> ScorpionNew = new List<EnemyCastSkill>();
    /// <summary>
    /// Tags the message with OP_KEEP_FIGHTING, the same code Operation.KEEPFIGHTING names.
    /// </summary>
    public KeepFighting() : base(OP_KEEP_FIGHTING)
    {
    }
    /// <summary>
    /// When two rounds share a pve_index, the later one in the list wins. A null list throws at the
    /// foreach.
    /// </summary>
    public void appendSkillRound(List<Skill_Round> rounds)
    {
    foreach (Skill_Round sr in rounds)
    {
    SkillRound[sr.pve_index] = sr;
    }
    }
    public void appendActiveSkill(List<Skill_Round> rounds)
    {
    foreach (Skill_Round sr in rounds)
    {
    ActiveSkill[sr.pve_index] = sr;
    }
    }
}
