/*
 * Shows one pet's details in a UI panel: type, attribute label and tint, rarity stars, level,
 * overload, four stats, two book views for skills and, for auction items, a row of skill cells.
 * CreatePetInfo instantiates the panel prefab when none exists, stores it in the static me and
 * calls InitPetInformation to build the child pet and book views and fill the localized labels;
 * destory clears me so a new panel can be made. One of the three updateInfoWithPet overloads then
 * fills the panel, either from catalog PetData or from an auction SecretItem or AuctionDetail. The
 * auction overloads set bAuction, which makes Update flip the stat labels each second between base
 * values and scaled bonuses. Each overload also stores the data that a click on a Collider object
 * hands to the full skill view.
 */
using UnityEngine;

public class QGPetInformation : MonoBehaviour {
    /// <summary>
    /// Offset added to a pet's type to form its string id, so type 3 reads string 50003.
    /// </summary>
    private const int BaseType = 50000;
    [SerializeField]
    private MDSQYText lab_PetType;
    [SerializeField]
    private MDSQYText lab_Type;
    [SerializeField]
    private TALVENOPetStarInfo cs_petStar;
    [SerializeField]
    private MDSQYText lab_Level;
    [SerializeField]
    private MDSQYText lab_MaxLevel;
    [SerializeField]
    private MDSQYText lab_OverLoad;
    [SerializeField]
    private MDSQYText lab_OverLoad2;
    [SerializeField]
    private GameObject go_LSkillPanel;
    [SerializeField]
    private GameObject go_PSkillPanel;
    [SerializeField]
    private GameObject goPetView;
    [SerializeField]
    private MDSQYText AttackNum;
    [SerializeField]
    private MDSQYText BackNum;
    [SerializeField]
    private MDSQYText HpNum;
    [SerializeField]
    private MDSQYText SpeedNum;
    [SerializeField]
    private MDSQYText AttackAddNum;
    [SerializeField]
    private MDSQYText BackAddNum;
    [SerializeField]
    private MDSQYText HpAddNum;
    [SerializeField]
    private MDSQYText SpeedAddNum;
    [SerializeField]
    private MDSQYText NONum;
    [SerializeField]
    private GameObject[] SkillArray;
    [SerializeField]
    private MDPanelView csSkillPanel;
    [SerializeField]
    private GameObject OtherAttackObj;
    [SerializeField]
    private MDSQYText OtherAttack;
    [SerializeField]
    private MDSQYText hp;
    [SerializeField]
    private MDSQYText attack;
    [SerializeField]
    private MDSQYText speed;
    [SerializeField]
    private MDSQYText back;
    [SerializeField]
    private MDSQYText lab_TeamAct;
    [SerializeField]
    private MDSQYText lab_Skill;
    [SerializeField]
    private MDSQYText lab_LSkill;
    [SerializeField]
    private MDSQYText lab_BSkill;
    bool bShowSkill;
    /// <summary>
    /// Book view parented under go_LSkillPanel; it gets apet.lSkill or the auction item's cap
    /// skill.
    /// </summary>
    TALVENOBookView BookView = null;
    /// <summary>
    /// Book view parented under go_PSkillPanel; it gets apet.pSkill or the auction item's com
    /// skill.
    /// </summary>
    TALVENOBookView BookView2 = null;
    
    /// <summary>
    /// Pet icon view created once in InitPetInformation and parented to goPetView.
    /// </summary>
    private TALVENOPetView cs_PetView = null;
    
    /// <summary>
    /// The single live panel: CreatePetInfo sets it, destory clears it, and CreateBackground
    /// parents the background under it.
    /// </summary>
    public static QGPetInformation me = null;
    private PetData CurrentPetData;  //当前宠物数据
    /// <summary>
    /// Built only by the auction overloads and handed to the skill view while bAuction is set.
    /// </summary>
    private Pet CurrentPet;  //当前宠物数据
    /// <summary>
    /// Full skill view, created on the first click and reused afterwards.
    /// </summary>
    private TALVENOShowPetAllSkillView CurrentSkillView;
    /// <summary>
    /// True after an auction overload and false after the PetData overload; it chooses whether
    /// Update flips stats and which data OnBtnShowSkill passes on.
    /// </summary>
    private bool bAuction = false;   //用于界面刷新或者竞拍
    /// <summary>
    /// Title object created by CreateBackground on its first call and only retitled on later calls.
    /// </summary>
    private GameObject background;

