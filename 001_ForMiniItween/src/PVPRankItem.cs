
/// <summary>
/// Fills one ranking-list row for a PVP player from PVPRankItemData. The base row gets the player's
/// ranking. Then come the score, the win count, an honor-level sprite chosen from the score, and a
/// line pairing the manager's keepTime with the honor that ranking earns. Each label is filled only
/// when it is assigned and its localized template is non-empty.
/// </summary>
public class PVPRankItem : RankItemBase {

    public SXSprite honor;

    public MDSQYText score;

    public MDSQYText winCount;

    public MDSQYText addHonor;


    public override void InitItem(RankItemBaseData _data, int rank = 0)
    {
        PVPRankItemData pData = _data as PVPRankItemData;
        // The rank argument is not used; the row's rank comes from the data's own ranking field.
        base.InitItem(pData, pData.ranking);
        if (pData != null)
        {
            string pString = string.Empty;
            if (score != null)
            {
                pString = StringsController.GetString(16632);
                if (!string.IsNullOrEmpty(pString))
                {
                    pString = pString.Replace("#", pData.score.ToString());
                    score.text = pString;
                }
            }

            if (honor != null)
            {
                honor.setSpriteName(PVPSystem.GetHonorLevel(PVPDataManager.GetHonorLevel(pData.score)));
            }

            if (winCount != null)
            {
                pString = StringsController.GetString(16633);
                if (!string.IsNullOrEmpty(pString))
                {
                    pString = pString.Replace("#", pData.winCount.ToString());
                    winCount.text = pString;
                }
            }

            if (addHonor != null)
            {
                pString = StringsController.GetString(16634);
                if (!string.IsNullOrEmpty(pString))
                {
                    // '@' gets the keepTime held by the PVP data manager, and '#' gets the honor
                    // looked up for this row's ranking.
                    pString = pString.Replace("@", PVPDataManager.Instance.rankInfo.keepTime.ToString());
                    pString = pString.Replace("#", PVPDataManager.GetRankHonor(pData.ranking).ToString());
                    addHonor.text = pString;
                }
            }
        }
    }
}
