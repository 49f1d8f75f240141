/*
 * Fills one battle-report row of a scrolling list from a PVPInformationItemData. InitItem writes
 * the type, time, player score, attack, honor badge and message. It then hides the revenge button
 * and the three gain labels, and the report state decides which of them to show and where. The
 * seven pos transforms are anchors whose local positions are copied onto the state text, the
 * button and the gain labels. Winning states use green text and the Win mask; losing states use
 * red and Lose.
 */
using UnityEngine;

public class PVPInfoItem : RankItemBase
{
    public delegate void onClickItem(int index);
	/// <summary>
	/// Raised by ClickRevenge with the cell's Index, so the owning list knows which report was
	/// clicked.
	/// </summary>
	public onClickItem OnClickItem;

    public QuarternSXSprite mask;
	public SXSprite honorGrade;
	public MDSQYText type;
	public MDSQYText state;
	public MDSQYText score;
	public MDSQYText attack;
	public MDSQYText time;
	public MDSQYText getScore;
	public MDSQYText getHonor;
    public MDSQYText getFValue;
    public MDSQYText revenge;

	public GameObject button;
	public MDSQYText msg;
	
	public Transform posTop;
	public Transform posTopMid;
	public Transform posTopBottom;
	public Transform posCenter;
	public Transform posBottomTop;
	public Transform posBottomMid;
	public Transform posBottom;

	Color green = new Color(0.6f, 1f, 0.35f);
	Color red = new Color(0.9f, 0.2f, 0.2f);

	public int itemIndex;

	/// <summary>
	/// The rank argument is ignored; the ranking carried in the data is passed to the base instead.
	/// A _data of another type makes data null, and the data.ranking read then throws.
	/// </summary>
	public override void InitItem(RankItemBaseData _data, int rank)
	{
		PVPInformationItemData data = _data as PVPInformationItemData;

		changeColor = false;
		base.InitItem(_data, data.ranking);
		SetType(data.type);
		SetTime(data.dateTime);
		SetPlayerScore(data.playerScore);
		SetPlayerAttack(data.playerAttack);
		SetButtonText();
		SetHonorLevel(data.playerScore);
        SetMsg(PVPDataManager.GetCalcMsg(data.msgID));

        // Everything optional is hidden and parked at default positions first, so a reused cell
        // keeps nothing from its previous report.
        button.transform.localPosition = posBottomMid.localPosition;
	    NGUITools.SetActive(button, false);

        SetgetScore(data.score);
        NGUITools.SetActive(getScore.gameObject, false);
        SetgetHonor(data.honor);
        NGUITools.SetActive(getHonor.gameObject, false);
        SetgetFValue(data.fValue);
        getFValue.transform.localPosition = posBottomMid.localPosition;
        NGUITools.SetActive(getFValue.gameObject, false);

        bool isFriend = data.type == EPVPInfoType.Friend;

        switch (data.state)
        {
            // A defended win shows the friendship value gain for friend reports, and the score
            // gain at bottom-middle for the rest.
            case EPVPInfoItemState.DefendWin:
                {
                    SetMask(true);
                    SetState(StringsController.GetString(16663), true);
                    state.transform.localPosition = posTopMid.localPosition;
                    if (isFriend)
                    {
                        NGUITools.SetActive(getFValue.gameObject, true);
                    }
                    else
                    {
                        NGUITools.SetActive(getScore.gameObject, true);
                        getScore.transform.localPosition = posBottomMid.localPosition;
                    }
                    break;
                }
            // Only a non-friend defeat offers the revenge button. The state moves to the top so
            // the score gain fits below it, above the button at bottom-middle.
            case EPVPInfoItemState.DefendLose:
                {
                    SetMask(false);
                    SetState(StringsController.GetString(16664), false);
                    if (isFriend)
                    {
                        state.transform.localPosition = posTopMid.localPosition;
                        NGUITools.SetActive(getFValue.gameObject, true);
                    }
                    else
                    {
                        state.transform.localPosition = posTop.localPosition;

                        NGUITools.SetActive(button, true);

                        NGUITools.SetActive(getScore.gameObject, true);
                        getScore.transform.localPosition = posTopBottom.localPosition;
                    }
                    break;
                }
            // A lost defence of a revenge offers no button; only the score change is shown.
            case EPVPInfoItemState.DefendRevengeLose:
                {
                    SetMask(false);
                    SetState(StringsController.GetString(16664), false);
                    state.transform.localPosition = posTopMid.localPosition;
                    NGUITools.SetActive(getScore.gameObject, true);
                    getScore.transform.localPosition = posBottomMid.localPosition;
                    break;
                }
            // A revenge win shows two gains stacked: score at bottom-top and honor at bottom.
            case EPVPInfoItemState.RevengeWin:
                {
                    SetMask(true);
                    SetState(StringsController.GetString(16665), true);
                    state.transform.localPosition = posTopMid.localPosition;
                    NGUITools.SetActive(getScore.gameObject, true);
                    getScore.transform.localPosition = posBottomTop.localPosition;
                    NGUITools.SetActive(getHonor.gameObject, true);
                    getHonor.transform.localPosition = posBottom.localPosition;
                    break;
                }
            // A failed revenge shows the button again so another attempt can be made, with no gain
            // labels.
            case EPVPInfoItemState.RevengeLose:
                {
                    SetMask(false);
                    SetState(StringsController.GetString(16666), false);
                    state.transform.localPosition = posTopMid.localPosition;

                    NGUITools.SetActive(button, true);
                    break;
                }
            default:
                {
                    // Logs both the name and the numeric value of the state. Every optional
                    // element stays hidden.
                    Debug.LogError("Wrong PVPInformationItem state =>" + data.state.ToString() + (int)data.state);
                    break;
                }
        }
	}