    /// <summary>
    /// Base and bonus stat values stored by the auction overloads so that Update can redraw the
    /// stat labels; the PetData overload does not touch them.
    /// </summary>
    private int Attack;
    private int Attack_Add;

    private int Speed;
    private int Speed_Add;

    private int Hp;
    private int Hp_Add;

    private int Back;
    private int Back_Add;

    /// <summary>
    /// Shows or hides OtherAttackObj together with all of its children.
    /// </summary>
    public void SetVisibleOtherAttack(bool bVisible)
    {
        OtherAttackObj.SetActiveRecursively(bVisible);
    }

    /// <summary>
    /// Can run twice without duplicating views: each child view is built only while its field is
    /// still null, while the label texts are simply refilled. CreatePetInfo calls it right after
    /// instantiation, and Start calls it again.
    /// </summary>
    private void InitPetInformation()
    {
        /*加入宠物View ,可以互换 */
        if (cs_PetView == null)
        {
            // The view is moved to goPetView's world position before reparenting, then scaled to
            // 0.8 in x and y.
            cs_PetView = TALVENOPetView.CreatePetView();

            cs_PetView.transform.position = goPetView.transform.position;
            cs_PetView.transform.parent = goPetView.transform;
            cs_PetView.transform.localScale = new Vector3(0.800000012f, 0.800000012f, 1f);
            
        }

        if(BookView == null)
        {
            // Placed like the pet view, but without rescaling.
            BookView = TALVENOBookView.CreateBookView();
            BookView.transform.position = go_LSkillPanel.transform.position;
            BookView.transform.parent = go_LSkillPanel.transform;
        }

        if (BookView2 == null)
        {
            BookView2 = TALVENOBookView.CreateBookView();
            BookView2.transform.position = go_PSkillPanel.transform.position;
            BookView2.transform.parent = go_PSkillPanel.transform;
        }

        // 多语言化
        lab_Level.text = StringsController.GetString(2120);//等级
        lab_OverLoad2.text = StringsController.GetString(2121);//竞技场卡牌负荷
        hp.text = StringsController.GetString(2123);//体力
        attack.text = StringsController.GetString(2122);//物攻
        speed.text = StringsController.GetString(2124);//防御
        back.text = StringsController.GetString(2125);//恢复
        lab_TeamAct.text = StringsController.GetString(2126);//队伍激活属性
        lab_Skill.text = StringsController.GetString(2127);//技能
        lab_LSkill.text = StringsController.GetString(2128);//队长技能
        lab_BSkill.text = StringsController.GetString(2129);//特殊技能
    }
	// Use this for initialization
	void Start () {
        /* 初始化 */ 
        InitPetInformation();

       

	}

