// Stand-in for the SysFont plug-in's SysFont class (the plug-in is not available here).
public static class SysFont
{
    public enum Alignment
    {
        Left,
        Center,
        Right,
    }
}
