
/// <summary>
/// Rank list on UIRankBase where entry 0 of rankInfo.list is the player's own row. len is therefore
/// Count - 1, and GetItemData shifts each index by one, so GetItemData(-1) yields the own entry.
/// InitData fills the own rank (or string 16638 when below 1), the score, the honor sprite and the
/// keep-time/honor prompt. It then calls UpdateTime once a second via InvokeRepeating to redraw the
/// refresh countdown from rankInfo.endTime. The countdown is skipped while endTime is
/// DateTime.MinValue or rankInfo is null.
/// </summary>
public class PVPRank : UIRankBase 
{
	public MDSQYText _ownScore;
	public MDSQYText _ownRank;
	public MDSQYText _ownRankValue;
	public SXSprite _ownHonorLevel;
    public MDSQYText refresh;
    public MDSQYText prompt;

    protected override void InitWidgets()
    {
        hasPrompt = false;
        if (null == itemTemp)
        {
            itemTemp = GalbelixLoadPrefab.GetPrefab("PVPRankItem");
        }
        len = PVPDataManager.Instance.rankInfo.list.Count - 1;
    }

    protected override void InitData()
    {
        PVPRankItemData tData = GetItemData(-1) as PVPRankItemData;
        string temp = string.Empty;

        if (null != _ownRank)
        {
            _ownRank.text = StringsController.GetString(16636);
        }

        if (null != _ownRankValue)
        {
            _ownRankValue.text = tData.ranking >= 1 ? tData.ranking.ToString() : StringsController.GetString(16638);
        }

        if (null != _ownScore)
        {
            temp = StringsController.GetString(16637);
            if (!string.IsNullOrEmpty(temp))
            {
                temp = temp.Replace("#", tData.score.ToString());
                _ownScore.text = temp;
            }
        }

        if (null != _ownHonorLevel)
        {
            _ownHonorLevel.setSpriteName(PVPSystem.GetHonorLevel(PVPDataManager.GetHonorLevel(tData.score)));
        }

        if (null != prompt)
        {
            temp = StringsController.GetString(16640);
            if (!string.IsNullOrEmpty(temp))
            {
                temp = temp.Replace("@", PVPDataManager.Instance.rankInfo.keepTime.ToString());
                temp = temp.Replace("#", PVPDataManager.Instance.rankInfo.rHonor.ToString());
                prompt.text = temp;
            }
        }

        InvokeRepeating("UpdateTime", 0f, 1f);
    }

    void UpdateTime()
    {
        if (null != PVPDataManager.Instance.rankInfo)
        {
            SetTime(PVPDataManager.Instance.rankInfo.endTime);
        }
    }

    void SetTime(System.DateTime _time)
    {
        if (null != refresh && _time != System.DateTime.MinValue)
        {
            refresh.text = DateHelper.ReplaceTimeSecond(StringsController.GetString(16639), _time);
        }
    }
	
	protected override RankItemBaseData GetItemData (int index)
	{
		return PVPDataManager.Instance.rankInfo.list[index+1];
	}

}