    /// <summary>
    /// Returns the same localized type name that lab_PetType shows, for callers outside the panel.
    /// </summary>
    public static string GetTypeString(int type)
    {
        return StringsController.GetString(BaseType + type);
    }
    /// <summary>
    /// 根据指定的宠物数据更新界面
    /// </summary>
    /// <param name="apet">宠物数据</param>
    /// <param name="up">是否需要上移</param>
    public void updateInfoWithPet(PetData apet, bool up = false)
    {
        // 如果需要上移
        if (root != null)
        {
            // root is optional; with up set, the panel's root moves up 3 local units, otherwise it
            // goes back to its origin.
            root.localPosition = up ? Vector3.up * 3 : Vector3.zero;
        }



        // The catalog view hides the score object and clears bAuction, which stops Update's stat
        // flipping and makes a click open the skill view with PetData.
        OtherAttackObj.SetActiveRecursively(false);
        bAuction = false;
        // The chained assignment sets both book ids and both skill types to -1 before the new ids
        // are set below.
        BookView.bookID = BookView2.bookID = BookView.skillType = BookView2.skillType = -1;
        lab_MaxLevel.text = apet.maxLevel.ToString();
        // Concatenating with string.Empty turns the overload number into text.
        lab_OverLoad.text = string.Empty + apet.teamOverload;
        lab_PetType.text = StringsController.GetString(BaseType + apet.type);
        cs_petStar.star = apet.rarity;
        NONum.text = "NO." + apet.number;


        // Turns on the number overlay and the icon for this pet number.
        cs_PetView.addNumActive = true;
        cs_PetView.IconID = apet.number;
        cs_PetView.iconActive = true;


        BookView.bookID = apet.lSkill;
        string str = string.Empty;
        Color co = new Color(0, 0, 0, 0);
        int att = 0;
        // The attribute is read from the controller's record for this pet number rather than from
        // apet.
        att = onApplicationLaunched.petController.getPetDataFromNum(apet.number).attribute;
        // Codes 1 to 5 each pick a string and an opaque tint whose 0–255 channels are divided by
        // 255, so case 1 gives (1, 0.72, 0.72, 1); any other code leaves an empty label and a
        // fully transparent color.
        switch (att)
        {
            case 1:
                {
                    str = StringsController.GetString(2193);//火
                    co.r = 255.0f / 255; co.g = 184.0f / 255; co.b = 184.0f / 255; co.a = 1;
                }
                break;
            case 2:
                {
                    str = StringsController.GetString(2194);//水
                    co.r = 171.0f / 255; co.g = 255.0f / 255; co.b = 254.0f / 255; co.a = 1;
                }   
                break;
            case 3:
                {
                    str = StringsController.GetString(2195);//风
                    co.r = 197.0f / 255; co.g = 255.0f / 255; co.b = 156.0f / 255; co.a = 1;
                }
                break;
            case 4:
                {
                    str = StringsController.GetString(2196);//地
                    co.r = 255.0f / 255; co.g = 249.0f / 255; co.b = 168.0f / 255; co.a = 1;
                }
                break;
            case 5:
                {
                    str = StringsController.GetString(2197);//神
                    co.r = 210.0f / 255; co.g = 201.0f / 255; co.b = 255.0f / 255; co.a = 1;
                }
                break;
        }
        lab_Type.text = str;
        lab_Type.textColor = co;
        // A negative id hides the skill name; otherwise the name is looked up in the skill
        // controller.
        if (apet.lSkill >= 0)
        {
            BookView.bSkillNameActive = true;
            BookView.skillName = onApplicationLaunched.skillController.getSkill(apet.lSkill).name;
        }
        else
        {
            BookView.bSkillNameActive = false;
        }
        // The second book takes pSkill as it is, even when it is negative.
        BookView2.bookID = apet.pSkill;
        if (apet.pSkill >= 0)
        {
            BookView2.bSkillNameActive = true;
            BookView2.skillName = onApplicationLaunched.skillController.getSkill(apet.pSkill).name;
        }
        else
        {
            BookView2.bSkillNameActive = false;
        }
        // Stats are shown at the pet's maximum level, matching lab_MaxLevel.
        AttackNum.text = apet.getPrivotAttack(apet.maxLevel).ToString();
        BackNum.text = apet.getPriovteRecovery(apet.maxLevel).ToString();
        HpNum.text = apet.getPrivoteHp(apet.maxLevel).ToString();
        SpeedNum.text = apet.getSpeed(apet.maxLevel).ToString();

        // Kept for OnBtnShowSkill while bAuction is false.
        CurrentPetData = apet;
    }

