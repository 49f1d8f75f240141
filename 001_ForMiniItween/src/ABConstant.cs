/// <summary>
/// Where the login scene's own prefabs are (login screen, register panel, guides).
/// </summary>
public static class ABConstant
{
    public const string ALLEN_PATH_PRE = "UnPack/Allen";
}
