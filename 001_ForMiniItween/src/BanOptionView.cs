/*
 * Builds the option panel's text labels at startup and keeps its on/off indicator pairs and two
 * volume sliders in step with the static settings in BanGameData. Start puts a text object from a
 * prefab under each anchor object and fills it with a string looked up by numeric id. It then
 * applies each stored flag through the Set methods, pushes the stored volumes into the sliders and
 * only then subscribes to their change events. ButtonMesssage takes clicks by object name, changes
 * the matching BanGameData flag and refreshes the pair. The slider callbacks raise b_InScrolling,
 * which LateUpdate turns into at most one slider sound per F_ScrollingGap seconds.
 */
using UnityEngine;

/// <summary>
/// Ban option view.
/// 
/// 关于显示效果的脚本
/// </summary>
public class BanOptionView : MonoBehaviour {
    //开放给外部使用的变量
    public GameObject prefab_Text;
    public GameObject prefab_RightText;
    public GameObject go_TouchGuanPos;
    public GameObject go_TouchKaiPos;
    public GameObject go_ShuXingGuanPos;
    public GameObject go_ShuXingKaiPos;
    public GameObject go_HuaMianHaoPos;
    public GameObject go_HuaMianChaPos;
    public GameObject go_ClosePos;
    public GameObject go_ShuXingGuan;
    public GameObject go_ShuXingKai;
    public GameObject go_HuaMianCha;
    public GameObject go_HuaMianHao;
    public GameObject go_SpeedNormal;
    public GameObject go_SpeedAdd;
    public GameObject go_TiShiKai;
    public GameObject go_TiShiGuan;
    public GameObject go_TouchKai;
    public GameObject go_TouchGuan;
    public GameObject go_BGSoundDisable;
    public GameObject go_FXSoundDisable;
	public BanSlider slider_BG;
	public BanSlider slider_FX;
	public GameObject go_Text_Tile_1;
	public GameObject go_Text_Tile_2;
	public GameObject go_Text_Tile_3;
	public GameObject go_Text_Tile_4;
	public GameObject go_Text_Tile_5;
	public GameObject go_Text_Tile_6;
	public GameObject go_Text_Tile_7;
	public GameObject go_Text_SpeedAdd;
	public GameObject go_Text_SpeedNormal;
	public GameObject go_Text_TiShiKai;
	public GameObject go_Text_TiShiGuan;
	public AudioClip sound_Slider;
    //关于滑动条声音的
    bool b_InScrolling = false;
    /// <summary>
    /// Time of the last slider sound; because it starts at 0, the first change after 0.3 seconds of
    /// game time sounds at once.
    /// </summary>
    float f_LastScrollTime;
    public const float F_Alpha = 0f;
    /// <summary>
    /// Used only for the section titles: with a prefab scale of 1, a title gets local scale 1.5
    /// before it is parented.
    /// </summary>
    public const float F_TitleScale = 1.5f;
    public const float F_ScrollingGap = 0.3f;


