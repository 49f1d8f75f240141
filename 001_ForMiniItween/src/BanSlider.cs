/*
 * Horizontal slider whose knob go_Slider moves inside a track f_Width wide centered on this
 * object's x. Start gives the knob a collider and a BanSliderItem that forwards pointer events
 * here. Pressing starts a drag, and each move converts the screen point to world space with the
 * option controller's camera at this object's depth. The point is clamped so the knob stays inside
 * the track, and the new f_Value goes to subscribers. Releasing ends the drag. The f_Value setter
 * places the knob without raising the event.
 */
using UnityEngine;

public class BanSlider : RedUILisener{
    public GameObject go_Slider;
    private float _f_Value;
    public float f_Width = 2;
    public float f_Height = 1;
    public float f_SliderWidth = 0.5f;
    public float f_SliderHeight = 0.3f;
    public bool b_DrawGizmos = true;
    public Color color_Gizmos = Color.white;
    public Color color_Gizmos2 = Color.red;
    private bool b_Active = false;
    public delegate void ValueChanged(float value);
    private ValueChanged valueChangedHandler = null;
    public event ValueChanged myValueChanged
    {
        add
        {
			valueChangedHandler += value;
        }
        remove
        {
			valueChangedHandler -= value;
        }
    }
	

	public float f_Value {
        get {
			float x, maxX, temp;
			// Example: width 2 and knob width 0.5 give maxX 1.5, so a knob 0.75 right of its
			// leftmost centre reads 0.5; values within 0.001 of either end snap to 0 or 1.
			x = go_Slider.transform.position.x - (transform.position.x - f_Width / 2 + f_SliderWidth / 2);
			maxX = f_Width - f_SliderWidth;
			temp = 0.001f;

			if (x / maxX < temp)
				return 0;
			if (x / maxX > (1 - temp))
				return 1;
			return x / maxX;
        }
        set {
			float f_Temp = value * (f_Width - f_SliderWidth) + (transform.position.x - f_Width / 2 + f_SliderWidth / 2);
			Vector3 temp = transform.position;
			temp.x = f_Temp;
			go_Slider.transform.position = temp;
		}
    }

	/// <summary>
	/// These methods are declared with new, so calls through a RedUILisener reference do not reach
	/// them; BanSliderItem calls them through its BanSlider field.
	/// </summary>
	public new void OnRedMouseDown(Vector3 mousePosition)
	{
		b_Active = true;
	}
	
	public new void OnRedMouseUp(Vector3 mousePosition)
	{
		b_Active = false;
	}
	
	public new void OnRedMouseMove(Vector3 mousePosition)
	{
		if (b_Active)
		{
			float V2 = transform.position.z - BanOptionController.Instance.myCamera.transform.position.z;
			Vector3 pos = BanOptionController.Instance.myCamera.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, V2));
			pos.y = transform.position.y;
			
			if (pos.x - f_SliderWidth / 2 < transform.position.x - f_Width / 2)
			{
				pos.x = transform.position.x - f_Width / 2 + f_SliderWidth / 2;
			}
			else if(pos.x + f_SliderWidth / 2 > transform.position.x + f_Width / 2)
			{
				pos.x = transform.position.x + f_Width / 2 - f_SliderWidth / 2;
			}
			go_Slider.transform.position = pos;
            if (valueChangedHandler != null)
            {
                valueChangedHandler(f_Value);
            }
		}
	}


    void Start() {
		BoxCollider t_BoxCollider = go_Slider.gameObject.AddComponent< BoxCollider>();
		t_BoxCollider.size = new Vector3(f_SliderWidth, f_SliderHeight, 0);
		go_Slider.AddComponent<BanSliderItem>().motherSlider = this;
    }
}
