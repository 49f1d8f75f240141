using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region class: 专门用作首次释放主角技能时的一个表现用,表现完就没用的一个类
/// <summary>
/// 专门用作首次释放主角技能时的一个表现用,表现完就没用的一个类
/// </summary>
public class BanSkillAttack : MonoBehaviour
{
	/// <summary>
	/// true标识 挨打的目标是主角 false标识 挨打的是棒棒兽
	/// </summary>
	[NonSerialized]
	public bool b_IsOurPet = false;

	public GameObject plane;
	/// <summary>
	/// 特写用的展示怪兽
	/// </summary>
	public ShowOne showOne;
	/// <summary>
	/// 展示技能名字的字
	/// </summary>
	public BanFontAnim font;

	/// <summary>
	/// 展示怪兽的id
	/// </summary>
	private int petID;

	/// <summary>
	/// 相机
	/// </summary>
	public GameObject go_Camera;

	/// <summary>
	/// 技能特效队列
	/// </summary>
	public List<GameObject> list_CastSkillFX = new List<GameObject>();

	/// <summary>
	/// 节点时间3
	/// </summary>
	public float time3 = 0.3f;

	/// <summary>
	/// 用 玩家 作为 目标 时 相机的位置
	/// </summary>
	public static Vector3 V3_Camera_We = new Vector3(0, 0, -40);
	/// <summary>
	/// 用 棒棒兽 作为 目标 时 相机的位置
	/// </summary>
	public static Vector3 V3_Camera_Enemy = new Vector3(0, -1, -55.46f);


	/// <summary>
	/// 棒棒兽 黑色条 的 位置
	/// </summary>
	public const float F_BlackPos_Enemy = 4.857257f;
	/// <summary>
	/// 我的宝可梦 黑色条 的 位置
	/// </summary>
	public const float F_BlackPos_We = -0.2619768f;


	/// <summary>
	/// 文字 的 位置
	/// </summary>
	public const float F_Font_Enemy = 3.909082f;
	/// <summary>
	/// 文字 的 位置
	/// </summary>
	public const float F_Font_We = 3.088167f;


	/// <summary>
	/// Unlike Instance, this never creates the object.
	/// </summary>
	public static bool InUse()
	{
		if(_Instance != null)
			return true;
		return false;
	}
	private static BanSkillAttack _Instance = null;
	public static BanSkillAttack Instance
	{
		get{
			if(_Instance == null)
				_Instance = EmptyLoad.CreateObj(Manager.St_Self.prefab_SkillAttack, new Vector3(2000,0,0)).GetComponent<BanSkillAttack>();
			return _Instance;
		}
	}

	/// <summary>
	/// 设置展示怪兽的id
	/// </summary>
	public void SetID(int id)
	{
		petID = id;
	}

	public void SetSkill(string str)
	{
		font.str = str;
	}

	/// <summary>
	/// 获取表现所耗的时间
	/// </summary>
	public float totalTime
	{
		get{
			return font.time + font.time2;
		}
	}

	/// <summary>
	/// b_IsOurPet, petID and the skill name are read here, so they must be set right after Instance
	/// creates the object, before its first frame.
	/// </summary>
	void Start()
	{
		bool b = b_IsOurPet;

		Vector3 v3 = plane.transform.localPosition;
		if(b)
		{
			v3.y = F_BlackPos_We;
		}
		else
		{
			v3.y = F_BlackPos_Enemy;
		}
		plane.transform.localPosition = v3;

		v3 = go_Camera.transform.localPosition;
		if(b)
		{
			v3 = V3_Camera_We;
		}
		else
		{
			v3 = V3_Camera_Enemy;
		}
		go_Camera.transform.localPosition = v3;

		if(b)
		{
			go_Camera.camera.rect = new Rect(0,0,1,1);
		}
		else
		{
			// For the enemy target, the view starts 30% up the screen.
			go_Camera.camera.rect = new Rect(0, 0.3f, 1, 1);
		}

		v3 = font.transform.localPosition;
		if(b)
		{
			v3.y = F_Font_We;
		}
		else
		{
			v3.y = F_Font_Enemy;
		}
		font.transform.localPosition = v3;

		//生成
		showOne.GenerateEnemy(petID);
		//强制持有
		showOne.tempPlayAnim_FX.b_UseRandAmin = false;
		showOne.tempPlayAnim_FX.b_StandAlone = true;

		StartCoroutine(Func(font.time));
		// Teardown starts time3 early so its time3-long fade ends with the text fade. With 1, 1
		// and 0.3, it starts at 1.7 and everything is gone by 2.0.
		StartCoroutine(Delete(font.time + font.time2 - time3));
	}

	IEnumerator Func(float time)
	{
		yield return new WaitForSeconds(time);
		showOne.tempPlayAnim_FX.Skill();
	}

	IEnumerator Delete(float time)
	{
		yield return new WaitForSeconds(time);

		//先把怪兽播死亡动画,并释放自身
		//怪兽
		showOne.tempPlayAnim_FX.prefab_Soul = null;
		showOne.tempPlayAnim_FX.DownStage();

		//特效
		Destroy(showOne.Now_Speciality, time3);
		// Detached so destroying this object does not take the monster with it. DelayDestroy alone
		// decides when it goes.
		showOne.tempPlayAnim_FX.transform.parent = null;
		showOne.tempPlayAnim_FX.DelayDestroy(time3);
		//黑色条条
		Vector3 oldScale = plane.transform.localScale;
		// Flattening z collapses the band over time3, just before Destroy removes it.
		oldScale.z = 0;
		MiniItween.ScaleTo(plane, oldScale, time3, MiniItween.EasingType.EaseInQuint).b_handleScaleTime = true;
		Destroy(plane,time3);
		//脚本自身
		Destroy(this.gameObject, time3);
		//环境
		Destroy(showOne.Now_Screen);
	}

	/// <summary>
	/// Skill effects in list_CastSkillFX are owned here, so they must not outlive the close-up.
	/// </summary>
	void OnDestroy()
	{
		//在对象销毁时 销毁附属在这里的一切资源
		if(list_CastSkillFX != null && list_CastSkillFX.Count > 0)
		{
			foreach(var node in list_CastSkillFX)
			{
				if(node != null)
					Destroy(node);
			}
			list_CastSkillFX.Clear();
		}
	}

}
#endregion
