/*
 * Data for one PvP battle setup: battle type, the opponent's level, identity, score and power, the
 * pets and gifts, and the score results for a win and for a loss.
 */
using System.Collections.Generic;


public class PVPReadyData
{
    public EPVPBattleType type;

    public int otherLevel;

    public List<SimplePetList> petList;

    public List<NetGifts> gifts;

    public int GUID;
    public int otherID;
    public int bead;

    public string otherId3;
    public string otherName;
    public int otherIcon;
    public int otherVip;
    public int otherGender;
    public int otherScore;
    public int otherAttack;

    public CalcScore winInfo;
    public CalcScore loseInfo;
}
