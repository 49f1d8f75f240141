// What TechBattle needs to start a battle: the kind of battle, the player's team choice, the enemy source and the message loop to the battle screen.
using System.Collections.Generic;

/// <summary>
/// The base of PveTechBattleInitData and PvpTechBattleInitData. TechBattle reads the team choice
/// and the enemy team from it, asks it for each wave's enemies and drops, and queues every
/// message for the battle screen through Enqueue.
/// </summary>
public class TechBattleInitData
{
    /// <summary>The phase TechBattle is in; BattleData saves it as an int.</summary>
    public enum BATTLE_PHASE
    {
        BATTLE_PHASE_BEGIN = 0,
        BATTLE_PHASE_ONGOING = 1,
        BATTLE_PHASE_WIN = 2,
        BATTLE_PHASE_LOSE = 3,
        BATTLE_PHASE_END = 4,
    }

    /// <summary>1 for PVP, 2 for PVE.</summary>
    public int BattleType;
    public int selfWhichTeam;
    public int isFriendOrStanger;
    public Pet aimPet;
    public BattleResponse enemyResp;
    public SubDungeons subDungeons;
    public PetTeam enemyTeam;
    /// <summary>Number of waves.</summary>
    public int totalRound;
    public Monster[] EnemyItem;
    protected MessageLoop loop;

    public void setMsgLoop(MessageLoop loop)
    {
        this.loop = loop;
    }

    public void Enqueue(BaseParameter msg)
    {
        loop.Enqueue(msg);
    }

    /// <summary>Builds enemyTeam for wave WaveTh (waves count from 1).</summary>
    public virtual void generateEnemyTeam(int WaveTh)
    {
    }

    /// <summary>The monsters of wave WaveTh with what they drop; null when the battle has no drops.</summary>
    public virtual Monster[] getDrapInfo(int WaveTh)
    {
        return null;
    }
}
