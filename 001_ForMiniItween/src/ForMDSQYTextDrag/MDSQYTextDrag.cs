/*
 * Lets the user drag a text view's lines vertically, then coasts with friction and springs back
 * into the range from 0 to the maximum offset. FreshDragObject must run before any mouse event. It
 * caches the frame, the moving lines object, the world-per-pixel ratio and the maximum offset, and
 * it creates the sample list the handlers use. A press enters Drag, and each move shifts the lines
 * relative to the stored offset and logs up to five samples. Release commits the offset, picks
 * Bounds or Inertia and derives a speed. Update then animates those states and refreshes the lines
 * every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ForMDSQYTextDrag
{
	// 时间 位置
	public class MDScrollPosRecorder
	{
		public float f_Offset;     		// 滚动值
		public float f_DeltaTime;	// 距离上次经过的时间
		
		/// <summary>
		/// One drag sample holds the offset reached and the frame time at that event; OnRedMouseUp
		/// sums the times to get a speed.
		/// </summary>
		public MDScrollPosRecorder (float offset,float deltaTime)
		{
			f_Offset = offset;
			f_DeltaTime = deltaTime;
		}
	}
}

public class MDSQYTextDrag : RedUILisener
{
	/// <summary>
	/// Drag follows the pointer, Inertia coasts, Bounds eases back to a limit and Normal is at
	/// rest; Update acts only in Inertia and Bounds.
	/// </summary>
	private enum State
	{
		Drag = 0,
		Normal = 1,
		Bounds = 2,
		Inertia = 3,
	}

	public BanProcessBar processBar;
	public GameObject objProcessBar;
	
	private REDTextView textView;
	private GameObject moveObject;
	/// <summary>
	/// Frame of the text view; its left and right values feed the world-per-pixel ratio.
	/// </summary>
	private RedFrame offset;
	
	private float f_Offset = 0;     	// 现在的偏移值
	private float f_MinOffset = 0;  	// 滚动下限偏移值
	 
	/// <summary>
	/// Overwritten by the text view's maximum in FreshDragObject; offsets above it spring back.
	/// </summary>
	private float f_MaxOffset = 200;	// 滚动上限偏移值
	private bool                      dragEnable = true;
	MDSQYTextDrag.State myState   = MDSQYTextDrag.State.Normal;	// 状态
	
	
	private Vector3 v3_StartMousePos;// 屏幕滑动开始时所在位置
	private Vector3 oldPos;
	private float f_WorldInScreenRate = 0; 	// 世界坐标系与屏幕坐标系的比例

	private float f_Speed = 0;
	private float f_Friction = 1;
	/// <summary>
	/// Exponent on speed in the inertia friction; f_Friction scales that term and f_FrictionBase
	/// adds a constant deceleration.
	/// </summary>
	private float i_Friction = 1.3f;
	private float f_FrictionBase = 8;
	 
	/// <summary>
	/// At most this many samples are kept, so the release speed reflects only the last few events.
	/// </summary>
	private int i_TakeSampleCount = 5;
	private float f_BoundsReturnSpeed = 10;
	
	// 回弹目标
	private float f_BoundsTarget = 0;
				
	// 记录滚动数据	
	private List<ForMDSQYTextDrag.MDScrollPosRecorder> list_ScrollPosRecorder;
				
	private float f_HeightInWorld = 1.0f;
    /// <summary>
    /// Call after the text view is laid out and whenever its content changes, since the ratio and
    /// the maximum offset are read only here. The sample list is also recreated here, so this must
    /// run before the first press.
    /// </summary>
    public void FreshDragObject()
    {
        if (textView == null)
        {
            textView = GetComponent<REDTextView>();
        }
        offset = textView.frame;
        moveObject = textView.superLines;
        f_WorldInScreenRate = calculateRate();
        list_ScrollPosRecorder = new List<ForMDSQYTextDrag.MDScrollPosRecorder>();

        f_MaxOffset = textView.getMaxOffSet();
		
		dragEnable = textView.dragEnable;
		// With dragging off, the process bar is hidden and every handler and Update return at
		// once.
		if (dragEnable == false)
		{
			if (this.objProcessBar != null)
			{
				objProcessBar.SetActiveRecursively(false);
			}
		}
		
		f_HeightInWorld = textView.getHeightInWorld ();
		
		
        StartCoroutine(CalculateMaxOffset());
    }

	void Start()
	{
		textView = GetComponent<REDTextView>();
	}

	/// <summary>
	/// Projects a horizontal world distance to screen space to get world units per pixel. For
	/// example, 2 world units spanning 100 pixels gives 0.02, so a 50-pixel drag moves the text 1
	/// unit.
	/// </summary>
	float calculateRate()
	{
		float x = (offset.left+offset.right)/2;
		Vector3 origin = Camera.mainCamera.WorldToScreenPoint(this.transform.position);
		Vector3 target = Camera.mainCamera.WorldToScreenPoint(this.transform.position + x*Vector3.right);
		float deltaX = target.x - origin.x;
		
		return Mathf.Abs(x/deltaX);
	}
	
	void Update()
	{
		if (dragEnable == false)
		{
			return;
		}
		switch (this.myState)
		{
		case	MDSQYTextDrag.State.Drag:
		{	
				break;	
		}
		case	MDSQYTextDrag.State.Normal:
		{	
			
				break;
		}
		case	MDSQYTextDrag.State.Inertia:
		{
				// Zero speed means no motion is left: the state settles into Bounds if outside the
				// range, and into Normal otherwise.
				int sgn = 0;
				if(this.f_Speed > 0)
				{
					sgn = 1;
				}
				else if(this.f_Speed < 0)
				{
					sgn = -1;
				}
				
				if(sgn == 0)
				{
					if(this.f_Offset < this.f_MinOffset)
					{
						this.f_BoundsTarget = this.f_MinOffset;
						this.myState = MDSQYTextDrag.State.Bounds;	
					}	
					else if(this.f_Offset > this.f_MaxOffset)
					{
						this.f_BoundsTarget = this.f_MaxOffset;
						this.myState = MDSQYTextDrag.State.Bounds;
					}
					else
					{
						this.myState = MDSQYTextDrag.State.Normal;
					}
					
					return;
				}
		
				// 运动前数据保存
				float lastSpeed = this.f_Speed;
				
				// 减速度
				float speedAbs = Mathf.Abs(this.f_Speed);
				// Deceleration grows with speed. At speed 10 and deltaTime 0.02, 10^1.3 ≈ 19.95
				// plus the base 8 gives 27.95, so the speed drops by about 0.56 to 9.44.
				float zoomSpeedAbs = Mathf.Pow(speedAbs,this.i_Friction) *  this.f_Friction;
				float dirSgn = this.f_Speed/speedAbs;
				this.f_Speed -= dirSgn * Time.deltaTime * (zoomSpeedAbs + this.f_FrictionBase); 
	
				// 位置偏移	
				this.moveObject.transform.position += new Vector3(0,this.f_Speed*Time.deltaTime,0);
	
				this.f_Offset = this.GetOffset();
		
				if(this.f_Offset < this.f_MinOffset)
				{
					this.f_BoundsTarget = this.f_MinOffset;
					this.myState = MDSQYTextDrag.State.Bounds;
				}	
				else if(this.f_Offset > this.f_MaxOffset)
				{
					this.f_BoundsTarget = this.f_MaxOffset;
					this.myState = MDSQYTextDrag.State.Bounds;
				}
				else if(this.f_Speed * lastSpeed <= 0)
				{
					this.myState = MDSQYTextDrag.State.Normal;
				}
				
				// 进度条
				UpdateProcessBar(this.f_Offset);
				
				textView.freshLines();
				
				break;
		}
		case	MDSQYTextDrag.State.Bounds:
		{
				// Closes a fixed fraction of the gap each frame. With deltaTime 0.02 the factor is
				// 0.2, so 20% of the distance closes per frame, and the value snaps to the target
				// once within 0.001.
				this.f_Offset = Mathf.Lerp(this.f_Offset,this.f_BoundsTarget,Time.deltaTime * this.f_BoundsReturnSpeed);
				
				if( Mathf.Abs(this.f_Offset - this.f_BoundsTarget) < 0.001f )
				{
					this.f_Offset = this.f_BoundsTarget;
					this.myState = MDSQYTextDrag.State.Normal;
				}
				
				// The position is rebuilt from this transform plus the offset rather than moved
				// step by step.
				this.moveObject.transform.position = this.transform.position + new Vector3(0,this.f_Offset,0);
		
				// 进度条
				UpdateProcessBar(this.f_Offset);
				
				textView.freshLines();
				
				break;
		}
		}
	}

	/// <summary>
	/// Resets the sample list with the current offset as its first entry, so the release speed is
	/// measured from the press.
	/// </summary>
	public override void OnRedMouseDown(Vector3 mousePosition)
	{
		if (dragEnable == false)
		{
			return;
		}
		this.myState = MDSQYTextDrag.State.Drag;
	
		this.v3_StartMousePos = mousePosition;
		
		
		this.list_ScrollPosRecorder.Clear();
		this.list_ScrollPosRecorder.Add(new ForMDSQYTextDrag.MDScrollPosRecorder(this.f_Offset,Time.deltaTime));
	}
	   	
	public override void OnRedMouseUp(Vector3 mousePosition)
	{
		if (dragEnable == false)
		{
			return;
		}
		// 计算滚动速度
		if(this.myState == State.Drag)
		{    
			// 位置偏移	
			float deltaPixels = (mousePosition.y - v3_StartMousePos.y)*f_WorldInScreenRate;
			// 偏移的像素对应的世界坐标偏移值
			this.f_Offset += deltaPixels;
				
			if(this.f_Offset < this.f_MinOffset)
			{
				this.f_BoundsTarget = this.f_MinOffset;
				this.myState = MDSQYTextDrag.State.Bounds;	
			}	
			else if(this.f_Offset > this.f_MaxOffset)
			{
				this.f_BoundsTarget = this.f_MaxOffset;
				this.myState = MDSQYTextDrag.State.Bounds;
			}
			else
			{
				this.myState = MDSQYTextDrag.State.Inertia;
			}
			
			this.moveObject.transform.position = this.transform.position + new Vector3(0,this.f_Offset,0);

			// Drops the oldest sample before adding a new one, keeping at most i_TakeSampleCount.
			if(list_ScrollPosRecorder.Count >= this.i_TakeSampleCount)
			{
				list_ScrollPosRecorder.RemoveAt(0);
			}	
			
			// 进度条
			UpdateProcessBar(this.f_Offset);
			
			list_ScrollPosRecorder.Add(new ForMDSQYTextDrag.MDScrollPosRecorder(this.f_Offset,Time.deltaTime));
			         
			float deltaTime = 0;
			foreach (ForMDSQYTextDrag.MDScrollPosRecorder item in list_ScrollPosRecorder)
			{
				deltaTime += item.f_DeltaTime;
			}
			
			// Speed is the total offset change over the summed frame times. For example, samples
			// going from 0 to 1.5 with five times of 0.02 give 1.5 / 0.1 = 15 units per second.
			f_Speed = (list_ScrollPosRecorder[list_ScrollPosRecorder.Count-1].f_Offset - list_ScrollPosRecorder[0].f_Offset)/deltaTime;
		}
	}
	  
	public override void OnRedMouseMove(Vector3 mousePosition)
	{
		if (dragEnable == false)
		{
			return;
		}
		// 计算滚动速度
		if(this.myState == State.Drag)
		{    
			// 位置偏移	
			float deltaPixels = (mousePosition.y - v3_StartMousePos.y)*f_WorldInScreenRate;
			// 偏移的像素对应的世界坐标偏移值
			float currOffset = this.f_Offset + deltaPixels;
				
			this.moveObject.transform.position = this.transform.position + new Vector3(0,currOffset,0);
			
			if(list_ScrollPosRecorder.Count >= this.i_TakeSampleCount)
			{
				list_ScrollPosRecorder.RemoveAt(0);
			}	
			
			// 进度条
			UpdateProcessBar(currOffset);
			
			list_ScrollPosRecorder.Add(new ForMDSQYTextDrag.MDScrollPosRecorder(currOffset,Time.deltaTime));
		
			textView.freshLines();
		}
	}
		   	  
	/// <summary>
	/// Vertical distance of the lines object from this component's transform, used as the scroll
	/// offset during inertia.
	/// </summary>
	private float GetOffset()
	{                             
		Vector3 currentPos = moveObject.transform.position;
		return currentPos.y - this.transform.position.y;
	}

	/// <summary>
	/// Hides the process bar renderer for one frame, then shows it again and updates it with the
	/// current offset.
	/// </summary>
	IEnumerator CalculateMaxOffset()
	{
		if(processBar != null)
		{
			processBar.renderer.enabled = false;
		}
		
		yield return null;

		if(processBar != null)
		{
			processBar.renderer.enabled = true;
			
			UpdateProcessBar(f_Offset);
		}
	}
	
	void UpdateProcessBar(float offset)
	{
	}
}
