/*
 * Runs a single panel that, in PVE mode, shows one pet's stats, its active skill, and its gift,
 * buff and debuff icons, and lets the player confirm the skill or hold on an icon to read its
 * details. Show or TempShow sets b_InShow, reactivates the object and calls ReadData, which
 * destroys the previous icon objects and rebuilds them from the pet's info. Hide clears the flag
 * and deactivates the panel, after a short delay for normal use or at once for temp use, then
 * restores either the manager's Input state or the battle time scale. Update handles input every
 * frame while the panel is active: a click on "UseButton" confirms the skill, a click that hits
 * nothing hides the panel, holding over an icon fills the detail box, and releasing closes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PBMInfoController : MonoBehaviour
{
	/// <summary>
	/// Number of icons per row in the buff and debuff grids; icon index 5 lands at row 5/4 = 1 and
	/// column 5%4 = 1.
	/// </summary>
	public const int I_LieNum = 4;
	
	private static PBMInfoController _Instance;
	/// <summary>
	/// Creates the panel from the "Pack/PBMInfoController" prefab on first access and reuses it
	/// after that; IsInShow reads _Instance directly so that it never creates the panel.
	/// </summary>
	public static PBMInfoController Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = EmptyLoad.CreateObj(PrefabLoader.getPrefab("Pack/PBMInfoController",LoadType.GAMEOBJECT)).GetComponent<PBMInfoController>();
			}
			
			return _Instance;
		}
	}
	
	public TextMesh 	text_Hp;
	public TextMesh 	text_HpAdd;
	
	public TextMesh 	text_Att;
	public TextMesh 	text_AttAdd;
	
	public TextMesh 	text_Recover;
	public TextMesh 	text_RecoverAdd;
	
	public TextMesh 	text_Speed;
	public TextMesh 	text_SpeedAdd;
	
	/// <summary>
	/// SKill Name
	/// </summary>
	public TextMesh 	text_SkillName;
	
	/// <summary>
	/// Both the font and the renderer's material are replaced, because a TextMesh draws its glyphs
	/// through the material that belongs to its font.
	/// </summary>
	private void set_Arial(TextMesh text)
	{
		Font arial = (Font) Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
		text.font = arial;
		text.renderer.material = arial.material;
	}
	
	public TextMesh 	text_XuanFuTitle;
	
	public TextMesh 	text_buff;
	public TextMesh  	text_Debuff;	
	
	/// <summary>
	/// Text Left Uses
	/// </summary>
	public EzSpriteText text_SkillLeft;
	/*
	 * Skill Remark
	 * */
	public string text_SkillRemark
	{
		// Joins the text of every remark line in order, with no separator between lines.
		get
		{
			string str = string.Empty;
			foreach(TextMesh text in _list_Remark)
			{
				str += text.text;
			}
			
			return str;
		}
		// Each set destroys the previous line objects, has BanTools.GetTextMesh lay the new text
		// out from go_TextRemark's position with go_Right's x as the right bound, and then parents
		// every new line under go_TextRemark.
		set
		{
			if(_list_Remark.Count > 0)
			{
				foreach(TextMesh text in _list_Remark)
				{
					Destroy(text.gameObject);
				}
				_list_Remark.Clear();
			}
			
			// The returned list replaces the field outright, so the old list is only cleared and
			// then dropped.
			_list_Remark = BanTools.GetTextMesh(go_TextRemark.transform.position,value,go_Right.transform.position.x,
				0.25f,
				prefab_TextRemark);
			
			foreach(TextMesh text in _list_Remark)
			{
				text.transform.parent = go_TextRemark.transform;
				
				set_Arial(text);
				Debug.LogError("set font");
			}
			
			// These fixed labels are switched to Arial again on every set, and ReadData sets the
			// remark on every PVE path that reaches the skill section.
			set_Arial(text_SkillName);			
			set_Arial(text_buff);
			set_Arial(text_Hp);
			set_Arial(text_Debuff);
			
			set_Arial(go_Resume_1.GetComponent<TextMesh>());
			set_Arial(go_Resume_2.GetComponent<TextMesh>());
			set_Arial(go_Resume_3.GetComponent<TextMesh>());
			set_Arial(go_Resume_4.GetComponent<TextMesh>());
		}		
	}
	
	public string text_XuanFuSkillRemark
	{
		get
		{
			string str = string.Empty;
			foreach(TextMesh text in _list_XuanFuRemark)
			{
				str += text.text;
			}
			
			return str;
		}
		// Works the same way as text_SkillRemark, but is anchored at go_XuanFuRemarkPos and
		// bounded on the right by go_XuanFuRemarkRightPos, and it sets the font inline.
		set
		{
			if(_list_XuanFuRemark.Count > 0)
			{
				foreach(TextMesh text in _list_XuanFuRemark)
				{
					Destroy(text.gameObject);
				}
				_list_XuanFuRemark.Clear();
			}
			
			_list_XuanFuRemark = BanTools.GetTextMesh(go_XuanFuRemarkPos.transform.position,value,go_XuanFuRemarkRightPos.transform.position.x,
				0.25f,
				prefab_TextRemark);
			
			foreach(TextMesh text in _list_XuanFuRemark)
			{
				text.transform.parent = go_XuanFuRemarkPos.transform;
				
				Font arial = (Font) Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
				text.font = arial;
				text.renderer.material = arial.material;
				Debug.LogError("set font");
			}			
		}		
	}
	
	/*用于展示的父节点*/
	public GameObject 	go_Right; 
	
	/// <summary>
	/// The go_ active skill position.
	/// 主动技能父节点，通用妖灵皆是如此，用于放置技能PRefab
	/// </summary>
	public GameObject   go_ActiveSkillPos;
	/// <summary>
	/// Skill icon created by ReadData for the active skill; the next ReadData destroys it.
	/// </summary>
	private GameObject  go_ActiveSkill;
	
	public GameObject   go_XuanFuSkillPos;
	/// <summary>
	/// Detail-box icons are created once by EnableXuanFuKuang and reused on later holds; the branch
	/// for the other kind of id deactivates the one it does not use.
	/// </summary>
	private GameObject  go_XuanFuSkill;
	private GameObject  go_XuanFuGiftSkill;
	
	/// <summary>
	/// The go_ buff position.
	/// </summary>
	public GameObject    go_BuffPos;
	
	/// <summary>
	/// The go_ de buff position.
	/// </summary>
	public GameObject    go_DeBuffPos;
	
	public GameObject    prefab_SkillIcon;
	
	/// <summary>
	/// list_Buff holds both gift and buff icons, and list_DeBuff holds debuff icons; ReadData
	/// destroys and clears both in PVE mode before it rebuilds them.
	/// </summary>
	private List<GameObject> list_Buff = new List<GameObject>();
	private List<GameObject> list_DeBuff = new List<GameObject>();
	
	public GameObject go_Buff;
	
	/// <summary>
	/// Scales each icon and also serves as the grid step in world units, so column 2, row 1 sits at
	/// an offset of (1.2, -0.6, 0) from the grid origin.
	/// </summary>
	private float f_ScaleRate = 0.6f;
	
	public TextMesh text_XuanFuSKillName;
	
	/// <summary>
	/// The lastShowedPveIndex.
	/// </summary>
	private int lastShowedPveIndex;
	
	public GameObject go_XuanFuRemarkPos;
	public GameObject go_XuanFuRemarkRightPos;
	
	public GameObject prefab_TextRemark;
	public GameObject go_TextRemark;
	private List<TextMesh> _list_Remark = new List<TextMesh>();
	private List<TextMesh> _list_XuanFuRemark = new List<TextMesh>();
	
	/// <summary>
	/// Set by Show and TempShow and cleared by Hide; a second Show while the panel is up is
	/// ignored, and a Show during the hide delay stops the pending deactivation.
	/// </summary>
	private bool b_InShow;
	
	public GameObject prefab_GiftIcon;
	
	public Camera curCamera;
	
	public SMSprite sprite_ConfirmSkill;
	
	/// <summary>
	/// Written by ReadData in PVE mode; Update uses it to find the model to confirm when UseButton
	/// is clicked.
	/// </summary>
	private int i_TargetPetIndex;
	
	public GameObject go_ResumeText;
	public GameObject go_Resume_1;
	public GameObject go_Resume_2;
	public GameObject go_Resume_3;
	public GameObject go_Resume_4;
	
	public bool b_DrawGizmos = true;
	
	#region 选副节点
	public GameObject go_XuanFuKuang;
	/// <summary>
	/// -1 means no detail box is showing; otherwise it holds the id being shown, so a held press on
	/// the same icon does not rebuild the box every frame.
	/// </summary>
	private int i_XuanFuLastID = -1;
	#endregion
	
	/// <summary>
	/// 检查是否对应 PVE有PBM显示，用于指导界面显示判定（会抖动引起危险问题）
	/// </summary>
	/// <returns></returns>
	public static bool IsInShow()
	{
		if(_Instance != null)
		{
			return _Instance.b_InShow;
		}
		return false;
	}
	
	private PetBattleModel tempPBM;
	
	/// <summary>
	/// Records which of Show or TempShow ran last; this decides whether Hide waits before
	/// deactivating and what DelayDisableFunc restores.
	/// </summary>
	private bool b_TempUse;
	/// <summary>
	/// Unlike Show, this leaves the manager state unchanged and does not raise the pet model, and
	/// ReadData keeps the confirm sprite hidden. The flag is set even when the panel is already
	/// showing.
	/// </summary>
	public void TempShow(int pveIndex)
	{	
		Debug.LogError("TempShow");
		
		b_TempUse = true;
		
		if(!b_InShow)
		{
			b_InShow = true;
			
			StopAllCoroutines();
			
			gameObject.SetActiveRecursively(true);
			
			transform.localScale = Vector3.one;
			
			ReadData(pveIndex,true);
			
			// curStep is 1-based, hence the -1. When the battle tutorial's current step is
			// UseSkill, the help pointer is aimed at the confirm sprite.
			if(Manager.St_Self.myBanBattleHelp != null && Manager.St_Self.myBanBattleHelp.inUse)
			{
				int i = Manager.St_Self.myBanBattleHelp.curItem.curStep-1;
				if(Manager.St_Self.myBanBattleHelp.curItem.itemDetails[i].type == BanBattleHelp.ItemDetail.Type.UseSkill)
				{
					BanHelpTool.Instance.DefaultParam();
					BanHelpTool.Instance.SetTarget(sprite_ConfirmSkill.gameObject,false);
				}
			}
		}
	}
	
	/// <summary>
	/// Also switches the manager to ConfirmSkill and calls StandOut on the pet's model; Hide later
	/// calls StandIn on the same model.
	/// </summary>
	public void Show(int pveIndex)
	{	
		b_TempUse = false;
		
		if(!b_InShow)
		{
			Manager.St_Self.SetState(Manager.State.ConfirmSkill);
			
			b_InShow = true;
			
			// Stops any DelayDisable that an earlier Hide left running, so it cannot deactivate
			// the panel that was just shown.
			StopAllCoroutines();
			
			gameObject.SetActiveRecursively(true);
			
			transform.localScale = Vector3.one;
			
			ReadData(pveIndex);
			
			if(Manager.St_Self.myBanBattleHelp != null && Manager.St_Self.myBanBattleHelp.inUse)
			{
				int i = Manager.St_Self.myBanBattleHelp.curItem.curStep-1;
				if(Manager.St_Self.myBanBattleHelp.curItem.itemDetails[i].type == BanBattleHelp.ItemDetail.Type.UseSkill)
				{
					BanHelpTool.Instance.DefaultParam();
					BanHelpTool.Instance.SetTarget(sprite_ConfirmSkill.gameObject,false);
				}
			}
			
			tempPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(pveIndex);
			if(tempPBM != null)
			{
				tempPBM.StandOut();
			}
		}
	}
	
	/// <summary>
	/// Temp use deactivates the panel immediately; normal use waits 0.1 seconds through the
	/// DelayDisable coroutine.
	/// </summary>
	public void Hide()
	{
		b_InShow = false;
		
		float f_DisableAnimTime = 0.1f;
		
		if(b_TempUse)
		{
			DelayDisableFunc();
		}
		else
		{
			StartCoroutine(DelayDisable(f_DisableAnimTime));
		}
		
		if(tempPBM != null)
		{
			tempPBM.StandIn();
		}
	}
	
	/// <summary>
	/// Does nothing if the panel was shown again in the meantime; otherwise it deactivates the
	/// panel and restores the time scale (temp use) or the Input state.
	/// </summary>
	private void DelayDisableFunc()
	{
		if(!b_InShow)
		{
			gameObject.SetActiveRecursively(false);
			if(b_TempUse)
			{
				BanPvpBattle.Instance.ResumeTimeScale();
			}else
			{
				Manager.St_Self.SetState(Manager.State.Input);
			}
		}
	}
	
	private IEnumerator DelayDisable(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		
		DelayDisableFunc();
	}
	
	/// <summary>
	/// Only the PVE branch does any work. Pet info comes from the tech battle when b_IsTechBattle
	/// is set and from the PVE battle otherwise. A null result returns before any icons are
	/// destroyed, so the earlier icons and texts stay.
	/// </summary>
	private void ReadData(int pveIndex,bool tempUse = false)
	{
		DisableXuanFuKuang();
		
		if(Manager.mode == Manager.Mode.PVE)
		{
			i_TargetPetIndex = pveIndex;
			
			// 读取数据，完成至显示 包括 buff debuff 以及赠送技能
			PetInformation curPetInfo = null;
			
			if(Manager.St_Self.b_IsTechBattle)
			{
				curPetInfo = Manager.St_Self.myPvpManager.techBattle.getPetInfo(pveIndex,true);
			}else
			{
				curPetInfo = Manager.St_Self.myPveManager.battle.getPetInfo(pveIndex);
			}
			
			if(curPetInfo == null)
			{
				return;
			}
			
			/// 释放请求
			if(go_ActiveSkill != null)
			{
				Destroy(go_ActiveSkill);
				go_ActiveSkill = null;
			}
			
			foreach(GameObject obj in list_Buff)
			{
				Destroy(obj);
			}
			list_Buff.Clear();
			foreach(GameObject obj in list_DeBuff)
			{
				Destroy(obj);
			}
			list_DeBuff.Clear();
			
			text_Recover.text = string.Empty + curPetInfo.recovery;
			text_RecoverAdd.text = string.Empty + curPetInfo.recoveryAdd;
			// The bonus display follows one rule for every stat: positive values get a "+" and
			// turn green, negative values keep their own formatting and turn red, and zero turns
			// white.
			if(curPetInfo.recoveryAdd > 0)
			{
				text_RecoverAdd.text = "+" + curPetInfo.recoveryAdd;
				text_RecoverAdd.renderer.material.color = Color.green;
			}else if(curPetInfo.recoveryAdd < 0)
			{
				text_RecoverAdd.renderer.material.color = Color.red;
			}else
			{
				text_RecoverAdd.renderer.material.color = Color.white;
			}
			
			text_Att.text = string.Empty + curPetInfo.attack;
			text_AttAdd.text = string.Empty + curPetInfo.attackAdd;
			if(curPetInfo.attackAdd > 0)
			{
				text_AttAdd.text = "+" + curPetInfo.attackAdd;
				text_AttAdd.renderer.material.color = Color.green;
			}else if(curPetInfo.attackAdd < 0)
			{
				text_AttAdd.renderer.material.color = Color.red;
			}else
			{
				text_AttAdd.renderer.material.color = Color.white;
			}
			
			text_Hp.text = string.Empty + curPetInfo.Hp;
			text_HpAdd.text = string.Empty + curPetInfo.HpAdd;
			if(curPetInfo.HpAdd > 0)
			{
				text_HpAdd.text = "+" + curPetInfo.HpAdd;
				text_HpAdd.renderer.material.color = Color.green;
			}else if(curPetInfo.HpAdd < 0)
			{
				text_HpAdd.renderer.material.color = Color.red;
			}else
			{
				text_HpAdd.renderer.material.color = Color.white;
			}
			
			((TextMesh)go_Resume_1.transform.GetComponent(typeof(TextMesh))).text = string.Empty + StringsController.GetString(2149);
			((TextMesh)go_Resume_2.transform.GetComponent(typeof(TextMesh))).text = string.Empty + StringsController.GetString(2151);
			((TextMesh)go_Resume_3.transform.GetComponent(typeof(TextMesh))).text = string.Empty + StringsController.GetString(2150);
			((TextMesh)go_Resume_4.transform.GetComponent(typeof(TextMesh))).text = string.Empty + StringsController.GetString(2152);
			text_buff.text = string.Empty + StringsController.GetString(2153);
			text_Debuff.text = string.Empty + StringsController.GetString(2154);
			
			text_Speed.text = string.Empty + curPetInfo.speed;
			text_SpeedAdd.text = string.Empty + curPetInfo.speedAdd;
			if(curPetInfo.speedAdd > 0)
			{
				text_SpeedAdd.text = "+" + curPetInfo.speedAdd;
				text_SpeedAdd.renderer.material.color = Color.green;
			}else if(curPetInfo.speedAdd < 0)
			{
				text_SpeedAdd.renderer.material.color = Color.red;
			}else
			{
				text_SpeedAdd.renderer.material.color = Color.white;
			}
			
			// The countdown text written here is what Update later parses to decide whether the
			// skill is ready.
			text_SkillLeft.Text = string.Empty + curPetInfo.leftRound;
			
			// A countdown of zero or less means the skill is ready: the counter is hidden, and the
			// confirm sprite is tinted to 0.5 grey when the model cannot cast yet.
			if(curPetInfo.leftRound <= 0)
			{
				text_SkillLeft.renderer.enabled = false;
				
				PetBattleModel targetPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(pveIndex);
				
				float f_MaskA = 1f;
				if(!targetPBM.IsCanCastSkill())
				{
					f_MaskA = 0.5f;
				}

				sprite_ConfirmSkill.GetComponent<SmoothMoves.Sprite>().SetColor(new Color(f_MaskA,f_MaskA,f_MaskA,1));
				sprite_ConfirmSkill.PlayAnim("Use");
			}else
			{
				text_SkillLeft.renderer.enabled = true;
				
				sprite_ConfirmSkill.GetComponent<SmoothMoves.Sprite>().SetColor(new Color(1,1,1,1));
				sprite_ConfirmSkill.PlayAnim("After");
			}
			
			// When the skill has a remark, the model's i_ActiveSkillID is set, the remark and
			// title are filled in, and an icon is placed at go_ActiveSkillPos. A null remark
			// blanks both texts. With no skill at all, string 84 becomes the remark and the
			// confirm sprite is hidden.
			if(curPetInfo.pSkill != null)
			{
				if(curPetInfo.pSkill.remark != null)
				{
					PetBattleModel targetModel = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(pveIndex);
					targetModel.i_ActiveSkillID = curPetInfo.pSkill.id;
					
					text_SkillRemark = string.Empty + curPetInfo.pSkill.remark;
					
					text_SkillName.text = BanStringController.Instance.GetString(41) + 
						curPetInfo.pSkill.name + 
						BanStringController.Instance.GetString(42) +
						curPetInfo.pSkill.cooldown +
						BanStringController.Instance.GetString(43);
					
					go_ActiveSkill = GetSkill((int)curPetInfo.pSkill.id);
					go_ActiveSkill.transform.position = go_ActiveSkillPos.transform.position;
					go_ActiveSkill.transform.parent = go_ActiveSkillPos.transform;
				}
				else
				{
					text_SkillRemark = string.Empty;
					text_SkillName.text = string.Empty;
				}
				sprite_ConfirmSkill.gameObject.SetActiveRecursively(true);
			}
			else
			{
				text_SkillRemark = StringsController.GetString(84);
				text_SkillName.text = string.Empty;
				
				sprite_ConfirmSkill.gameObject.SetActiveRecursively(false);
			}
			
			// Gifts fill the grid first and buffs continue after them. With 3 gifts, buff i = 2
			// takes index 5, which is row 1, column 1.
			int iGiftNum = 0;
			if(curPetInfo.buff_gift != null)
			{
				for(int i = 0; i < curPetInfo.buff_gift.Count;i ++)
				{
					int row = i/I_LieNum;
					int col = i%I_LieNum;
			
					GameObject obj = GetGiftIcon(curPetInfo.buff_gift[i].gift_id);
					// The scale is multiplied rather than assigned, which relies on each freshly
					// created icon starting at the prefab's scale.
					obj.transform.localScale *= f_ScaleRate;
					obj.transform.position = go_BuffPos.transform.position +
						Vector3.right * col * f_ScaleRate +
						Vector3.down * row * f_ScaleRate;
					obj.transform.parent = go_BuffPos.transform;
						
					// The collider lets Update's raycast hit the icon so that its detail box can
					// open.
					obj.AddComponent<BoxCollider>();
					list_Buff.Add(obj);
				}
				iGiftNum = curPetInfo.buff_gift.Count;
			}
			
			for(int i = 0;i < curPetInfo.buff.Count; i++)
			{
				// A null buff entry creates no icon, but it still uses up its index, so a gap is
				// left in the grid.
				if(curPetInfo.buff[i] != null)
				{
					int row = (iGiftNum+i)/I_LieNum;
					int col = (iGiftNum+i)%I_LieNum;
				
					GameObject obj = GetSkill((int)curPetInfo.buff[i].id);
					obj.transform.localScale *= f_ScaleRate;
					obj.transform.position = go_BuffPos.transform.position +
						Vector3.right * col * f_ScaleRate +
						Vector3.down * row * f_ScaleRate;
					obj.transform.parent = go_BuffPos.transform;
					obj.AddComponent<BoxCollider>();
					
					list_Buff.Add(obj);
				}
			}
			// Debuffs start their own grid at go_DeBuffPos, counting from index 0.
			for(int i = 0;i < curPetInfo.debuff.Count; i++)
			{
				int row = i/I_LieNum;
				int col = i%I_LieNum;
			
				GameObject obj = GetSkill((int)curPetInfo.debuff[i].id);
				obj.transform.localScale *= f_ScaleRate;
				obj.transform.position = go_DeBuffPos.transform.position +
					Vector3.right * col * f_ScaleRate +
					Vector3.down * row * f_ScaleRate;
				obj.transform.parent = go_DeBuffPos.transform;
				obj.AddComponent<BoxCollider>();
				
				list_DeBuff.Add(obj);
			}
			
			// This final setting overrides the earlier activation calls: the confirm sprite shows
			// only for a normal Show of a pet that has a skill.
			sprite_ConfirmSkill.gameObject.SetActive(!tempUse && curPetInfo.pSkill != null);
		}
		else if(Manager.mode == Manager.Mode.PVEVirtual)
		{
			
		}
		else if(Manager.mode == Manager.Mode.PVP)
		{
			
		}else
		{
			
		}
	}
	
	private GameObject GetSkill(int skillID)
	{
		GameObject obj = EmptyLoad.CreateObj(prefab_SkillIcon);
		SkillIcons icons = obj.GetComponent<SkillIcons>();
		icons.id = skillID;
		
		return obj;
	}
	
	private GameObject GetGiftIcon(int id)
	{
		GameObject obj = EmptyLoad.CreateObj(prefab_GiftIcon);
		obj.GetComponent<BanGiftIcon>().id = id;
		
		return obj;
	}
	
	void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			Ray ray = curCamera.ScreenPointToRay(Input.mousePosition);
			
			RaycastHit hit = new RaycastHit();
			if(Physics.Raycast(ray,out hit))
			{
				if(hit.transform.name.StartsWith("UseButton"))
				{
					// A click on the use button confirms the skill only when the parsed countdown
					// is zero or less and the model can cast. After that, the tutorial advances if
					// it is running.
					int left = int.Parse(text_SkillLeft.Text);
					if(left <= 0)
					{
						PetBattleModel model = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(i_TargetPetIndex);
						
						if(model.IsCanCastSkill())
						{
							Hide();
							
							model.ConfirmActiveSkill();
							
							if(Manager.St_Self.myBanBattleHelp != null && Manager.St_Self.myBanBattleHelp.inUse)
							{
								Manager.St_Self.myBanBattleHelp.DoItem();
							}
						}
					}else
					{
						Debug.Log("Left:" + left);
					}
					
				}
			}else
			{
				// A click that hits no collider closes the panel.
				Hide();
			}
		}
		else if(Input.GetMouseButton(0))
		{
			Ray ray = curCamera.ScreenPointToRay(Input.mousePosition);
			
			RaycastHit hit = new RaycastHit();
			if(Physics.Raycast(ray,out hit))
			{
				SkillIcons icon = hit.transform.GetComponent<SkillIcons>();
				if(icon != null)
				{
					// Skips the rebuild while the press stays on the icon that is already shown.
					if(i_XuanFuLastID != icon.id)
					{
						skill cur = onApplicationLaunched.skillController.getSkill(icon.id);
						
						// For skill ids 3104 to 3275 inclusive, the title also shows the skill
						// level as "(Lv.n)".
						if(cur.id >= 3104 && cur.id <= 3275)
						{
							EnableXuanFuKuang(icon.id,cur.remark,cur.name+"(Lv."+cur.skilllevel+")");	
						}else
						{
							EnableXuanFuKuang(icon.id,cur.remark,cur.name);	
						}					
					}
				}else
				{
					BanGiftIcon giftIcon = hit.transform.GetComponent<BanGiftIcon>();
					if(giftIcon != null)
					{
						if(i_XuanFuLastID != giftIcon.id)
						{
							Dgift cur = onApplicationLaunched.playerController.giftController.getGift(giftIcon.id);
							EnableXuanFuKuang(giftIcon.id,cur.description,cur.name + "(Lv." + cur.level + ")");
						}
					}
				}
				
				onApplicationLaunched.playerController.giftController.getGift(1);
			}
		}else if(Input.GetMouseButtonUp(0))
		{
			// Releasing the button closes the detail box.
			DisableXuanFuKuang();
		}
	}
	
	/// <summary>
	/// Ids below 3000 are treated as gift ids and shown with the gift icon; all other ids are
	/// treated as skills. Each icon is created under go_XuanFuSkillPos's parent the first time it
	/// is needed.
	/// </summary>
	private void EnableXuanFuKuang(int id,string str,string str_Title)
	{
		go_XuanFuKuang.SetActiveRecursively(true);
		
		if(id < 3000)
		{
			if(go_XuanFuSkill != null)
			{
				go_XuanFuSkill.SetActiveRecursively(false);
			}
			
			if(go_XuanFuGiftSkill == null)
			{
				GameObject obj = EmptyLoad.CreateObj(prefab_GiftIcon,go_XuanFuSkillPos.transform.position,Quaternion.identity);
				obj.transform.parent = go_XuanFuSkillPos.transform.parent;
				
				go_XuanFuGiftSkill = obj;
			}
			BanGiftIcon icon = go_XuanFuGiftSkill.GetComponent<BanGiftIcon>();
			icon.id = id;
			
			i_XuanFuLastID = id;
		}else
		{
			if(go_XuanFuSkill == null)
			{
				GameObject obj = EmptyLoad.CreateObj(prefab_SkillIcon,go_XuanFuSkillPos.transform.position,Quaternion.identity);
				obj.transform.parent = go_XuanFuSkillPos.transform.parent;	
				
				go_XuanFuSkill = obj;		
			}
			
			if(go_XuanFuGiftSkill != null)
			{
				go_XuanFuGiftSkill.SetActiveRecursively(false);
			}
			
			SkillIcons icon = go_XuanFuSkill.GetComponent<SkillIcons>();
			icon.id = id;
			
			i_XuanFuLastID = id;
		}
		text_XuanFuSkillRemark =  str;
		
		set_Arial(text_XuanFuTitle);
		text_XuanFuTitle.text = str_Title;				
	}
	
	/// <summary>
	/// Resetting the id to -1 makes the next hold rebuild the box, even over the same icon.
	/// </summary>
	private void DisableXuanFuKuang()
	{
		i_XuanFuLastID = -1;
		go_XuanFuKuang.SetActiveRecursively(false);
	}
	
	
}
