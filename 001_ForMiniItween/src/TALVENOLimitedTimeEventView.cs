/*
 * Popup for a timed sale that shows prices, description, a banner, a discount badge and a live
 * countdown. FreshUIWithData fills the fields and starts a once-a-second update that stops on
 * expiry or when the view is hidden. Showing and hiding scale the popup in from zero and back out.
 */
using UnityEngine;

public class TALVENOLimitedTimeEventView : MDBaseAlertView {

	[SerializeField] TALVENONetImageView limited_time_image;
	[SerializeField] SXSprite percent_off_sprite;
	[SerializeField] MDSQYText price_before;
	[SerializeField] MDSQYText price_after;
	[SerializeField] MDSQYText time_days;
	[SerializeField] MDSQYText time_hours;
	[SerializeField] MDSQYText time_mins;
	[SerializeField] MDSQYText time_seconds;
	[SerializeField] MDSQYText lab_description;
	[SerializeField] MDSQYButton btn_OK;
	[SerializeField] MDSQYButton btn_Cancel;
	
	System.DateTime mStartDate;
	System.DateTime mEndDate;
	System.TimeSpan mTimeLeft;
	
	/// <summary>
	/// Static, so it is shared by all instances: set in showView and cleared in hiddenView.
	/// </summary>
	public static bool shown = false;
	// Use this for initialization
	void Start () {
	
	}
	
	public void FreshUIWithData(Bundle obj)
	{
		if(obj == null)
		{
			Debug.LogError("KAI fresh ui with data why is bundle null??");
			return ;
		}
		
		Debug.LogError("KAI fresh ui with data   " + obj.message + "  " + obj.new_price);
		
		
		lab_description.text = obj.message;
		price_after.text = "$" + obj.new_price;
		price_before.text = "$" + obj.old_price;
		
		Debug.LogError("KAI fresh ui with data   " + obj.message + "  " + obj.new_price);
		
		
		// DateTime.Parse uses the current culture and throws on text it cannot read. The end time
		// is compared with local DateTime.Now.
		mStartDate = System.DateTime.Parse(obj.sTime);
		mEndDate = System.DateTime.Parse(obj.eTime);
		
		mTimeLeft = mEndDate - System.DateTime.Now;
		
		if(mTimeLeft.Ticks <= 0)
		{
			updateExpiredUI();
		}
		else
		{
			// These are components, not totals: 1 day 3 h 5 min shows 1, 3, 5, and hours stay
			// within 0–23.
			time_days.text = mTimeLeft.Days.ToString();
			time_hours.text = mTimeLeft.Hours.ToString();
			time_mins.text = mTimeLeft.Minutes.ToString();
			time_seconds.text = mTimeLeft.Seconds.ToString();
		}
		
		// The invariant culture makes "4.99" parse the same on every device locale.
		double newPrice  = double.Parse(obj.new_price, System.Globalization.CultureInfo.InvariantCulture);
		double oldPrice  = double.Parse(obj.old_price, System.Globalization.CultureInfo.InvariantCulture);
		
		// Old 9.99 and new 4.99 give about 50.05, which falls in the 45–55 band and shows the 50
		// badge. A value of 0 or less, or over 95, sets no sprite.
		double percentageOFF = ( 1 - (newPrice/ oldPrice) ) * 100.00f;
		
		Debug.Log("KAI percentage off : " + percentageOFF);
		
		if( percentageOFF > 0    && percentageOFF <= 15)
		{
			percent_off_sprite.setSpriteName("limited_time_sales_discount_10.png");
		}
		else if( percentageOFF > 15   && percentageOFF <= 25)
		{
			percent_off_sprite.setSpriteName("limited_time_sales_discount_20.png");
		}
		else if( percentageOFF > 25   && percentageOFF <= 35)
		{
			percent_off_sprite.setSpriteName("limited_time_sales_discount_30.png");
		}
		else if( percentageOFF > 35   && percentageOFF <= 45)
		{
			percent_off_sprite.setSpriteName("limited_time_sales_discount_40.png");
		}
		else if( percentageOFF > 45   && percentageOFF <= 55)
		{
			percent_off_sprite.setSpriteName("limited_time_sales_discount_50.png");
		}
		else if( percentageOFF > 55   && percentageOFF <= 65)
		{
			percent_off_sprite.setSpriteName("limited_time_sales_discount_60.png");
		}
		else if( percentageOFF > 65   && percentageOFF <= 75)
		{
			percent_off_sprite.setSpriteName("limited_time_sales_discount_70.png");
		}
		else if( percentageOFF > 75   && percentageOFF <= 85)
		{
			percent_off_sprite.setSpriteName("limited_time_sales_discount_80.png");
		}
		else if( percentageOFF >85    && percentageOFF <= 95 )
		{
			percent_off_sprite.setSpriteName("limited_time_sales_discount_90.png");
		}
		
		limited_time_image.freshImageViewWith(obj.item_banner);
		// The first tick comes after 1 s, then one every second.
		InvokeRepeating("decreaseTimeRemaining",1.0f,1.0f);
	}
	
