/*
 * Popup for buying copies of one skill book. Create instantiates the prefab, and Init fills the
 * icon, labels and starting count while keeping the popup at zero scale until showView tweens it
 * open. The count buttons keep number and stoneNum equal within 1 to 10, and ChangeUI redraws the
 * count and the total price. OK hands the book index and count to myClickOk without closing the
 * popup. Cancel or Escape tweens it shut, raises myShowAndHidd, then destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.CompilerServices;

public class VipBuyBook : MonoBehaviour {

	 
    public MDSQYText text_Title;
    public MDSQYText text_ok;
    public MDSQYText text_cancel;

    public MDSQYText text_num;
    public MDSQYText text_stone;
    public MDSQYText btn_min;
    public MDSQYText btn_max;
    public GameObject PetPos;


    /// <summary>
    /// Bookindex is the caller's slot index, passed back unchanged through myClickOk.
    /// </summary>
    int Bookindex;
    int number;
    int stoneNum;

    /// <summary>
    /// Unit price in stones; the shown total is this times stoneNum.
    /// </summary>
    public int stone;
   public static VipBuyBook mInstance;
    public delegate void OnBtnClickOK(int index, int number);                                  
   public  OnBtnClickOK myClickOk;          //点击“OK”时的托付

    
    //数据声明阶段
    Vector3 v3_AlertViewTempPosition;

    private ShowAndHidd showAndHideHandlers;
    public delegate void ShowAndHidd();

    public event ShowAndHidd myShowAndHidd
    {
        // The accessors are synchronized, so adding and removing handlers each run under a lock on
        // this instance.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            showAndHideHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            showAndHideHandlers -= value;
        }
    }


    public static VipBuyBook Create(int price, int index, int petNumber)
    {
        string ControllerPath = "Pack/QG/";
        GameObject obj = (GameObject) Instantiate(PrefabLoader.getPrefab(ControllerPath + "VipBuyBook", LoadType.GAMEOBJECT));

        obj.GetComponent<VipBuyBook>().Init(price, index, petNumber);


        return obj.GetComponent<VipBuyBook>();
    }

    void Init(int price, int index, int petNumber)
    {
        stone = price;

        Bookindex=index;
        TALVENOSkillView petView = TALVENOSkillView.CreateSkillView();
        petView.iconID = petNumber;
        petView.bSkillNameActive = true;
        petView.skillName = onApplicationLaunched.skillController.getSkill(petNumber).name;
        petView.transform.parent = PetPos.transform;
        petView.transform.localPosition = new Vector3(0, 0, 0);
        number = 1;
        stoneNum = 1;

        text_Title.text = StringsController.GetString(2226);
        text_ok.text = StringsController.GetString(2119);
        text_cancel.text = StringsController.GetString(2115);

        btn_min.text = StringsController.GetString(2189);
        btn_max.text = StringsController.GetString(2188);

        ChangeUI();
        // Starts at zero scale so nothing shows before showView runs its tween.
        gameObject.transform.localScale = Vector3.zero;
    }

    void Update()
    {
        // Escape closes the popup only when objects named btn_Ok and lab_Title both exist
        // somewhere in the scene and no tutorial has started.
        if (Input.GetKeyDown(KeyCode.Escape) && hasPopupWindow() && !GooglePlusAccountManager.getInstance().isTutorialStarted)
        {
            hiddenView();
        }
    }

    void Start()
    {
        // mInstance is assigned in Start, so it is not yet set in the frame in which Create
        // returns.
        mInstance  = this;
    }

    void ChangeUI()
    {
        text_num.text = number.ToString();
        // For example, a price of 30 with stoneNum 4 shows 120.
        text_stone.text = (stone * stoneNum).ToString();
    }

    public void OnBtnBuyMessage(int index)
    {
        switch (index)
        {
            case 0://点击OK
                {
                    
                        if (myClickOk != null)
                        {
                            // The popup stays open here; closing is left to the handler or the
                            // cancel button.
                            myClickOk(Bookindex,number);
                        }
                      
                   
                }
                break;
            case 1://点击取消
                {
                hiddenView();
                }
                break;
        }
    }

    public void OnBtnMaxAndMin(int index)
    {
        switch (index)
        {
            case 0:
                {
                    // Index 0 resets to the minimum of 1 and index 1 jumps to the maximum of 10;
                    // any other index changes nothing but still redraws.
                    number = 1;
                    stoneNum = 1;
                }
                break;
           
            case 1:
                {
                    number = 10;
                    stoneNum = 10;
                }
                break;


        }
        ChangeUI();
    }

    public void OnBtnNumber(int index)
    {
        switch (index)
        {
            case 0:
                {
                    // Both counters move together and stop at 1 and 10, so number and stoneNum
                    // always stay equal.
                    if (stoneNum > 1)
                    {
                        stoneNum--;
                        number--;
                    }

                }
                break;

            case 1:
                {
                    if (stoneNum < 10)
                    {
                        stoneNum++;
                        number++;
                    }
                }
                break;
        }
        ChangeUI();
    }

    public void showView()
    {
        // Touch input stays blocked until showViewEnd runs when the opening tween finishes.
        SQYUIController.CanTouch = false;

        StartCoroutine(showViewIE());
    }

    IEnumerator showViewIE()
    {
        // The scale tween starts only after the current frame has finished rendering.
        yield return new WaitForEndOfFrame();
        transform.localScale = Vector3.zero;
        MiniItween it = MiniItween.ScaleTo(gameObject, Vector3.one, 0.2f, MiniItween.EasingType.Normal);
        it.myDelegateFunc += new MiniItween.DelegateFunc(showViewEnd);
    }

    public void showViewEnd()
    {
        SQYUIController.CanTouch=true;
    }

    public void hiddenView()
    {
        MiniItween m = MiniItween.ScaleTo(gameObject, Vector3.zero, 0.2f, MiniItween.EasingType.Normal);
        m.myDelegateFunc += new MiniItween.DelegateFunc(hiddenViewEnd);
    }

    public void hiddenViewEnd()
    {
       
        // Handlers run before Destroy is called, so they still see this popup alive.
        if (showAndHideHandlers != null)
        {
            showAndHideHandlers();
        }

        DeleteMe();
    }

    public void DeleteMe()
    {
        Destroy(gameObject);
    }


    public bool hasPopupWindow()
    {
       GameObject obj= GameObject.Find("btn_Ok");
       GameObject obj1 = GameObject.Find("lab_Title");
       if (obj != null && obj1 != null)
       {
           return true;
       }

       return false;
    }
}
