using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PBMStateView : MonoBehaviour
{
	#region Properties
    /// <summary>
    /// Multiplier on prefab_SkillOrigin's local scale for each countdown icon; Start stores the
    /// prefab scale times this value as the rest scale that SkillIconEffect pulses around. Case 14
    /// of ReciveveOtherDebuffDelay also reuses it as the y offset of the round prompt icon.
    /// </summary>
    public const float F_SkillIconScaleRate = 0.28f;
	public const float F_Layer = -2;
	/// <summary>
	/// Fraction of Scaleplate_Wide that the enemy bar spans when b_WangShuNeed is false. For
	/// example, a Scaleplate_Wide of 2 puts the edge points at ±0.9 around the model's x before
	/// projection.
	/// </summary>
	public const float F_HealthBarShouPercents = 0.9f;
    public const float F_LeftOffset = 0.02825f;
    /// <summary>
    /// Shifts our health bar to the left, and also shifts the skill-process bar left when b_IsSix
    /// is set.
    /// </summary>
    public const float F_RightOffset = 0.03f;
	
	/// <summary>
	/// Consulted in Start only when Init has not supplied selfPBM. A type other than Icon or
	/// _3DModel leaves the enemy-style layout selected.
	/// </summary>
	public PetBattleModel.Type preferType;
	
	public GameObject prefab_OurHealthBar;
	/// <summary>
	/// Indexed by selfPBM.attribute minus one for attribute values 1 to 5, so it needs at least
	/// five entries when those values occur. Any other attribute value gets no badge.
	/// </summary>
	public GameObject[] prefab_Attribute;
	public GameObject prefab_EnemyHealthBar;
	
	public GameObject prefab_SkillOrigin;
	public GameObject prefab_HpText;
	public GameObject prefab_SkillRoundCountText;
	
	
	
	public GameObject prefab_DamageText;
	
	
	
	/// <summary>
	/// The three gizmo fields drive OnDrawGizmos only. v3_SkillRoundTextOffset is also where
	/// FactoryCustomIcon puts each count label relative to its icon.
	/// </summary>
	public bool b_DrawGizmos = true;
	public Vector3 v3_SkillIonBounds = new Vector3(1f, 1f, 0f);
	public Vector3 v3_SkillRoundTextOffset = new Vector3(0, 1, 0);
	
	
	
	public GameObject prefab_PoisonFX;

    public GameObject prefab_SealedFX;

    public GameObject prefab_FrozenFX;

    public GameObject prefab_DiseaseFX;
		
	
	
	public GameObject prefab_skillProcess;
	
	
	
	
	
	/// <summary>
	/// Each go_*FX field below holds the live instance of its prefab. It is created lazily the
	/// first time the effect arrives on a _3DModel unit, is shared by later updates, and is set
	/// back to null by DestroyDebuffFX when the count reaches 0.
	/// </summary>
	public GameObject prefab_WineHazeFX;
	[System.NonSerialized]
	public GameObject go_WineHazeFX;
	
	public GameObject prefab_FrozenDeepFX;
	[System.NonSerialized]
	public GameObject go_FrozenDeepFX;
	
	public GameObject prefab_BramblesFX;
	[System.NonSerialized]
	public GameObject go_BramblesFX;
	
	public GameObject prefab_BlindFX;
	[System.NonSerialized]
	public GameObject go_BlindFX;
	
	public GameObject prefab_CrippleFX;
	[System.NonSerialized]
	public GameObject go_CrippleFX;
	
	public GameObject prefab_StunFX;
	[System.NonSerialized]
	public GameObject go_StunFX;
	
	public GameObject prefab_SuperFireFX;
	[System.NonSerialized]
	public GameObject go_SuperFireFX;
	
	public GameObject prefab_RageFX;
	[System.NonSerialized]
	public GameObject go_RageFX;
	
	
	
	
    /// <summary>
    /// Created from BanBattle.prefab_DefendEffect in case 15 of ReciveveOtherDebuffDelay.
    /// DestroySelf destroys it directly instead of going through FXAutoScale.
    /// </summary>
    [System.NonSerialized]
    public GameObject go_EmpireDefend;
	#endregion
	
	#region Private
    /// <summary>
    /// Anchor for the Icon layout: our health bar, the skill-process bar and the Icon-type good and
    /// bad markers are all placed relative to its world position.
    /// </summary>
    public GameObject go_OurHealthBarPos;

    /// <summary>
    /// Origin of the countdown icon grid used by GetPos, and the point OnDrawGizmos outlines.
    /// </summary>
    public GameObject go_PoisonIconPos;
   
    /// <summary>
    /// Pool of free grid slots 0 to 10. FactoryCustomIcon always takes element 0 and
    /// DeleteCustomIcon returns a slot and re-sorts the list, so a new icon always lands in the
    /// lowest free slot. With 11 slots, at most 11 pooled icons can exist at once.
    /// </summary>
    private List<byte> list_UnusedPos = new List<byte>() { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };

    /// <summary>
    /// Rest scale of a countdown icon, taken from the prefab rather than from an instance, so
    /// repeated pulses always return to the same size.
    /// </summary>
    private Vector3 v3_SkillIconOriginScale;
   
    /// <summary>
    /// Shared by every instance. Start adds each _3DModel-layout view and DestroySelf removes it,
    /// so the list holds the views whose position must follow a moving 3D model.
    /// </summary>
    public static List<PBMStateView> list_Enemy = new List<PBMStateView>();
    /// <summary>
    /// Pulls one-shot effect instances one unit toward the camera on z so they draw over the unit.
    /// </summary>
    private static Vector3 v3_ShowOffset = new Vector3(0, 0, -1);
    private static bool b_ComeHere = false;

    /// <summary>
    /// Re-places every registered view through UpdatePos. An entry whose selfPBM is null is only
    /// logged and skipped.
    /// </summary>
    public static void UpdateEnemyPos()
    {
        foreach (PBMStateView aPBMStateView in list_Enemy)
        {
            if (aPBMStateView.selfPBM != null)
            {
                aPBMStateView.UpdatePos();
            }
            else
            {
                Debug.LogError("Error");
            }
        }
    }
	
    /// <summary>
    /// Lays slots out in rows of five: column index % 5 steps 0.223 right, and row index / 5 steps
    /// 0.457 down. For example, index 7 gives column 2, row 1, an offset of (0.446, -0.457, 0) from
    /// go_PoisonIconPos.
    /// </summary>
    public Vector3 GetPos(int index)
    {
        float d = 0.223f;
        float d2 = -0.457f;
        int i = index / 5;
        int i2 = index % 5;
        return go_PoisonIconPos.transform.position + new Vector3(i2 * d, i * d2, 0);
    }
	
	/// <summary>
	/// Returns -1 when no skill-process bar exists, which is always the case for the _3DModel
	/// layout. Otherwise it returns the last value clamped by SetSkillProcessBar into 0 to 1.
	/// </summary>
	public float GetSkillProcess()
	{
		if(go_skillProcess == null)
		{
			return -1;
		}
		return skillProcessValue;
	}
	
	void GoYToZero(GameObject go)
	{
		Vector3 v3 = go.transform.localPosition;
		v3.y = 0;
		go.transform.localPosition = v3;
	}
	
	/// <summary>
	/// Only stores the model and HP; it touches no visuals. Start reads these fields, so calling
	/// Init before Start lets the layout follow aPBM.myType and makes the first SetHpDirectly show
	/// curHp/maxHp. If Init runs after Start, the bar keeps its old values until the next SetHp.
	/// </summary>
	public void Init(PetBattleModel aPBM, int curHp, int maxHp)
	{
		
		
		i_CurHp = curHp;
		i_MaxHp = maxHp;
		selfPBM = aPBM;
		
		if (aPBM.myType == PetBattleModel.Type._3DModel)
		{
			
			
		}
	}
	
    void Start()
    {
        // Computed from the prefab's scale, matching the scale FactoryCustomIcon gives each new
        // instance (prefab scale times the same rate).
        v3_SkillIconOriginScale = prefab_SkillOrigin.transform.localScale * F_SkillIconScaleRate;
        // true selects the enemy-style layout; false selects our layout with HP text and a
        // skill-process bar.
        bool b = true;
        if (selfPBM != null)
        {
            switch (selfPBM.myType)
            {
                case PetBattleModel.Type.Icon:
                    b = false;
                    break;
                case PetBattleModel.Type._3DModel:
                    b = true;
                    break;
            }
        }
        else
        {
            switch (preferType)
            {
                case PetBattleModel.Type.Icon:
                    b = false;
                    break;
                case PetBattleModel.Type._3DModel:
                    b = true;
                    break;
            }
        }

        // Enemy-style layout: the bar is parented first, then SetEnemyHealthBar positions and
        // sizes it from the model. No HP text is shown, and the view joins list_Enemy so
        // UpdateEnemyPos can track it.
        if (b)
        {
            healthBar = EmptyLoad.CreateObj(prefab_EnemyHealthBar).GetComponent<HealthBar>();
            healthBar.transform.parent = transform;
            SetEnemyHealthBar();
            b_ShowHealthText = false;

            list_Enemy.Add(this);
        }
        else
        {
            healthBar = EmptyLoad.CreateObj(prefab_OurHealthBar).GetComponent<HealthBar>();
            // b_IsSix narrows the bar to 0.96 of its x scale and, further down, nudges the
            // skill-process bar left by F_RightOffset.
            if (Manager.St_Self.b_IsSix)
            {
                healthBar.transform.localScale = new Vector3(0.96f, 1, 1);
            }
            // Position is set in world space before parenting. Unity's transform.parent setter
            // keeps the world position, so the bar stays where it was placed.
            healthBar.transform.position = go_OurHealthBarPos.transform.position + Vector3.left * F_RightOffset;
            healthBar.transform.parent = transform;
            b_ShowHealthText = true;

            // The skill-process bar sits at (0.4731, 0.1342589) from the anchor and is parented to
            // it. Its first child becomes go_skillProcess, the object SetSkillProcessBar searches
            // for filled sprites.
            GameObject goSkillProcess = EmptyLoad.CreateObj(prefab_skillProcess);
            goSkillProcess.transform.parent = go_OurHealthBarPos.transform;
            Vector3 skillPos = go_OurHealthBarPos.transform.position + Vector3.right * 0.4731f + Vector3.up * (0.1342589f);
            if (Manager.St_Self.b_IsSix)
            {
                skillPos += Vector3.left * F_RightOffset;
            }
            goSkillProcess.transform.position = skillPos;
            go_skillProcess = goSkillProcess.transform.GetChild(0).gameObject;
        }
        
		// The label is parented to the bar and pushed 0.1 toward the camera (Vector3.back is -z)
		// so it draws above the bar sprites.
		if(b_ShowHealthText)
		{
			text_Health = EmptyLoad.CreateObj(prefab_HpText).GetComponent<UILabel>();
			text_Health.transform.parent = healthBar.transform;
			text_Health.transform.position = healthBar.transform.position + Vector3.back * 0.1f;
			
			UpdateHpText();
		}
		// Sets the bar without animation. healthBar is non-null here because both branches above
		// create it.
		SetHpDirectly(this.i_CurHp);
    }
	
    /// <summary>
    /// Places and sizes the enemy bar. It takes a point half of Scaleplate_Long (or
    /// Scaleplate_PVP_Long in pvp) behind the model's FX transform, maps it through camera3D to a
    /// screen pixel, and maps that pixel back into Camera.mainCamera's world. It then flattens the
    /// point to the main panel's z, lowers it by 0.1 and clamps it to a minimum height. UpdatePos
    /// calls this again whenever the view moves.
    /// </summary>
    public void SetEnemyHealthBar()
    {
        Vector3 v3_PrimitivePos = selfPBM.myPlayAnim_FX.transform.position;

        Vector3 v3_WordPos = v3_PrimitivePos;
        if (BanBattle.pvp_Key)
        {
            v3_WordPos += selfPBM.myPlayAnim_FX.Scaleplate_PVP_Long * 0.5f * Vector3.back;
        }
        else
        {
            v3_WordPos += selfPBM.myPlayAnim_FX.Scaleplate_Long * 0.5f * Vector3.back;
        }

        // The round trip through screen space makes the bar appear over the same pixel as the 3D
        // point, even though the two cameras use different worlds.
        Vector3 v3_ScreenPos = Manager.St_Self.camera3D.WorldToScreenPoint(v3_WordPos + Vector3.zero);

        v3_WordPos = Camera.mainCamera.ScreenToWorldPoint(v3_ScreenPos);

        float t = Manager.St_Self.go_MainPanel.transform.position.z;

        // Puts the bar on the main panel's plane so it renders with that panel's widgets.
        v3_WordPos.z = t;

        v3_WordPos.y = v3_WordPos.y - 0.1f;

        // Minimum height for the bar: 1.85 when g_B_UseBall is set, otherwise 0.4939475. A
        // projected y below the floor is raised to it.
        if (BanBattle.g_B_UseBall)
        {
            if (v3_WordPos.y < 1.85f)
            {
                v3_WordPos.y = 1.85f;
            }
        }
        else
        {
            if (v3_WordPos.y < 0.4939475f)
            {
                v3_WordPos.y = 0.4939475f;
            }
        }

        healthBar.transform.position = v3_WordPos;

        Vector3 v3_One;
        Vector3 v3_Two;
        
        // Two edge points share the model's y and lie half of Scaleplate_Long forward in z,
        // centered on x plus ScaleplateOffset.x. The half-width is half of f_FinalWangShuLength
        // when b_WangShuNeed is set, otherwise half of Scaleplate_Wide times
        // F_HealthBarShouPercents.
        if (selfPBM.myPlayAnim_FX.b_WangShuNeed)
        {
            Vector3 t1 = selfPBM.myPlayAnim_FX.transform.position;
            v3_One = new Vector3(t1.x + selfPBM.myPlayAnim_FX.ScaleplateOffset.x - selfPBM.myPlayAnim_FX.f_FinalWangShuLength * 0.5f, selfPBM.myPlayAnim_FX.transform.position.y, selfPBM.myPlayAnim_FX.transform.position.z + selfPBM.myPlayAnim_FX.Scaleplate_Long * 0.5f);
           
            Vector3 t2 = selfPBM.myPlayAnim_FX.transform.position;
            v3_Two = new Vector3(t2.x + selfPBM.myPlayAnim_FX.ScaleplateOffset.x + selfPBM.myPlayAnim_FX.f_FinalWangShuLength * 0.5f, selfPBM.myPlayAnim_FX.transform.position.y, selfPBM.myPlayAnim_FX.transform.position.z + selfPBM.myPlayAnim_FX.Scaleplate_Long * 0.5f);
        }
        else
        {
            Vector3 t1 = selfPBM.myPlayAnim_FX.transform.position;
            v3_One = new Vector3(t1.x + selfPBM.myPlayAnim_FX.ScaleplateOffset.x - selfPBM.myPlayAnim_FX.Scaleplate_Wide * 0.5f * F_HealthBarShouPercents, selfPBM.myPlayAnim_FX.transform.position.y, selfPBM.myPlayAnim_FX.transform.position.z + selfPBM.myPlayAnim_FX.Scaleplate_Long * 0.5f);
          
            Vector3 t2 = selfPBM.myPlayAnim_FX.transform.position;
            v3_Two = new Vector3(t2.x + selfPBM.myPlayAnim_FX.ScaleplateOffset.x + selfPBM.myPlayAnim_FX.Scaleplate_Wide * 0.5f * F_HealthBarShouPercents, selfPBM.myPlayAnim_FX.transform.position.y, selfPBM.myPlayAnim_FX.transform.position.z + selfPBM.myPlayAnim_FX.Scaleplate_Long * 0.5f);
        }

		// Both edges go through the same camera3D to main camera mapping as the anchor, so the
		// measured width is in main-camera world units.
		v3_One = Manager.St_Self.camera3D.WorldToScreenPoint(v3_One);
		v3_One = Camera.mainCamera.ScreenToWorldPoint(v3_One);
		v3_Two = Manager.St_Self.camera3D.WorldToScreenPoint(v3_Two);
		v3_Two = Camera.mainCamera.ScreenToWorldPoint(v3_Two);

        // Only the x distance between the projected edges sets the width. This path is reached
        // only for the bar created from prefab_EnemyHealthBar, whose HealthBar component must be
        // an EnemyHealthBar for the cast to succeed.
        float f_Width = Mathf.Abs(v3_One.x - v3_Two.x);
       ((EnemyHealthBar)healthBar).SetWidth(f_Width);


        EnemyHealthBar enemyHealthBar = healthBar as EnemyHealthBar;
        if (enemyHealthBar != null)
        {
            // The badge is created only while go_Attribute is null, so the repeated calls from
            // UpdatePos do not add more badges.
            if (enemyHealthBar.go_Attribute == null)
            {
                switch (selfPBM.attribute)
                {
                    case 1:
                        enemyHealthBar.SetAttribute(BanNGUITool.CreateObj(prefab_Attribute[0], healthBar.transform));
                        break;
                    case 2:
                        enemyHealthBar.SetAttribute(BanNGUITool.CreateObj(prefab_Attribute[1], healthBar.transform));
                        break;
                    case 3:
                        enemyHealthBar.SetAttribute(BanNGUITool.CreateObj(prefab_Attribute[2], healthBar.transform));
                        break;
                    case 4:
                        enemyHealthBar.SetAttribute(BanNGUITool.CreateObj(prefab_Attribute[3], healthBar.transform));
                        break;
                    case 5:
                        enemyHealthBar.SetAttribute(BanNGUITool.CreateObj(prefab_Attribute[4], healthBar.transform));
                        break;
                    default:
                        break;
                }
            }
        }
        (healthBar as EnemyHealthBar).UpdateTwo();
    }
    #endregion

    #region Round
    /// <summary>
    /// Each CustomIcon field is null while the effect has no icon. FactoryCustomIcon fills it on
    /// demand, and DeleteCustomIcon or DeleteIcon sets it back to null through ref.
    /// </summary>
    private CustomIcon skillIcon_Poison;

    private CustomIcon skillIcon_Sealed;

    private CustomIcon skillIcon_Frozen;

    private CustomIcon skillIcon_Disease;

    /// <summary>
    /// The public icon fields follow the same null-means-absent rule as the private ones above.
    /// </summary>
    public CustomIcon skillIcon_WineHaze;
    public CustomIcon skillIcon_FrozenDeep;
    public CustomIcon skillIcon_Brambles;
    public CustomIcon skillIcon_Blind;
    public CustomIcon skillIcon_Cripple;
    public CustomIcon skillIcon_Stun;
    public CustomIcon skillIcon_Sheep;
    public CustomIcon skillIcon_Rage;
    public CustomIcon skillIcon_SuperFire;
    public CustomIcon skillIcon_BRDD;
    /// <summary>
    /// Not drawn from the slot pool (its posIndex is -1). Case 14 places it next to the health bar
    /// instead of in the grid.
    /// </summary>
    public CustomIcon skillIcon_roundPrompt;
    public CustomIcon skillIcon_EmpireDefend;

    /// <summary>
    /// Set by Init. Almost every path dereferences it, which is why the public entry points return
    /// early when it is null.
    /// </summary>
    [System.NonSerialized]
    public PetBattleModel selfPBM;
    /// <summary>
    /// Each *LeftRound field keeps the last round count received for its effect. RecieveBadEI
    /// counts the ones above zero.
    /// </summary>
    private int i_PoisonLeftRound;

    [System.NonSerialized]
    public int i_SealedLeftRound;

    private int i_FrozenLeftRound;

    private int i_DiseaseLeftRound;

    private int i_WineHazeLeftRound;
    private int i_FrozenDeepLeftRound;
    private int i_BramblesLeftRound;
    private int i_BlindLeftRound;
    private int i_CrippleLeftRound;
    private int i_StunLeftRound;
    private int i_SuperFireLeftRound;
    [System.NonSerialized]
    public int i_SheepLeftRound;
    private int i_BRDDLeftRound;
    /// <summary>
    /// The round prompt stays visible only while this value is 2 to 5. UpdateSkillPrompt removes it
    /// for values ≤ 1 or &gt; 5.
    /// </summary>
    public int i_SkillRoundPrompt;

    [System.NonSerialized]
    public int i_RageLeftRound;

    /// <summary>
    /// Counted by both good-state coroutines; this class reads these three fields but never assigns
    /// them.
    /// </summary>
    [System.NonSerialized]
    public int i_IcePieceLeftRound;

    [System.NonSerialized]
    public int i_EnhanceBWHLeftRound;

    [System.NonSerialized]
    public int i_RoarLeftRound;
	
	/// <summary>
	/// Placeholder HP of 50/100 until Init or SetWholeHp supplies real values.
	/// </summary>
	[System.NonSerialized]
	public int i_CurHp = 50;
	[System.NonSerialized]
	public int i_MaxHp = 100;
	
	
	/// <summary>
	/// Holds either our bar or an EnemyHealthBar, depending on the layout chosen in Start.
	/// </summary>
	HealthBar healthBar;
	/// <summary>
	/// true only for our layout, where Start also creates text_Health.
	/// </summary>
	bool b_ShowHealthText;
	
	UILabel text_Health;
	
	
    /// <summary>
    /// Pairs a status icon with its round-count label and the grid slot they occupy. A posIndex of
    /// -1 means the pair holds no pooled slot.
    /// </summary>
    public class CustomIcon
    {
        public SkillIcons skill;
        public UILabel text;
		public int posIndex = -1;
		
        public CustomIcon(SkillIcons skill, UILabel text, int posIndex)
        {
            this.skill = skill;
            this.text = text;
			this.posIndex = posIndex;
        }
    }

	
	
	/// <summary>
	/// Set only in our layout, as the first child of the instantiated skill-process prefab.
	/// </summary>
	GameObject go_skillProcess;
	private int count;
	[System.NonSerialized]
	public float skillProcessValue;
	/// <summary>
	/// Removes the round prompt when i_SkillRoundPrompt is ≤ 1 or &gt; 5. It detaches the icon and
	/// label and clears the field before the delayed fade starts, so a new prompt can be built at
	/// once without touching the fading objects. No slot goes back to the pool because the prompt
	/// never took one.
	/// </summary>
	public void UpdateSkillPrompt()
	{ 
		if (skillIcon_roundPrompt != null)
		{
			if (i_SkillRoundPrompt <= 1 || i_SkillRoundPrompt > 5)
			{
				SkillIcons icon = skillIcon_roundPrompt.skill;
				skillIcon_roundPrompt.skill = null;
				UILabel text = skillIcon_roundPrompt.text;
				skillIcon_roundPrompt.text = null;
				skillIcon_roundPrompt = null;
				StartCoroutine(DeleteCustomIconIE(icon, text));
			}
		}
	}

    /// <summary>
    /// Immediate teardown used by DestroySelf: it fades the icon's vertex colors and the label's
    /// color to transparent over 0.5 s and destroys both after 0.5 s. It unparents them so their
    /// lifetime no longer depends on this view's GameObject. The slot is not returned to
    /// list_UnusedPos, and targetFX is removed through FXAutoScale.DeleteSelf when present.
    /// </summary>
    void DeleteIcon(ref CustomIcon aCustomIcon, ref GameObject targetFX)
    {
        MiniItween.VertexColorTo(aCustomIcon.skill.gameObject, new V4(1f, 1f, 1f, 0), 0.5f, MiniItween.EasingType.Normal);
        Destroy(aCustomIcon.skill.gameObject, 0.5f);
        aCustomIcon.skill.transform.parent = null;
        aCustomIcon.skill = null;

        TweenColor.Begin(aCustomIcon.text.gameObject, 0.5f, new Color(1, 1, 1, 0)).ignoreTimeScale = false;
        Destroy(aCustomIcon.text.gameObject, 0.5f);
        aCustomIcon.text.transform.parent = null;
        aCustomIcon.text = null;

        if (targetFX != null)
        {
            targetFX.GetComponent<FXAutoScale>().DeleteSelf();
        }
        aCustomIcon = null;
    }

    /// <summary>
    /// Called from Hurt when HP reaches zero or below. For a _3DModel unit it removes every icon at
    /// once, without the 0.6 s wait of DeleteCustomIcon, along with the prompt, the defend effect
    /// and the rage effect, and takes the view out of list_Enemy. For both types it fades the HP
    /// text and every bar sprite, lets an EnemyHealthBar hide its extra items, and destroys the
    /// view after 0.5 s so the fades can finish.
    /// </summary>
    void DestroySelf()
    {
        if (selfPBM != null)
        {
            if (selfPBM.myType == PetBattleModel.Type._3DModel)
            {
                // Passed for icons that have no persistent effect object (poison, sealed, frozen,
                // disease, sheep and BRDD), so DeleteIcon skips the FX step for them.
                GameObject go = null;
                if (skillIcon_Poison != null)
                {
                    DeleteIcon(ref skillIcon_Poison, ref go);
                }

                if (skillIcon_Sealed != null)
                {
                    DeleteIcon(ref skillIcon_Sealed, ref go);
                }

                if (skillIcon_Frozen != null)
                {
                    DeleteIcon(ref skillIcon_Frozen, ref go);
                }

                if (skillIcon_Disease != null)
                {
                    DeleteIcon(ref skillIcon_Disease, ref go);
                }

                if (skillIcon_WineHaze != null)
                {
                    DeleteIcon(ref skillIcon_WineHaze, ref go_WineHazeFX);
                }

                if (skillIcon_FrozenDeep != null)
                {
                    DeleteIcon(ref skillIcon_FrozenDeep, ref go_FrozenDeepFX);
                }

                if (skillIcon_Brambles != null)
                {
                    DeleteIcon(ref skillIcon_Brambles, ref go_BramblesFX);
                }

                if (skillIcon_Blind != null)
                {
                    DeleteIcon(ref skillIcon_Blind, ref go_BlindFX);
                }

                if (skillIcon_Cripple != null)
                {
                    DeleteIcon(ref skillIcon_Cripple, ref go_CrippleFX);
                }

                if (skillIcon_Stun != null)
                {
                    DeleteIcon(ref skillIcon_Stun, ref go_StunFX);
                }

                if (skillIcon_Sheep != null)
                {
                    DeleteIcon(ref skillIcon_Sheep, ref go);
                }

                if (skillIcon_Rage != null)
                {
                    DeleteIcon(ref skillIcon_Rage, ref go_RageFX);
                }

                if (skillIcon_BRDD != null)
                {
                    DeleteIcon(ref skillIcon_BRDD, ref go);
                }

                if (skillIcon_roundPrompt != null)
                {
                    // Forcing 0 makes UpdateSkillPrompt take its ≤ 1 branch and remove the prompt.
                    i_SkillRoundPrompt = 0;
                    UpdateSkillPrompt();
                }

                if (go_EmpireDefend != null)
                {
                    GameObject.Destroy(go_EmpireDefend);
                    go_EmpireDefend = null;
                }

                if (go_RageFX != null)
                {
                    FXAutoScale aFxAutoScale = go_RageFX.GetComponent<FXAutoScale>();
                    if (aFxAutoScale != null)
                    {
                        aFxAutoScale.DeleteSelf();
                        go_RageFX = null;
                    }
                }
                list_Enemy.Remove(this);
            }
            else if (selfPBM.myType == PetBattleModel.Type.Icon)
            {
            }

            if (healthBar != null)
            {
                if (text_Health != null)
                {
                    TweenColor.Begin(text_Health.gameObject, 0.5f, new Color(1, 1, 1, 0)).ignoreTimeScale = false;
                    Destroy(text_Health.gameObject, 0.5f);
                    text_Health.transform.parent = null;
                    text_Health = null;
                }
                // Every sprite under the bar fades to transparent over the same 0.5 s as the HP
                // text.
                UISprite[] aSprites = healthBar.GetComponentsInChildren<UISprite>();
                if (aSprites.Length > 0)
                {
                    foreach (UISprite aSprite in aSprites)
                    {
                        TweenColor.Begin(aSprite.gameObject, 0.5f, new Color(1, 1, 1, 0)).ignoreTimeScale = false;
                    }
                }

                EnemyHealthBar aEnemyHealthBar = healthBar as EnemyHealthBar;
                if (aEnemyHealthBar != null)
                {
                    aEnemyHealthBar.DisappearItems();
                    aEnemyHealthBar = null;
                }
            }

            // The 0.5 s delay matches the fades above. Code that runs after DestroySelf in the
            // same call, such as the rest of Hurt, still sees a live object.
            Destroy(this.gameObject, 0.5f);
        }
        else
        {
            Debug.Log("Error");
        }
    }

	/// <summary>
	/// Called only from Start, where text_Health has just been created.
	/// </summary>
	void UpdateHpText()
	{
		text_Health.text = string.Empty + i_CurHp + "/" + i_MaxHp;
	}

    /// <summary>
    /// Editor helper: draws a black rectangle at the icon origin and a red one at the label offset,
    /// each the size of v3_SkillIonBounds. It needs go_PoisonIconPos to be assigned.
    /// </summary>
    void OnDrawGizmos()
    {
        if (b_DrawGizmos == false)
            return;

        Gizmos.color = Color.black;

        DrawIcon(go_PoisonIconPos.transform.position);
        Gizmos.color = Color.red;
        DrawIcon(go_PoisonIconPos.transform.position + v3_SkillRoundTextOffset);
    }

    void DrawIcon(Vector3 v3)
    {
        // v is the half-size. For bounds (1, 1, 0) the corners are ±0.5 around v3 in x and y.
        Vector3 v = v3_SkillIonBounds / 2f;
        DrawRect(v3 + new Vector3(-v.x, v.y, v.z), v3 + v, v3 + new Vector3(v.x, -v.y, v.z), v3 + new Vector3(-v.x, -v.y, v.z));
    }

    void DrawRect(Vector3 leftUp, Vector3 rightUp, Vector3 rightDown, Vector3 leftDown)
    {
        Gizmos.DrawLine(leftUp, rightUp);
        Gizmos.DrawLine(leftUp, leftDown);
        Gizmos.DrawLine(rightDown, rightUp);
        Gizmos.DrawLine(rightDown, leftDown);
    }

    /// <summary>
    /// Pulses an icon: it scales to 1.1 times the rest scale over 0.3 s, then the coroutine scales
    /// it back over another 0.3 s. Both targets come from v3_SkillIconOriginScale, so overlapping
    /// pulses never grow the icon.
    /// </summary>
    void SkillIconEffect(GameObject icon)
    {
        MiniItween.ScaleTo(icon, v3_SkillIconOriginScale * 1.1f, 0.3f, MiniItween.EasingType.Normal);
        StartCoroutine(SkillIconEffectDelay(icon, 0.3f));
    }

    IEnumerator SkillIconEffectDelay(GameObject icon, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        MiniItween.ScaleTo(icon, v3_SkillIconOriginScale, 0.3f, MiniItween.EasingType.Normal);
    }

    /// <summary>
    /// Creates an icon and label only when the field is null. An existing pair is reused and keeps
    /// its slot, so later updates of the same effect only change the id and text. A new pair takes
    /// the lowest free slot, is scaled to the rest scale, and is put on layer 8 with the label
    /// offset from the icon.
    /// </summary>
    void FactoryCustomIcon(ref CustomIcon aCustomIcon)
    {
        if (aCustomIcon == null)
        {
            aCustomIcon = new CustomIcon(EmptyLoad.CreateObj(prefab_SkillOrigin).GetComponent<SkillIcons>(), EmptyLoad.CreateObj(prefab_SkillRoundCountText).GetComponent<UILabel>(), list_UnusedPos[0]);
            list_UnusedPos.RemoveAt(0);

            aCustomIcon.skill.gameObject.layer = 8;
            aCustomIcon.skill.transform.position = GetPos(aCustomIcon.posIndex);
            aCustomIcon.skill.transform.localScale *= F_SkillIconScaleRate;
            // Parenting comes after the world position is set. Unity keeps the world position on
            // reparent, so the icon stays in its grid cell.
            aCustomIcon.skill.transform.parent = transform;

            aCustomIcon.text.gameObject.layer = 8;
            aCustomIcon.text.transform.position = aCustomIcon.skill.transform.position + v3_SkillRoundTextOffset;
            aCustomIcon.text.transform.parent = transform;
        }
    }
	
	/// <summary>
	/// Removes the rage effect object through FXAutoScale and clears go_RageFX. It does not touch
	/// skillIcon_Rage or i_RageLeftRound.
	/// </summary>
	public void ClearRage()
	{
		if (go_RageFX != null)
		{
			FXAutoScale aFxAutoScale = go_RageFX.GetComponent<FXAutoScale>();
			go_RageFX = null;
	        if (aFxAutoScale != null)
	        {
				aFxAutoScale.DeleteSelf();
				go_RageFX = null;
	        }
		}
	}

    /// <summary>
    /// Detaches the pair, returns its slot to the pool and re-sorts it, then clears the caller's
    /// field through ref before starting the delayed fade. The slot is free again at once, before
    /// the fade finishes. A null field is ignored.
    /// </summary>
    void DeleteCustomIcon(ref CustomIcon aCustomIcon)
    {
        if (aCustomIcon != null)
        {
            SkillIcons aIcon = aCustomIcon.skill;
            aCustomIcon.skill = null;
            UILabel aLabel = aCustomIcon.text;
            aCustomIcon.text = null;

			list_UnusedPos.Add((byte)aCustomIcon.posIndex);
			SortListUnused();
			
            aCustomIcon = null;

            StartCoroutine(DeleteCustomIconIE(aIcon, aLabel));
        }
    }
	
	/// <summary>
	/// Ascending exchange sort over at most 11 bytes. For example, [3, 5, 1] becomes [1, 5, 3]
	/// after i = 0, then [1, 3, 5] after i = 1.
	/// </summary>
	void SortListUnused()
	{
		for (int i = 0; i < list_UnusedPos.Count; ++i)
		{
			for (int j = i + 1; j < list_UnusedPos.Count; ++j)
			{
				if (list_UnusedPos[i] > list_UnusedPos[j])
				{
					byte aTemp = list_UnusedPos[i];
					list_UnusedPos[i] = list_UnusedPos[j];
					list_UnusedPos[j] = aTemp;
				}
			}
		}
	}

    /// <summary>
    /// Waits 0.6 s, fades the icon's vertex colors and the label's alpha to zero over 0.5 s, and
    /// destroys both when the fade ends, about 1.1 s after the removal was requested.
    /// </summary>
    IEnumerator DeleteCustomIconIE(SkillIcons aIcon, UILabel aLabel)
    {
        yield return new WaitForSeconds(0.6f);

        MiniItween.VertexColorTo(aIcon.gameObject, new V4(1f, 1f, 1f, 0), 0.5f, MiniItween.EasingType.Normal);
        Destroy(aIcon.gameObject, 0.5f);

        TweenAlpha.Begin(aLabel.gameObject, 0.5f, 0.0f).ignoreTimeScale = false;
        Destroy(aLabel.gameObject, 0.5f);
    }

    /// <summary>
    /// Plays the poison effect for either type. An Icon unit records the count and refreshes the
    /// bad marker. RecieveBad waits delayTime again, so that refresh lands about twice delayTime
    /// after the call. A _3DModel unit updates its countdown icon. In both cases a positive damage
    /// goes through Hurt as Fire, and on a _3DModel unit a count of 0 then removes the icon.
    /// </summary>
    IEnumerator RecievePoisonDelay(int curRound, int skillID, int damage, int hp, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        GameObject temp = EmptyLoad.CreateObj(prefab_PoisonFX);
        if (selfPBM.myType == PetBattleModel.Type.Icon)
        {
            temp.transform.position = selfPBM.go_Icon.transform.position + v3_ShowOffset;
            i_PoisonLeftRound = curRound;
            RecieveBad(delayTime);
            if (damage > 0)
            {
                Hurt(damage, hp, BattleActionOnceHurt.Type.Fire);
            }
        }
        else
        {
            temp.transform.position = transform.position + v3_ShowOffset;
            FactoryCustomIcon(ref skillIcon_Poison);
            skillIcon_Poison.skill.id = skillID;

            SkillIconEffect(skillIcon_Poison.skill.gameObject);

            skillIcon_Poison.text.text = string.Empty + curRound;

            i_PoisonLeftRound = curRound;

            if (damage > 0)
            {
                Hurt(damage, hp, BattleActionOnceHurt.Type.Fire);
            }

            if (curRound == 0)
            {
                DeleteCustomIcon(ref skillIcon_Poison);
            }
        }
    }

    /// <summary>
    /// Icon-only variant: after the delay it spawns the poison effect at the view's own position
    /// and calls Hurt whenever damage is zero or more. It does not record a round count or touch
    /// the bad marker.
    /// </summary>
    IEnumerator IconRecievePoisonDelay(int curRound, int skillID, int damage, int hp, float delayTime)
    {
        if (selfPBM.myType == PetBattleModel.Type.Icon)
        {
            yield return new WaitForSeconds(delayTime);
            GameObject temp = EmptyLoad.CreateObj(prefab_PoisonFX);
            temp.transform.position = transform.position;
            if (damage >= 0)
            {
                Hurt(damage, hp, BattleActionOnceHurt.Type.Fire);
            }
        }
    }

    /// <summary>
    /// Plays the sealed effect. An Icon unit records the count and refreshes the bad marker.
    /// Outside g_B_UseBall it also calls SetColdCount on the matching BanPvpSkill with that skill's
    /// own i_LeftRound. A _3DModel unit shows or updates its icon and removes it at 0.
    /// </summary>
    IEnumerator RecieveSealedDelay(int curRound, int skillID, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        GameObject temp = EmptyLoad.CreateObj(prefab_SealedFX);
        if (selfPBM.myType == PetBattleModel.Type.Icon)
        {
            temp.transform.position = selfPBM.go_Icon.transform.position + v3_ShowOffset;
            i_SealedLeftRound = curRound;
            RecieveBad(delayTime);
            if (!BanBattle.g_B_UseBall)
            {
                BanPvpSkill aBanPvpSkill = BanPvpBattle.Instance.GetPvpSkill(selfPBM.index);
                if (aBanPvpSkill != null)
                {
                    aBanPvpSkill.SetColdCount(aBanPvpSkill.i_LeftRound);
                }
            }
        }
        else
        {
            temp.transform.position = transform.position + v3_ShowOffset;
            FactoryCustomIcon(ref skillIcon_Sealed);
            skillIcon_Sealed.skill.id = skillID;

            SkillIconEffect(skillIcon_Sealed.skill.gameObject);

            skillIcon_Sealed.text.text = string.Empty + curRound;

            i_SealedLeftRound = curRound;

            if (curRound == 0)
            {
                DeleteCustomIcon(ref skillIcon_Sealed);
            }
        }
    }

    /// <summary>
    /// Same pattern as sealed, without the pvp skill step.
    /// </summary>
    IEnumerator RecieveFrozenDelay(int curRound, int skillID, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        GameObject temp = EmptyLoad.CreateObj(prefab_FrozenFX);
        if (selfPBM.myType == PetBattleModel.Type.Icon)
        {
            temp.transform.position = selfPBM.go_Icon.transform.position + v3_ShowOffset;
            i_FrozenLeftRound = curRound;
            RecieveBad(delayTime);
        }
        else
        {
            temp.transform.position = transform.position + v3_ShowOffset;
            FactoryCustomIcon(ref skillIcon_Frozen);
            skillIcon_Frozen.skill.id = skillID;

            SkillIconEffect(skillIcon_Frozen.skill.gameObject);

            skillIcon_Frozen.text.text = string.Empty + curRound;

            i_FrozenLeftRound = curRound;

            if (curRound == 0)
            {
                DeleteCustomIcon(ref skillIcon_Frozen);
            }
        }
    }

    /// <summary>
    /// Same pattern as frozen, for the disease effect.
    /// </summary>
    IEnumerator RecieveDiseaseDelay(int curRound, int skillID, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        GameObject temp = EmptyLoad.CreateObj(prefab_DiseaseFX);
        if (selfPBM.myType == PetBattleModel.Type.Icon)
        {
            temp.transform.position = selfPBM.go_Icon.transform.position + v3_ShowOffset;
            i_DiseaseLeftRound = curRound;
            RecieveBad(delayTime);
        }
        else
        {
            temp.transform.position = transform.position + v3_ShowOffset;
            FactoryCustomIcon(ref skillIcon_Disease);
            skillIcon_Disease.skill.id = skillID;

            SkillIconEffect(skillIcon_Disease.skill.gameObject);

            skillIcon_Disease.text.text = string.Empty + curRound;

            i_DiseaseLeftRound = curRound;

            if (curRound == 0)
            {
                DeleteCustomIcon(ref skillIcon_Disease);
            }
        }
    }

    /// <summary>
    /// Every public Recieve* wrapper does nothing when selfPBM is null. Even with a delay of 0, the
    /// coroutine's work runs after its first yield, not inside this call.
    /// </summary>
    public void RecievePoison(int curRound, int skillID, int damage = 0, int hp = 0)
    {
        if (selfPBM == null)
            return;

        StartCoroutine(RecievePoisonDelay(curRound, skillID, damage, hp, 0));
    }

    public void RecievePoison(int curRound, int skillID, int damage, int hp, float delayTime)
    {
        if (selfPBM == null)
            return;

        StartCoroutine(RecievePoisonDelay(curRound, skillID, damage, hp, delayTime));
    }

    public void RecieveSealed(int curRound, int skillID)
    {
        if (selfPBM == null)
            return;

        StartCoroutine(RecieveSealedDelay(curRound, skillID, 0));
    }

    public void RecieveSealed(int curRound, int skillID, float delayTime)
    {
        if (selfPBM == null)
            return;

        StartCoroutine(RecieveSealedDelay(curRound, skillID, delayTime));
    }

    public void RecieveFrozen(int curRound, int skillID)
    {
        if (selfPBM == null)
            return;

        StartCoroutine(RecieveFrozenDelay(curRound, skillID, 0));
    }

    public void RecieveFrozen(int curRound, int skillID, float delayTime)
    {
        if (selfPBM == null)
            return;

        StartCoroutine(RecieveFrozenDelay(curRound, skillID, delayTime));
    }

    public void RecieveDisease(int curRound, int skillID)
    {
        if (selfPBM == null)
            return;

        StartCoroutine(RecieveDiseaseDelay(curRound, skillID, 0));
    }

    public void RecieveDisease(int curRound, int skillID, float delayTime)
    {
        if (selfPBM == null)
            return;

        StartCoroutine(RecieveDiseaseDelay(curRound, skillID, delayTime));
    }
    #endregion

    #region Other
    /// <summary>
    /// Entry point for the effects numbered in ReciveveOtherDebuffDelay. Unknown numbers are only
    /// logged after the delay.
    /// </summary>
    public void ReciveveOtherDebuff(int curRound, int skillID, float delayTime, int debuffIndex)
    {
        if (selfPBM == null)
            return;

        StartCoroutine(ReciveveOtherDebuffDelay(curRound, skillID, delayTime, debuffIndex));
    }

    /// <summary>
    /// Ignored for Icon units. When selfPBM is null the coroutine still starts, and its call to
    /// FindPlayAnim reads selfPBM.myPlayAnim_FX.
    /// </summary>
    public void RecieveStun(int curRound, int skillID, float delayTime = 0)
    {
        if (selfPBM != null)
        {
            if (selfPBM.myType == PetBattleModel.Type.Icon)
                return;
        }

        StartCoroutine(ReciveveStunDelay(curRound, skillID, delayTime));
    }

    /// <summary>
    /// Routes to the Icon or the _3DModel sheep handler. A null selfPBM or another type does
    /// nothing.
    /// </summary>
    public void RevieveSheep(int curRound, int skillID, float delayTime = 0)
    {
        if (selfPBM != null)
        {
            if (selfPBM.myType == PetBattleModel.Type.Icon)
            {
                StartCoroutine(RevieveSheepDelay_2D(curRound, skillID, delayTime));
            }
            else if (selfPBM.myType == PetBattleModel.Type._3DModel)
            {
                StartCoroutine(RevieveSheepDelay(curRound, skillID, delayTime));
            }
        }
    }

    /// <summary>
    /// Icon sheep records only the count and, outside g_B_UseBall, calls SetColdCount with the
    /// skill's own i_LeftRound. No icon is created and the bad marker is not refreshed.
    /// </summary>
    IEnumerator RevieveSheepDelay_2D(int curRound, int skillID, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        i_SheepLeftRound = curRound;
        if (!BanBattle.g_B_UseBall)
        {
            BanPvpSkill aBanPvpSkill = BanPvpBattle.Instance.GetPvpSkill(selfPBM.index);
            if (aBanPvpSkill != null)
            {
                aBanPvpSkill.SetColdCount(aBanPvpSkill.i_LeftRound);
            }
        }
    }

    /// <summary>
    /// _3DModel sheep shows a countdown icon with no effect object and removes it at a count of 0.
    /// </summary>
    IEnumerator RevieveSheepDelay(int curRound, int skillID, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        FactoryCustomIcon(ref skillIcon_Sheep);
        skillIcon_Sheep.skill.id = skillID;

        SkillIconEffect(skillIcon_Sheep.skill.gameObject);

        skillIcon_Sheep.text.text = string.Empty + curRound;

        i_SheepLeftRound = curRound;

        if (curRound == 0)
        {
            DeleteCustomIcon(ref skillIcon_Sheep);
        }
    }

    /// <summary>
    /// Creates the stun effect once and attaches it to the model's animation object, then updates
    /// the countdown icon. Outside g_B_UseBall it calls SetColdCount(10) on the pvp skill
    /// regardless of curRound. A count of 0 removes both the icon and the effect.
    /// </summary>
    IEnumerator ReciveveStunDelay(int curRound, int skillID, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        if (go_StunFX == null)
        {
            go_StunFX = EmptyLoad.CreateObj(prefab_StunFX);
            go_StunFX.GetComponent<FXAutoScale>().FindPlayAnim(selfPBM.myPlayAnim_FX);
        }
        FactoryCustomIcon(ref skillIcon_Stun);
        skillIcon_Stun.skill.id = skillID;

        SkillIconEffect(skillIcon_Stun.skill.gameObject);

        skillIcon_Stun.text.text = string.Empty + curRound;

        i_StunLeftRound = curRound;

        if (!BanBattle.g_B_UseBall)
        {
            BanPvpSkill aBanPvpSkill = BanPvpBattle.Instance.GetPvpSkill(selfPBM.index);
            if (aBanPvpSkill != null)
            {
                aBanPvpSkill.SetColdCount(10);
            }
        }

        if (curRound == 0)
        {
            DeleteCustomIcon(ref skillIcon_Stun);
            DestroyDebuffFX(ref go_StunFX);
        }
    }

    /// <summary>
    /// Dispatches on debuffIndex. Cases 1 to 5 and 12 share one pattern: an Icon unit stores the
    /// count and refreshes the bad marker at once; a _3DModel unit creates the effect object if
    /// absent, creates or reuses the icon, sets its id and count text, pulses it, and removes icon
    /// and effect when the count reaches 0.
    /// </summary>
    IEnumerator ReciveveOtherDebuffDelay(int curRound, int skillID, float delayTime, int debuffIndex)
    {
        yield return new WaitForSeconds(delayTime);
        switch (debuffIndex)
        {
            case 1:
                if (selfPBM.myType == PetBattleModel.Type.Icon)
                {
                    i_WineHazeLeftRound = curRound;
                    RecieveBad(0);
                }
                else
                {
                    if (go_WineHazeFX == null)
                    {
                        go_WineHazeFX = EmptyLoad.CreateObj(prefab_WineHazeFX);
                        go_WineHazeFX.GetComponent<FXAutoScale>().FindPlayAnim(selfPBM.myPlayAnim_FX);
                    }
                    FactoryCustomIcon(ref skillIcon_WineHaze);
                    skillIcon_WineHaze.skill.id = skillID;

                    SkillIconEffect(skillIcon_WineHaze.skill.gameObject);

                    skillIcon_WineHaze.text.text = string.Empty + curRound;

                    i_WineHazeLeftRound = curRound;

                    if (curRound == 0)
                    {
                        DeleteCustomIcon(ref skillIcon_WineHaze);
                        DestroyDebuffFX(ref go_WineHazeFX);
                    }
                }
                break;
            case 2:
                if (selfPBM.myType == PetBattleModel.Type.Icon)
                {
                    i_FrozenDeepLeftRound = curRound;
                    RecieveBad(0);
                }
                else
                {
                    if (go_FrozenDeepFX == null)
                    {
                        go_FrozenDeepFX = EmptyLoad.CreateObj(prefab_FrozenDeepFX);
                        go_FrozenDeepFX.GetComponent<FXAutoScale>().FindPlayAnim(selfPBM.myPlayAnim_FX);
                    }
                    FactoryCustomIcon(ref skillIcon_FrozenDeep);
                    skillIcon_FrozenDeep.skill.id = skillID;

                    SkillIconEffect(skillIcon_FrozenDeep.skill.gameObject);

                    skillIcon_FrozenDeep.text.text = string.Empty + curRound;

                    i_FrozenDeepLeftRound = curRound;

                    if (curRound == 0)
                    {
                        DeleteCustomIcon(ref skillIcon_FrozenDeep);
                        DestroyDebuffFX(ref go_FrozenDeepFX);
                    }
                }
                break;
            case 3:
                if (selfPBM.myType == PetBattleModel.Type.Icon)
                {
                    i_BramblesLeftRound = curRound;
                    RecieveBad(0);
                }
                else
                {
                    if (go_BramblesFX == null)
                    {
                        go_BramblesFX = EmptyLoad.CreateObj(prefab_BramblesFX);
                        go_BramblesFX.GetComponent<FXAutoScale>().FindPlayAnim(selfPBM.myPlayAnim_FX);
                    }
                    FactoryCustomIcon(ref skillIcon_Brambles);
                    skillIcon_Brambles.skill.id = skillID;

                    SkillIconEffect(skillIcon_Brambles.skill.gameObject);

                    skillIcon_Brambles.text.text = string.Empty + curRound;

                    i_BramblesLeftRound = curRound;

                    if (curRound == 0)
                    {
                        DeleteCustomIcon(ref skillIcon_Brambles);
                        DestroyDebuffFX(ref go_BramblesFX);
                    }
                }
                break;
            case 4:
                if (selfPBM.myType == PetBattleModel.Type.Icon)
                {
                    i_BlindLeftRound = curRound;
                    RecieveBad(0);
                }
                else
                {
                    if (go_BlindFX == null)
                    {
                        go_BlindFX = EmptyLoad.CreateObj(prefab_BlindFX);
                        go_BlindFX.GetComponent<FXAutoScale>().FindPlayAnim(selfPBM.myPlayAnim_FX);
                    }
                    FactoryCustomIcon(ref skillIcon_Blind);
                    skillIcon_Blind.skill.id = skillID;

                    SkillIconEffect(skillIcon_Blind.skill.gameObject);

                    skillIcon_Blind.text.text = string.Empty + curRound;

                    i_BlindLeftRound = curRound;

                    if (curRound == 0)
                    {
                        DeleteCustomIcon(ref skillIcon_Blind);
                        DestroyDebuffFX(ref go_BlindFX);
                    }
                }
                break;
            case 5:
                if (selfPBM.myType == PetBattleModel.Type.Icon)
                {
                    i_CrippleLeftRound = curRound;
                    RecieveBad(0);
                }
                else
                {
                    if (go_CrippleFX == null)
                    {
                        go_CrippleFX = EmptyLoad.CreateObj(prefab_CrippleFX);
                        go_CrippleFX.GetComponent<FXAutoScale>().FindPlayAnim(selfPBM.myPlayAnim_FX);
                    }
                    FactoryCustomIcon(ref skillIcon_Cripple);
                    skillIcon_Cripple.skill.id = skillID;

                    SkillIconEffect(skillIcon_Cripple.skill.gameObject);

                    skillIcon_Cripple.text.text = string.Empty + curRound;

                    i_CrippleLeftRound = curRound;

                    if (curRound == 0)
                    {
                        DeleteCustomIcon(ref skillIcon_Cripple);
                        DestroyDebuffFX(ref go_CrippleFX);
                    }
                }
                break;
            // Only logs; sheep arrives through RevieveSheep instead.
            case 10:
                BanTools.LogError("BattleActionOnceSkillCastOtherDebuff.SHEEP error");
                break;
            // Rage applies to both types. skillID -1000 skips the icon update, so only the 0 and
            // int.MinValue checks run. A count of 0 removes the icon and creates the rage effect,
            // while int.MinValue removes both, and the label shows 0 instead of int.MinValue. For
            // example, 3 shows "3", a later 0 leaves only the effect, and int.MinValue clears
            // everything.
            case 11:
                if (skillID != -1000)
                {
                    FactoryCustomIcon(ref skillIcon_Rage);
                    skillIcon_Rage.skill.id = skillID;

                    SkillIconEffect(skillIcon_Rage.skill.gameObject);

                    skillIcon_Rage.text.text = string.Empty + ((curRound != int.MinValue) ? curRound : 0);

                    i_RageLeftRound = curRound;
                }
                if (curRound == 0)
                {
                    DeleteCustomIcon(ref skillIcon_Rage);

                    if (go_RageFX == null)
                    {
                        go_RageFX = EmptyLoad.CreateObj(prefab_RageFX);
                        go_RageFX.GetComponent<FXAutoScale>().FindPlayAnim(selfPBM.myPlayAnim_FX);
                    }
                }
                else if (curRound == int.MinValue)
                {
                    DeleteCustomIcon(ref skillIcon_Rage);
                    DestroyDebuffFX(ref go_RageFX);
                }
                break;
            // Super fire follows the shared pattern of cases 1 to 5.
            case 12:
                if (selfPBM.myType == PetBattleModel.Type.Icon)
                {
                    i_SuperFireLeftRound = curRound;
                    RecieveBad(0);
                }
                else
                {
                    if (go_SuperFireFX == null)
                    {
                        go_SuperFireFX = EmptyLoad.CreateObj(prefab_SuperFireFX);
                        go_SuperFireFX.GetComponent<FXAutoScale>().FindPlayAnim(selfPBM.myPlayAnim_FX);
                    }
                    FactoryCustomIcon(ref skillIcon_SuperFire);
                    skillIcon_SuperFire.skill.id = skillID;

                    SkillIconEffect(skillIcon_SuperFire.skill.gameObject);

                    skillIcon_SuperFire.text.text = string.Empty + curRound;

                    i_SuperFireLeftRound = curRound;

                    if (curRound == 0)
                    {
                        DeleteCustomIcon(ref skillIcon_SuperFire);
                        DestroyDebuffFX(ref go_SuperFireFX);
                    }
                }
                break;
            // BRDD follows the shared pattern but has no effect object, only the icon.
            case 13:
                if (selfPBM.myType == PetBattleModel.Type.Icon)
                {
                    i_BRDDLeftRound = curRound;
                    RecieveBad(0);
                }
                else
                {
                    FactoryCustomIcon(ref skillIcon_BRDD);
                    skillIcon_BRDD.skill.id = skillID;

                    SkillIconEffect(skillIcon_BRDD.skill.gameObject);

                    skillIcon_BRDD.text.text = string.Empty + curRound;

                    i_BRDDLeftRound = curRound;

                    if (curRound == 0)
                    {
                        DeleteCustomIcon(ref skillIcon_BRDD);
                    }
                }
                break;
            // Round prompt, ignored for Icon units. Skill ids from 8000 up to 9999 clear it, as do
            // counts above 5 or at or below 0. Counts 1 to 5 build the prompt if needed
            // (half-scale icon, red label at double scale, layer 8), place it at the health bar
            // plus (-0.2, 0.28, -0.1), flash a BanBattle.prefab_RoundKuang frame there for 1 s,
            // and write the count into the label.
            case 14:
                if (selfPBM.myType == PetBattleModel.Type.Icon)
                {
                }
                else
                {
                    if (skillID >= 8000 && skillID < 10000)
                    {
                        i_SkillRoundPrompt = 0;
                        UpdateSkillPrompt();
                    }
                    else
                    {
                        if (curRound > 5)
                        {
                            i_SkillRoundPrompt = 0;
                            UpdateSkillPrompt();
                            break;
                        }
                        // Stored before the ≤ 0 check so UpdateSkillPrompt sees the new value and
                        // removes the prompt.
                        i_SkillRoundPrompt = curRound;
                        if (curRound <= 0)
                        {
                            UpdateSkillPrompt();
                            break;
                        }
                        else
                        {
                            if (skillIcon_roundPrompt == null)
                            {
                                skillIcon_roundPrompt = new CustomIcon(EmptyLoad.CreateObj(prefab_SkillOrigin).GetComponent<SkillIcons>(), EmptyLoad.CreateObj(prefab_SkillRoundCountText).GetComponent<UILabel>(), -1);
                                skillIcon_roundPrompt.skill.transform.localScale *= 0.5f;
                                skillIcon_roundPrompt.text.color = Color.red;
                                skillIcon_roundPrompt.text.transform.localScale *= 2f;
                                skillIcon_roundPrompt.skill.gameObject.layer = 8;
                                skillIcon_roundPrompt.text.gameObject.layer = 8;
                            }
                            skillIcon_roundPrompt.skill.id = skillID;
                            Vector3 offset = healthBar.transform.position + new Vector3(-0.2f, F_SkillIconScaleRate, -0.1f);
                            skillIcon_roundPrompt.skill.transform.position = offset;
                            skillIcon_roundPrompt.skill.transform.parent = transform;

                            GameObject.Destroy(EmptyLoad.CreateObj(BanBattle.prefab_RoundKuang, offset, Quaternion.identity), 1f);
                            skillIcon_roundPrompt.text.transform.position = skillIcon_roundPrompt.skill.transform.position + new Vector3(curRound <= 9 ? 0.32f : 0.37f, -0.07f, -0.1f);
                            skillIcon_roundPrompt.text.transform.parent = transform;

                            skillIcon_roundPrompt.text.text = string.Empty + curRound;
                            break;
                        }
                    }
                }
                break;
            // Empire defend. An Icon unit writes the count into selfPBM.i_EmpireDefendCount and
            // refreshes the good marker, where RevieveGoodIE counts it. A _3DModel unit creates
            // the defend effect once and updates its icon, keeps no separate round field, and
            // removes icon and effect at 0.
            case 15:
                if (selfPBM.myType == PetBattleModel.Type.Icon)
                {
                    selfPBM.i_EmpireDefendCount = curRound;
                    RecieveGood(0f);
                }
                else
                {
                    if (go_EmpireDefend == null)
                    {
                        go_EmpireDefend = EmptyLoad.CreateObj(BanBattle.prefab_DefendEffect);
                        go_EmpireDefend.GetComponent<FXAutoScale>().FindPlayAnim(selfPBM.myPlayAnim_FX);
                    }
                    FactoryCustomIcon(ref skillIcon_EmpireDefend);
                    skillIcon_EmpireDefend.skill.id = skillID;

                    SkillIconEffect(skillIcon_EmpireDefend.skill.gameObject);

                    skillIcon_EmpireDefend.text.text = string.Empty + curRound;

                    if (curRound == 0)
                    {
                        DeleteCustomIcon(ref skillIcon_EmpireDefend);
                        DestroyDebuffFX(ref go_EmpireDefend);
                    }
                }
                break;
            default:
                Debug.LogError("Can not come here:" + debuffIndex);
                break;
        }
    }

    /// <summary>
    /// Variant for two effects plus damage. b_IsJingJi picks brambles, otherwise cripple, updated
    /// as in cases 3 and 5 for a _3DModel unit with no Icon branch. Positive damage then goes
    /// through Hurt as Fire.
    /// </summary>
    IEnumerator ReciveveOtherDebuffDelay(int curRound, int skillID, float delayTime, int damage, int hp, bool b_IsJingJi)
    {
        yield return new WaitForSeconds(delayTime);
        if (b_IsJingJi)
        {
            if (go_BramblesFX == null)
            {
                go_BramblesFX = EmptyLoad.CreateObj(prefab_BramblesFX);
                go_BramblesFX.GetComponent<FXAutoScale>().FindPlayAnim(selfPBM.myPlayAnim_FX);
            }
            FactoryCustomIcon(ref skillIcon_Brambles);
            skillIcon_Brambles.skill.id = skillID;

            SkillIconEffect(skillIcon_Brambles.skill.gameObject);

            skillIcon_Brambles.text.text = string.Empty + curRound;

            i_BramblesLeftRound = curRound;

            if (curRound == 0)
            {
                DeleteCustomIcon(ref skillIcon_Brambles);
                DestroyDebuffFX(ref go_BramblesFX);
            }
        }
        else
        {
            if (go_CrippleFX == null)
            {
                go_CrippleFX = EmptyLoad.CreateObj(prefab_CrippleFX);
                go_CrippleFX.GetComponent<FXAutoScale>().FindPlayAnim(selfPBM.myPlayAnim_FX);
            }
            FactoryCustomIcon(ref skillIcon_Cripple);
            skillIcon_Cripple.skill.id = skillID;

            SkillIconEffect(skillIcon_Cripple.skill.gameObject);

            skillIcon_Cripple.text.text = string.Empty + curRound;

            i_CrippleLeftRound = curRound;

            if (curRound == 0)
            {
                DeleteCustomIcon(ref skillIcon_Cripple);
                DestroyDebuffFX(ref go_CrippleFX);
            }
        }

        if (damage > 0)
        {
            Hurt(damage, hp, BattleActionOnceHurt.Type.Fire);
        }
    }

    /// <summary>
    /// Asks the effect to remove itself through FXAutoScale when it has one. It clears the caller's
    /// field through ref whether or not the component was found.
    /// </summary>
    void DestroyDebuffFX(ref GameObject go_FX)
    {
        if (go_FX != null)
        {
            FXAutoScale aFxAutoScale = go_FX.GetComponent<FXAutoScale>();
            if (aFxAutoScale != null)
            {
                aFxAutoScale.DeleteSelf();
            }
            go_FX = null;
        }
    }
    #endregion

    #region BadState
    /// <summary>
    /// go_CurBad is the single bad-state marker. It exists only while RecieveBadEI counts at least
    /// one active negative effect.
    /// </summary>
    public GameObject prefab_Bad;
    private GameObject go_CurBad;

    /// <summary>
    /// The Icon layout puts the marker at the anchor plus (0.2, 0.9, -1); the _3DModel layout at
    /// the health bar plus (0.2, 0.2, 0). v3_GoodPos mirrors these at x -0.2.
    /// </summary>
    public Vector3 v3_BadPos
    {
        get
        {
            if (selfPBM.myType == PetBattleModel.Type.Icon)
            {
                return go_OurHealthBarPos.transform.position + new Vector3(0.2f, 0.9f, -1);
            }
            else
            {
                return healthBar.transform.position + new Vector3(0.2f, 0.2f, 0f);
            }
        }
    }

    /// <summary>
    /// Does nothing when selfPBM is null. Otherwise it recounts after delayTime.
    /// </summary>
    public void RecieveBad(float delayTime = 0)
    {
        if (selfPBM != null)
        {
            StartCoroutine(RecieveBadEI(delayTime));
        }
    }

    /// <summary>
    /// Counts how many negative effects are active, mixing fields on selfPBM with this view's own
    /// counters; poison and the model's scorpion rounds count as one. For example, poison 2 and
    /// sealed 1 with everything else at 0 give 2. A nonzero count creates the marker once, growing
    /// it from zero scale to its prefab scale over 0.3 s, and shows the count. A zero count
    /// destroys it.
    /// </summary>
    IEnumerator RecieveBadEI(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        int count = 0;
        if (selfPBM.i_EnemyDisableRounds > 0)
        {
            count++;
        }
        if (selfPBM.i_WeakenRound > 0)
        {
            count++;
        }
        if (selfPBM.i_StunRounds > 0)
        {
            count++;
        }
        if (selfPBM.i_BrokenRounds > 0)
        {
            count++;
        }
        if (i_PoisonLeftRound > 0 || selfPBM.i_ScorpionRound > 0)
        {
            count++;
        }
        if (i_SealedLeftRound > 0)
        {
            count++;
        }
        if (i_FrozenLeftRound > 0)
        {
            count++;
        }
        if (i_DiseaseLeftRound > 0)
        {
            count++;
        }
        if (i_SuperFireLeftRound > 0)
        {
            count++;
        }
        if (i_WineHazeLeftRound > 0)
        {
            count++;
        }
        if (i_FrozenDeepLeftRound > 0)
        {
            count++;
        }
        if (i_BramblesLeftRound > 0)
        {
            count++;
        }
        if (i_BlindLeftRound > 0)
        {
            count++;
        }
        if (i_CrippleLeftRound > 0)
        {
            count++;
        }
        if (i_BRDDLeftRound > 0)
        {
            count++;
        }
        if (count > 0)
        {
            if (go_CurBad == null)
            {
                go_CurBad = BanNGUITool.CreateObj(prefab_Bad, transform);
                go_CurBad.transform.position = v3_BadPos;
                Vector3 oldScale = go_CurBad.transform.localScale;
                go_CurBad.transform.localScale = Vector3.zero;
                MiniItween.ScaleTo(go_CurBad, oldScale, 0.3f, MiniItween.EasingType.EaseOutQuint);
            }
            go_CurBad.GetComponent<BanGoodOrBad>().SetCount(count);
        }
        else if (go_CurBad != null)
        {
            Destroy(go_CurBad);
            go_CurBad = null;
        }
    }

    #endregion

    #region GoodState
    /// <summary>
    /// go_CurGood is the single good-state marker, built and removed like go_CurBad.
    /// </summary>
    public GameObject prefab_Good;
    private GameObject go_CurGood;

    public Vector3 v3_GoodPos
    {
        get
        {
            if (selfPBM.myType == PetBattleModel.Type.Icon)
            {
                return go_OurHealthBarPos.transform.position + new Vector3(-0.2f, 0.9f, -1);
            }
            else
            {
                return healthBar.transform.position + new Vector3(-0.2f, 0.2f, 0f);
            }
        }
    }

    /// <summary>
    /// Icon units use the longer count that includes fields on selfPBM; _3DModel units count only
    /// the three counters held here.
    /// </summary>
    public void RecieveGood(float delayTime = 0)
    {
        if (selfPBM != null)
        {
            if (selfPBM.myType == PetBattleModel.Type.Icon)
            {
                StartCoroutine(RevieveGoodIE(delayTime));
            }
            else
            {
                StartCoroutine(RevieveGoodIE_3D(delayTime));
            }
        }
    }

    /// <summary>
    /// Counts only i_IcePieceLeftRound, i_EnhanceBWHLeftRound and i_RoarLeftRound. Marker handling
    /// matches RecieveBadEI.
    /// </summary>
    IEnumerator RevieveGoodIE_3D(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        int count = 0;
        if (i_IcePieceLeftRound > 0)
        {
            count++;
        }
        if (i_EnhanceBWHLeftRound > 0)
        {
            count++;
        }
        if (i_RoarLeftRound > 0)
        {
            count++;
        }
        if (count > 0)
        {
            if (go_CurGood == null)
            {
                go_CurGood = BanNGUITool.CreateObj(prefab_Good, transform);
                go_CurGood.transform.position = v3_GoodPos;
                Vector3 oldScale = go_CurGood.transform.localScale;
                go_CurGood.transform.localScale = Vector3.zero;
                MiniItween.ScaleTo(go_CurGood, oldScale, 0.3f, MiniItween.EasingType.EaseOutQuint);
            }
            go_CurGood.GetComponent<BanGoodOrBad>().SetCount(count);
        }
        else if (go_CurGood != null)
        {
            Destroy(go_CurGood);
            go_CurGood = null;
        }
    }

    /// <summary>
    /// Adds the model's empire defend, strong, mercy and add-attack rounds to the three counters of
    /// the 3D variant. For example, Roar 1 and i_StrongRound 2 give a count of 2.
    /// </summary>
    IEnumerator RevieveGoodIE(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        int count = 0;
        if (i_IcePieceLeftRound > 0)
        {
            count++;
        }
        if (i_EnhanceBWHLeftRound > 0)
        {
            count++;
        }
        if (i_RoarLeftRound > 0)
        {
            count++;
        }
        if (selfPBM.i_EmpireDefendCount > 0)
        {
            count++;
        }
        if (selfPBM.i_StrongRound > 0)
        {
            count++;
        }
        if (selfPBM.i_MercyRounds > 0)
        {
            count++;
        }
        if (selfPBM.i_AddAttackRounds > 0)
        {
            count++;
        }

        if (count > 0)
        {
            if (go_CurGood == null)
            {
                go_CurGood = BanNGUITool.CreateObj(prefab_Good, transform);
                go_CurGood.transform.position = v3_GoodPos;
                Vector3 oldScale = go_CurGood.transform.localScale;
                go_CurGood.transform.localScale = Vector3.zero;
                MiniItween.ScaleTo(go_CurGood, oldScale, 0.3f, MiniItween.EasingType.EaseOutQuint);
            }
            go_CurGood.GetComponent<BanGoodOrBad>().SetCount(count);
        }
        else if (go_CurGood != null)
        {
            Destroy(go_CurGood);
            go_CurGood = null;
        }
    }
    #endregion

    /// <summary>
    /// Runs the coroutine on Manager.St_Self rather than on this component, so Unity keeps it
    /// running even if this view is disabled or destroyed first. The bar updates one frame later.
    /// </summary>
    public void SetSkillProcessBarDelay(float value, bool isAnimating = true)
    {
        Manager.St_Self.StartCoroutine(SetSkillProcessBarIE(value, isAnimating));
    }

    IEnumerator SetSkillProcessBarIE(float value, bool isAnimating)
    {
        yield return null;
        SetSkillProcessBar(value, isAnimating);
    }

    /// <summary>
    /// Clamps into 0 to 1, so 1.3 becomes 1 and -0.2 becomes 0, and stores the value before
    /// checking for the bar. With animation, each filled sprite tweens from its current fillAmount
    /// to the target over 0.5 s through a delegate that writes the tween's x.
    /// </summary>
    public void SetSkillProcessBar(float value, bool isAnimating)
    {
        if (value < 0f)
        {
            value = 0f;
        }
        else if (value > 1f)
        {
            value = 1f;
        }
        skillProcessValue = value;

        if (go_skillProcess != null)
        {
            UIFilledSprite[] aSprites = go_skillProcess.GetComponentsInChildren<UIFilledSprite>();
            if (aSprites != null && aSprites.Length > 0)
            {
                foreach (UIFilledSprite aUIFilledSprite in aSprites)
                {
                    // A separate local per iteration gives each delegate its own sprite to write.
                    UIFilledSprite aTarget = aUIFilledSprite;
                    if (isAnimating)
                    {
                        ForMiniItween.ExtraData.V4Delegate aDelegate = delegate(V4 v4)
                        {
                            aTarget.fillAmount = v4.x;
                        };
                        MiniItween.V4DelegateFromTo(aTarget.gameObject, new V4(aTarget.fillAmount, 0f, 0f, 0f), new V4(value, 0f, 0f, 0f), 0.5f, MiniItween.EasingType.Normal, aDelegate);
                    }
                    else
                    {
                        aTarget.fillAmount = value;
                    }
                }
            }
            else
            {
                Debug.LogWarning("go_skillProcess is null");
            }
        }
        else
        {
            Debug.LogWarning("go_skillProcess is null");
        }
    }

    /// <summary>
    /// For a _3DModel unit it projects the point Scaleplate_Height above the model into screen
    /// space, moves it up 30 pixels, maps it into the main camera's world at z -1, and then re-runs
    /// SetEnemyHealthBar. For an Icon unit it follows go_Icon at z -1.
    /// </summary>
    public void UpdatePos()
    {
        if (selfPBM != null)
        {
            if (selfPBM.myType == PetBattleModel.Type._3DModel)
            {
                Vector3 v3 = Manager.St_Self.camera3D.WorldToScreenPoint(selfPBM.myPlayAnim_FX.transform.position + selfPBM.myPlayAnim_FX.Scaleplate_Height * Vector3.up);
                v3 += new Vector3(0, 30f, 0);
                v3 = Camera.mainCamera.ScreenToWorldPoint(v3);
                v3.z = -1;
                transform.position = v3;
                if (healthBar != null)
                {
                    SetEnemyHealthBar();
                }
            }
            else if (selfPBM.myType == PetBattleModel.Type.Icon)
            {
                Vector3 v3 = selfPBM.go_Icon.transform.position;
                v3.z = -1f;
                transform.position = v3;
            }
        }
        else
        {
            Debug.LogError("Error!");
        }
    }
	
    /// <summary>
    /// Shortcut that passes 0 as the number the floating label first shows.
    /// </summary>
    public void Hurt(int hurt, int curHp, BattleActionOnceHurt.Type banType)
    {		
		Hurt(0,hurt,curHp,banType);
	}
	
	/// <summary>
	/// Shows a red "-" label that starts at primitiveHurt and changes to finalHurt after 0.15 s,
	/// then applies curHp. Nothing happens without a health bar. Type 3 is only logged. At HP ≤ 0
	/// DestroySelf starts, but the rest still runs because destruction is delayed.
	/// </summary>
	public void Hurt(int primitiveHurt, int finalHurt, int curHp, BattleActionOnceHurt.Type banType)
    {
		int intType = BanTools.TransTypeToInt(banType);
		if(intType == 3)
		{
			Debug.LogError(" Can not come here ");
		}
		if(healthBar != null)
		{
			Number aSkillBallLabel = BanNGUITool.CreateObj(prefab_DamageText.gameObject, healthBar.transform.position, Quaternion.identity, Manager.St_Self.go_MainPanel.transform).GetComponent<Number>();
			aSkillBallLabel.SetColor(Color.red);
			aSkillBallLabel.baseString = "-";
	        aSkillBallLabel.SetNumDirectly(primitiveHurt);
			aSkillBallLabel.Jump();
			aSkillBallLabel.DelayUpdate(0.15f, finalHurt);
			
	        SetHp(curHp);
			if(curHp <= 0)
			{
				DestroySelf();
			}
			// For a _3DModel unit, an attribute factor above 1.0 spawns prefab_BaoJi at the unit's
			// screen position. maxSingleDamage receives finalHurt on every such hit.
			if(selfPBM.myType == PetBattleModel.Type._3DModel)
			{
				int normalType = intType;
				BanTools.TypeConvert2(ref normalType);
				if(PveManagerVirtual.AttributeInfluence(normalType, selfPBM.attribute) > 1.0f)
				{
			 		Vector3 v3 = selfPBM.GetWorldPosInScreen(1f);
					v3.z = -1;
					EmptyLoad.CreateObj(Manager.St_Self.prefab_BaoJi, v3, Quaternion.identity);
				}
				
				BanPearlCount.Instance.maxSingleDamage = finalHurt;
			}
		}
	}

    /// <summary>
    /// Deferred Hurt on this component's coroutines, so it never fires if the view is destroyed
    /// before delayTime elapses.
    /// </summary>
    public void HurtDelay(float delayTime, int primitiveHurt, int finalHurt, int curHp, BattleActionOnceHurt.Type banType)
    {
        StartCoroutine(HurtIE(delayTime, primitiveHurt, finalHurt, curHp, banType));
    }

    IEnumerator HurtIE(float delayTime, int primitiveHurt, int finalHurt, int curHp, BattleActionOnceHurt.Type banType)
    {
        yield return new WaitForSeconds(delayTime);
        Hurt(primitiveHurt, finalHurt, curHp, banType);
    }
	
	/// <summary>
	/// Shows the heal and applies leftHp without a death check. An Icon unit gets an optional heal
	/// effect at z -5 and a label at the health bar, so healthBar must exist. A _3DModel unit loads
	/// the recover effect from Resources on each call and puts the label at its screen position.
	/// The "+" label fades its color's alpha over 1.5 s and is destroyed at the end.
	/// </summary>
	public void BeRecovered(int recover, int leftHp)
	{ 
		Vector3 v3;
		
		if(selfPBM.myType == PetBattleModel.Type.Icon ) 
		{ 
			if (Manager.St_Self.prefab_2DIconBeRecoveredFX != null )
						EmptyLoad.CreateObj( Manager.St_Self.prefab_2DIconBeRecoveredFX, new Vector3(selfPBM.go_Icon.transform.position.x,selfPBM.go_Icon.transform.position.y,-5.0f), Quaternion.identity);
			
			v3 = healthBar.transform.position;
		}
		else
		{
			GameObject obj = Resources.Load("UnPack/Ban/MonsterRecover") as GameObject;
			if (obj != null)
			{
				FXAutoScale aFXAutoScale = EmptyLoad.CreateObj( obj, selfPBM.GetWorldPos(), Quaternion.identity).GetComponent<FXAutoScale>();
				if (aFXAutoScale != null)
				{
					aFXAutoScale.FindPlayAnim(selfPBM.myPlayAnim_FX);
				}
			}
			else
				Debug.LogError("can not find monsterRecover");
			
			v3 = selfPBM.GetWorldPosInScreen(1f);
		}

		Number aSkillBallLabel = BanNGUITool.CreateObj(prefab_DamageText.gameObject, v3, Quaternion.identity, Manager.St_Self.go_MainPanel.transform).GetComponent<Number>();
		aSkillBallLabel.baseString = "+";
		
		Color c = Number.returnColor(5);
		aSkillBallLabel.SetColor(c);
		
        aSkillBallLabel.SetNumDirectly(recover);
		
		float duration = 1.5f;
		c.a = 0;
		TweenColor.Begin(aSkillBallLabel.gameObject, duration, c).ignoreTimeScale = false;
		Destroy(aSkillBallLabel.gameObject, duration);
		
		SetHp(leftHp);
	}
	
    /// <summary>
    /// Returns an iterator only. The caller has to pass it to StartCoroutine, or nothing runs.
    /// </summary>
    public IEnumerator BeRecoveredDelay(float delayTime, int recover, int leftHp)
    {
        yield return new WaitForSeconds(delayTime);
		
		BeRecovered(recover, leftHp);
	}
	
    /// <summary>
    /// Writes the fraction to f_Value, for example 30 / 120 gives 0.25, while SetHpDirectly and
    /// SetWholeHp call SetValue instead. Float division means an i_MaxHp of 0 yields infinity or
    /// NaN rather than an exception. The text is updated only in our layout.
    /// </summary>
    public void SetHp(int curHp)
    {
		i_CurHp = curHp;
		
        if (healthBar != null && healthBar.gameObject != null)
        {
            healthBar.f_Value = ((float)curHp) / ((float)(i_MaxHp));
        }
		
		if(text_Health != null)
		{
			
			text_Health.text = string.Empty + curHp + "/" + i_MaxHp;
		}
    }
	
	/// <summary>
	/// Same fraction as SetHp but through SetValue. There is no null check on healthBar, so it is
	/// valid only after Start.
	/// </summary>
	public void SetHpDirectly(int curHp)
    {
		i_CurHp = curHp;
		
        healthBar.SetValue(((float)curHp) / ((float)(i_MaxHp)));
		
		
		if(text_Health != null)
		{

			text_Health.text = string.Empty + curHp + "/" + i_MaxHp;
		}
	}
	
	public UILabel debuffCount;
	public 	GameObject  debuffFlag;
	
	
	/// <summary>
	/// A count below 1 hides debuffFlag; otherwise the flag is shown with the count as text.
	/// </summary>
	public void SetPetDebuff(int iCount)
    {
		if (iCount < 1)
		{
			NGUITools.SetActive(debuffFlag, false);
        }
		else
		{
			NGUITools.SetActive(debuffFlag, true);
			debuffCount.text = iCount.ToString();
		}
	}
	
	
	
	
	/// <summary>
	/// Replaces both max and current HP, then refreshes the bar and text. Like SetHpDirectly, it
	/// needs the bar created in Start.
	/// </summary>
	public void SetWholeHp(int maxHp, int curHp)
    {
		i_MaxHp = maxHp;
		i_CurHp = curHp;

        healthBar.SetValue(((float)curHp)/((float)(i_MaxHp)));

		
		if(text_Health != null)
		{
			text_Health.text = string.Empty + curHp + "/" + i_MaxHp;
		}
	}
}
