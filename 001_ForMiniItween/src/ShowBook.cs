/*
 * Shows a set of skill books with a random line of text. Instance loads the prefab on first access
 * and caches it in _Instance; DeleteMe clears the cache before destroying, so the next access
 * creates a new one. ShowUI fills each BookItem slot and fades Plane out. Update closes the panel
 * and calls the part 4 controller's ShowUI when a click hits an object whose name starts with
 * ButtonSprite.
 */
using UnityEngine;
using System.Collections;
using System;

public class ShowBook : MonoBehaviour 
{
    public GameObject[] BookItem;
    public GameObject Plane;
    public Camera camera;
    public MDSQYText Text;
    public MDSQYText Title;
    public MDSQYText Btn;
    public static ShowBook _Instance = null;

    public static ShowBook Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = EmptyLoad.CreateObj(PrefabLoader.getPrefab("Pack/ShowBookitem", LoadType.GAMEOBJECT)).GetComponent<ShowBook>();
            return _Instance;
        }
    }

    void Start()
    {
        Title.text = StringsController.GetString(2205);
        Btn.text = StringsController.GetString(2137);
    }
	
	public void ShowUI(int[] ID)
    {
        System.Random r = new System.Random();
        // System.Random.Next excludes its upper bound, so the text is string 2000 or 2001.
        Text.text = StringsController.GetString(r.Next(2000, 2002));
		// Plane is set to opaque white and faded to transparent over 0.5 s; SetShowBook switches
		// it off after the same 0.5 s.
		MiniItween.SetVertexColor(Plane, new V4(1, 1, 1, 1), true);
		MiniItween.VertexColorTo(Plane, new V4(1, 1, 1, 0), 0.5f, MiniItween.EasingType.Normal);
		// One book is placed per slot, so ID must have at least BookItem.Length entries; each book
		// is scaled to 0.85 and placed at its slot.
		for(int i=0; i<BookItem.Length; i++)
        {
            TALVENOBookView j0 = TALVENOBookView.CreateBookView();
            j0.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
            j0.bookID = ID[i];
            j0.skillType = onApplicationLaunched.skillController.getSkill(ID[i]).booktype;
            j0.selectNumber = 0;
            j0.bSkillNameActive = true;
            j0.skillName =  onApplicationLaunched.skillController.getSkill(ID[i]).name;
            j0.transform.parent = BookItem[i].transform;
            j0.transform.position = BookItem[i].transform.position;
        }
		
		StartCoroutine(SetShowBook(0.5f));
	}

    IEnumerator SetShowBook(float time)
    {
        yield return new WaitForSeconds(time);
        Plane.SetActiveRecursively(false);
    }
	
	public void DeleteMe()
    {
        _Instance = null;
		Destroy(gameObject);
	}
	
	void Update()
    {
		if (Input.GetMouseButtonDown(0))
        {
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            // RaycastAll returns every collider along the ray, so a button behind other objects
            // still counts as hit.
            RaycastHit[] hit = Physics.RaycastAll(ray);
            foreach (RaycastHit h in hit)
            {
                string boxName = h.transform.name;
                if (boxName.StartsWith("ButtonSprite"))
                {
                     TALVENOPart4Controller.Instance.ShowUI();
                     DeleteMe();
                }
            }
        }
	}
}