    /// <summary>
    /// 拍卖信息,包括技能和数据
    /// </summary>
    /// <param name="_SecretItem">拍卖物品</param>
    public void updateInfoWithPet(SecretItem _SecretItem)
    {
        // Resets the skill panel before its cells are rebuilt further down.
        csSkillPanel.InitPanelView();

        BookView.bookID = BookView2.bookID = BookView.skillType = BookView2.skillType =  -1;
        bAuction = true;
        // Catalog data for the item's pet number supplies overload, type, rarity and attribute,
        // while level and stats come from the item itself.
        PetData _PetData = onApplicationLaunched.petController.getPetDataFromNum(_SecretItem.pet_num);
        lab_MaxLevel.text = _SecretItem.pet_level.ToString();
        lab_OverLoad.text = string.Empty + _PetData.teamOverload;
        lab_PetType.text = StringsController.GetString(BaseType + _PetData.type);
        cs_petStar.star = _PetData.rarity;
        NONum.text = "NO." + _PetData.number;

        cs_PetView.addNumActive = true;
        cs_PetView.IconID = _PetData.number;
        cs_PetView.iconActive = true;

        // Shows the item's getGs() value in OtherAttack.
        OtherAttack.text = _SecretItem.getGs().ToString();

        // Each base stat is stored for Update as well as written to its label.
        Attack = _SecretItem.pet_attack;
        AttackNum.text = _SecretItem.pet_attack.ToString();
        Back = _SecretItem.pet_recover;
        BackNum.text = _SecretItem.pet_recover.ToString();
        Hp = _SecretItem.pet_hp;
        HpNum.text = _SecretItem.pet_hp.ToString();
        Speed = _SecretItem.pet_speed;
        SpeedNum.text = _SecretItem.pet_speed.ToString();

        string att = string.Empty;
        Color co = new Color(0, 0, 0, 0);
        // Same attribute-to-label-and-tint mapping as the PetData overload.
        switch (onApplicationLaunched.petController.getPetDataFromNum(_PetData.number).attribute)
        {
            case 1:
                {
                    att = StringsController.GetString(2193);//火
                    co.r = 255.0f / 255; co.g = 184.0f / 255; co.b = 184.0f / 255; co.a = 1;
                }
                break;
            case 2:
                {
                    att = StringsController.GetString(2194);//水
                    co.r = 171.0f / 255; co.g = 255.0f / 255; co.b = 254.0f / 255; co.a = 1;
                }
                break;
            case 3:
                {
                    att = StringsController.GetString(2195);//风
                    co.r = 197.0f / 255; co.g = 255.0f / 255; co.b = 156.0f / 255; co.a = 1;
                }
                break;
            case 4:
                {
                    att = StringsController.GetString(2196);//地
                    co.r = 255.0f / 255; co.g = 249.0f / 255; co.b = 168.0f / 255; co.a = 1;
                }
                break;
            case 5:
                {
                    att = StringsController.GetString(2197);//神
                    co.r = 210.0f / 255; co.g = 201.0f / 255; co.b = 255.0f / 255; co.a = 1;
                }
                break;
        }
        lab_Type.text = att;
        lab_Type.textColor = co;
        // Bonuses are read only when exactly four entries exist, laid out as hp, attack, recover
        // and speed at indexes 0 to 3; a negative entry leaves that bonus and its label unchanged.
        if (_SecretItem.pet_add != null && _SecretItem.pet_add.Length == 4)
        {
            if (_SecretItem.pet_add[1] >= 0)
            {
                Attack_Add = _SecretItem.pet_add[1];
                AttackAddNum.text = "+" + _SecretItem.pet_add[1].ToString();
            }
            if (_SecretItem.pet_add[2] >= 0)
            {
                Back_Add = _SecretItem.pet_add[2];
                BackAddNum.text = "+" + _SecretItem.pet_add[2].ToString();
            }
            if (_SecretItem.pet_add[0] >= 0)
            {
                Hp_Add = _SecretItem.pet_add[0];
                HpAddNum.text = "+" + _SecretItem.pet_add[0].ToString();
            }
            if (_SecretItem.pet_add[3] >= 0)
            {
                Speed_Add = _SecretItem.pet_add[3];
                SpeedAddNum.text = "+" + _SecretItem.pet_add[3].ToString();
            }
        }
        



        // Without easySkill, the book ids stay at the -1 set above, the cell row is not rebuilt,
        // and CurrentPet gets no skills.
        if (_SecretItem.easySkill != null)
        {
            // A cap id that is negative or unknown to the skill controller clears the first book;
            // a known one shows its id and name.
            if (_SecretItem.easySkill.cap >= 0)
            {
                global::skill skill3 = onApplicationLaunched.skillController.getSkill(_SecretItem.easySkill.cap);
                if (skill3 != null)
                {
                    BookView.bookID = _SecretItem.easySkill.cap;
                    BookView.bSkillNameActive = true;
                    BookView.skillName = skill3.name;
                }
                else
                {
                    BookView.bookID = -1;
                    BookView.bSkillNameActive = false;
                }
            }
            else
            {
                BookView.bSkillNameActive = false;
                BookView.bookID = -1;
            }
            // com is an object: getSkill takes it directly, and the book uses its id field.
            if (_SecretItem.easySkill.com != null)
            {
                global::skill skill2 = onApplicationLaunched.skillController.getSkill(_SecretItem.easySkill.com);
                if (skill2 != null)
                {
                    BookView2.bookID = _SecretItem.easySkill.com.id;
                    BookView2.bSkillNameActive = true;
                    BookView2.skillName = skill2.name;
                }
                else
                {
                    BookView2.bookID = -1;
                    BookView2.bSkillNameActive = false;
                }
            }
            else
            {
                BookView2.bookID = -1;
                BookView2.bSkillNameActive = false;
            }


            // CurrentPet is rebuilt from the item so the full skill view can show it while
            // bAuction is set; a negative n becomes 0 slots.
            CurrentPet = new Pet();
            if (_SecretItem.easySkill.cap >= 0)
            {
                CurrentPet.lSkill = _SecretItem.easySkill.cap;
            }
            else
            {
                CurrentPet.lSkill = -1;
            }

            if (_SecretItem.easySkill.com != null)
            {
                CurrentPet.pSkill = _SecretItem.easySkill.com;
            }
            else
            {
                CurrentPet.pSkill = null;
            }

            if (_SecretItem.easySkill.n >= 0)
            {
                CurrentPet.slot = _SecretItem.easySkill.n;
            }
            else
            {
                CurrentPet.slot = 0;
            }

            // Old cells are removed first so that repeated calls do not stack rows.
            csSkillPanel.clearHorizontalCell();

            if (_SecretItem.easySkill.own != null)
            {
                // Owned skills fill the first cells with icon and name and are also added to
                // CurrentPet.skills.
                for (int i = 0; i < _SecretItem.easySkill.own.Length; i++)
                {
                    TALVENOSkillView Skill = TALVENOSkillView.CreateSkillView();
                    Skill.iconID = _SecretItem.easySkill.own[i].d;
                    CurrentPet.skills.Add(_SecretItem.easySkill.own[i]);
                    Skill.bSkillNameActive = true;
                    Skill.skillName = onApplicationLaunched.skillController.getSkill(_SecretItem.easySkill.own[i].d).name;
                    Skill.transform.parent = csSkillPanel.transform;
                    Skill.transform.localPosition = new Vector3(0, 0, 0);
                    Skill.transform.localScale = new Vector3(1, 1, 1);
                    csSkillPanel.addHorizontalCell(Skill);
                }
                // The remaining slots up to n get blank cells with iconID -1: 2 owned skills with
                // n = 4 add 2 blanks, and none are added once the owned count reaches n.
                for (int j = _SecretItem.easySkill.own.Length; j < _SecretItem.easySkill.n; j++)
                {
                    TALVENOSkillView Skill = TALVENOSkillView.CreateSkillView();
                    Skill.iconID = -1;
                    Skill.transform.parent = csSkillPanel.transform;
                    Skill.transform.localPosition = new Vector3(0, 0, 0);
                    Skill.transform.localScale = new Vector3(1, 1, 1);
                    csSkillPanel.addHorizontalCell(Skill);
                }

            }
            else
            {
                // With no owned list, all n slots are blank.
                for (int j = 0; j < _SecretItem.easySkill.n; j++)
                {
                    TALVENOSkillView Skill = TALVENOSkillView.CreateSkillView();
                    Skill.iconID = -1;
                    Skill.transform.parent = csSkillPanel.transform;
                    Skill.transform.localPosition = new Vector3(0, 0, 0);
                    Skill.transform.localScale = new Vector3(1, 1, 1);
                    csSkillPanel.addHorizontalCell(Skill);
                }
            }
            // Lays out the row once every cell has been added.
            csSkillPanel.updateUIWithHorizontal();
        }
        else
        {
            CurrentPet = new Pet();
            CurrentPet.lSkill = -1;
            CurrentPet.pSkill = null;
            CurrentPet.slot = 0;
        }



    }


