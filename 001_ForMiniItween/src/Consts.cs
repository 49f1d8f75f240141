// Game-wide constants.
public static class Consts
{
    public const int TEAM_MEMBER_COUNT = 4;
}