    /// <summary>
    /// Start this instance.
    /// 
    /// 初始化
    /// </summary>
    void Start()
    {
        #region 把文字画上
        // Every label follows the same steps: instantiate the prefab, move it to the anchor's
        // world position, parent it to the anchor, then set its string by id. Assigning
        // transform.parent keeps the world position, so the label stays exactly on the anchor.
        GameObject go_ShuXingGuanText = EmptyLoad.CreateObj(prefab_Text);
        go_ShuXingGuanText.transform.position = go_ShuXingGuanPos.transform.position;
        go_ShuXingGuanText.transform.parent = go_ShuXingGuanPos.transform;
        go_ShuXingGuanText.GetComponent<TextMesh>().text = BanStringController.Instance.GetString(3);

        GameObject go_ShuXingKaiText = EmptyLoad.CreateObj(prefab_Text);
        go_ShuXingKaiText.transform.position = go_ShuXingKaiPos.transform.position;
        go_ShuXingKaiText.transform.parent = go_ShuXingKaiPos.transform;
        go_ShuXingKaiText.GetComponent<TextMesh>().text = BanStringController.Instance.GetString(4);

        GameObject go_TouchKaiText = EmptyLoad.CreateObj(prefab_Text);
        go_TouchKaiText.transform.position = go_TouchKaiPos.transform.position;
        go_TouchKaiText.transform.parent = go_TouchKaiPos.transform;
        go_TouchKaiText.GetComponent<TextMesh>().text = BanStringController.Instance.GetString(46);

        GameObject go_TouchGuanText = EmptyLoad.CreateObj(prefab_Text);
        go_TouchGuanText.transform.position = go_TouchGuanPos.transform.position;
        go_TouchGuanText.transform.parent = go_TouchGuanPos.transform;
        go_TouchGuanText.GetComponent<TextMesh>().text = BanStringController.Instance.GetString(47);

        GameObject go_HuaMianChaText = EmptyLoad.CreateObj(prefab_Text);
        go_HuaMianChaText.transform.position = go_HuaMianChaPos.transform.position;
        go_HuaMianChaText.transform.parent = go_HuaMianChaPos.transform;
        go_HuaMianChaText.GetComponent<TextMesh>().text = BanStringController.Instance.GetString(5);

        GameObject go_HuaMianHaoText = EmptyLoad.CreateObj(prefab_Text);
        go_HuaMianHaoText.transform.position = go_HuaMianHaoPos.transform.position;
        go_HuaMianHaoText.transform.parent = go_HuaMianHaoPos.transform;
        go_HuaMianHaoText.GetComponent<TextMesh>().text = BanStringController.Instance.GetString(6);

        GameObject go_CloseText = EmptyLoad.CreateObj(prefab_Text);
        go_CloseText.transform.position = go_ClosePos.transform.position;
        go_CloseText.transform.parent = go_ClosePos.transform;
        go_CloseText.GetComponent<TextMesh>().text = BanStringController.Instance.GetString(7);

        GameObject go_BGSoundText = EmptyLoad.CreateObj(prefab_RightText);
        go_BGSoundText.transform.position = go_Text_Tile_1.transform.position;
        // Parenting also keeps world scale, so the title stays 1.5 times the prefab's size
        // whatever scale its anchor has.
        go_BGSoundText.transform.localScale *= F_TitleScale;
        go_BGSoundText.transform.parent = go_Text_Tile_1.transform;
        go_BGSoundText.GetComponent<TextMesh>().text = BanStringController.Instance.GetString(22);

        GameObject go_FXSoundText = EmptyLoad.CreateObj(prefab_RightText);
        go_FXSoundText.transform.position = go_Text_Tile_2.transform.position;
        go_FXSoundText.transform.localScale *= F_TitleScale;
        go_FXSoundText.transform.parent = go_Text_Tile_2.transform;
        go_FXSoundText.GetComponent<TextMesh>().text = BanStringController.Instance.GetString(23);

        // The TextMesh is kept here instead of the GameObject because characterSize may change
        // below.
        TextMesh t_SwitchTuneLevel = EmptyLoad.CreateObj(prefab_RightText).GetComponent<TextMesh>();
        t_SwitchTuneLevel.transform.position = go_Text_Tile_3.transform.position;
        t_SwitchTuneLevel.transform.localScale *= F_TitleScale;
        // Only when the stored "Language" preference equals "Japanese" is the character size cut
        // to 70%, for example from 1 to 0.7. A missing preference reads as an empty string and
        // leaves the size alone. The same check repeats for the titles at tiles 5 and 6.
        if (PlayerPrefs.GetString("Language") == "Japanese")
        {
            Debug.LogError(" change font size");
            t_SwitchTuneLevel.characterSize *= 0.7f;
        }
        t_SwitchTuneLevel.transform.parent = go_Text_Tile_3.transform;
        t_SwitchTuneLevel.text = BanStringController.Instance.GetString(24);

        GameObject go_HuaMianText = EmptyLoad.CreateObj(prefab_RightText);
        go_HuaMianText.transform.position = go_Text_Tile_4.transform.position;
        go_HuaMianText.transform.localScale *= F_TitleScale;
        go_HuaMianText.transform.parent = go_Text_Tile_4.transform;
        go_HuaMianText.GetComponent<TextMesh>().text = BanStringController.Instance.GetString(25);


        TextMesh t_Attribute = EmptyLoad.CreateObj(prefab_RightText).GetComponent<TextMesh>();
        t_Attribute.transform.position = go_Text_Tile_5.transform.position;
        t_Attribute.transform.localScale *= F_TitleScale;
        if (PlayerPrefs.GetString("Language") == "Japanese")
        {
            Debug.LogError(" change font size");
            t_Attribute.characterSize *= 0.7f;
        }
        t_Attribute.transform.parent = go_Text_Tile_5.transform;
        t_Attribute.text = BanStringController.Instance.GetString(26);

        TextMesh t_mainTitle = EmptyLoad.CreateObj(prefab_RightText).GetComponent<TextMesh>();
        t_mainTitle.transform.position = go_Text_Tile_6.transform.position;
        t_mainTitle.transform.localScale *= F_TitleScale;
        if (PlayerPrefs.GetString("Language") == "Japanese")
        {
            Debug.LogError(" change font size");
            t_mainTitle.characterSize *= 0.7f;
        }
        t_mainTitle.transform.parent = go_Text_Tile_6.transform;
        t_mainTitle.text = BanStringController.Instance.GetString(29);

        #region 耍器用的
        // The tile 7 title gets the title scale but no language-based size change.
        TextMesh t_RotateScreen = EmptyLoad.CreateObj(prefab_RightText).GetComponent<TextMesh>();
        t_RotateScreen.transform.position = go_Text_Tile_7.transform.position;
        t_RotateScreen.transform.localScale *= F_TitleScale;
        t_RotateScreen.transform.parent = go_Text_Tile_7.transform;
        t_RotateScreen.text = BanStringController.Instance.GetString(45);
        #endregion

        // The speed and TiShi labels use prefab_Text and keep the prefab scale, like the first
        // group of labels.
        TextMesh t_SpeedAdd = EmptyLoad.CreateObj(prefab_Text).GetComponent<TextMesh>();
        t_SpeedAdd.transform.position = go_Text_SpeedAdd.transform.position;
        t_SpeedAdd.transform.parent = go_Text_SpeedAdd.transform;
        t_SpeedAdd.text = BanStringController.Instance.GetString(28);

        TextMesh t_SpeedNormal = EmptyLoad.CreateObj(prefab_Text).GetComponent<TextMesh>();
        t_SpeedNormal.transform.position = go_Text_SpeedNormal.transform.position;
        t_SpeedNormal.transform.parent = go_Text_SpeedNormal.transform;
        t_SpeedNormal.text = BanStringController.Instance.GetString(27);

        TextMesh t_TiShiKai = EmptyLoad.CreateObj(prefab_Text).GetComponent<TextMesh>();
        t_TiShiKai.transform.position = go_Text_TiShiKai.transform.position;
        t_TiShiKai.transform.parent = go_Text_TiShiKai.transform;
        t_TiShiKai.text = BanStringController.Instance.GetString(30);

        TextMesh t_TiShiGuan = EmptyLoad.CreateObj(prefab_Text).GetComponent<TextMesh>();
        t_TiShiGuan.transform.position = go_Text_TiShiGuan.transform.position;
        t_TiShiGuan.transform.parent = go_Text_TiShiGuan.transform;
        t_TiShiGuan.text = BanStringController.Instance.GetString(31);

        #endregion

        #region 进行初始设置,并且使两者同步
        // Applying each stored flag first makes every indicator pair show exactly one side before
        // any click arrives.
        SetHuaMian(BanGameData.b_GraphicQuality);
        SetShuXing(BanGameData.b_AttributeConflict);
        SetAddSpeed(BanGameData.b_BattleAddSpeedEnable);
        SetTiShi(BanGameData.b_XiongQiEnalbe);
        SetRotateScreen(BanGameData.b_UseTouchOrGravity);

		// The f_Value setter only moves the knob and raises no event, so the muted markers are set
		// by the two direct calls below.
		slider_FX.f_Value = BanGameData.f_FXSound;
		slider_BG.f_Value = BanGameData.f_BGSound;
        // These calls also write the same volumes back into BanGameData and raise b_InScrolling,
        // so LateUpdate plays the slider sound once soon after Start.
        BGSoundValueChange(BanGameData.f_BGSound);
		FXSoundValueChange(BanGameData.f_FXSound);

		// Subscribing last means these handlers react only to drags, not to the setup above.
		slider_BG.myValueChanged += BGSoundValueChange;
		slider_FX.myValueChanged += FXSoundValueChange;
        #endregion

    }

