using UnityEngine;

/// <summary>
/// The card a won battle shows when the server asks for it (WinBattleReponse.show): the player's
/// bead score ("trick", the average beads per move that the PVP screens show as trick_point)
/// after this battle. A component of the battle result view's prefab.
/// </summary>
public class TALVENOShouFaView : MonoBehaviour
{
    int _trickPoint;

    public int trickPoint
    {
        get { return _trickPoint; }
    }

    public void freshTrickWithData(WinBattleReponse resp)
    {
        _trickPoint = resp == null ? 0 : resp.avgBead;
    }
}
