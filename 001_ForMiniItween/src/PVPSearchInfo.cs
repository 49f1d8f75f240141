using System.Collections.Generic;

/// <summary>
/// The opponent a PVP search found: the battle id (GUID), the player, score and combat value,
/// pearl value (bead), the team (petList, leader first) and its runes, and what a win or a loss
/// would change.
/// </summary>
public class PVPSearchInfo
{
    public int GUID;
    public int otherID;
    public string otherId3;
    public string otherName;
    public int otherIcon;
    public int otherVip;
    public int otherGender;
    public int otherLevel;
    public int otherScore;
    public int otherAttack;
    public int bead;
    public List<SimplePetList> petList;
    public List<NetGifts> gifts;
    public CalcScore winInfo;
    public CalcScore loseInfo;
}