    /// <summary>
    /// 拍卖信息,包括技能和数据  ---3 获取竞拍物品
    /// </summary>
    /// <param name="AuctionData">竞拍物品</param>
    public void updateInfoWithPet(AuctionDetail AuctionData)
    {
        // Mirrors the SecretItem overload, but reads everything from AuctionData.detail.
        csSkillPanel.InitPanelView();

        BookView.bookID = BookView2.bookID = BookView.skillType = BookView2.skillType = -1;
        bAuction = true;
        PetData _PetData = onApplicationLaunched.petController.getPetDataFromNum(AuctionData.detail.pet_num);
        lab_MaxLevel.text = AuctionData.detail.pet_level.ToString();
        lab_OverLoad.text = string.Empty + _PetData.teamOverload;
        lab_PetType.text = StringsController.GetString(BaseType + _PetData.type);
        cs_petStar.star = _PetData.rarity;
        NONum.text = "NO." + _PetData.number;

        cs_PetView.addNumActive = true;
        cs_PetView.IconID = _PetData.number;
        cs_PetView.iconActive = true;

        OtherAttack.text = AuctionData.detail.getGs().ToString();

        Attack = AuctionData.detail.pet_attack;
        AttackNum.text = AuctionData.detail.pet_attack.ToString();
        Back = AuctionData.detail.pet_recover;
        BackNum.text = AuctionData.detail.pet_recover.ToString();
        Hp = AuctionData.detail.pet_hp;
        HpNum.text = AuctionData.detail.pet_hp.ToString();
        Speed = AuctionData.detail.pet_speed;
        SpeedNum.text = AuctionData.detail.pet_speed.ToString();

        string att = string.Empty;
        Color co = new Color(0, 0, 0, 0);
        switch (onApplicationLaunched.petController.getPetDataFromNum(_PetData.number).attribute)
        {
            case 1:
                {
                    att = StringsController.GetString(2193);//火
                    co.r = 255.0f / 255; co.g = 184.0f / 255; co.b = 184.0f / 255; co.a = 1;
                }
                break;
            case 2:
                {
                    att = StringsController.GetString(2194);//水
                    co.r = 171.0f / 255; co.g = 255.0f / 255; co.b = 254.0f / 255; co.a = 1;
                }
                break;
            case 3:
                {
                    att = StringsController.GetString(2195);//风
                    co.r = 197.0f / 255; co.g = 255.0f / 255; co.b = 156.0f / 255; co.a = 1;
                }
                break;
            case 4:
                {
                    att = StringsController.GetString(2196);//地
                    co.r = 255.0f / 255; co.g = 249.0f / 255; co.b = 168.0f / 255; co.a = 1;
                }
                break;
            case 5:
                {
                    att = StringsController.GetString(2197);//神
                    co.r = 210.0f / 255; co.g = 201.0f / 255; co.b = 255.0f / 255; co.a = 1;
                }
                break;
        }
        lab_Type.text = att;
        lab_Type.textColor = co;
        // Unlike the SecretItem overload, each index is checked against the array length, so a
        // shorter array still fills its leading entries: [0] hp, [1] attack, [2] recover, [3]
        // speed.
        if (AuctionData.detail.pet_add != null)
        {
            if (AuctionData.detail.pet_add.Length > 1 && AuctionData.detail.pet_add[1] >= 0)
            {
                Attack_Add = AuctionData.detail.pet_add[1];
                AttackAddNum.text = "+" + AuctionData.detail.pet_add[1].ToString();
            }
            if (AuctionData.detail.pet_add.Length > 2 && AuctionData.detail.pet_add[2] >= 0)
            {
                Back_Add = AuctionData.detail.pet_add[2];
                BackAddNum.text = "+" + AuctionData.detail.pet_add[2].ToString();
            }
            if (AuctionData.detail.pet_add.Length > 0 && AuctionData.detail.pet_add[0] >= 0)
            {
                Hp_Add = AuctionData.detail.pet_add[0];
                HpAddNum.text = "+" + AuctionData.detail.pet_add[0].ToString();
            }
            if (AuctionData.detail.pet_add.Length > 3 && AuctionData.detail.pet_add[3] >= 0)
            {
                Speed_Add = AuctionData.detail.pet_add[3];
                SpeedAddNum.text = "+" + AuctionData.detail.pet_add[3].ToString();
            }
        }




        // Skill handling matches the SecretItem overload: cap and com fill the books, n sets the
        // slot count, and own fills the first cells.
        if (AuctionData.detail.easySkill != null)
        {
            if (AuctionData.detail.easySkill.cap >= 0)
            {
                global::skill skill3 = onApplicationLaunched.skillController.getSkill(AuctionData.detail.easySkill.cap);
                if (skill3 != null)
                {
                    BookView.bookID = AuctionData.detail.easySkill.cap;
                    BookView.bSkillNameActive = true;
                    BookView.skillName = skill3.name;
                }
                else
                {
                    BookView.bookID = -1;
                    BookView.bSkillNameActive = false;
                }
            }
            else
            {
                BookView.bSkillNameActive = false;
                BookView.bookID = -1;
            }
            if (AuctionData.detail.easySkill.com != null)
            {
                global::skill skill2 = onApplicationLaunched.skillController.getSkill(AuctionData.detail.easySkill.com);
                if (skill2 != null)
                {
                    BookView2.bookID = AuctionData.detail.easySkill.com.id;
                    BookView2.bSkillNameActive = true;
                    BookView2.skillName = skill2.name;
                }
                else
                {
                    BookView2.bookID = -1;
                    BookView2.bSkillNameActive = false;
                }
            }
            else
            {
                BookView2.bookID = -1;
                BookView2.bSkillNameActive = false;
            }


            // Built the same way as in the SecretItem overload, for use by the full skill view.
            CurrentPet = new Pet();
            if (AuctionData.detail.easySkill.cap >= 0)
            {
                CurrentPet.lSkill = AuctionData.detail.easySkill.cap;
            }
            else
            {
                CurrentPet.lSkill = -1;
            }

            if (AuctionData.detail.easySkill.com != null)
            {
                CurrentPet.pSkill = AuctionData.detail.easySkill.com;
            }
            else
            {
                CurrentPet.pSkill = null;
            }

            if (AuctionData.detail.easySkill.n >= 0)
            {
                CurrentPet.slot = AuctionData.detail.easySkill.n;
            }
            else
            {
                CurrentPet.slot = 0;
            }

            // Cleared so that a repeated call replaces the row instead of extending it.
            csSkillPanel.clearHorizontalCell();

            if (AuctionData.detail.easySkill.own != null)
            {
                for (int i = 0; i < AuctionData.detail.easySkill.own.Length; i++)
                {
                    TALVENOSkillView Skill = TALVENOSkillView.CreateSkillView();
                    Skill.iconID = AuctionData.detail.easySkill.own[i].d;
                    CurrentPet.skills.Add(AuctionData.detail.easySkill.own[i]);
                    Skill.bSkillNameActive = true;
                    Skill.skillName = onApplicationLaunched.skillController.getSkill(AuctionData.detail.easySkill.own[i].d).name;
                    Skill.transform.parent = csSkillPanel.transform;
                    Skill.transform.localPosition = new Vector3(0, 0, 0);
                    Skill.transform.localScale = new Vector3(1, 1, 1);
                    csSkillPanel.addHorizontalCell(Skill);
                }
                for (int j = AuctionData.detail.easySkill.own.Length; j < AuctionData.detail.easySkill.n; j++)
                {
                    TALVENOSkillView Skill = TALVENOSkillView.CreateSkillView();
                    Skill.iconID = -1;
                    Skill.transform.parent = csSkillPanel.transform;
                    Skill.transform.localPosition = new Vector3(0, 0, 0);
                    Skill.transform.localScale = new Vector3(1, 1, 1);
                    csSkillPanel.addHorizontalCell(Skill);
                }

            }
            else
            {
                for (int j = 0; j < AuctionData.detail.easySkill.n; j++)
                {
                    TALVENOSkillView Skill = TALVENOSkillView.CreateSkillView();
                    Skill.iconID = -1;
                    Skill.transform.parent = csSkillPanel.transform;
                    Skill.transform.localPosition = new Vector3(0, 0, 0);
                    Skill.transform.localScale = new Vector3(1, 1, 1);
                    csSkillPanel.addHorizontalCell(Skill);
                }
            }
            csSkillPanel.updateUIWithHorizontal();
        }
        else
        {
            CurrentPet = new Pet();
            CurrentPet.lSkill = -1;
            CurrentPet.pSkill = null;
            CurrentPet.slot = 0;
        }



    }

