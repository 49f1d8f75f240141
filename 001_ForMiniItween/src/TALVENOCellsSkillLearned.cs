/*
 * Drives one row of a learned-skill list. It shows a skill icon, name, description, a level or
 * cooldown label and an experience bar whose width is a share of the bar's full x scale.
 * UpdataUIWithPassiveSkill and UpdateUIWithNegSkillInfo first set _skillType, then fill the row.
 * Both call uplevelInfo, which reads _skillType to choose the level label and decides whether the
 * upgrade button is blocked. The upgrade and delete buttons report the row's index through events;
 * a blocked upgrade shows an alert instead.
 */
using UnityEngine;
/// <summary>
/// TALVENOCells skill learned.
/// </summary>
public class TALVENOCellsSkillLearned : MonoBehaviour {

	/// <summary>
	/// These are the two values _skillType takes. uplevelInfo branches on them, so each update
	/// method must set the type before calling it.
	/// </summary>
	private const int ZD_SKILL = 0;
	private const int BD_SKILL = 1;
	[SerializeField] private GameObject go_Skill;
	/// <summary>
	/// This is created in InitSkillLearned, not serialized. Any method that touches it will throw
	/// until initialisation has run.
	/// </summary>
	private TALVENOSkillView cs_SkillView;
	[SerializeField] private MDSQYText lab_SkillName;
	[SerializeField] private MDSQYText lab_SkillDes;
	[SerializeField] private MDSQYText lab_SkillLevel;
	[SerializeField] private MDSQYText	lab_SkillLevelPercent;
	[SerializeField] private GameObject go_SkillLight;
	[SerializeField] private GameObject go_SkillBg;
	[SerializeField] private MDSQYButton btn_UpLevel;
	
	[SerializeField] private SQYFBXSprite cs_sprite;
    private NegSkillInfo curSkInfo;
    private NegSkillInfo nextSkInfo;
    public delegate void OnBtnLearnSkill (int index );
	
	public event OnBtnLearnSkill myOnBtnLearnSkill;
    /// <summary>
    /// Holds the full-width x scale of the experience bar, read once at init. Progress is drawn as
    /// a fraction of this value.
    /// </summary>
    private float fTotal;

	public int index;

	[SerializeField] private MDSQYButton btn_Delete;

	public delegate void OnBtnDeleteSkill (int index);

	public event OnBtnDeleteSkill myOnBtnDeleteSkill;

	private int _skillType;

	private Color zdColor=Color.green;



	private Color bdColor=new Color(251/255f,170/255f,253/255f);

	private int zdFontSize=18;
	private int bdFontSize=18;



	#region Btn Event

	#endregion
	private enum BtnUpType {
		CAN_LEARN, LEVEL_MAX, NO_BOOK
	}
    private BtnUpType mBtnUpType;
	
	/// <summary>
	/// Guards against a second initialisation, because both Start and CreateSkillLearned call
	/// InitSkillLearned.
	/// </summary>
	private bool bInitView = false;
	
	
	private void InitSkillLearned()
	{
		if(bInitView)
		{
			return;
		}
		bInitView = true;
		mBtnUpType = BtnUpType.CAN_LEARN;
        // The bar's width in the prefab counts as 100 percent. This has to be read before any
        // update shrinks the bar.
        fTotal = go_SkillLight.transform.localScale.x;
		cs_SkillView = TALVENOSkillView.CreateSkillView();
		cs_SkillView.transform.position = go_Skill.transform.position;
		cs_SkillView.transform.parent = go_Skill.transform;
	}
	
	private void Start() {
		InitSkillLearned();
	}
	/// <summary>
	/// Requires InitSkillLearned to have run, because cs_SkillView is null before then.
	/// </summary>
	public void DoOnEnable()
	{
		cs_SkillView.bSkillNameActive = false;
		cs_SkillView.bStarActive = true;
	}
	
