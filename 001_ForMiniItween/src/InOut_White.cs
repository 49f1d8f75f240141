/*
 * Flashes the child meshes through an overlay colour: an extra material tinted FlashColor is
 * appended to every child MeshRenderer, and its alpha is faded up and then down. fadeParam drives
 * a four-stage machine that Update steps through StageShow. Stages 1 and 2, started by UpStage,
 * fade in, set the original materials' _Cutoff to 0.5 at full opacity, fade out and strip the
 * overlay. Stages 3 and 4, started by DownStage, do the same with _Cutoff 1.0 and leave the
 * overlay attached. Start records the original materials, sets their _Cutoff to 1.0, attaches the
 * first overlay and can schedule both stages by timer.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
//  用于色块的闪现效果。（从白色出现--白色存在--白色消失）
public class InOut_White : MonoBehaviour
{
	/// <summary>
	/// Stage code: 1 and 2 are the UpStage fade in and out, 3 and 4 the DownStage fade in and out,
	/// 0 is idle; any nonzero value makes Update call StageShow.
	/// </summary>
	private int fadeParam;
	private float f_CurAlpha;
	private float f_FromAlpha;
	private float f_TargetAlpha;
	/// <summary>
	/// Time.time when the current fade began; each fade lerps from f_FromAlpha to f_TargetAlpha
	/// over F_ShowTime seconds counted from here.
	/// </summary>
	private float f_FromTime;	
	public Shader targetShader;    // 材质的Shader
	public bool AutoInOut;			// 是否自动开始消失和出现
	public float In_Time;     		// 自动出现的时间
	public bool Keyboard_A_S;   // 是否当按下A时开始出现，当按下S时开始消失
    public string __ = "闪出控制器";
    public string ___ = "变化所用时间";
	/// <summary>
	/// With 0.25, alpha is 0.5 at 0.125 s into a fade, which ends once within 0.01 of its target
	/// (about 0.2475 s), so a full in-and-out flash takes about half a second.
	/// </summary>
	public float F_ShowTime = 0.25f; // 消失/出现 的变化时间
    public string ________ = "闪烁颜色";
										// 消失/出现 的颜色,建议设置成和背景颜色相同
	public Color FlashColor= new Color(1.0f, 1.0f, 1.0f);
    public string ____ = "自动闪出开关";
    public string _____ = "自动淡出时间";
	public string _________ = "自动淡出开关";
	public bool Out_key = true;    // 是否自动消失
    public string ______ = "自动淡出时间";
	public float Out_Time = 3.0f;    // 经过xx时间后自动消失
    public string _______ = "灵敏 A S 触发效果";
	
	[System.NonSerialized]
	public List<Material> list = new List<Material>();		// 包含 出现/消失 材质信息的列表
	[System.NonSerialized]
	public List<Material> list_Exist = new List<Material>(); // 用于保存材质球的列表，方便最后还原
	
    //添加多个材质的方法
    Material[] AddNewToExist(Material[] exist, Material newMaterial)
    {
        // Builds a new array one slot longer because Renderer.materials is assigned as a whole
        // array: [a, b] plus c gives [a, b, c].
        Material[] temp = new Material[exist.Length + 1];

        for (int i = 0; i < exist.Length; i++)
        {
            temp[i] = exist[i];
        }

        temp[exist.Length] = newMaterial;
        return temp;
    }
    //移除模型材质列表里的最后一个材质方法
    Material[] MaterialRemoveLast(Material[] exist)
    {
        List<Material> templist = new List<Material>();

        // Keeps element 0 and indices 1 to Length-2, dropping the last: [a, b, c] becomes [a, b].
        // A one-element array comes back unchanged, and an empty one throws on exist[0].
        templist.Add(exist[0]);
        for (int i = 1; i < exist.Length - 1; i++)
        {
            templist.Add(exist[i]);
        }
        return templist.ToArray();
    }
    //将原材质放回去
    public void MaterialReturnToExist()
    {
        MeshRenderer[] ms = GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer m in ms)
        {
            // Drops the last slot of each child renderer, where MaterialAddWhite appended the
            // overlay.
            m.materials = MaterialRemoveLast(m.materials);
        }
    }

    //将要显示（消失的）的材质加到模型材质列表中的方法
    public void MaterialAddWhite()
    {
        // One Material per call is appended to every renderer, so list receives this same object
        // once per renderer.
        Material material = new Material(targetShader);
        Texture2D mainTexture = Resources.Load("Pictures/white") as Texture2D;
        material.mainTexture = mainTexture;
        MeshRenderer[] ms = GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer m in ms)
        {
            Material[] mat = AddNewToExist(m.materials, material);
            m.materials = mat;
            list.Add(mat[mat.Length - 1]);
        }

        foreach (Material mats in list)
        {
            // Starts fully transparent, so the overlay is invisible until a stage raises its
            // alpha.
            mats.SetColor("_Color", new Color(FlashColor.r, FlashColor.g, FlashColor.b, 0.0f));
        }
    }
	
    public void UpStage() //从白色出现
    {
        // Start already attached an overlay, so the first UpStage reuses it; after stage 2 has
        // removed it and cleared list, a new one is attached.
        if (list.Count == 0)
        {
            MaterialAddWhite();
        }
        f_CurAlpha = 0.0f;
        f_FromAlpha = 0.0f;
        f_TargetAlpha = 1.0f;
        f_FromTime = Time.time;
        fadeParam = 1;
    }
    public void DownStage() //从白色消失
    {
        // Unlike UpStage, appends a new overlay to every renderer and to list whatever list
        // already holds.
        MaterialAddWhite();
        f_CurAlpha = 0.0f;
        f_FromAlpha = 0.0f;
        f_TargetAlpha = 1.0f;
        f_FromTime = Time.time;
        fadeParam = 3;
    }
    private void StageShow() // 闪出和渐隐的具体执行
    {
        if (fadeParam == 1) //让渲染颜色慢慢变淡
        {
            if (f_CurAlpha != f_TargetAlpha)
            {
                // Lerp clamps t to [0, 1], so alpha rises linearly and a late frame cannot
                // overshoot.
                f_CurAlpha = Mathf.Lerp(f_FromAlpha, f_TargetAlpha, (Time.time - f_FromTime) / F_ShowTime);
                foreach (Material mats in list)
                {
                    mats.SetColor("_Color", new Color(FlashColor.r, FlashColor.g, FlashColor.b, f_CurAlpha));
                }
                if (Mathf.Abs(f_CurAlpha - f_TargetAlpha) < 0.01f)
                {
                    f_CurAlpha = f_TargetAlpha;
                    fadeParam = 2;
                    foreach (Material mats in list_Exist)
                    {
                        // _Cutoff changes only while the overlay is at full alpha; the fade-out
                        // then starts from 1 at this same timestamp.
                        mats.SetFloat("_Cutoff", 0.5f);
                    }
                    f_CurAlpha = 1.0f;
                    f_FromAlpha = 1.0f;
                    f_TargetAlpha = 0.0f;
                    f_FromTime = Time.time;
                }
            }
        }
        else if (fadeParam == 2) // 原有的渲染效果完成显示让渲染的颜色变成透明
        {
            if (f_CurAlpha != f_TargetAlpha)
            {
                f_CurAlpha = Mathf.Lerp(f_FromAlpha, f_TargetAlpha, (Time.time - f_FromTime) / F_ShowTime);
                foreach (Material mats in list)
                {
                    mats.SetColor("_Color", new Color(FlashColor.r, FlashColor.g, FlashColor.b, f_CurAlpha));
                }
                if (Mathf.Abs(f_CurAlpha - f_TargetAlpha) < 0.01f)
                {
                    f_CurAlpha = f_TargetAlpha;
                    fadeParam = 0;
                    // Together with the Clear below, this lets the next UpStage attach a fresh
                    // overlay.
                    MaterialReturnToExist();
                    list.Clear();
                }
            }
        }
        else if (fadeParam == 3) // 渲染的颜色慢慢变深直到全白
        {
            if (f_CurAlpha != f_TargetAlpha)
            {
                f_CurAlpha =  Mathf.Lerp(f_FromAlpha, f_TargetAlpha, (Time.time - f_FromTime) / F_ShowTime);
                if (Mathf.Abs(f_CurAlpha - f_TargetAlpha) < 0.01f)
                {
                    f_CurAlpha = f_TargetAlpha;
                    fadeParam = 4;
                    foreach (Material mats in list_Exist)
                    {
                        mats.SetFloat("_Cutoff", 1.0f);
                    }
                    f_CurAlpha = 1.0f;
                    f_FromAlpha = 1.0f;
                    f_TargetAlpha = 0.0f;
                    f_FromTime = Time.time;
                }

                // Here the colour is written after the end check, so the final frame pushes the
                // reset alpha of 1 rather than the lerped value.
                foreach (Material mats in list)
                {
                    mats.SetColor("_Color", new Color(FlashColor.r, FlashColor.g, FlashColor.b, f_CurAlpha));
                }
            }
        }
        else if (fadeParam == 4) // 渲染的颜色由全白变浅直到完全消失
        {
            if (f_CurAlpha != f_TargetAlpha)
            {
                f_CurAlpha = Mathf.Lerp(f_FromAlpha, f_TargetAlpha, (Time.time - f_FromTime) / F_ShowTime);
                if (Mathf.Abs(f_CurAlpha - f_TargetAlpha) < 0.01f)
                {
                    f_CurAlpha = f_TargetAlpha;
                    // The overlay stays attached at alpha 0; only stage 2 removes it.
                    fadeParam = 0; //停止
                }
                foreach (Material mats in list)
                {
                    mats.SetColor("_Color", new Color(FlashColor.r, FlashColor.g, FlashColor.b, f_CurAlpha));
                }
            }
        }
    }

    void Start()
    {
        if (targetShader == null)
        {
            // Strips the 7-character "(Clone)" suffix Unity adds to instantiated objects, so the
            // warning shows the plain name.
            if (gameObject.name.EndsWith("(Clone)"))
                gameObject.name = gameObject.name.Substring(0, gameObject.name.Length - 7);

            Debug.LogWarning(gameObject.name + "没有附加到底部面板");
        }

        MeshRenderer[] ms = GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer m in ms)
        {
            foreach (Material mat in m.materials)
            {
                list_Exist.Add(mat);
            }
        }
        foreach (Material mat in list_Exist)
        {
            mat.SetFloat("_Cutoff", 1.0f);
        }
        MaterialAddWhite();
        if (AutoInOut) // 检查是否自动出现和消失
        {
            // Both timers count from Start, so Out_Time is not measured from the end of the
            // UpStage flash.
            Invoke("UpStage", In_Time);
            if (Out_key)
            {
                Invoke("DownStage", Out_Time);
            }
        }
    }

    void Update()
    {
        if (Keyboard_A_S) // 检查是否需要监听键盘事件，用AS出发出现和消失
        {
            // else if gives A priority when both keys go down in the same frame; each press
            // restarts its stage from alpha 0.
            if (Input.GetKeyDown(KeyCode.A))
            {
                UpStage();
            }
            else if (Input.GetKeyDown(KeyCode.S))
            {
                DownStage();
            }
        }
        if (fadeParam != 0)
        {
            StageShow();
        }
    }
}
