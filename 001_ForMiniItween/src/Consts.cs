// Game-wide constants.
public static class Consts
{
    public static int TEAM_MEMBER_COUNT = 4;
}
