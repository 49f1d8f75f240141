using System.Collections.Generic;

/// <summary>
/// The player ranking (RANK_LIST: players by team strength, the player's own row first) and the
/// grade of a pearl value used by the PVP attack bonus.
/// </summary>
public static class RankDataManager
{
    public delegate void RankCallBack();

    /// <summary>
    /// Pearl value of each grade: grade g is reached at BeadGrade[g]; grades run 0 to 4.
    /// </summary>
    private static readonly int[] BeadGrade = { 0, 10000, 20000, 30000, 40000 };

    /// <summary>
    /// The last ranking received: element 0 is the player's own row.
    /// </summary>
    public static List<RankItemBaseData> rankList = new List<RankItemBaseData>();

    private static RankCallBack pending;

    /// <summary>
    /// The grade (0 to 4) of a pearl value: the highest grade whose value it reaches.
    /// </summary>
    public static int GatRankBeadGrade(int score)
    {
        int grade = 0;
        for (int i = 0; i < BeadGrade.Length; ++i)
        {
            if (score >= BeadGrade[i])
            {
                grade = i;
            }
        }
        return grade;
    }

    /// <summary>
    /// Asks for the ranking; callBack runs (on the main loop) once it has arrived. An error is shown
    /// and callBack is not run.
    /// </summary>
    public static void RequestRankList(RankCallBack callBack)
    {
        TALVENONetController net = TALVENONetController.netCtrlInstance;
        pending = callBack;
        net.DeleteRespondEventMethod(OnRankList);
        net.RegisterRespondMethod(OnRankList);
        net.RequestRankList();
    }

    private static void OnRankList(object obj)
    {
        RankListResponse resp = obj as RankListResponse;
        if (resp == null)
        {
            return;
        }
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(OnRankList);
        if (resp.status == Response.ERROR)
        {
            UIPrompt.ShowErrorPrompt(resp.errorCode, null);
            return;
        }
        rankList = resp.data ?? new List<RankItemBaseData>();
        RankCallBack callBack = pending;
        pending = null;
        if (callBack != null)
        {
            callBack();
        }
    }
}
