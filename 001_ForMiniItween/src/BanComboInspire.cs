/*
 * Shows a combo bonus badge next to the gem background and removes it when the combo ends.
 * SetCombo builds a "comboEffect" container the first time it gets a count above 1. The container
 * holds a percentage label and an "Attack" sprite. Later calls, while the badge is active, only
 * refresh the label. DisableCombo clears the active flag, and 1.2 s later DestroyCurrent fades the
 * children and destroys the container. The fields label, sprite_Attack and go_TempCore are shared
 * by these calls and replaced whenever a new container is built.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BanComboInspire : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so it is null, or a previous instance, until this component's Start has
	/// run.
	/// </summary>
	public static BanComboInspire Instance;

	public GameObject prefab_GoodStar;

	public GameObject prefab_sprite;

	public GameObject prefab_label;

	private BanSpriteForNGUI sprite;

	private UILabel label;

	private BanSpriteForNGUI sprite_Attack;

	public GameObject mainPanel;

	public GameObject gemBG;

	/// <summary>
	/// Added to the placement of both the container's world position and the inspire sprite's local
	/// position.
	/// </summary>
	public Vector3 v3_Offset = new Vector3(1f, 1f, 1f);

	public Vector3 v3_Offset_1 = Vector3.zero;

	public Vector3 v3_Offset_2 = Vector3.zero;

	public Vector3 v3_Offset_3 = Vector3.zero;

	public Vector3 v3_Offset_Animation = Vector3.zero;

	public float f_AnimateTime = 0.5f;

	public MiniItween.EasingType myEasingType = MiniItween.EasingType.EaseInOutQuart;

	public float f_DisappearTime = 0.5f;

	public AudioClip[] sounds;

	private bool b_AlreadyActive;

	private GameObject go_TempCore;

	private int i_ComboCount;

	private void Start()
	{
		Instance = this;
	}

	public void DisableCombo()
	{
		b_AlreadyActive = false;
		// SetCombo cancels this pending call and runs it at once if a new combo starts before the
		// delay ends.
		Invoke("DestroyCurrent", 1.2f);
	}

	private void DestroyCurrent()
	{
		// Destroying after f_DisappearTime lets the fade and shrink tweens started below finish on
		// the children first.
		Object.Destroy(go_TempCore, f_DisappearTime);
		DisappearSprite(sprite_Attack);
		DisappearLabel(label);
	}

	private void StartInspireSprite()
	{
		// Counts of 0 or 1 do nothing. Counts 11 to 14 are clamped to 10 and counts above 15 to
		// 15, so 12 plays "Inspire_10" and 20 plays "Inspire_15". Counts of 10 and 15 pass
		// unchanged.
		if (i_ComboCount > 1)
		{
			if (i_ComboCount > 10 && i_ComboCount < 15)
			{
				i_ComboCount = 10;
			}
			else if (i_ComboCount > 15)
			{
				i_ComboCount = 15;
			}
			sprite = EmptyLoad.CreateObj(prefab_sprite, Vector3.zero, Quaternion.identity).GetComponent<BanSpriteForNGUI>();
			sprite.transform.parent = mainPanel.transform;
			sprite.transform.localPosition = v3_Offset_1 + v3_Offset;
			sprite.UpdateScaleSize();
			sprite.PlaySpriteName("Inspire_" + i_ComboCount);
			// Remember the placed position, push the sprite out by v3_Offset_Animation, then tween
			// it back so it slides in.
			Vector3 position = sprite.transform.position;
			sprite.transform.position += v3_Offset_Animation;
			MiniItween.MoveTo(sprite.gameObject, position, f_AnimateTime, myEasingType, true);
			PlaySound(i_ComboCount);
			// The fade starts after the slide-in plus a further f_DisappearTime: 0.5 + 0.5 = 1 s
			// with the defaults.
			StartCoroutine(DisappearSpriteIE(sprite, f_AnimateTime + f_DisappearTime));
			EmptyLoad.CreateObj(prefab_GoodStar, mainPanel.transform.position + v3_Offset_1 + v3_Offset, Quaternion.identity);
			i_ComboCount = 0;
		}
	}

	public void SetCombo(int comboCount)
	{
		i_ComboCount = comboCount;
		// While a badge is active only the text changes. The old text is cloned into the main
		// panel, faded and lifted 0.3 units over f_DisappearTime, then destroyed.
		if (b_AlreadyActive)
		{
			UILabel uILabel = ((GameObject)Object.Instantiate(label.gameObject)).GetComponent<UILabel>();
			uILabel.transform.parent = Manager.St_Self.go_MainPanel.transform;
			uILabel.transform.position = label.transform.position;
			TweenColor.Begin(uILabel.gameObject, f_DisappearTime, new Color(1f, 1f, 1f, 0f));
			MiniItween.MoveTo(uILabel.gameObject, uILabel.transform.position + Vector3.up * 0.3f, f_DisappearTime, MiniItween.EasingType.EaseOutQuint, true);
			Object.Destroy(uILabel.gameObject, f_DisappearTime);
			// The bonus is 25% per combo step beyond the first, so a count of 3 gives "+50%".
			label.text = "+" + 25 * (comboCount - 1) + "%";
		}
		else if (comboCount > 1)
		{
			// If the previous badge is still waiting to be removed, remove it now, before
			// go_TempCore and the handles are overwritten below.
			if (IsInvoking("DestroyCurrent"))
			{
				CancelInvoke("DestroyCurrent");
				DestroyCurrent();
			}
			b_AlreadyActive = true;
			go_TempCore = new GameObject("comboEffect");
			go_TempCore.layer = 8;
			go_TempCore.transform.parent = mainPanel.transform;
			go_TempCore.transform.position = gemBG.transform.position + v3_Offset;
			label = EmptyLoad.CreateObj(prefab_label, Vector3.zero, Quaternion.identity).GetComponent<UILabel>();
			label.transform.parent = go_TempCore.transform;
			label.transform.localPosition = v3_Offset_2;
			label.text = "+" + 25 * (comboCount - 1) + "%";
			sprite_Attack = EmptyLoad.CreateObj(prefab_sprite, Vector3.zero, Quaternion.identity).GetComponent<BanSpriteForNGUI>();
			sprite_Attack.transform.parent = go_TempCore.transform;
			sprite_Attack.transform.localPosition = v3_Offset_3;
			sprite_Attack.UpdateScaleSize();
			sprite_Attack.PlaySpriteName("Attack");
			Vector3 position = go_TempCore.transform.position;
			go_TempCore.transform.position += v3_Offset_Animation;
			MiniItween.MoveTo(go_TempCore, position, f_AnimateTime, myEasingType, true);
		}
	}

	private void PlaySound(int comboCount)
	{
	}

	private IEnumerator DelayEffect()
	{
		yield return new WaitForSeconds(f_AnimateTime);
		DisappearSprite(sprite);
		DisappearSprite(sprite_Attack);
		DisappearLabel(label);
	}

	private void DisappearLabel(UILabel uiLabel)
	{
		if (uiLabel != null)
		{
			Color color = uiLabel.color;
			color.a = 0f;
			TweenColor.Begin(uiLabel.gameObject, f_DisappearTime, color);
			Vector3 localScale = uiLabel.transform.localScale;
			localScale *= 0.5f;
			TweenScale.Begin(uiLabel.gameObject, f_DisappearTime, localScale);
		}
	}

	private IEnumerator DisappearSpriteIE(BanSpriteForNGUI tempSprite, float time)
	{
		yield return new WaitForSeconds(time);
		DisappearSprite(tempSprite);
	}

	/// <summary>
	/// Fades the sprite to zero alpha and shrinks it to half scale over f_DisappearTime. Before the
	/// shrink starts, the pivot is set to center and the position is shifted in x by pivotOffset.x
	/// times the x scale.
	/// </summary>
	private void DisappearSprite(BanSpriteForNGUI tempSprite)
	{
		if (tempSprite != null)
		{
			Color color = tempSprite.uISprite.color;
			color.a = 0f;
			TweenColor.Begin(tempSprite.gameObject, f_DisappearTime, color);
			tempSprite.uISprite.pivot = UIWidget.Pivot.Center;
			tempSprite.transform.position -= new Vector3(tempSprite.uISprite.pivotOffset.x * tempSprite.transform.localScale.x, 0f, 0f);
			Vector3 localScale = tempSprite.transform.localScale;
			localScale *= 0.5f;
			TweenScale.Begin(tempSprite.gameObject, f_DisappearTime, localScale);
		}
	}
}
