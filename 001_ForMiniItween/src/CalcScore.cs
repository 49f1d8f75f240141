/// <summary>
/// What one outcome of a PVP fight changes: the score, the honour and the friend points (fValue).
/// </summary>
public class CalcScore
{
    public int score;
    public int honor;
    public int fValue;
}
