/*
 * Shows a pet cell built as a plain MonoBehaviour that reads and writes through private fields.
 * Setting a property records the value and updates the matching widget right away. OnEnable copies
 * the recorded values back onto the widgets after deactivation. Awake runs InitPetView to hide the
 * extras by default. Update alternates the level and add-number labels on a 1.1 s timer while
 * addNumEffect holds. The level cap comes from pet data looked up with the current IconID, so
 * IconID must be set first.
 */
using UnityEngine;



/// <summary>
/// Same cell as TALVENOPetView, plus a price label. It has no in-use sprite animation at init and is
/// not a scroll view cell.
/// </summary>
public class TALVENOPetViewTemp : MonoBehaviour
{
	[SerializeField]
	EzSpriteText lab_AddNum;
	[SerializeField]
	EzSpriteText lab_Level;
	[SerializeField]
	EzSpriteText lab_Special;
	[SerializeField]
	SXImage ps_PetIcon;
	[SerializeField]
	GameObject go_BlackMask;
	[SerializeField]
	TALVENOSprite sms_Num;
	[SerializeField]
	GameObject go_Preference;
	[SerializeField]
	SXSprite sx_InUsing;
	[SerializeField]
	MDSQYText price;
	public bool bShowNO;

	bool _inUsing;
	bool _isPreference;
	int _iconID;
	int _iconAlpha;
	int _level;
	int _addNum;
	bool _addNumActive;
	bool _levelActive;
	bool _specialActive;
	int _blackState;
	int _numIndex;
	bool _isNewPet;
	bool _addNumEffect;
	bool _active;

	int _maxLevel = 99;

	public int Price
	{
		// Write-only: the number is shown as text and not kept.
		set
		{
			price.text = value.ToString();
		}
	}
	
	public bool InUsing
	{
		get{return _inUsing;}
		set
		{
			_inUsing = value;
			if(null != sx_InUsing)
			{
				sx_InUsing.renderer.enabled = _inUsing;
			}
		}
	}
	
	public bool IsPreference
	{
		get{return _isPreference;}
		set
		{
			_isPreference = value;
			go_Preference.SetActiveRecursively(value);
		}
	}
	
	public GameObject PetIcon
	{
		get{return ps_PetIcon.gameObject;}
	}
	
	public int IconID
	{
		get{return _iconID;}
		// Clamps ids over 5000 to "5000". A negative id ends on animation "0".
		set
		{
			_iconID = value;
			if(value > 5000)
			{
				ps_PetIcon.PlayAnim(string.Empty + 5000);
			}
			else
			{
				ps_PetIcon.PlayAnim(string.Empty + value);
				if(value < 0)
				{
					ps_PetIcon.PlayAnim("0");
				}
			}
		}
	}
	
	public bool iconActive
	{
		get{return ps_PetIcon.gameObject.active;}
		set{ps_PetIcon.gameObject.SetActiveRecursively(value);}
	}
	
	public int iconAlpha
	{
		get{return _iconAlpha;}
		// Alpha is the value divided by 10, so 10 is opaque.
		set
		{
			_iconAlpha = value;
			ps_PetIcon.SetColor(new Color(1, 1, 1, value/10.0f));
		}
	}
	
	public int MaxLevel
	{
		get{return _maxLevel;}
		set{_maxLevel = value;}
	}
	
	public int AddNum
	{
		get{return _addNum;}
		set
		{
			_addNum = value;
			lab_AddNum.Text = "+" + value;
		}
	}

	public int AddNum2
	{
		get{return _addNum;}
		set
		{
			_addNum = value;
			lab_AddNum.Text = "NO." + value;
		}
	}
	
	public int Level
	{
		get{return _level;}
		// A lookup that finds data for _iconID replaces _maxLevel, and any level at or above the
		// cap reads "LV.MAX".
		set
		{
			_level = value;
			lab_Level.Text = "LV." + value;
			PetData tempData = onApplicationLaunched.petController.getPetDataFromNum(_iconID);
			if(tempData != null)
				_maxLevel = tempData.maxLevel;
			if(_level >= _maxLevel)
				lab_Level.Text = "LV.MAX";
		}
	}
	
	public bool addNumActive
	{
		get{return _addNumActive;}
		// The label stays hidden while _addNum is 0 or less, regardless of the requested value.
		set
		{
			_addNumActive = value;
			lab_AddNum.renderer.enabled = value;
			if(_addNum <= 0)
			{
				_addNumActive = false;
				lab_AddNum.renderer.enabled = false;
			}
		}
	}
	
	public bool levelActive
	{
		get{return _levelActive;}
		set
		{
			_levelActive = value;
            lab_Level.renderer.enabled = value;
		}
	}
	
