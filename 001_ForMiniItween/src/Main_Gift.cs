/// <summary>
/// The reward of main task k.
/// </summary>
public class Main_Gift
{
    public int k;
    public Main_Gift_Data[] d;
}
