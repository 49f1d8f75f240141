/*
 * Drives a health bar. Setting value clamps a target fraction to 0..1 and restarts a timer, and
 * Update lerps the shown fraction toward it over F_AnimTime seconds, clipping the bar mesh and
 * writing current/max text. SetValue jumps to the new fraction at once.
 */
using UnityEngine;

public class Hp : MonoBehaviour {
	public const float F_AnimTime = 0.3f;
	
	ForMiniItween.MeshAnim meshAnim;
	
	public EzSpriteText text;
	
	int _maxHp = 100;
	public int maxHp{
		get{
			return _maxHp;
		}
		set {
			_maxHp = value;
			// The text is maxHp times the shown fraction, truncated: with max 200 at 0.5 it shows
			// 100/200.
			int temp_text_Num = (int)(maxHp * _cur);
			text.Text = string.Empty +  temp_text_Num + "/" + _maxHp;
		}
	}
	private float _cur;
	private float _from;
	private float _to;
	
	private float f_StartTime;
	public float value {
		get {
			return _to;
		}
		set {
			// Starting from the shown fraction keeps a retarget smooth when an animation is still
			// running.
			_from = _cur;
			if (value > 1.0f) {
				_to = 1.0f;
			} else if (value < 0f) {
				_to = 0f;
			} else {
				_to = value;	
			}
			f_StartTime = Time.time;
		}
	}
	
	public EzPackedSprite sprite_Bar;
	public void SetValue ( float value ) {
		float temp_Value = 0f;
		if (value > 1.0f) {
			temp_Value = 1.0f;
		} else if (value < 0f) {
			temp_Value = 0f;
		} else {
			temp_Value = value;	
		}
		_cur = temp_Value;
		_from = temp_Value;
		_to = temp_Value;
		f_StartTime = Time.time;
		
		meshAnim.SetClip(0f, temp_Value, 1f, 0f);
	}
	
	void Awake () {
		meshAnim = sprite_Bar.gameObject.AddComponent<ForMiniItween.MeshAnim>();
		meshAnim.Init(ForMiniItween.MeshAnim.vertexIndexType_2);
	}
	void Update () {
		if (_cur != _to) {
			// Mathf.Lerp clamps t at 1, so after 0.3 seconds _cur equals _to exactly and this
			// branch stops running.
			_cur = Mathf.Lerp(_from, _to, (Time.time - f_StartTime) / F_AnimTime);
			meshAnim.SetClip(0f, _cur, 1f, 0f);
			int temp_text_Num = (int)(_maxHp * _cur);
			text.Text = string.Empty +  temp_text_Num + "/" + _maxHp;
		}
	}
}