	string _special = string.Empty;
	public string special
	{
		get{return _special;}
		set
		{
			_special = value;
			lab_Special.Text = value;
		}
	}
	
	public bool specialActive
	{
		get{return _specialActive;}
		set
		{
			_specialActive = value;
            lab_Special.renderer.enabled = value;
		}
	}
	
	public int blackState
	{
		get{return _blackState;}
		// 0 removes the mask. A value of 4 shows it with alpha 0.4.
		set
		{
			_blackState = value;
			if(_blackState == 0)
			{
				go_BlackMask.SetActiveRecursively(false);
			}
			else
			{
				go_BlackMask.SetActiveRecursively(true);
				MiniItween.SetVertexColor(go_BlackMask, new V4(1, 1, 1, value/10.0f), false);
			}
		}
	}
	
	public int selectNumIndex
	{
		get{return _numIndex;}
		// Index 2 plays "boxnumber2". 0 hides the sprite.
		set	
		{
			_numIndex = value;
			if(value == 0)
			{
				sms_Num.gameObject.SetActiveRecursively(false);
			}
			else
			{
				sms_Num.gameObject.SetActiveRecursively(true);
				sms_Num.PlayAnim("boxnumber" + _numIndex);
			}
		}
	}
	
	public bool isNewPet
	{
		get{return _isNewPet;}
		set{_isNewPet = value;}
	}
	
	float _deltaTime = 1.1f;
	public bool addNumEffect
	{
		get{return _addNumEffect;}
		// Restarts the swap timer. Without a positive add number, the effect cannot stay on.
		set
		{
			_addNumEffect = value;
			if(value == true)
				active = value;
			
			deltaTime = 0;
			if(_addNum <= 0)
			{
				_addNumEffect = false;
				addNumActive = false;
			}
			else
				addNumActive = _addNumActive;
		}
	}
	
	public bool bActive
	{
		get{return _active;}
		set
		{
			_active = value;
			// OnEnable runs after activation so the children pick up the stored state.
			if(_active)
			{
				gameObject.SetActiveRecursively(true);
				ps_PetIcon.active = true;
				OnEnable();
			}
			else
			{
				gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	void Awake()
	{
		InitPetView();
	}
	
	/// <summary>
	/// Level and special are set again here before OnEnable, which sets them once more along with
	/// the rest.
	/// </summary>
	void Start () 
	{
		Level = _level;
		special = _special;
		OnEnable();
	}
	bool bInitView = false;
	void InitPetView()
	{
		// Makes InitPetView idempotent across the Awake and CreatePetView calls.
		if(bInitView)
			return;
		bInitView = true;
		
		levelActive = false;
		specialActive = false;
		addNumEffect = false;
		addNumActive = false;
		blackState = 0;
		selectNumIndex = 0;
		iconAlpha = 10;
		IsPreference = false;
		InUsing = false;
	}
	
	float deltaTime = 0;
	void Update () 
	{
		// Once accumulated time reaches 1.1 s, the timer is zeroed and the visible label flips
		// between level and add number.
		if(_addNumEffect)
		{
			deltaTime += Time.deltaTime;
			if(deltaTime >= _deltaTime)
			{
				deltaTime = 0;
				if(levelActive)
				{
					levelActive = false;
					addNumActive = true;
				}
				else
				{
					levelActive = true;
					addNumActive = false;
				}
			}
		}
	}
	
	void OnEnable()
	{
		// Writes every stored field back to its widget. addNumActive is applied again after
		// addNumEffect's setter has already applied it.
		blackState = _blackState;
		levelActive = _levelActive;
		specialActive = _specialActive;
		selectNumIndex = _numIndex;
		addNumEffect = _addNumEffect;
		IsPreference = _isPreference;
		Level = _level;
		special = _special;
		addNumActive = _addNumActive;
		InUsing = _inUsing;
	}
	
	public int mflag = 0;
	public void showHelp()
	{
		BanHelpTool.Instance.SetTarget(ps_PetIcon.gameObject,false);
    }
    
    public static TALVENOPetViewTemp CreatePetView()
	{
		// Returns null if nothing loads under this name.
		Object o = TALVENO.YEObject("TALVENOPetViewTemp");
		if(null != o)
		{
			GameObject g = Instantiate(o) as GameObject;
			TALVENOPetViewTemp petView = g.GetComponent<TALVENOPetViewTemp>();
			// Usually redundant, since Awake has run and set bInitView.
			petView.InitPetView();
			return petView;
		}
		return null;
	}
	
	public static GameObject CreatePetObject()
	{
		// Hands back the loaded object directly, not an instance.
		Object o = TALVENO.YEObject("TALVENOPetViewTemp");
		if(null != o)
		{
			return o as GameObject;
		}
		return null;
	}
}
