/// <summary>
/// One item of a main-task reward: reward type t and amount d.
/// </summary>
public class Main_Gift_Data
{
    public int t;
    public int d;
}
