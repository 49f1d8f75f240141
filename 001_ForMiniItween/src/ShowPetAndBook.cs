/*
 * Shows a bid detail popup for one auction item and sends the player on to buying or to the pet
 * screen. Create picks the form. pet_num values from 3000 to 4999 open a skill description alert,
 * driven by an otherwise empty object that carries this component. Any other value instantiates
 * the pet prefab and fills it through Init. On the pet form, showView grows the panel in and
 * Update turns clicks into hiddenView or HiddenAndShowBuy, whose tweens end in DeleteMe or
 * ShowOther. Both forms hold the auction in Auction until ShowOther or DeleteMe uses it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class ShowPetAndBook : MonoBehaviour
{
    public MDSQYText Hp;
    public MDSQYText Speed;
    public MDSQYText Attack;
    public MDSQYText Cure;
    public MDSQYText lab_hp;
    public MDSQYText lab_attack;
    public MDSQYText lab_speed;
    public MDSQYText lab_back;
    public MDSQYText btn_add;
    public MDSQYText btn_close;
    public MDSQYText btn_petinfo;
    public MDSQYText skill1;
    public MDSQYText skill2;
    public MDSQYText skill3;
    public MDSQYText HpAdd;
    public MDSQYText SpeedAdd;
    public MDSQYText AttackAdd;
    public MDSQYText CureAdd;
    public GameObject petAndBook;

    public GameObject Skill1;
    public GameObject Skill2;
    public GameObject[] Skill;
    public MDPanelView csSkillPanel;


    public GameObject SkillBook;
    public GameObject FullPrice;

    public GameObject goAllGOS;
    /// <summary>
    /// Position of goAllGOS saved by showView before the panel is moved aside; showViewIE puts it
    /// back.
    /// </summary>
    private Vector3 tempPosition;

    private bool bClose;
    public bool bShowBuy;
    /// <summary>
    /// Set only by the pet info button; it tells DeleteMe to hand the auction to the part 3
    /// controller before destroying.
    /// </summary>
    private bool bShowPet;
    /// <summary>
    /// True only for the pet prefab form, where every tween keeps x at 1.3 instead of 1.
    /// </summary>
    private bool bPet;
    /// <summary>
    /// Set true only on the pet form, so showView animates only that form.
    /// </summary>
    private bool bBook;
    private AuctionDetail Auction;
    /// <summary>
    /// Every instance overwrites this in Start, including the empty controller object of the skill
    /// form. GetInstance therefore returns the last instance started, or null before any has
    /// started.
    /// </summary>
    public static ShowPetAndBook me;

    void Awake()
    {
        // The skill-book host object has no labels assigned.
        if (lab_hp == null)
        {
            return;
        }
        lab_hp.text = StringsController.GetString(2123);
        lab_attack.text = StringsController.GetString(2122);
        lab_back.text = StringsController.GetString(2125);
        lab_speed.text = StringsController.GetString(2124);

        skill1.text = StringsController.GetString(2128);
        skill2.text = StringsController.GetString(2127);
        skill3.text = StringsController.GetString(2129);

        btn_add.text = StringsController.GetString(2132);
        btn_close.text = StringsController.GetString(2133);
        btn_petinfo.text = StringsController.GetString(2134);

    }


    public static ShowPetAndBook GetInstance()
    {
        return me;
    }

    /// <summary>
    /// Returns the controller for either form; on the skill form the returned object has no UI
    /// fields set and only serves the alert view's callbacks.
    /// </summary>
    public static ShowPetAndBook Create(AuctionDetail AuctionData)
    {

        // Example: pet_num 3500 takes this branch, while 2999 or 5000 takes the pet prefab branch.
        if (AuctionData.detail.pet_num >= 3000 && AuctionData.detail.pet_num < 5000)//技能书
        {
            GameObject go = new GameObject();
            go.AddComponent<ShowPetAndBook>();
            TALVENOSkillDescriptionView out_view = TALVENOSkillDescriptionView.CreateSkillDesView();
            ShowPetAndBook lee = go.GetComponent<ShowPetAndBook>();
            lee.Auction = null;
            lee.Auction = AuctionData;
            // Tag 100 marks a plain close; OnBtnOperatWithType changes it to -1 so
            // AlertViewBehaviourEnd opens the buy view instead of deleting.
            out_view.alertTag = 100;
            out_view.UpdataUIWithSkillID(AuctionData.detail.pet_num, SKILL_DES_TYPE.Bid);
            out_view.myAlertViewBehaviour += new MDBaseAlertView.AlertViewBehaviour(lee.AlertViewBehaviourEnd);
            out_view.myOnBtnOperatPet += new TALVENOSkillDescriptionView.OnBtnOperatPet(lee.OnBtnOperatWithType);
            out_view.showView();
            lee.bBook = false;

            return lee;
        }
        else
        {
            GameObject go = (GameObject)GameObject.Instantiate(TALVENOPart3Controller.part3Instance.Pet);
            ShowPetAndBook lee = go.GetComponent<ShowPetAndBook>();
            lee.bPet = true;
            lee.Auction = null;
            lee.Auction = AuctionData;
            lee.Init(AuctionData);
            lee.bBook = true;

            // FullPrice stays visible only when price is at or above ceilPrice: price 80 with
            // ceilPrice 100 hides it, and 100 with 100 keeps it.
            if (AuctionData.price < AuctionData.ceilPrice)
            {
                lee.FullPrice.SetActiveRecursively(false);
            }
            return lee;
        }
    }

    private void SetFont()
    {
        lab_hp.text = StringsController.GetString(2123);
        lab_attack.text = StringsController.GetString(2122);
        lab_back.text = StringsController.GetString(2125);
        lab_speed.text = StringsController.GetString(2124);

        btn_add.text = StringsController.GetString(2132);
        btn_petinfo.text = StringsController.GetString(2134);
        btn_close.text = StringsController.GetString(2133);

        skill1.text = StringsController.GetString(2128);
        skill2.text = StringsController.GetString(2127);
        skill3.text = StringsController.GetString(2129);

    }

    /// <summary>
    /// Cancel with tag 100 starts hiding the alert. When the alert reports it is hidden, it is
    /// destroyed and the tag picks the next step. Tag 100 runs DeleteMe with bShowPet false, which
    /// only destroys this object; tag -1 from the Bid button runs ShowOther for Auction.
    /// </summary>
    private void AlertViewBehaviourEnd(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        int exitTag = alertView.alertTag;
        switch (ab)
        {
            case MDAlertBehaviour.CLICK_OK:
                break;
            case MDAlertBehaviour.CLICK_CANCEL:
                if (exitTag == 100)
                {
                    alertView.hiddenView();
                }
                break;
            case MDAlertBehaviour.VIEW_DID_HIDDEN:
                GameObject.Destroy((alertView).gameObject);
                if (exitTag == -1)
                {
                    ShowOther();
                }
                else
                {
                    DeleteMe();
                }
                break;
        }
    }

    /// <summary>
    /// Only the Bid type acts. The retag must come before hiddenView because the tag is read again
    /// when VIEW_DID_HIDDEN arrives.
    /// </summary>
    private void OnBtnOperatWithType(SKILL_DES_TYPE sdType, TALVENOSkillDescriptionView sdView)
    {
        if (sdType == SKILL_DES_TYPE.Bid)
        {
            sdView.alertTag = -1;
            sdView.hiddenView();
        }

    }

    public void showView()
    {

        if (bBook)
        {
            // The panel is parked at x = 1000, keeping y and z, for the frame before showViewIE
            // collapses its height, so it is not seen at full size first.
            tempPosition = goAllGOS.transform.position;
            goAllGOS.transform.position = new Vector3(1000f, tempPosition.y, tempPosition.z);
            StartCoroutine(showViewIE());
        }
    }

    /// <summary>
    /// Waits to the end of the frame, sets the height to 0, returns the panel to tempPosition, then
    /// tweens the height up over 0.25 seconds; the pet form opens to 1.3 by 1.4.
    /// </summary>
    IEnumerator showViewIE()
    {
        yield return new WaitForEndOfFrame();
        if (bPet)
        {
            goAllGOS.transform.localScale = new Vector3(1.3f, 0, 1);
            goAllGOS.transform.position = tempPosition;
            MiniItween.ScaleTo(goAllGOS, new Vector3(1.3f, 1.4f, 1), 0.25f, MiniItween.EasingType.Normal);
        }
        else
        {
            goAllGOS.transform.localScale = new Vector3(1, 0, 1);
            goAllGOS.transform.position = tempPosition;
            MiniItween.ScaleTo(goAllGOS, new Vector3(1, 1, 1), 0.25f, MiniItween.EasingType.Normal);
        }
    }

    /// <summary>
    /// Collapses the height to 0 over 0.25 seconds with DeleteMe attached to the tween's
    /// myDelegateFunc; bClose makes the first call the only one, so a second click during the tween
    /// does nothing.
    /// </summary>
    public void hiddenView()
    {
        if (!bClose)
        {
            if (bPet)
            {
                MiniItween a;
                a = MiniItween.ScaleTo(goAllGOS, new Vector3(1.3f, 0, 1), 0.25f, MiniItween.EasingType.Normal);
                a.myDelegateFunc += DeleteMe;
            }
            else
            {
                MiniItween a;
                a = MiniItween.ScaleTo(goAllGOS, new Vector3(1, 0, 1), 0.25f, MiniItween.EasingType.Normal);
                a.myDelegateFunc += DeleteMe;
            }

            bClose = true;
        }
    }


    /// <summary>
    /// Same collapse as hiddenView, but it attaches ShowOther so the buy view opens for this
    /// auction; the public bShowBuy flag stops a second buy view from starting.
    /// </summary>
    void HiddenAndShowBuy()
    {
        if (!bShowBuy)
        {
            if (bPet)
            {
                MiniItween a;
                a = MiniItween.ScaleTo(goAllGOS, new Vector3(1.3f, 0, 1), 0.25f, MiniItween.EasingType.Normal);
                a.myDelegateFunc += ShowOther;
            }
            else
            {
                MiniItween a;
                a = MiniItween.ScaleTo(goAllGOS, new Vector3(1, 0, 1), 0.25f, MiniItween.EasingType.Normal);
                a.myDelegateFunc += ShowOther;
            }

            bShowBuy = true;
        }
    }
    void ShowOther()
    {
        AuctionBuy a;
        a = AuctionBuy.Create(Auction);
        a.showView();
    }


    /// <summary>
    /// 操作结束后 删除gameobject
    /// </summary>
    public void DeleteMe()
    {

        // Both checks are needed: bShowPet comes only from the pet info button, and clearing
        // Auction below makes a repeated call skip the handoff.
        if (bShowPet)
        {
            if (Auction != null)
            {
                // The pet name is looked up from pet_num in the pet controller, and the state
                // change then receives the same auction object.
                TALVENOPart3Controller.part3Instance.SetPetName(onApplicationLaunched.petController.getPetDataFromNum(Auction.detail.pet_num).name);
                TALVENOPart3Controller.part3Instance.SetState(2, Auction);
                Auction = null;
            }
        }
        Destroy(gameObject);
    }





    /// <summary>
    /// 初始化宠物 数据
    /// </summary>
    /// <param name="AuctionData"></param>
    void Init(AuctionDetail AuctionData)
    {
        csSkillPanel.InitPanelView();

        Hp.text = AuctionData.detail.pet_hp.ToString();
        Speed.text = AuctionData.detail.pet_speed.ToString();
        Attack.text = AuctionData.detail.pet_attack.ToString();
        Cure.text = AuctionData.detail.pet_recover.ToString();

        if (AuctionData.detail.pet_add != null)
        {
            // pet_add is read by position (0 hp, 1 attack, 2 cure, 3 speed), so it needs at least
            // four entries; when it is null the bonus labels keep their prefab text.
            HpAdd.text = "+" + AuctionData.detail.pet_add[0].ToString();
            SpeedAdd.text = "+" + AuctionData.detail.pet_add[3].ToString();
            AttackAdd.text = "+" + AuctionData.detail.pet_add[1].ToString();
            CureAdd.text = "+" + AuctionData.detail.pet_add[2].ToString();
        }

        TALVENOPetView curPetView = TALVENOPetView.CreatePetView();
        curPetView.IconID = AuctionData.detail.pet_num;
        curPetView.transform.parent = petAndBook.transform;
        curPetView.transform.localPosition = new Vector3(0, 0, 0);

        if (AuctionData.detail.easySkill != null)
        {
            // A cap of 0 or below creates no slot-one view; the com skill name is looked up by the
            // object itself, while its icon uses com.id.
            if (AuctionData.detail.easySkill.cap > 0)
            {
                TALVENOSkillView curSkillView = TALVENOSkillView.CreateSkillView();
                curSkillView.iconID = AuctionData.detail.easySkill.cap;
                curSkillView.bSkillNameActive = true;
                curSkillView.skillName = onApplicationLaunched.skillController.getSkill(AuctionData.detail.easySkill.cap).name;
                curSkillView.transform.parent = Skill1.transform;
                curSkillView.transform.localPosition = new Vector3(0, 0, 0);
                curSkillView.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            }
            if (AuctionData.detail.easySkill.com != null)
            {
                TALVENOSkillView curSkillView = TALVENOSkillView.CreateSkillView();
                curSkillView.iconID = AuctionData.detail.easySkill.com.id;
                curSkillView.bSkillNameActive = true;
                curSkillView.skillName = onApplicationLaunched.skillController.getSkill(AuctionData.detail.easySkill.com).name;
                curSkillView.transform.parent = Skill2.transform;
                curSkillView.transform.localPosition = new Vector3(0, 0, 0);
                curSkillView.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            }

            csSkillPanel.clearHorizontalCell();

            // Filled cells come first, then blank cells with iconID -1 pad the row up to n.
            // Example: own length 2 and n 4 give two named skills and two blanks, while own length
            // 5 and n 4 give five named skills and no blanks.
            if (AuctionData.detail.easySkill.own != null)
            {
                for (int i = 0; i < AuctionData.detail.easySkill.own.Length; i++)
                {
                    TALVENOSkillView curSkill = TALVENOSkillView.CreateSkillView();
                    curSkill.iconID = AuctionData.detail.easySkill.own[i].d;
                    curSkill.bSkillNameActive = true;
                    curSkill.skillName = onApplicationLaunched.skillController.getSkill(AuctionData.detail.easySkill.own[i].d).name;
                    curSkill.transform.parent = csSkillPanel.transform;
                    curSkill.transform.localPosition = new Vector3(0, 0, 0);
                    curSkill.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                    csSkillPanel.addHorizontalCell(curSkill);
                }
                for (int i = AuctionData.detail.easySkill.own.Length; i < AuctionData.detail.easySkill.n; i++)
                {
                    TALVENOSkillView curSkill = TALVENOSkillView.CreateSkillView();
                    curSkill.iconID = -1;
                    curSkill.transform.parent = csSkillPanel.transform;
                    curSkill.transform.localPosition = new Vector3(0, 0, 0);
                    curSkill.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                    csSkillPanel.addHorizontalCell(curSkill);
                }
            }
            else
            {
                // With no own array all n cells are blank, and n of 0 leaves the panel empty.
                for (int i = 0; i < AuctionData.detail.easySkill.n; i++)
                {
                    TALVENOSkillView curSkill = TALVENOSkillView.CreateSkillView();
                    curSkill.iconID = -1;
                    curSkill.transform.parent = csSkillPanel.transform;
                    curSkill.transform.localPosition = new Vector3(0, 0, 0);
                    curSkill.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                    csSkillPanel.addHorizontalCell(curSkill);
                }
            }

            csSkillPanel.updateUIWithHorizontal();
        }
    }

    void Start()
    {
        me = this;
    }

    void Update()
    {

        // A left-button press is hit tested against colliders within 100 units along the main
        // camera ray, and the name prefix of the hit object picks the action.
        if (Input.GetMouseButtonDown(0))//这是判断鼠标左键按下    
        {
            RaycastHit hit;//这个是用来存放，碰撞器撞击的碰撞器对象

            if (Physics.Raycast(Camera.mainCamera.ScreenPointToRay(Input.mousePosition), out hit, 100) && true)//Ray是用来接受从摄像机出来的射线   hit是用来存放，碰撞器撞击的碰撞器对象
            {
                if (hit.transform.name.StartsWith("btn_Close"))//StartsWith是来判断字符是否与"XXX"匹配（具体可以是自己想要的字符）
                {
                    hiddenView();
                }
                else if (hit.transform.name.StartsWith("btn_Add"))
                {
                    HiddenAndShowBuy();
                }
                else if (hit.transform.name.StartsWith("btn_PetInfo"))
                {
                    // bShowPet is set before hiddenView so that the DeleteMe attached to the close
                    // tween hands the auction to the part 3 controller.
                    bShowPet = true;
                    hiddenView();
                }

            }
        }
    }
}