	public void UpdataUIWithPassiveSkill(PassiveSkillInfo skillInfo)
	{
		cs_sprite.SetMeshWithIndex(1);
		_skillType = ZD_SKILL;
		SkillController skillController =onApplicationLaunched.skillController;
		
		skill _skill = skillController.getSkill(skillInfo);
		if(null != _skill)
		{
			cs_SkillView.bSkillNameActive = false;
			cs_SkillView.bStarActive = true;
			lab_SkillName.text = _skill.name;
			lab_SkillDes.text = _skill.remark;
			cs_SkillView.iconID = _skill.id;
			cs_SkillView.skillLevel = skillInfo.level;
			cs_SkillView.skillType = ZD_SKILL;
			
			upgrade_passive_skill upradeInfo = skillController.getUpradeSkillInfo(_skill.id, skillInfo.level);
			// A next-level requirement of zero or less means the skill is at its top level.
			bool bIsMax = 0 >= upradeInfo.nextexp;
			uplevelInfo(bIsMax, skillInfo.level , _skill);
			
			if(bIsMax)
			{
				lab_SkillLevelPercent.text = "MAX";
                Vector3 v3_Scale = go_SkillLight.transform.localScale;
                v3_Scale.x = fTotal;
                go_SkillLight.transform.localScale = v3_Scale;		
			}
			else
			{
				lab_SkillLevelPercent.gameObject.SetActiveRecursively(true);
				go_SkillBg.SetActiveRecursively(true);
				go_SkillLight.SetActiveRecursively(true);
				// The label shows "exp/next", and the bar width is exp / next × fTotal. For
				// example, exp 30 and next 120 with fTotal 2 gives "30/120" and an x scale of 0.5.
				lab_SkillLevelPercent.text = string.Concat(string.Empty,skillInfo.exp ,"/",upradeInfo.nextexp);
				float skillExp = skillInfo.exp * 1.0f / upradeInfo.nextexp;
				Vector3 v3_Scale = go_SkillLight.transform.localScale;
				v3_Scale.x = skillExp * fTotal;
				go_SkillLight.transform.localScale = v3_Scale;
			}
			
		}
		else
		{
			Debug.LogWarning("sk is null");
		}
		
		
	}
	
	public void UpdateUIWithNegSkillInfo(NegSkillInfo skillInfo)
	{
		cs_sprite.SetMeshWithIndex(0);
		_skillType = BD_SKILL;
		SkillController skillController = onApplicationLaunched.skillController;
		
		skill _skill = skillController.getSkill (skillInfo.d);
		if(null != _skill)
		{
			cs_SkillView.bSkillNameActive = false;
			cs_SkillView.bStarActive = true;
			lab_SkillName.text = _skill.name;
			lab_SkillDes.text = _skill.remark;
			cs_SkillView.iconID = _skill.needid;
			cs_SkillView.skillLevel = _skill.skilllevel;
			cs_SkillView.skillType = _skill.booktype;
			TALVENO.Log("iconID==="+_skill.needid+"==type=="+_skill.skilltype);
			// Here the top level is detected by a zero nextid, not by the experience requirement.
			bool bIsMax = 0 == _skill.nextid;
			uplevelInfo(bIsMax, _skill.skilllevel , _skill);

			if(bIsMax)
			{
			
				lab_SkillLevelPercent.text = "MAX";
                Vector3 v3_Scale = go_SkillLight.transform.localScale;
                v3_Scale.x = fTotal;
                go_SkillLight.transform.localScale = v3_Scale;
			}
			else
			{
				lab_SkillLevelPercent.gameObject.SetActiveRecursively(true);
				go_SkillBg.SetActiveRecursively(true);
				go_SkillLight.SetActiveRecursively(true);
				// If the skill is not at max but nextexp is zero or less, the label and bar keep
				// whatever values a previous update left.
				if(0 < _skill.nextexp)
				{
					lab_SkillLevelPercent.text = string.Concat(string.Empty, skillInfo.e ,"/" ,_skill.nextexp);
					float skillExp = skillInfo.e * 1.0f / _skill.nextexp;
                    Vector3 v3_Scale = go_SkillLight.transform.localScale;
                    v3_Scale.x = skillExp * fTotal;
                    go_SkillLight.transform.localScale = v3_Scale;
				}
			}
		}
		
		
		else
		{
			Debug.LogWarning("sk is null");
		}
		
	}

    public void upgradeAnim(NegSkillInfo skillInfo)
    {
    
        var sk = onApplicationLaunched.skillController.getSkill(skillInfo.d);
        animWithSkill(sk,skillInfo.e); 
    

    }
    
    /// <summary>
    /// Refreshes the row after an upgrade and tweens the bar over 0.03 seconds instead of setting
    /// it directly. _skillType is not set here, so the label style comes from the last update call.
    /// </summary>
    private void animWithSkill(skill sk,float exp){
		lab_SkillName.text = StringsController.GetString(1128)+sk.name;
		lab_SkillDes.text = sk.remark;
		cs_SkillView.iconID = sk.needid;
		cs_SkillView.skillLevel = sk.skilllevel;
		
		SkillController skillController = onApplicationLaunched.skillController;
		
		bool bIsMax = 0 == sk.nextid;
		uplevelInfo(bIsMax, sk.skilllevel , sk);
		// Here the MAX display depends on nextexp. The max flag passed to uplevelInfo comes from
		// nextid, so the two can disagree.
		if(sk.nextexp > 0)
		{
			lab_SkillLevelPercent.gameObject.SetActiveRecursively(true);
			go_SkillBg.SetActiveRecursively(true);
			go_SkillLight.SetActiveRecursively(true);
		    lab_SkillLevelPercent.text = string.Concat(string.Empty, exp ,"/" ,sk.nextexp);
            float skillExp =exp * 1.0f / sk.nextexp;
            Vector3 v3_Scale = go_SkillLight.transform.localScale;
            v3_Scale.x = fTotal * skillExp;
		    MiniItween.ScaleTo(go_SkillLight, v3_Scale, 0.03f,MiniItween.EasingType.Normal);
                
		}else{
			lab_SkillLevelPercent.text = "MAX";
			Vector3 v3_Scale = go_SkillLight.transform.localScale;
			v3_Scale.x = fTotal;
			go_SkillLight.transform.localScale = v3_Scale;
		}
	}
	
