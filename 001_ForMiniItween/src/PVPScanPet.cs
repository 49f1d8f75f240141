using System.Collections.Generic;

/// <summary>
/// Pets of the opponent uncovered by PVP_SCAN_MORE: their places in the team (pos, 1-based as
/// PVPReady counts them).
/// </summary>
public class PVPScanPet
{
    public List<int> pos;
}
