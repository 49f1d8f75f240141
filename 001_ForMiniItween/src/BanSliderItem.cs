/*
 * Forwards press, release and move events on the knob to motherSlider, which BanSlider.Start sets
 * when it adds this component.
 */
using UnityEngine;

public class BanSliderItem : RedUILisener {
	public BanSlider motherSlider;
	public override void OnRedMouseDown(Vector3 mousePosition)
	{
		motherSlider.OnRedMouseDown(mousePosition);
	}
	
	public override void OnRedMouseUp(Vector3 mousePosition)
	{
		motherSlider.OnRedMouseUp(mousePosition);
	}
	
	public override void OnRedMouseMove(Vector3 mousePosition)
	{
		motherSlider.OnRedMouseMove(mousePosition);
	}
}
