// One row of the insAI table: an enemy AI entry, when it starts and stops, and which skills it casts.

public class AiIns
{
    public int incId;
    public string incName;
    public int enterConId;
    public int outConId;
    public int firstCD;
    public int triggerRate;
    public int normalCD;
    public int maxCastCnt;
    public ConParameter enterPara;
    public ConParameter outParam;
    public int[][] skillId;
}