	public override void showView()
	{
		shown = true;
		base.showView();
		// Grows from zero to full size over 0.3 s, and the tween's completion calls showViewEnd.
		this.transform.localScale = Vector3.zero;
		
		MiniItween mit = MiniItween.ScaleTo(this.gameObject, Vector3.one,0.3f, MiniItween.EasingType.Normal);
		mit.myDelegateFunc += showViewEnd;
	}
	
	public override void hiddenView()
	{
		shown = false;
		// Stops the countdown before shrinking out.
		CancelInvoke("decreaseTimeRemaining");
		base.hiddenView();
		MiniItween mit = MiniItween.ScaleTo(this.gameObject, Vector3.zero,0.25f, MiniItween.EasingType.Normal);
		mit.myDelegateFunc += hiddenViewEnd;
	}
	
	public static TALVENOLimitedTimeEventView CreateLimitedTimeEventView()
	{
		
		Object obj = TALVENO.YEObject("TALVENOLimitedTimeEventView");
				
		if(obj != null)
		{
			GameObject go = Instantiate(obj) as GameObject;
			TALVENOLimitedTimeEventView lteView = go.GetComponent<TALVENOLimitedTimeEventView>();			
			lteView.transform.localPosition = new Vector3( 0,0,-50);
			return lteView;	
		}
		
		return null;
	}
	
	public override void OnBtnCancel()
	{		 
		Debug.LogError("KAI cancel pressed");
		base.OnBtnCancel();
	}
	
	public override void OnBtnOk(){
		
		
		// OK is ignored while Escape is held, so the back key does not confirm the purchase.
		if(!Input.GetKey(KeyCode.Escape))
		{
			Debug.LogError("KAI ok pressed   TESTSHIT");
			base.OnBtnOk();
		}
		else
		{
			Debug.LogError("back key is pressed");
		}
	}
	
	/// <summary>
	/// Overridden so that the other button only logs.
	/// </summary>
	public override void OnBtnOther()
	{
		Debug.LogError("KAI other pressed pressed dont do anything");
	}
	
   
    
	void updateExpiredUI()
	{
		time_days.text = "0";
		time_hours.text = "0";
		time_mins.text = "0";
		time_seconds.text = "0";
	}
	
	void decreaseTimeRemaining () {
		
       // The remaining time is recomputed from the clock on each tick instead of subtracting one
       // second, so delays between ticks do not pile up.
       mTimeLeft = mEndDate - System.DateTime.Now;
		
		// On expiry the fields are set to zero and the repeating update is cancelled.
		if(mTimeLeft.Ticks <= 0)
		{
			updateExpiredUI();
			CancelInvoke("decreaseTimeRemaining");
		}
		else
		{
			time_days.text = mTimeLeft.Days.ToString();
			time_hours.text = mTimeLeft.Hours.ToString();
			time_mins.text = mTimeLeft.Minutes.ToString();
			time_seconds.text = mTimeLeft.Seconds.ToString();
		}
	}
}
