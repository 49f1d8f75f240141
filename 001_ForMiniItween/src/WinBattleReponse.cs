using System.Collections.Generic;

/// <summary>
/// WIN_BATTLE / QUICK_WIN: the battle's result (one entry), the pets and skill books it dropped
/// (Pets), the player's average bead score (avgBead) and whether the bead view is shown (show), and
/// the gem sale it opened, if any (onSale).
/// </summary>
public class WinBattleReponse : Response
{
    public WinBattle[] data;
    public List<PetInfo> Pets = new List<PetInfo>();
    public int avgBead;
    public bool show;
    public SaleInfo onSale;

    public WinBattleReponse()
    {
    }
}
