// Rounds a pet keeps a lowered defence.

public class defendRound
{
    public int round;
    public int pveIndex;
    public defendRound(int round, int pveIndex)
    {
        this.round = round;
        this.pveIndex = pveIndex;
    }
}