    void SetHonorLevel(int _score)
    {
        if (null != honorGrade)
        {
            // The score is first mapped to an honor level, then the level to a sprite name.
            honorGrade.setSpriteName(PVPSystem.GetHonorLevel(PVPDataManager.GetHonorLevel(_score)));
        }
    }

    void SetButtonText()
    {
        if (null != revenge)
        {
            revenge.text = StringsController.GetString(16660);
        }
    }

	void SetTime(System.DateTime date)
	{
		if(null != time)
		{
			string temp = StringsController.GetString(16656);
            time.text = DateHelper.ReplaceTimeMin(temp, date);
		}
	}
	
	void SetPlayerScore(int _score)
	{
		if(null != score)
		{
			string temp = StringsController.GetString(16657);
			score.text = temp.Replace("#", _score.ToString ());
		}
	}
	
	void SetPlayerHonor(int _honor)
	{
	}
	
	void SetPlayerAttack(int _attack)
	{
		if(null != attack)
		{
			string temp = StringsController.GetString(16659);
			attack.text = temp.Replace("#", _attack.ToString());
		}
	}
	
	void SetgetScore(int _score)
	{
		if(null != getScore)
		{
			string temp = StringsController.GetString(16667);
			// Example: 5 gives "+5", 0 gives "0" and -3 gives "-3", so only positive values get a
			// plus sign.
			string tscore = (_score <= 0 ? string.Empty : "+") + _score.ToString();
			getScore.text = temp.Replace("#", tscore);
		}
	}

	void SetgetHonor(int _honor)
	{
		if(null != getScore)
		{
			string temp = StringsController.GetString(16668);
			string thonor = (_honor <= 0 ? string.Empty : "+") + _honor.ToString();
			getHonor.text = temp.Replace("#", thonor);
		}
	}

    void SetgetFValue(int _value)
    {
        if (null != getScore)
        {
            string temp = StringsController.GetString(16669);
            string thonor = (_value <= 0 ? string.Empty : "+") + _value.ToString();
            getFValue.text = temp.Replace("#", thonor);
        }
    }
	
	void SetState(string str, bool win)
	{
		if(null != state)
		{
			state.text = str;
			// Green marks a win and red a loss.
			state.textColor = win ? green : red;
		}
	}
	
	void SetType(EPVPInfoType _type)
	{
		if(null != type)
		{
            // Every type other than Friend keeps the attack caption and red text.
            EPVPStringID infoStr = EPVPStringID.InfoTypeAttack;
			Color textColor = red;
            switch (_type)
            {
                case EPVPInfoType.Friend:
                    infoStr = EPVPStringID.InfoTypeFriend;
                    textColor = green;
                    break;
                default:
                    break;
            }
			type.text = StringsController.GetString((int)infoStr);
            type.textColor = textColor;
		}
	}
	
	void SetMsg(string str)
	{
		if(null != msg)
		{
			msg.text = str;
		}
	}
	
	void SetMask(bool win)
	{
		if(null != mask)
		{
			// Gives the sprite names "WinItem.png" or "LoseItem.png".
			string spriteName = win ? "Win" : "Lose";
			mask.setSpriteName(spriteName + "Item.png");
		}
	}

	void ClickRevenge()
	{
		if(null != OnClickItem)
		{
			OnClickItem(Index);
		}
	}
}
