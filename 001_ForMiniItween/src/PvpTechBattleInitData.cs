// The start data of a PVP battle: the opponent's team as the leaderboard sent it, fought as one wave.
using System.Collections.Generic;

/// <summary>
/// PVP battle start data. The opponent (a LeaderboardItem: pets and team score) is the only wave,
/// and PVP has no drops.
/// </summary>
public class PvpTechBattleInitData : TechBattleInitData
{
    private LeaderboardItem opponent;

    public PvpTechBattleInitData() { }

    public PvpTechBattleInitData(LeaderboardItem opponent, int selfWhichTeam, MessageLoop loops)
    {
        this.opponent = opponent;
        this.selfWhichTeam = selfWhichTeam;
        this.loop = loops;
        BattleType = 1;
        totalRound = 1;
    }

    public override void generateEnemyTeam(int WaveTh)
    {
        if (opponent == null)
        {
            return;
        }
        enemyTeam = new PetTeam();
        enemyTeam.team.Clear();
        enemyTeam.trick_point = opponent.trick_point;
        if (opponent.p != null)
        {
            foreach (SimplePetList simple in opponent.p)
            {
                enemyTeam.team.Add(simple == null ? null : onApplicationLaunched.petController.convertToPet(simple));
            }
        }
    }
}