	/// <summary>
	/// Runs on every knob move while dragging. It stores the volume and shows the muted marker at 0
	/// or below. The slider reports 0 once the knob is within 0.1% of the left end, so the marker
	/// appears at the end stop. FXSoundValueChange does the same for effects.
	/// </summary>
	private void BGSoundValueChange(float value)
    {
		BanGameData.f_BGSound = value;
		if (value <= 0)
        {
			ObjectRenderEnable(go_BGSoundDisable);
        }
        else {
			ObjectRenderDisable(go_BGSoundDisable);
        }
		b_InScrolling = true;
    }

	private void FXSoundValueChange(float value)
    {
		BanGameData.f_FXSound = value;
		if (value <= 0)
        {
			ObjectRenderEnable(go_FXSoundDisable);
        }
        else {
			ObjectRenderDisable(go_FXSoundDisable);
        }
		b_InScrolling = true;
    }

	/// <summary>
	/// Only the renderer of the first child is switched, and the object itself stays active. The
	/// object needs a child with a renderer, or this call throws.
	/// </summary>
	void ObjectRenderEnable(GameObject go){
		go.transform.GetChild(0).renderer.enabled = true;
	}

	void ObjectRenderDisable(GameObject go)
	{
		go.transform.GetChild(0).renderer.enabled = false;
	}

