/*
 * Shows one pet's skill book as a popup. Create builds it once from a prefab held by the part-3
 * controller and fills it with a skill info view. It then opens the popup with a vertical scale
 * tween. A left click whose ray hits an object whose name starts with "btn_Close" tweens the popup
 * shut and destroys it.
 */
using UnityEngine;

public class ShowSkillBook : MonoBehaviour {

	public static ShowSkillBook me;

    public GameObject obj;
    public GameObject SkillBook;

    public MDSQYText Btn_Close;

    /// <summary>
    /// Builds only when no instance is held, and otherwise returns the held one unchanged. Unity's
    /// == reports a destroyed component as null, so after DeleteMe runs the next call builds a
    /// fresh popup.
    /// </summary>
    public static ShowSkillBook Create(int pet_num)
    {

        if (me == null)
        {
            GameObject obj = (GameObject)Instantiate(TALVENOPart3Controller.part3Instance.BookItem);
            me = obj.GetComponent<ShowSkillBook>();

            TALVENOPetSkillInfoView sqypetskillinfo = TALVENOPetSkillInfoView.CreatePetSkillInfoView();

            NegSkillInfo neg= new NegSkillInfo(pet_num, 0);
            sqypetskillinfo.FreshUIWithPetSkill(2, neg);

            sqypetskillinfo.setExpVisible(false);
           
            sqypetskillinfo.transform.parent = me.SkillBook.transform;
            sqypetskillinfo.transform.localPosition = new Vector3(0, 0, 0);
            me.Btn_Close.text = StringsController.GetString(2133);
            me.showViewIE();
        }

        return me;
    }

    public void showViewIE()
    {
        // Setting Y to 0 first makes the popup grow open from a flat line.
        obj.transform.localScale = new Vector3(1, 0, 1);
        MiniItween.ScaleTo(obj, new Vector3(1, 1, 1), 0.25f, MiniItween.EasingType.Normal);
    }

    public void hiddenView()
    {
        MiniItween m=MiniItween.ScaleTo(obj, new Vector3(1, 0, 1), 0.25f, MiniItween.EasingType.Normal);
        m.myDelegateFunc += new MiniItween.DelegateFunc(DeleteMe);
    }

    void DeleteMe()
    {
        Destroy(this.gameObject);
    }

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Only colliders within 100 units of the camera are considered.
            if (Physics.Raycast(ray, out hit, 100)) 
            {
               
                if (hit.transform.name.StartsWith("btn_Close"))
                {
                    hiddenView();
                    return;
                }
            }
        }
	}
}
