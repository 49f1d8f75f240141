/*
 * Small Unity behaviours for stage objects and visual effects, each attached to a GameObject and
 * driven by Start, Update, InvokeRepeating or coroutines. They round floats up, toggle child
 * particle objects, turn a two-finger pinch into a TransformCurve key, fade a material colour in
 * timed steps, and destroy effects by timer, by particle life or when a linked character dies.
 * FXAutoScale fits particle and model sizes to a PlayAnim_FX's scale plate. FixedPointFX runs an
 * evolution sequence as parallel coroutines on one timeline, then raises an event and destroys
 * itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class StageManagerTool
{
	/// <summary>
	/// Rounds up to the next whole number. 2.3 truncates to 2, leaves 0.3 &gt; 0 and returns 3. 4.0
	/// returns 4. -1.5 truncates toward zero to -1, the remainder -0.5 is not positive, and it
	/// returns -1.
	/// </summary>
	public static int Convert(float from)
	{
		int num = (int)from;
		int num2 = num;
		if (from - (float)num > 0f)
		{
			num2++;
		}
		return num2;
	}
}
public class StageData
{
	public V4 cameraPos;
	public V4 cameraRotation;
	public float cameraFieldOfView;
	public int lastOneStageID;
	public int lastTwoStageID;
	public int i_LockedPetID;
}
public class StageRepeatObject : MonoBehaviour
{
	public const int I_Normal = 0;
	public const int I_Boss = 1;
	public const int I_None = -1;
	public int i_Index;
	public float f_Length;
	public float f_Height;
	private bool b_HasSearch;
	private GameObject[] go_Particles;
	private void Awake()
	{
		this.Search();
	}
	/// <summary>
	/// Runs its body once, guarded by b_HasSearch, so children added later are not picked up. Only
	/// direct children are checked, not deeper descendants.
	/// </summary>
	public void Search()
	{
		if (!this.b_HasSearch)
		{
			this.b_HasSearch = true;
			System.Collections.Generic.List<GameObject> list = new System.Collections.Generic.List<GameObject>();
			for (int i = 0; i < base.transform.childCount; i++)
			{
				ParticleSystem component = base.transform.GetChild(i).GetComponent<ParticleSystem>();
				if (component != null)
				{
					list.Add(component.gameObject);
				}
			}
			this.go_Particles = list.ToArray();
		}
	}
	/// <summary>
	/// Calls Search first so that this works even when it runs before Awake.
	/// </summary>
	public void EnableParticles()
	{
		this.Search();
		if (this.go_Particles != null && this.go_Particles.Length > 0)
		{
			GameObject[] array = this.go_Particles;
			for (int i = 0; i < array.Length; i++)
			{
				GameObject gameObject = array[i];
				gameObject.SetActiveRecursively(true);
			}
		}
	}
	public void DisableParticles()
	{
		this.Search();
		if (this.go_Particles != null && this.go_Particles.Length > 0)
		{
			GameObject[] array = this.go_Particles;
			for (int i = 0; i < array.Length; i++)
			{
				GameObject gameObject = array[i];
				gameObject.SetActiveRecursively(false);
			}
		}
	}
}
public class StageScene : MonoBehaviour
{
	public GameObject go_Fog;
}
public class TowTouchKey : MonoBehaviour
{
	public float DataScale = 1f;
	public float DataMin;
	public float DataMax = 1f;
	public bool Invert;
	private float OLdDistance;
	private float OutData;
	private void Start()
	{
	}
	private void Update()
	{
		if (Input.touchCount == 2)
		{
			// On the frame both fingers land together, this only records the starting spread and
			// clears Reset_Key. Scaling begins on the next frame.
			if (Input.touches[0].phase == TouchPhase.Began && Input.touches[1].phase == TouchPhase.Began)
			{
				this.OLdDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
				base.GetComponent<TransformCurve>().Reset_Key = false;
			}
			else
			{
				float num;
				if (this.Invert)
				{
					num = -1f;
				}
				else
				{
					num = 1f;
				}
				float num2 = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
				// The change is measured from the distance in the previous frame and scaled by
				// 0.0001. A 200 px spread with DataScale 1 adds 0.02. Invert flips the sign.
				this.OutData = base.GetComponent<TransformCurve>().CurveMainKey - num * (this.OLdDistance - num2) * this.DataScale * 0.0001f;
				// A value outside [DataMin, DataMax] is not clamped. The key keeps its current
				// value for this frame instead.
				if (this.OutData < this.DataMin || this.OutData > this.DataMax)
				{
					this.OutData = base.GetComponent<TransformCurve>().CurveMainKey;
				}
				base.GetComponent<TransformCurve>().CurveMainKey = this.OutData;
				// Stores this frame's spread, so each frame applies only the change since the
				// previous one.
				this.OLdDistance = num2;
			}
		}
	}
}
public class ColorTransform : MonoBehaviour
{
	public Material InputMat;
	public Color32 DefaultColor;
	public bool Loop_Key;
	public ColorTransformEleme[] MyAlpha;
	public string MaterColorName = "_TintColor";
	[NonSerialized]
	public bool Color_Key;
	[NonSerialized]
	public Color32 Color_Now;
	[NonSerialized]
	public Color32 Color_Go;
	[NonSerialized]
	public Color32 Color_Set;
	[NonSerialized]
	public float MyStarTime;
	[NonSerialized]
	public float MyTimeLong;
	[NonSerialized]
	public float EndTime;
	[NonSerialized]
	public int JiShuQi;
	/// <summary>
	/// Without Loop_Key the steps run once. With it, Go repeats every EndTime seconds, taken from
	/// the last array element's StartTime + TimeLong. That element is treated as the end of the
	/// cycle. With entries (1, 2) and (0, 1), EndTime is 3.
	/// </summary>
	private void Start()
	{
		this.InputMat.SetColor(this.MaterColorName, this.DefaultColor);
		if (this.Loop_Key)
		{
			ColorTransformEleme colorTransformEleme = this.MyAlpha[this.MyAlpha.Length - 1];
			this.EndTime = colorTransformEleme.StartTime + colorTransformEleme.TimeLong;
			base.InvokeRepeating("Go", 0f, this.EndTime);
		}
		else
		{
			this.Go();
		}
	}
	/// <summary>
	/// JiShuQi counts how many times the step list has been started. Each enabled step gets its own
	/// coroutine, all timed from this call.
	/// </summary>
	private void Go()
	{
		this.JiShuQi++;
		ColorTransformEleme[] myAlpha = this.MyAlpha;
		for (int i = 0; i < myAlpha.Length; i++)
		{
			ColorTransformEleme aMyAlpha = myAlpha[i];
			this.HandleOneAction(aMyAlpha);
		}
	}
	private void Update()
	{
		if (this.Color_Key)
		{
			// Progress counts from the moment the step began. Color.Lerp clamps t, so the
			// colour holds at the target once t reaches 1.
			this.Color_Set = Color.Lerp(this.Color_Now, this.Color_Go, (Time.time - this.MyStarTime) / this.MyTimeLong);
			// Color_Set and Color_Go are Color32, whose channels are bytes, so each difference is
			// a whole number. A difference below 0.01 therefore means the channels match exactly.
			if (Mathf.Abs(this.Color_Set.r - this.Color_Go.r) < 0.01f && Mathf.Abs(this.Color_Set.g - this.Color_Go.g) < 0.01f && Mathf.Abs(this.Color_Set.b - this.Color_Go.b) < 0.01f && Mathf.Abs(this.Color_Set.a - this.Color_Go.a) < 0.01f)
			{
				this.Color_Set = this.Color_Go;
				this.Color_Key = false;
			}
			this.InputMat.SetColor(this.MaterColorName, this.Color_Set);
		}
	}
	private void HandleOneAction(ColorTransformEleme aMyAlpha)
	{
		if (aMyAlpha.Use_key)
		{
			base.StartCoroutine(this.AlphaSet(aMyAlpha.StartTime, aMyAlpha.TimeLong, aMyAlpha.ToColor));
		}
	}
	/// <summary>
	/// After the delay, the fade starts from the material's current colour. All steps share these
	/// fields, so a step that starts while another is fading takes over from wherever that fade had
	/// got to.
	/// </summary>
	private IEnumerator AlphaSet(float StartTime, float TimeLong, Color32 Color)
	{
		yield return new WaitForSeconds(StartTime);
		this.Color_Now = this.InputMat.GetColor(this.MaterColorName);
		this.Color_Go = Color;
		this.MyStarTime = Time.time;
		this.MyTimeLong = TimeLong;
		this.Color_Key = true;
		yield break;
	}
}
[Serializable]
public class ColorTransformEleme
{
	public bool Use_key;
	public Color32 ToColor;
	public float StartTime;
	public float TimeLong;
}
public class DeleteOBJRande : MonoBehaviour
{
	public float Delete1_Time = 5f;
	public float Delete2_Time = 5f;
	public bool Del_Rand_Key;
	private void Start()
	{
		// Random.Range with floats picks a lifetime anywhere between the two times, inclusive.
		UnityEngine.Object.Destroy(base.gameObject, UnityEngine.Random.Range(this.Delete1_Time, this.Delete2_Time));
	}
}
public class FXAutoScale : MonoBehaviour
{
	public bool AutoDelete;
	public float DeleteTime = 5f;
	public PlayAnim_FX InputCharacer;
	public ParticleInput[] MyPartInput;
	public ModelInput[] MyModeInput;
	public bool DelScale_key;
	private bool b_Comed;
	public bool TryKey_9;
	private void Start()
	{
		if (this.AutoDelete)
		{
			UnityEngine.Object.Destroy(base.gameObject, this.DeleteTime);
		}
		if (this.InputCharacer != null)
		{
			base.gameObject.transform.position = this.InputCharacer.transform.position + this.InputCharacer.ScaleplateOffset;
			base.gameObject.transform.rotation = this.InputCharacer.transform.rotation;
			// The wider of the plate's width and length is used for width-based scaling, and the
			// plate height for height-based scaling.
			float num = Mathf.Max(this.InputCharacer.Scaleplate_Wide, this.InputCharacer.Scaleplate_Long);
			float num2 = this.InputCharacer.Scaleplate_Height;
			for (int i = 0; i < this.MyPartInput.Length; i++)
			{
				if (this.MyPartInput[i].Use && this.MyPartInput[i].ParticleOBJ != null)
				{
					// Lifetime is computed before speed is changed, so it uses the original
					// startSpeed. With startSpeed 2, height 1.5 and both scales 1, lifetime
					// becomes 3.
					if (this.MyPartInput[i].Part_Alter_Lifetime)
					{
						this.MyPartInput[i].ParticleOBJ.startLifetime = this.MyPartInput[i].ParticleOBJ.startSpeed * num2 * this.MyPartInput[i].Part_Height_Scale * this.MyPartInput[i].Part_Alter_Lifetime_Scale;
					}
					if (this.MyPartInput[i].Part_Alter_Speed)
					{
						this.MyPartInput[i].ParticleOBJ.startSpeed = this.MyPartInput[i].ParticleOBJ.startSpeed * num2 * this.MyPartInput[i].Part_Height_Scale;
					}
					if (this.MyPartInput[i].Part_Alter_Size_H)
					{
						if (!this.MyPartInput[i].Part_Alter_Size_HtoW)
						{
							this.MyPartInput[i].ParticleOBJ.startSize = this.MyPartInput[i].ParticleOBJ.startSize * num2 * this.MyPartInput[i].Part_Height_Scale;
						}
						else
						{
							// This sets size from width alone and does not use the old size. Width
							// 2 with Part_Wide_Scale 1 gives 2 / 2 * 2 = 2.
							this.MyPartInput[i].ParticleOBJ.startSize = num / 2f * num * this.MyPartInput[i].Part_Wide_Scale;
						}
					}
					if (this.MyPartInput[i].Part_Alter_Gravity)
					{
						// Gravity is multiplied by Part_Alter_Rate_Scale, the same factor the
						// emission rate uses.
						this.MyPartInput[i].ParticleOBJ.gravityModifier = this.MyPartInput[i].ParticleOBJ.gravityModifier * num2 * this.MyPartInput[i].Part_Height_Scale * this.MyPartInput[i].Part_Alter_Rate_Scale;
					}
					if (this.MyPartInput[i].Part_Alter_Rate)
					{
						// Emission rate is raised by a width-based amount rather than multiplied.
						// A rate of 10 with width 2 and both scales 1 becomes 12.
						this.MyPartInput[i].ParticleOBJ.emissionRate = this.MyPartInput[i].ParticleOBJ.emissionRate + num * this.MyPartInput[i].Part_Wide_Scale * this.MyPartInput[i].Part_Alter_Rate_Scale;
					}
				}
			}
			for (int j = 0; j < this.MyModeInput.Length; j++)
			{
				if (this.MyModeInput[j].Part_Alter_Size_H && this.MyModeInput[j].ModelOBJ != null)
				{
					float x = this.MyModeInput[j].ModelOBJ.transform.localScale.x;
					float num3 = this.MyModeInput[j].ModelOBJ.transform.localScale.y;
					float num4 = this.MyModeInput[j].ModelOBJ.transform.localScale.z;
					// Both branches multiply each selected axis by the plate height. They differ
					// only in which scale field is applied: Part_Height_Scale or Part_Wide_Scale.
					if (!this.MyModeInput[j].Part_Alter_Size_HtoW)
					{
						if (this.MyModeInput[j].Use_X)
						{
							x *= num2 * this.MyModeInput[j].Part_Height_Scale;
						}
						if (this.MyModeInput[j].Use_Y)
						{
							num3 *= num2 * this.MyModeInput[j].Part_Height_Scale;
						}
						if (this.MyModeInput[j].Use_Z)
						{
							num4 *= num2 * this.MyModeInput[j].Part_Height_Scale;
						}
						this.MyModeInput[j].ModelOBJ.transform.localScale = new Vector3(x, num3, num4);
					}
					else
					{
						if (this.MyModeInput[j].Use_X)
						{
							x *= num2 * this.MyModeInput[j].Part_Wide_Scale;
						}
						if (this.MyModeInput[j].Use_Y)
						{
							num3 *= num2 * this.MyModeInput[j].Part_Wide_Scale;
						}
						if (this.MyModeInput[j].Use_Z)
						{
							num4 *= num2 * this.MyModeInput[j].Part_Wide_Scale;
						}
						this.MyModeInput[j].ModelOBJ.transform.localScale = new Vector3(x, num3, num4);
					}
				}
			}
		}
		// The check starts after 0.01 s and repeats every 0.3 s. With no character assigned, the
		// first check already starts deletion.
		base.InvokeRepeating("MyUpdate", 0.01f, 0.3f);
	}
	private void MyUpdate()
	{
		if (this.InputCharacer != null)
		{
			// Uses Unity's overloaded null test, so a destroyed character also counts as gone.
			if (this.InputCharacer.b_WillDie)
			{
				this.DeleteSelf();
			}
		}
		else
		{
			this.DeleteSelf();
		}
	}
	/// <summary>
	/// The b_Comed guard makes repeat calls do nothing. Emission is switched off rather than the
	/// particles cleared, so live particles keep playing out during the DeleteTime delay before the
	/// object is destroyed.
	/// </summary>
	public void DeleteSelf()
	{
		if (this.b_Comed)
		{
			return;
		}
		base.CancelInvoke("MyUpdate");
		this.b_Comed = true;
		for (int i = 0; i < this.MyPartInput.Length; i++)
		{
			if (this.MyPartInput[i].Use && this.MyPartInput[i].ParticleOBJ != null)
			{
				this.MyPartInput[i].ParticleOBJ.enableEmission = false;
				this.MyPartInput[i].ParticleOBJ.emissionRate = 0f;
			}
		}
		if (this.DelScale_key)
		{
			MiniItween.ScaleTo(base.gameObject, new Vector3(0f, 0f, 0f), this.DeleteTime);
		}
		UnityEngine.Object.Destroy(base.gameObject, this.DeleteTime);
	}
	/// <summary>
	/// Only copies the position. The scale-plate fitting in Start happens only if the character was
	/// assigned before Start ran.
	/// </summary>
	public void FindPlayAnim(PlayAnim_FX anim)
	{
		if (anim != null)
		{
			this.InputCharacer = anim;
			base.transform.position = anim.transform.position;
		}
		else
		{
			Debug.LogError("anim is null");
		}
	}
}
[Serializable]
public class ParticleInput
{
	public bool Use;
	public ParticleSystem ParticleOBJ;
	public bool Part_Alter_Lifetime;
	public float Part_Alter_Lifetime_Scale = 1f;
	public bool Part_Alter_Speed;
	public bool Part_Alter_Size_H;
	public bool Part_Alter_Size_HtoW;
	public float Part_Height_Scale = 1f;
	public float Part_Wide_Scale = 1f;
	public bool Part_Alter_Rate;
	public bool Part_Alter_Gravity;
	public float Part_Alter_Rate_Scale = 1f;
}
[Serializable]
public class ModelInput
{
	public GameObject ModelOBJ;
	public bool Part_Alter_Size_H;
	public bool Part_Alter_Size_HtoW;
	public float Part_Height_Scale = 1f;
	public float Part_Wide_Scale = 1f;
	public bool Use_X = true;
	public bool Use_Y = true;
	public bool Use_Z = true;
}
[RequireComponent(typeof(ParticleSystem))]
public class FX_AutoDelete : MonoBehaviour
{
	private void OnEnable()
	{
	}
	private void Start()
	{
		base.InvokeRepeating("Func", 0.01f, 0.5f);
	}
	/// <summary>
	/// IsAlive(true) also checks child particle systems, so the object is destroyed only once all
	/// of them have finished. The check runs every half second.
	/// </summary>
	private void Func()
	{
		if (!base.particleSystem.IsAlive(true))
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
public class FX_Rand_R : MonoBehaviour
{
	public bool RandRot_X;
	public bool RandRot_Y;
	public bool RandRot_Z;
	private Vector3 NewRot;
	private void Start()
	{
		// Axes that are not selected are set to 0, and the result replaces the whole rotation.
		// Random.Range with ints gives whole degrees from 0 to 359.
		if (this.RandRot_X || this.RandRot_Y || this.RandRot_Z)
		{
			float num = 0f;
			float num2 = 0f;
			float num3 = 0f;
			if (this.RandRot_X)
			{
				num = (float)UnityEngine.Random.Range(0, 360);
			}
			if (this.RandRot_Y)
			{
				num2 = (float)UnityEngine.Random.Range(0, 360);
			}
			if (this.RandRot_Z)
			{
				num3 = (float)UnityEngine.Random.Range(0, 360);
			}
			this.NewRot = new Vector3(num, num2, num3);
			base.gameObject.transform.rotation = Quaternion.Euler(this.NewRot);
		}
	}
	private void Update()
	{
	}
}
public class FixedPointFX : MonoBehaviour
{
	public delegate void EvolutionAnimationEnd();
	public List<GameObject> FixPoint;
	public List<GameObject> list_GoEnds;
	public List<GameObject> list_PetPanels;
	public event FixedPointFX.EvolutionAnimationEnd myEvolutionEndAnimation;
	public MainPointFX[] MyPointFx;
	private PlayAnim_FX paFxEvolutionPet;
	private List<TALVENOPetView> listPetViews;
	private int mNextNumber;
	private bool bInitView;
	private int currentIndexPet;
	private float waitTime = 2f;
	private void Start()
	{
		this.initFixedPointFx();
	}
	/// <summary>
	/// Guarded so that both CreateFixedPointFX and Start can call it without replacing the list.
	/// </summary>
	private void initFixedPointFx()
	{
		if (this.bInitView)
		{
			return;
		}
		this.bInitView = true;
		this.listPetViews = new List<TALVENOPetView>();
	}
	/// <summary>
	/// With waitTime 2, the four coroutines give this timeline. At 0.1 s the first pet and the
	/// panel views appear. From 2 s the point effects spawn. At 2.5 s the pet goes down, and at 5 s
	/// it is replaced by the next model. At 8.5 s the end event fires and the object is destroyed.
	/// </summary>
	public void SetAnimationWithPetList(int nextNumber, int[] pets)
	{
		this.currentIndexPet = 0;
		base.StartCoroutine(this.ShowAinmationWithPetList(nextNumber, pets));
		base.StartCoroutine(this.ChangeEvolutionPet());
		base.StartCoroutine(this.CreateFX());
		base.StartCoroutine(this.WillDestroy());
	}
	private IEnumerator WillDestroy()
	{
		yield return new WaitForSeconds(this.waitTime + 6.5f);
		if (this.myEvolutionEndAnimation != null)
		{
			this.myEvolutionEndAnimation();
		}
		UnityEngine.Object.Destroy(base.gameObject);
		yield break;
	}
	private IEnumerator CreateFX()
	{
		yield return new WaitForSeconds(this.waitTime);
		if (this.MyPointFx != null && this.MyPointFx.Length != 0)
		{
			for (int i = 0; i < this.MyPointFx.Length; i++)
			{
				if (this.MyPointFx[i].Use_Key)
				{
					int MyID = this.MyPointFx[i].PointID;
					if (MyID < this.FixPoint.Count && MyID >= 0 && this.MyPointFx[i].Prefab_FX != null && this.FixPoint[MyID] != null)
					{
						// Each effect's delay starts after the previous effect has spawned, so the
						// FXtime values add up along the array.
						yield return new WaitForSeconds(this.MyPointFx[i].FXtime);
						GameObject temp = EmptyLoad.CreateObj(this.MyPointFx[i].Prefab_FX, this.FixPoint[MyID].transform.position + this.MyPointFx[i].Offse_Pos, Quaternion.Euler(this.MyPointFx[i].Offse_Rot));
						base.StartCoroutine(this.AnimationWithObjectName(temp.name));
						if (this.MyPointFx[i].Sound_Key && this.MyPointFx[i].sounds != null && Music.St_Self != null)
						{
							Music.St_Self.Play(this.MyPointFx[i].sounds);
						}
					}
				}
			}
		}
	}
	private IEnumerator AnimationWithObjectName(string objName)
	{
		yield return new WaitForSeconds(0.02f);
		// Each spawned object with this exact name shrinks the next pet view in list order and
		// destroys it when the tween ends. The index advances even when no view is left.
		if (objName.Equals("SunBall_M(Clone)"))
		{
			if (this.currentIndexPet < this.listPetViews.Count)
			{
				MiniItween it = MiniItween.ScaleTo(this.listPetViews[this.currentIndexPet].gameObject, Vector3.zero, 0.61f, MiniItween.EasingType.EaseOutQuad);
				it.myDelegateFuncWithObject += new MiniItween.DelegateFuncWithObject(this.AnimationEnd);
			}
			this.currentIndexPet++;
		}
		yield break;
	}
	private void AnimationEnd(GameObject go)
	{
		UnityEngine.Object.Destroy(go);
	}
	private IEnumerator ChangeEvolutionPet()
	{
		yield return new WaitForSeconds(this.waitTime + 0.5f);
		// paFxEvolutionPet was set by the 0.1 s coroutine. mNextNumber was stored then too, and is
		// read after the further 2.5 s wait.
		this.paFxEvolutionPet.DownStage();
		yield return new WaitForSeconds(2.5f);
		UnityEngine.Object.Destroy(this.paFxEvolutionPet.gameObject);
		this.CreateAEvoPet(this.mNextNumber);
		yield break;
	}
	/// <summary>
	/// pets[0] becomes the model shown at FixPoint[0]. Each later pet i gets an icon view at
	/// list_PetPanels[i - 1], so pets needs at least one entry and there must be pets.Length - 1
	/// panels.
	/// </summary>
	private IEnumerator ShowAinmationWithPetList(int nextNumber, int[] pets)
	{
		yield return new WaitForSeconds(0.1f);
		this.mNextNumber = nextNumber;
		this.CreateAEvoPet(pets[0]);
		this.listPetViews.Clear();
		for (int i = 1; i < pets.Length; i++)
		{
			TALVENOPetView pv = TALVENOPetView.CreatePetView();
			pv.transform.position = this.list_PetPanels[i - 1].transform.position;
			pv.IconID = pets[i];
			this.listPetViews.Add(pv);
		}
		yield break;
	}
	private void CreateAEvoPet(int number)
	{
		UnityEngine.Object L_goPet_Alter_P = ModelLoader.get3DModel(number);
		GameObject PetModelToPresent = EmptyLoad.CreateObj(L_goPet_Alter_P, this.FixPoint[0].transform.position, this.FixPoint[0].transform.rotation);
		PetModelToPresent.transform.parent = base.transform;
		this.paFxEvolutionPet = PetModelToPresent.GetComponent<PlayAnim_FX>();
		// A OneShow_Height of zero falls back to the plate height. A localScale.y of 1 with height
		// 2 gives a uniform scale of 1 / 2 * 5 = 2.5.
		float height = (this.paFxEvolutionPet.OneShow_Height == 0f) ? this.paFxEvolutionPet.Scaleplate_Height : this.paFxEvolutionPet.OneShow_Height;
		float num = this.paFxEvolutionPet.transform.localScale.y / height * 5f;
		this.paFxEvolutionPet.transform.localScale = new Vector3(num, num, num);
		base.StartCoroutine(this.PlayAnimation(this.paFxEvolutionPet));
	}
	private IEnumerator PlayAnimation(PlayAnim_FX fx)
	{
		yield return new WaitForSeconds(0.6f);
		// The int overload excludes the upper bound, so this returns 1 or 2.
		int random = UnityEngine.Random.Range(1, 3);
		switch (random)
		{
		case 1:
			fx.Free1();
			break;
		case 2:
			fx.Free2();
			break;
		case 3:
			fx.Touch();
			break;
		}
		yield break;
	}
	/// <summary>
	/// Calls initFixedPointFx right away so the pet view list exists before Start runs. Returns
	/// null when the prefab fails to load.
	/// </summary>
	public static FixedPointFX CreateFixedPointFX()
	{
		UnityEngine.Object ObjFixedPointFX = PrefabLoader.getCommonPrefab("Pack/RalsalixResources/JinHuanAnimation_nl", LoadType.GAMEOBJECT);
		if (ObjFixedPointFX != null)
		{
			GameObject obj = EmptyLoad.CreateObj(ObjFixedPointFX);
			FixedPointFX fixedPointFX = obj.GetComponent<FixedPointFX>();
			fixedPointFX.initFixedPointFx();
			return fixedPointFX;
		}
		return null;
	}
}
[Serializable]
public class MainPointFX
{
	public bool Use_Key;
	/// <summary>
	/// Index into FixPoint. Entries with an out-of-range index, a missing prefab or a missing point
	/// are skipped.
	/// </summary>
	public int PointID;
	public GameObject Prefab_FX;
	public Vector3 Offse_Pos;
	public Vector3 Offse_Rot;
	/// <summary>
	/// Wait in seconds before this effect spawns, counted from the previous effect's spawn.
	/// </summary>
	public float FXtime;
	public bool Sound_Key;
	public AudioClip sounds;
}