    /// <summary>
    /// Sets the hua mian ha o.
    /// 
    /// 根据BanBameData的数据设定正确显示
    /// </summary>
    /// <param name="b">If set to <c>true</c> b.</param>
    void SetHuaMian(bool b) 
	{
		// Each Set method shows exactly one object of its pair; here true shows HuaMianHao and
		// false shows HuaMianCha.
		if (b)
		{
			ObjectRenderEnable(go_HuaMianHao);
			ObjectRenderDisable(go_HuaMianCha);
		}
		else
		{
			ObjectRenderDisable(go_HuaMianHao);
			ObjectRenderEnable(go_HuaMianCha);
		}
    }

    /// <summary>
    /// Sets the shu xing ha o.
    /// </summary>
    /// <param name="b">If set to <c>true</c> b.</param>
    void SetShuXing(bool b)
    {
		// Here true shows ShuXingKai and false shows ShuXingGuan.
		if (b)
		{
			ObjectRenderDisable(go_ShuXingGuan);
			ObjectRenderEnable(go_ShuXingKai);
		}
		else
		{
			ObjectRenderEnable(go_ShuXingGuan);
			ObjectRenderDisable(go_ShuXingKai);
		}
    }

	/// <summary>
	/// Public because BanPauseView calls it with the current flag each time it opens this panel.
	/// </summary>
	public void SetAddSpeed(bool b)
	{
		if (b)
		{
			ObjectRenderEnable(go_SpeedAdd);
			ObjectRenderDisable(go_SpeedNormal);
		}
		else
		{
			ObjectRenderDisable(go_SpeedAdd);
			ObjectRenderEnable(go_SpeedNormal);
		}
	}
    /// <summary>
    /// Sets the ti shi.
    /// </summary>
    /// <param name="b">If set to <c>true</c> b.</param>
    void SetTiShi(bool b) 
	{
		if (b)
		{
			ObjectRenderEnable(go_TiShiKai);
			ObjectRenderDisable(go_TiShiGuan);
		}
		else
		{
			ObjectRenderDisable(go_TiShiKai);
			ObjectRenderEnable(go_TiShiGuan);
		}
    }

