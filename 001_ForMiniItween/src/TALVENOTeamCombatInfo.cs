using UnityEngine;

/// <summary>
/// The team screen's combat line: the team's rank (GET_YOUR_RANK) and the fighting strength (GS)
/// of the pet chosen. Told the rank only, it keeps the strength it shows. A component of the team
/// screen's prefab.
/// </summary>
public class TALVENOTeamCombatInfo : MonoBehaviour
{
    int _rank;
    int _gs;

    public int rank
    {
        get { return _rank; }
    }

    public int gs
    {
        get { return _gs; }
    }

    public void freshTeamCombatUI(int rank)
    {
        _rank = rank;
    }

    public void freshTeamCombatUI(int rank, int gs)
    {
        _rank = rank;
        _gs = gs;
    }
}
