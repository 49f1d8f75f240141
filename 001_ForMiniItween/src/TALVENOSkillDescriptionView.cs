using UnityEngine;

/// <summary>
/// The popup that describes a skill or a skill book: its name (in the title once setName is
/// called), level, kind and text, and one operation button whose kind (buy, preference, OK) the
/// caller gives; a tap on it goes to myOnBtnOperatPet with that kind. ActivateBlack greys the
/// popup for a skill that cannot be had yet. Made from the "TALVENOSkillDescriptionView" prefab;
/// mInstance is the one made last.
/// </summary>
public class TALVENOSkillDescriptionView : MDBaseAlertView
{
    public delegate void OnBtnOperatPet(SKILL_DES_TYPE sdType, TALVENOSkillDescriptionView sdView);

    public static TALVENOSkillDescriptionView mInstance;

    public OnBtnOperatPet myOnBtnOperatPet;

    static readonly Vector3 v3_ShowPos = new Vector3(0f, 0f, -30f);
    static readonly Vector3 v3_HidePos = new Vector3(14f, 0f, -30f);
    const float MOVE_TIME = 0.3f;

    int _skillID;
    string _skillName = string.Empty;
    string _description = string.Empty;
    int _skillLevel;
    int _skillType;
    string _title = string.Empty;
    Color _nameColor = Color.white;
    bool _black;
    bool _onShow;
    SKILL_DES_TYPE _operate = SKILL_DES_TYPE.NONE;

    public int skillID
    {
        get { return _skillID; }
    }

    public string skillName
    {
        get { return _skillName; }
    }

    public string description
    {
        get { return _description; }
    }

    public int skillLevel
    {
        get { return _skillLevel; }
    }

    public int skillType
    {
        get { return _skillType; }
    }

    public string title
    {
        get { return _title; }
    }

    public Color skillNameColor
    {
        get { return _nameColor; }
    }

    public SKILL_DES_TYPE operateType
    {
        get { return _operate; }
    }

    public bool ActivateBlack
    {
        get { return _black; }
        set { _black = value; }
    }

    void Awake()
    {
        mInstance = this;
    }

    void OnDestroy()
    {
        if (mInstance == this)
        {
            mInstance = null;
        }
    }

    /// <summary>
    /// The skill with that id, from the skill table.
    /// </summary>
    public void UpdataUIWithSkillID(int skillID, SKILL_DES_TYPE sdType)
    {
        _skillID = skillID;
        _operate = sdType;
        skill sk = onApplicationLaunched.skillController.getSkill(skillID);
        if (sk == null)
        {
            _skillName = string.Empty;
            _description = string.Empty;
            _skillLevel = 0;
            _skillType = 0;
            return;
        }
        _skillName = sk.name;
        _description = sk.remark;
        _skillLevel = sk.skilllevel;
        _skillType = sk.booktype;
    }

    /// <summary>
    /// A skill book the player owns.
    /// </summary>
    public void UpdataUIWithSkillBook(SkillBook book, SKILL_DES_TYPE sdType)
    {
        _skillID = book.number;
        _operate = sdType;
        _skillName = book.name;
        _description = book.description;
        _skillLevel = book.level;
        _skillType = book.bookType;
    }

    /// <summary>
    /// The skill's name becomes the popup's title.
    /// </summary>
    public void setName()
    {
        _title = _skillName;
    }

    public void SetSkillNameColor(Color color)
    {
        _nameColor = color;
    }

    /// <summary>
    /// True while the popup is on show (the back key closes it instead of leaving the game).
    /// </summary>
    public bool hasPopupWindow()
    {
        return _onShow;
    }

    public override void showView()
    {
        _onShow = true;
        transform.position = v3_HidePos;
        base.showView();
        MiniItween mi = MiniItween.MoveTo(gameObject, v3_ShowPos, MOVE_TIME, MiniItween.EasingType.EaseOutQuart, true);
        mi.myDelegateFunc += showViewEnd;
    }

    public override void hiddenView()
    {
        _onShow = false;
        base.hiddenView();
        MiniItween mi = MiniItween.MoveTo(gameObject, v3_HidePos, MOVE_TIME, MiniItween.EasingType.EaseOutQuart, true);
        mi.myDelegateFunc += hiddenViewEnd;
    }

    /// <summary>
    /// The operation button (buy, preference, OK); a greyed popup offers none.
    /// </summary>
    void OnBtnOperat()
    {
        if (_black || _operate == SKILL_DES_TYPE.NONE)
        {
            return;
        }
        if (myOnBtnOperatPet != null)
        {
            myOnBtnOperatPet(_operate, this);
        }
    }

    public static TALVENOSkillDescriptionView CreateSkillDesView()
    {
        Object o = TALVENO.YEObject("TALVENOSkillDescriptionView");
        if (o == null)
        {
            return null;
        }
        GameObject g = Instantiate(o) as GameObject;
        TALVENOSkillDescriptionView view = g.GetComponent<TALVENOSkillDescriptionView>();
        if (view == null)
        {
            view = g.AddComponent<TALVENOSkillDescriptionView>();
        }
        mInstance = view;
        g.transform.position = v3_HidePos;
        return view;
    }
}