    /// <summary>
    /// Sets the rotate screen.
    /// </summary>
    /// <param name="b">If set to <c>true</c> b.</param>
    void SetRotateScreen(bool b)
    {
		if (b)
		{
			ObjectRenderEnable(go_TouchKai);
			ObjectRenderDisable(go_TouchGuan);
		}
		else
		{
			ObjectRenderDisable(go_TouchKai);
			ObjectRenderEnable(go_TouchGuan);
		}
    }

    /// <summary>
    /// Buttons the messsage.
    /// 
    /// 用于接收点击按键的事件
    /// </summary>
    /// <param name="temp">Temp.</param>
    void ButtonMesssage(GameObject temp)
    {
        // Clicks arrive keyed by the clicked object's name, so scene object names must match these
        // cases exactly, and any other name is ignored. Each case changes its flag only when it
        // differs from the clicked side, so clicking the side already shown does nothing.
        switch (temp.name)
        {
            case "HuaMianCha":
                if (BanGameData.b_GraphicQuality)
                {
                    BanGameData.b_GraphicQuality = false;
                    SetHuaMian(false);
                }
                break;
            case "HuaMianHao":
                if (!BanGameData.b_GraphicQuality)
                {
                    BanGameData.b_GraphicQuality = true;
                    SetHuaMian(true);
                }
                break;
            case "ShuXingGuan":
                if (BanGameData.b_AttributeConflict)
                {
                    BanGameData.b_AttributeConflict = false;
                    SetShuXing(false);
                }
                break;
            case "ShuXingKai":
                if (!BanGameData.b_AttributeConflict)
                {
                    BanGameData.b_AttributeConflict = true;
                    SetShuXing(true);
                }
                break;
            // Closing goes through BanOptionController.Out; this view does not hide itself.
            case "Close":
                BanOptionController.Instance.Out();
                break;
            case "SpeedNormal":
                if (BanGameData.b_BattleAddSpeedEnable)
                {
                    BanGameData.b_BattleAddSpeedEnable = false;
                    SetAddSpeed(false);

					// When BanBattle.pvp_Key is set, the battle's aAddSpeed control is also sent
					// NextPicture(0), in both speed cases, after the flag changes.
					if(BanBattle.pvp_Key)
					{
						BanPvpBattle.Instance.aAddSpeed.NextPicture(0);
					}
                }
                break;
            case "SpeedAdd":
                if (!BanGameData.b_BattleAddSpeedEnable)
                {
                    BanGameData.b_BattleAddSpeedEnable = true;
                    SetAddSpeed(true);

					if(BanBattle.pvp_Key)
					{
						BanPvpBattle.Instance.aAddSpeed.NextPicture(0);
					}
                }
                break;
            case "TiShiKai":
                if (!BanGameData.b_XiongQiEnalbe)
                {
                    BanGameData.b_XiongQiEnalbe = true;
                    SetTiShi(true);
                }
                break;
            case "TiShiGuan":
                if (BanGameData.b_XiongQiEnalbe)
                {
                    BanGameData.b_XiongQiEnalbe = false;
                    SetTiShi(false);
                }
                break;
            case "TouchKai":
                if (!BanGameData.b_UseTouchOrGravity)
                {
                    BanGameData.b_UseTouchOrGravity = true;
                    SetRotateScreen(true);
                }
                break;
            case "TouchGuan":
                if (BanGameData.b_UseTouchOrGravity)
                {
                    BanGameData.b_UseTouchOrGravity = false;
                    SetRotateScreen(false);
                }
                break;
        }
    }


	void LateUpdate()
	{
		// Throttles the slider sound. Trace: a drag at t=1.0 plays it and sets the last time to
		// 1.0. Drags at 1.1 and 1.2 only raise the flag, and the sound plays once in the first
		// frame after 1.3, which clears the flag.
		if (b_InScrolling  &&  Time.time > f_LastScrollTime + F_ScrollingGap)
		{
			f_LastScrollTime = Time.time;
			b_InScrolling = false;
			Music.St_Self.Play(sound_Slider);
		}
	}
}
