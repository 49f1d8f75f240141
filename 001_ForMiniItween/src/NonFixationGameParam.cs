// Values of battle settings that are not fixed.
public static class NonFixationGameParam
{
    public const int TEAMCOUNT = 2;
    public const int ISBOSS = 1;
}
