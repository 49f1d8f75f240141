/*
 * Builds the small reward icons used in mission popups. TALVENORewardType carries a reward's load
 * type, kind, amount and level, taken from task data, gift data or raw values. TALVENOMsRewardView
 * is created from one of three prefabs chosen by load type. FreshUIWithData then picks an icon
 * animation and a count text from that load type and the reward's type. The count is copied into
 * its label only in Start, so the data has to be set before Start runs.
 */
using UnityEngine;

public class TALVENORewardType
{
    public int loadType;
    public int type;
    public int number;
    public int level;

    public TALVENORewardType(TaskRdEasy te)
    {
        type = te.type;
        number = te.quanlity;
    }

    public TALVENORewardType(Main_Gift_Data mgd)
    {
        type = mgd.t;
        number = mgd.d;
    }

    public TALVENORewardType(int load,int type, int num, int lv)
    {
        loadType = load;
        this.type = type;
        number = num;
        level = lv;
    }

    /// <summary>
    /// The two- and three-argument forms always use load type 1, LOAD_TYPE_NONE in
    /// TALVENOMsRewardView. The TaskRdEasy and Main_Gift_Data forms leave loadType and level at 0.
    /// </summary>
    public TALVENORewardType(int type, int num)
    {
        this.loadType = 1;
        this.type = type;
        this.number = num;
        this.level = 0;
    }
    public TALVENORewardType(int type, int num , int lv)
    {
        this.loadType = 1;
        this.type = type;
        this.number = num;
        this.level = lv;
    }
}

public class TALVENOMsRewardView : MonoBehaviour,MDPanelViewCellInterFace
{
    /// <summary>
    /// A load type selects both the prefab in CreateMsRewardView and the branch taken in
    /// FreshUIWithData.
    /// </summary>
    public const int LOAD_TYPE_NONE = 1;
    public const int LOAD_TYPE_PET = 2;
	public const int LOAD_TYPE_BOOK = 3;
    [SerializeField] EzSpriteText lab_Count;
    [SerializeField] SXImage cs_RewardIcon;
    [SerializeField] TALVENOSprite cs_RewardIcon1;
	
    bool bInitView = false;

    int _loadType;
    /// <summary>
    /// Holds the pending count text that Start shows; it is empty when a reward has no count to
    /// show.
    /// </summary>
    string mCount = string.Empty;

    void InitRewardView()
    {
        if (bInitView) return;
        bInitView = true;
    }

	

	// Use this for initialization
	void Start () {
        lab_Count.Text = mCount;
	}
	
    public void FreshUIWithData(TALVENORewardType te)
    {
        mCount = string.Empty;
        // In the plain load type, only reward types 1 and 3 show their number. The other listed
        // types show only an icon, and unlisted types leave the icon unchanged.
        if (_loadType == LOAD_TYPE_NONE)
        {
            switch (te.type)
			{
			case 1:
				cs_RewardIcon1.PlayAnim("A4-02");
				mCount = string.Empty + te.number;
				break;
			case 2:
				cs_RewardIcon1.PlayAnim("A4-20");
				break;
			case 5:
				cs_RewardIcon1.PlayAnim("A4-18");
				break;
			case 4:
				cs_RewardIcon1.PlayAnim ("A4-100");
				break;
			case 6:
				cs_RewardIcon1.PlayAnim("A4-19");
				break;
			case 3:
				cs_RewardIcon1.PlayAnim("A4-01");
				mCount = string.Empty + te.number;
				break;
			}
        }
        else if (_loadType == LOAD_TYPE_PET)
        {
			switch (te.type) {
			case 2:
			case 5:
				// Numbers 5001 and 5002 are drawn with the 5000 icon. This writes back into the
				// passed object, so the caller sees 5000 afterwards.
				if (te.number > 5000 && te.number < 5003) {
					te.number = 5000;
				}
			 cs_RewardIcon.PlayAnim (string.Empty + te.number);
				mCount = "LV." + te.level;
				break;
			}
        }
        else if (_loadType == LOAD_TYPE_BOOK)
        {
            // Book rewards show the icon named by the number and no count; any other type changes
            // nothing.
            switch (te.type)
            {
                case 6:
				cs_RewardIcon.PlayAnim (string.Empty + te.number);
				mCount = string.Empty;
                    break;
            }
        }
    }

    /// <summary>
    /// Sets the pet icon and level text directly, without checking the load type.
    /// </summary>
    public void showPetHeadView(int PetNum, int lv)
	{
		cs_RewardIcon.PlayAnim (string.Empty + PetNum);
		mCount = "LV." + lv;
    }

    public void showSkillBookView(int sbNum)
    {
		cs_RewardIcon.PlayAnim (string.Empty + sbNum);
        mCount = string.Empty;
    }

    public void FreshUIWithData(int number, int count)
    {
        // Either icon component may be missing depending on the prefab, so each one is checked
        // before use. A count of zero or less gives empty text.
        if (cs_RewardIcon != null)
        {
            cs_RewardIcon.PlayAnim(number.ToString());
        }

        if (cs_RewardIcon1 != null)
        {
            cs_RewardIcon1.PlayAnim(number.ToString());
        }

        mCount = count <= 0 ? string.Empty : count.ToString();
    }

    #region MDPanelViewCellInterFace

    public float getCellWidth()
    {
        // Cell size follows the view's scale: at scale 0.5 a cell is 1.17 units wide.
        return 2.34f * this.transform.localScale.x;
    }

    public float getCellHeight()
    {
        return 2.34f * this.transform.localScale.y;
    }

    public Transform getTransform()
    {
        return this.transform;
    }

    #endregion

    public static TALVENOMsRewardView CreateMsRewardView(int type)
    {
        UnityEngine.Object obj = null;

        // Only load types 1 to 3 select a prefab.
        if (type == LOAD_TYPE_NONE)
        {
            obj = TALVENO.YENotLanguageObj("TALVENOMsRewardView");
        }
        else if (type == LOAD_TYPE_PET)
        {
            obj = TALVENO.YENotLanguageObj("TALVENOMsRewardView_Pet");
        }
        else if (type == LOAD_TYPE_BOOK)
        {
            obj = TALVENO.YENotLanguageObj("TALVENOMsRewardView_book");
        }

        GameObject go = GameObject.Instantiate(obj) as GameObject;

        TALVENOMsRewardView sqv = go.GetComponent<TALVENOMsRewardView>();
        sqv.InitRewardView();
        // The load type is stored after instantiation, so FreshUIWithData must be called only
        // after this method returns.
        sqv._loadType = type;
        return sqv;
    }
}