	/// <summary>
	/// Handles the alert opened by OnBtnUpLevel. Ok starts the hide animation, and the alert's
	/// GameObject is destroyed only after the view reports it has hidden.
	/// </summary>
	private void AlertViewBehaviour(MDAlertBehaviour ab, MDBaseAlertView alertView)
	{
		int alertId = alertView.alertTag;
		switch(ab)
		{
		case MDAlertBehaviour.CLICK_OK:
			
			alertView.hiddenView();
			break;
		case MDAlertBehaviour.VIEW_DID_HIDDEN:
			GameObject.Destroy(alertView.gameObject);
			break;
		default:
			break;
			
		}
		
		
	}
	
	private void OnBtnUpLevel()
	{
		// SelectHight is set by uplevelInfo when the skill is at max or no book was found. In that
		// state the click shows an alert and the learn event is not raised.
		if(btn_UpLevel.SelectHight)
		{
			int messageId = 1069;
			if(BtnUpType.LEVEL_MAX == mBtnUpType)
			{
				// The level-max case uses a different message. NO_BOOK keeps the default message.
				messageId = 1102;	
			}

			TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(1, TALVENO.YEStrings(messageId, 1050));
			alertView.myAlertViewBehaviour += AlertViewBehaviour;
			alertView.showView();
			return ;


		}
		// The event is raised only if someone has subscribed.
		if(null != myOnBtnLearnSkill)
		{
			myOnBtnLearnSkill (index);
		}
	}

	public void setDeleteButtonShow(bool show)
	{
		btn_Delete.gameObject.SetActiveRecursively (show);
	}

	private void OnBtnDelete()
	{
		if(null != myOnBtnDeleteSkill)
		{
			myOnBtnDeleteSkill (index);
		}
	}
	
	/// <summary>
	/// 设置升级按钮 和 角色升级此技能需要消耗几个技能书
	/// </summary>
	/// <param name="isMax">是否最大.</param>
	/// <param name="level">等级.</param>
	/// <param name="skill">Skill.</param>
	private void uplevelInfo(bool isMax,  int level ,skill skill)
	{
		if(isMax)
		{
			lab_SkillLevel.text = "LV.MAX";
			btn_UpLevel.title.text = StringsController.GetString(1043);
			btn_UpLevel.SelectHight = true;
			mBtnUpType = BtnUpType.LEVEL_MAX;
			if(ZD_SKILL == _skillType)
			{
				lab_SkillLevel.text=StringsController.GetString(1125)+skill.cooldown;
				lab_SkillLevel.textColor=zdColor;
				lab_SkillLevel.fontSize=zdFontSize;
			}
		}
		else
		{
			btn_UpLevel.title.text = StringsController.GetString(1044) ;
			btn_UpLevel.SelectHight = false;
			mBtnUpType = BtnUpType.CAN_LEARN;
			SkillController skillController = onApplicationLaunched.skillController;
            if (BD_SKILL == _skillType)
            {
                lab_SkillLevel.text = "LV." +level;
                lab_SkillLevel.textColor=bdColor;
                lab_SkillLevel.fontSize=bdFontSize;
                // If the pet controller returns no book for this skill's needid, the button is
                // blocked and the type becomes NO_BOOK.
                SkillBook sBook = onApplicationLaunched.petController.getSkillBookFromNum(skill.needid, true);
                if (null == sBook)
                {
                    btn_UpLevel.SelectHight = true;
                    mBtnUpType = BtnUpType.NO_BOOK;
                }
            }
            else if (ZD_SKILL == _skillType)
            {
                lab_SkillLevel.text = StringsController.GetString(1125)+skill.cooldown;
                lab_SkillLevel.textColor=zdColor;
                lab_SkillLevel.fontSize=zdFontSize;
            }
		}
	}
	
	/// <summary>
	/// Initialises the row right away so cs_SkillView exists before Start runs. That lets callers
	/// fill the row immediately after creation. Returns null if the prefab is missing.
	/// </summary>
	public static TALVENOCellsSkillLearned CreateSkillLearned()
	{
		
		Object objPrefab = TALVENO.YEObject("TALVENOCellsSkillLearned");
		
		if(objPrefab != null) {
			GameObject obj = (GameObject)GameObject.Instantiate(objPrefab);
			
			TALVENOCellsSkillLearned cellSkillLearned = obj.GetComponent<TALVENOCellsSkillLearned>();
			
			cellSkillLearned.InitSkillLearned();
			
			return cellSkillLearned;
			
		}
		
		return null;
	}
}