    /// <summary>
    /// Time of the last stat flip; because it starts at 0, the first flip happens once Time.time
    /// reaches 1 second.
    /// </summary>
    float fAimaDelta;
    /// <summary>
    /// True while bonus values are on screen, so the next tick restores the base values.
    /// </summary>
    bool bChangePetInfo;

    void Update()
    {
        
        // Runs the click check every frame, in both catalog and auction modes.
        OnBtnShowSkill();

        if (bAuction)
        {
            // At most once per second, auction panels alternate the four stat labels between base
            // values and bonus values.
            if (Time.time - fAimaDelta >= 1f)
            {
                if (bChangePetInfo)
                {
                    AttackNum.text = Attack.ToString();
                    BackNum.text = Back.ToString();
                    HpNum.text = Hp.ToString();
                    SpeedNum.text = Speed.ToString();
                    bChangePetInfo = false;
                }
                else
                {
                    // Bonuses are scaled for display: attack and recover by 3, hp by 20 and speed
                    // by 2, so Hp_Add 5 shows "+100"; a bonus of 0 leaves that label on its base
                    // value during this phase.
                    if (Attack_Add > 0)
                    {
                        AttackNum.text = "+" + (Attack_Add * 3).ToString();
                    }
                    if (Back_Add > 0)
                    {
                        BackNum.text = "+" + (Back_Add * 3).ToString();
                    }
                    if (Hp_Add > 0)
                    {
                        HpNum.text = "+" + (Hp_Add * 20).ToString();
                    }
                    if (Speed_Add > 0)
                    {
                        SpeedNum.text = "+" + (Speed_Add * 2).ToString();
                    }
                    bChangePetInfo = true;
                }
                fAimaDelta = Time.time;
            }
        }

    }
    /// <summary>
    /// 宠物详细技能信息界面
    /// </summary>
    private void OnBtnShowSkill()
    {
        RaycastHit _RaycastHit;
        // A left click casts a ray from the main camera up to 100 units; only hits on objects
        // whose name starts with Collider open the skill view.
        if (Input.GetMouseButtonDown(0) && Physics.Raycast(Camera.mainCamera.ScreenPointToRay(Input.mousePosition), out _RaycastHit, 100))
        {
            if (_RaycastHit.transform.name.StartsWith("Collider"))
            {
                if (CurrentSkillView == null)
                {
                    CurrentSkillView = TALVENOShowPetAllSkillView.CreatePetAllSkillView();
                }
                // Auction mode passes the Pet built from the item; otherwise the stored PetData is
                // passed.
                if(bAuction)
                {
                    CurrentSkillView.FreshUIWithPet(CurrentPet);
                }
                else
                {
                    CurrentSkillView.FreshUIWithPet(CurrentPetData);
                }

                CurrentSkillView.ShowView();
            }
        }
    }
    /// <summary>
    /// 销毁对象，为公用对象解除赋值
    /// </summary>
    public void destory()
    {
        // Clearing me lets CreatePetInfo build a new panel later.
        me = null;
        GameObject.Destroy(this.gameObject);
    }
    /// <summary>
    /// 创建时装Uaction的标题
    /// </summary>
    public void CreateBackground(string str)
    {
        // The first call loads and instantiates the background prefab, writes str into its first
        // child's text and parents it under me, so me must already be set; later calls only change
        // that text.
        if (background == null)
        {
            GameObject back;
            string path = "Pack/QG/";
            back = PrefabLoader.getPrefab(path + "background", LoadType.GAMEOBJECT) as GameObject;
            background = GameObject.Instantiate(back) as GameObject;
            background.transform.GetChild(0).GetComponent<MDSQYText>().text = str;
            background.transform.parent = me.gameObject.transform;
        }
        else
        {
            background.transform.GetChild(0).GetComponent<MDSQYText>().text = str;
        }
    }

    /// <summary>
    /// Returns the new panel only when none exists; while me is set it returns null, so callers
    /// reach the live panel through me.
    /// </summary>
    public static QGPetInformation CreatePetInfo()
    {

        if (me == null)
        {
            GameObject PetInfoObj;
            string path = "Pack/QG/";
            PetInfoObj = PrefabLoader.getPrefab(path + "Panel_PetInfo2", LoadType.GAMEOBJECT) as GameObject;
            GameObject nameController = GameObject.Instantiate(PetInfoObj) as GameObject;


            // me is set and initialized here, so the child views exist before any
            // updateInfoWithPet call.
            me = nameController.GetComponent<QGPetInformation>();
            me.InitPetInformation();
            return me;
        }
        return null;
    }

    /// <summary>
    /// Optional transform that the PetData overload moves when up is true; a null value skips the
    /// move.
    /// </summary>
    public Transform root;
}
