/*
 * Settings stored in PlayerPrefs, loaded lazily and cached in static fields. A cache value of -1
 * means the setting has not been read yet. The first get loads the stored value, or a default when
 * none is stored. Each setter writes the cache and PlayerPrefs. Most setters also push the change
 * to a live Music, GamingUI or Manager instance when one exists. The boolean settings are stored
 * as ints 1 and 0.
 */
using UnityEngine;

public class BanGameData
{
	/// <summary>
	/// -1 is the "not yet loaded" marker for every cache field below; every stored value lies in
	/// 0..1, so it can never collide.
	/// </summary>
	private static float _f_FXSound = -1f;

	private static float _f_BGSound = -1f;

	private static int _i_AttributeConflict = -1;

	private static int _i_GraphicQuality = -1;

	private static int _i_XiongQiEnable = -1;

	private static int _i_BattleAddSpeedEnable = -1;
    
    private static int _i_SkipCGEnalbe = -1;

	private static int _i_UseTouchOrGravity = -1;

	public static float f_FXSound {
		get {
			// Defaults to full volume (1) when nothing has been saved.
			if (_f_FXSound == -1f) _f_FXSound = PlayerPrefs.GetFloat ("FXSound", 1f);
			return _f_FXSound;
		}
		set {
			// Clamps to 0..1 before storing: 1.5 is saved as 1 and -0.2 as 0.
			var t_Value = value;
			if (t_Value > 1f) {
				t_Value = 1f;
			} else if (t_Value < 0f) {
				t_Value = 0f;
			}
			_f_FXSound = t_Value;
			PlayerPrefs.SetFloat ("FXSound", t_Value);
			if (Music.St_Self != null) {
				// Effect volume goes to the FX_Sound source, while background volume below goes to
				// the Music object's own audio source.
				Music.St_Self.FX_Sound.volume = _f_FXSound;
			}
		}
	}

	public static float f_BGSound {
		get {
			if (_f_BGSound == -1f) _f_BGSound = PlayerPrefs.GetFloat ("BGSound", 1f);
			return _f_BGSound;
		}
		set {
			var t_Value = value;
			if (t_Value > 1f) {
				t_Value = 1f;
			} else if (t_Value < 0f) {
				t_Value = 0f;
			}
			_f_BGSound = t_Value;
			PlayerPrefs.SetFloat ("BGSound", t_Value);
			if (Music.St_Self != null) {
				Music.St_Self.audio.volume = _f_BGSound;
			}
		}
	}

	public static bool b_AttributeConflict {
		
        get {
			if (_i_AttributeConflict == -1) {
				_i_AttributeConflict = PlayerPrefs.GetInt ("AttributeConflict", 1);
			}
			// Any stored int other than 1 reads as false.
			if (_i_AttributeConflict == 1) {
				return true;
            }
            else {return false;}
        }

		set {
			if (value) {
				_i_AttributeConflict = 1;
            }
            else {_i_AttributeConflict = 0;}

			PlayerPrefs.SetInt ("AttributeConflict", _i_AttributeConflict);
			if (_i_AttributeConflict == 1) {
				if (GamingUI.St_Self != null) {
					GamingUI.St_Self.EnableAttributeConflict ();
				}
			} else {
				if (GamingUI.St_Self != null) {
					GamingUI.St_Self.DisableAttributeConflict ();
				}
			}
		}
	}

	public static bool b_GraphicQuality {
		get {
			if (_i_GraphicQuality == -1) {
				_i_GraphicQuality = PlayerPrefs.GetInt ("GraphicQuality", 1);
			}
			if (_i_GraphicQuality == 1) {
				// A stored 1 still reads as false on a low-performance device, though the setter
				// still calls EnableHighQuality when set to true.
				if (BanDeviceInfo.IsLowPerformanceDevice ()) {
					return false;
				}
				return true;
			}
			return false;
		}
		set {
			if (value) {
				_i_GraphicQuality = 1;
			} else {
				_i_GraphicQuality = 0;
			}
			PlayerPrefs.SetInt ("GraphicQuality", _i_GraphicQuality);
			if (_i_GraphicQuality == 1) {
				if (Manager.St_Self != null) {
					Manager.St_Self.EnableHighQuality ();
				}
			} else {
				if (Manager.St_Self != null) {
					Manager.St_Self.DisableHighQuality ();
				}
			}
		}
	}

	public static bool b_XiongQiEnalbe {
		get {
			if (_i_XiongQiEnable == -1) {
				_i_XiongQiEnable = PlayerPrefs.GetInt ("XiongQiEnalbe", 1);
			}
			if (_i_XiongQiEnable == 1) {
				return true;
			}
			return false;
		}
		set {
			if (value) {
				_i_XiongQiEnable = 1;
			} else {
				_i_XiongQiEnable = 0;
			}
			PlayerPrefs.SetInt ("XiongQiEnalbe", _i_XiongQiEnable);
			if (_i_XiongQiEnable == 1) {
				if (Manager.St_Self != null) {
					Manager.St_Self.EnableTiShi ();
				}
			} else {
				if (Manager.St_Self != null) {
					Manager.St_Self.DisableTiShi ();
				}
			}
		}
	}

	public static bool b_BattleAddSpeedEnable {
		get {
			if (_i_BattleAddSpeedEnable == -1) {
				// Unlike most settings here, this one defaults to off (0).
				_i_BattleAddSpeedEnable = PlayerPrefs.GetInt ("BattleAddSpeedEnable", 0);
			}
			if (_i_BattleAddSpeedEnable == 1) {
				return true;
			}
			return false;
		}
		set {
			if (value) {
				_i_BattleAddSpeedEnable = 1;
			} else {
				_i_BattleAddSpeedEnable = 0;
			}
			PlayerPrefs.SetInt ("BattleAddSpeedEnable", _i_BattleAddSpeedEnable);
			if (_i_BattleAddSpeedEnable == 1) {
				if (Manager.St_Self != null) {
					Manager.St_Self.EnableAddSpeed ();
				}
			} else {
				if (Manager.St_Self != null) {
					Manager.St_Self.DisableAddSpeed ();
				}
			}
		}
	}
    
    public static bool b_SkipCGEnalbe
    {
        get
        {
            // The PlayerPrefs key is spelled "SkipCGEnable", unlike the field and property names.
            // This setter notifies no live object.
            if (_i_SkipCGEnalbe == -1) { _i_SkipCGEnalbe = PlayerPrefs.GetInt("SkipCGEnable", 0); }

            if (_i_SkipCGEnalbe == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        set
        {
            if (value)
            {
                _i_SkipCGEnalbe = 1;
            }
            else
            {
                _i_SkipCGEnalbe = 0;
            }
            PlayerPrefs.SetInt("SkipCGEnable", _i_SkipCGEnalbe);
        }
    }

	public static bool b_UseTouchOrGravity
	{
		get
		{
            // Defaults to 1 (true). Like the skip setting, the setter only stores the value and
            // notifies nothing.
            if (_i_UseTouchOrGravity == -1) {_i_UseTouchOrGravity = PlayerPrefs.GetInt("UseTouchOrGravity", 1);}

			if(_i_UseTouchOrGravity == 1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		set
		{
			if(value)
			{
				_i_UseTouchOrGravity = 1;
			}
			else
			{
				_i_UseTouchOrGravity = 0;
			}
			PlayerPrefs.SetInt("UseTouchOrGravity", _i_UseTouchOrGravity);
		}
	}
}
