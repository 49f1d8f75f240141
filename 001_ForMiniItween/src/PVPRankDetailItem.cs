
/// <summary>
/// Fills one scroll-list cell with a PVP rank bracket and the honor it adds, both taken from the
/// PVPRankConfig passed to InitItem. InitItem hands the bracket bounds to SetRank, which picks one
/// of three text forms, and then fills the honor label from a localized template. A null config, an
/// unassigned label or an empty template leaves that text as it was.
/// </summary>
public class PVPRankDetailItem : TALVENOScrollViewCell {

    public MDSQYText rank;

    public MDSQYText honor;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    public void InitItem(PVPRankConfig _data)
    {
        if (_data != null)
        {
            SetRank(_data.minRank, _data.maxRank);

            if (honor != null)
            {
                string hsString = StringsController.GetString(16744);
                if (!string.IsNullOrEmpty(hsString))
                {
                    hsString = hsString.Replace("#", _data.addHonor.ToString());
                    honor.text = hsString;
                }
            }
        }
    }

    /// <summary>
    /// There are three cases. Equal bounds show the bare number. A negative max marks an open-ended
    /// bracket, and only min goes into '#'. Otherwise min replaces '@' and max replaces '#', so min
    /// 11 and max 20 fill in 11 and 20.
    /// </summary>
    private void SetRank(int min, int max)
    {
        if (rank != null)
        {
            string rString = string.Empty;
            if (min == max)
            {
                rank.text = min.ToString();
            }
            else
            {
                if (max < 0)
                {
                    rString = StringsController.GetString(16746);
                    if (!string.IsNullOrEmpty(rString))
                    {
                        rString = rString.Replace("#", min.ToString());
                        rank.text = rString;
                    }
                }
                else
                {
                    rString = StringsController.GetString(16745);
                    if (!string.IsNullOrEmpty(rString))
                    {
                        rString = rString.Replace("@", min.ToString());
                        rString = rString.Replace("#", max.ToString());
                        rank.text = rString;
                    }
                }
            }
        }
    }
}
