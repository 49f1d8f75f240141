/*
 * A vertically scrolling grid for Unity. Items sit in I_Lie columns measured from the view's
 * top-left corner (transform.position) and move together under a child "ScrollParent", whose
 * height above the view is the scroll offset. Pointer callbacks start a drag, record offset
 * samples and, on release, choose between a tap, inertia or a bounce back into range; Update then
 * applies friction or eases the offset toward the nearest limit. Cells are either objects given to
 * AddScrollItem or cells that csDelegate supplies by index, recycled through a cache as they leave
 * the visible window. After each move, registered clip items are hidden, shown or partly clipped
 * against the view rectangle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ForMiniItween;
using ForMDSQYTextDrag;

public class TALVENOScrollView : RedUILisener
{
	/// <summary>
	/// Drag while pressed, Inertia after a release inside the range, Bounds while easing back to a
	/// limit, Normal at rest; Update only moves content in Inertia and Bounds.
	/// </summary>
	public enum State
	{
		Drag,
		Normal,
		Bounds,
		Inertia
	}
	/// <summary>
	/// How a renderer's bounds relate to the view rectangle: In wholly inside, Out wholly outside,
	/// Part crossing an edge.
	/// </summary>
	public enum BoundsWithRect
	{
		Part,
		In,
		Out,
	}

	#region 点击时长,此时间内无任何移动才算点击

	/// <summary>
	/// A release is a tap only if it comes under F_TapTime after the press; a hold is checked only
	/// on move events, at least F_HoldDownTime after the press.
	/// </summary>
	public const float F_TapTime = 0.2f;
	public const float F_HoldDownTime = 0.4f;
	#endregion

	#region 点击时距离移动范围

	/// <summary>
	/// In screen units, and compared against vertical movement only.
	/// </summary>
	public const float F_HoldDownOffset = 5;
	#endregion

	#region csDelegate

	/// <summary>
	/// When set, it supplies the cell count, creates cells by index and receives tap, hold and
	/// refresh calls; reloadData and UpdataCells call it without a null check, so they need it set.
	/// </summary>
	public TALVENOScrollDelegate csDelegate = null;
	public delegate void OnTapDelegate(int index);
	/// <summary>Index handlers of the lists filled with AddScrollItem instead of csDelegate.</summary>
	public OnTapDelegate myOnTapDeletate;
	public OnTapDelegate myOnHoldDelegate;

	/// <summary>
	/// Clears both index handlers so that taps and holds go to csDelegate again.
	/// </summary>
	public void ResumeDelegate()
	{
		myOnTapDeletate = null;
		myOnHoldDelegate = null;
	}

	public int GetScrollListCount()
	{
		return list_ScrollItem.Count;
	}

	// Cells come from csDelegate, or are the items added with AddScrollItem.
	int GetCellCount()
	{
		return csDelegate != null ? csDelegate.NumberOfScrollCells() : list_ScrollItem.Count;
	}

	#endregion

	#region 属性

	public bool b_SoundEnable = true;
	public bool b_MoveEnable = true;
	public int I_Lie = 5;//一行几个
	public int I_Hang = 6;//显示几行
	public float f_TileWidth = 1;
	public float f_TileHeight = 1;
	public float f_LieSpace = 0.2f;
	public float f_HangSpace = 0.2f;
	/// <summary>
	/// Margin on every side of the grid, so it is counted twice in the width and height formulas.
	/// </summary>
	public float f_EndSpace = 0.5f;
	public Color itemColor;
	public BanProcessBar processBar = null;
	public bool b_drawGizmos = true;
	public Color gizmosColor = Color.red;
	#endregion

	#region 私有属性

	GameObject go_ScrollParent = null;
	List<TALVENOClipItem> list_ClipItem = new List<TALVENOClipItem>();
	float f_HeightInScreen = 0, f_HeightInWorld, f_WidthInWorld;
	/// <summary>
	/// Scroll distance in world units: ScrollParent's y minus the view's y. 0 shows the first row,
	/// and it grows as content moves up.
	/// </summary>
	float f_Offset = 0;
	/// <summary>
	/// Replaced by CalculateMaxOffset or CalculateMaxOffset2 from UpdateHeight.
	/// </summary>
	float f_MaxOffset = 900;
	float f_MinOffset = 0;
	List<GameObject> list_ScrollItem = new List<GameObject>();
	/// <summary>
	/// The view rectangle's edges in world space; the origin is the top-left, so the right edge is
	/// origin plus width and the bottom edge is origin minus height.
	/// </summary>
	public float f_Left
	{
		get
		{
			return transform.position.x;
		}
	}
	public float f_Right
	{
		get
		{

			return f_WidthInWorld + transform.position.x;
		}
	}
	public float f_Up
	{
		get
		{

			return transform.position.y;
		}
	}
	public float f_Down
	{
		get
		{
			return -f_HeightInWorld + transform.position.y;
		}
	}
	#endregion

	#region 拖动

	State myState = State.Normal;
	Vector3 v3_StartMousePos = new Vector3();
	/// <summary>
	/// World units per screen pixel in y, used to turn pointer travel into offset.
	/// </summary>
	float f_WorldInScreenRate = 0;
	float f_Speed = 0;
	float f_BoundsTarget = 0;
	/// <summary>
	/// Grid index under the press, or -1 for none; it is reset to -1 after a hold so that the
	/// release does not also fire a tap.
	/// </summary>
	int i_ClickIndex = 0;
	float f_PressStartTime = 0;
	/// <summary>
	/// Latches once the pointer moves vertically more than F_HoldDownOffset, and then blocks both
	/// tap and hold until the next press.
	/// </summary>
	bool b_DraggedBig = false;
	Vector3 v3_PressStartScreenPos = new Vector3();
	Vector3 v3_TempScale = new Vector3();
	#endregion

	#region 惯性摩擦系数
	/// <summary>
	/// Deceleration per second is |speed|^i_Friction * f_Friction + f_FrictionBase; at speed 10
	/// that is 10*1.2+10 = 22.
	/// </summary>
	float f_Friction = 1.2f, i_Friction = 1f;
	float f_FrictionBase = 10;
	#endregion

	#region 采样

	/// <summary>
	/// At most this many samples are kept; the release speed uses the first and the last.
	/// </summary>
	int i_TakeSampleCount = 5;
	List<MDScrollPosRecorder> list_ScrollPosRecorder = new List<MDScrollPosRecorder>();

	#endregion

	#region 回弹速度
	/// <summary>
	/// Lerp factor per second in the Bounds state.
	/// </summary>
	float f_BoundsReturnSpeed = 10;
	#endregion

	public bool b_Dragable = true;

	#region 使用的格子
	/// <summary>
	/// Index to the cell currently placed in the grid; cells in list_CacheCells have been moved
	/// aside and wait for reuse.
	/// </summary>
	Dictionary<int, TALVENOScrollViewCell> dic_ScrollCells = new Dictionary<int, TALVENOScrollViewCell>();
	List<TALVENOScrollViewCell> list_CacheCells = new List<TALVENOScrollViewCell>();
	#endregion

	#region Get类方法
	/// <summary>
	/// Rows needed for every cell, rounding up: 13 cells in 5 columns give 2 + 1 = 3.
	/// </summary>
	public int I_HangAll
	{
		get
		{
			int i = GetCellCount() / I_Lie + ((GetCellCount() % I_Lie) <= 0 ? 0 : 1);
			return i;
		}
	}
	public GameObject GetObjUseIndex(int index)
	{
		return list_ScrollItem[index];
	}
	/// <summary>
	/// Returns the first cached cell with a matching identifier and removes it from the cache so it
	/// is not handed out twice; returns null when none match.
	/// </summary>
	public TALVENOScrollViewCell getCacheCellsWithIdentifier(int identifier)
	{
		int count = list_CacheCells.Count;
		for(int i = 0 ; i < count ; i++)
		{
			TALVENOScrollViewCell cell = list_CacheCells[i];
			if(cell.identifier == identifier)
			{
				list_CacheCells.RemoveAt(i);
				return cell;
			}
		}
		return null;
	}
	#endregion

	#region 刷新数据
	/// <summary>
	/// Places only the first I_Hang rows, positioned from the view itself rather than ScrollParent.
	/// Dictionary.Add throws on an existing key, so dic_ScrollCells must be empty first, as
	/// AllReset leaves it.
	/// </summary>
	public void reloadData()
	{
		for(int hang = 0 ; hang < I_Hang ; hang++)
		{
			for(int lie = 0 ; lie < I_Lie ; lie++)
			{
				if(hang*I_Lie+lie < csDelegate.NumberOfScrollCells())
				{
					TALVENOScrollViewCell cell = csDelegate.TALVENOScrollCellWithIndex(this,(hang*I_Lie+lie));
					
					dic_ScrollCells.Add(hang*I_Lie+lie,cell);
					cell.transform.parent = go_ScrollParent.transform;
					cell.transform.position = GetPos(hang*I_Lie+lie);
				}
			}
		}
		UpdateHeight();
	}
	#endregion

	#region 获取起始位置
	/// <summary>
	/// Row at the top edge times the columns. With tile 1, space 0.2 and margin 0.5, an offset of 2
	/// gives (1.5/1.2)=1.25, which truncates to 1, so index 5. Offsets near 0 truncate toward zero
	/// and give 0, while an offset of -2 gives -10, which callers clamp.
	/// </summary>
	int GetBeginIndex()
	{
		float offset = GetOffset() - f_EndSpace;
		return (int)(offset/(f_TileHeight+f_HangSpace))*I_Lie;
	}
	#endregion

	#region 刷新格子
	/// <summary>
	/// Asks csDelegate to refresh the cells already placed in the visible window; it does not
	/// create missing ones.
	/// </summary>
	public void UpdataCells()
	{
		int beginIndex = GetBeginIndex();
		// One extra row, because a partly scrolled view can show pieces of I_Hang+1 rows.
		int endIndex= beginIndex + (I_Hang + 1)*I_Lie;
		if(beginIndex < 0)
		{
			beginIndex = 0;
		}
		if(endIndex > csDelegate.NumberOfScrollCells())
		{
			endIndex = csDelegate.NumberOfScrollCells();
		}
		for(int i = beginIndex ; i < endIndex ; i++)
		{
			TALVENOScrollViewCell cell = null;
			if(dic_ScrollCells.TryGetValue(i,out cell))
			{
				csDelegate.updataShowScrollViewCell(cell,i);
			}
		}
	}
	#endregion

	#region 更新位置
	/// <summary>
	/// Moves the content, then, for delegate cells, caches every placed cell outside the window
	/// (parking it at x=100 in world space) and creates the missing ones inside it.
	/// </summary>
	public void UpdataParentPosition(Vector3 v3)
	{
		go_ScrollParent.transform.position = v3;
		// The items added with AddScrollItem move with the parent; only csDelegate's cells are made here.
		if(csDelegate == null)
		{
			return;
		}
		int beginIndex = GetBeginIndex();
		int endIndex= beginIndex + (I_Hang+1)*I_Lie;
		if(beginIndex < 0)
		{
			beginIndex = 0;
		}
		if(endIndex > csDelegate.NumberOfScrollCells())
		{
			endIndex = csDelegate.NumberOfScrollCells();
		}
		// Keys are gathered first because removing from a Dictionary while enumerating its Keys
		// throws.
		List<int> removeKeys= new List<int>();
		foreach(int a in dic_ScrollCells.Keys)
		{
			if(a >= beginIndex && a < endIndex)
			{
				continue;
			}
			TALVENOScrollViewCell cell = null;
			if(dic_ScrollCells.TryGetValue(a,out cell))
			{
				removeKeys.Add(a);
				list_CacheCells.Add(cell);
				cell.transform.position = new Vector3(100,0, 0);
			}
		}

		foreach(int k in removeKeys)
		{
			dic_ScrollCells.Remove(k);
		}
	
		for(int i = beginIndex ; i < endIndex ; i++)
		{
			TALVENOScrollViewCell cell = null;
			if(dic_ScrollCells.TryGetValue(i,out cell))
			{
				continue;
			}
			cell = csDelegate.TALVENOScrollCellWithIndex(this,i);
			// World position is set from the parent's new position, so the cell lands correctly
			// whatever its parent was.
			cell.transform.position = getPosWithIndex(i);
			cell.transform.parent = go_ScrollParent.transform;
			cell.index = i;
			dic_ScrollCells.Add(i,cell);
		}
	}
	#endregion

	#region 获取当前位置
	public Vector3 getCurrentPos()
	{
		return go_ScrollParent.transform.position;
	}
	#endregion

	#region 设置偏移量
	public void setOffset(float offset)
	{
		f_Offset = offset;
	}
	#endregion

	#region 获取位置
	/// <summary>
	/// Centre of cell idx relative to ScrollParent, so it moves with the scroll. For idx 7 in 5
	/// columns (row 1, column 2): x = 0.5+0.5+1.2*2 = 3.4 and y = -0.5-0.5-1.2 = -2.2.
	/// </summary>
	Vector3 getPosWithIndex(int idx)
	{
		int hang = idx/I_Lie;
		int lie = idx%I_Lie;
		return go_ScrollParent.transform.position + new Vector3(f_EndSpace+f_TileWidth/2+(f_TileWidth+f_LieSpace)*lie,-f_EndSpace - f_TileHeight/2-(f_TileHeight+f_HangSpace)*(hang),0);
	}
	#endregion

	#region 重置所有内容

	/// <summary>
	/// Returns the offset to 0 and puts every placed cell into the cache under this transform.
	/// Cells are reparented before ScrollParent is destroyed, because destroying a GameObject also
	/// destroys its children; scroll items added with AddScrollItem are destroyed with it.
	/// </summary>
	public void AllReset()
	{
		f_Offset = 0;
		foreach(int key in dic_ScrollCells.Keys)
		{
			TALVENOScrollViewCell cell = dic_ScrollCells[key];
			list_CacheCells.Add(cell);
			cell.transform.position = transform.position + new Vector3(100,0,0);
			cell.transform.parent = transform;
		}
		dic_ScrollCells.Clear();
		// Cells cached by UpdataParentPosition are still children of ScrollParent, so they are
		// moved out here as well.
		foreach(TALVENOScrollViewCell cachedCell in list_CacheCells)
		{
			cachedCell.transform.parent = transform;
		}
		#region 内部

		if(go_ScrollParent != null)
		{
			GameObject.Destroy(go_ScrollParent);
		}
		go_ScrollParent = new GameObject("ScrollParent");
		go_ScrollParent.transform.position = transform.position;
		go_ScrollParent.transform.parent = transform;
		list_ClipItem.Clear();
		list_ScrollItem.Clear();
		list_ScrollPosRecorder.Clear();
		#endregion
	}

	/// <summary>
	/// Placed cells are destroyed along with ScrollParent and cached cells are destroyed
	/// explicitly, so nothing is reused; f_Offset is left unchanged.
	/// </summary>
	public void AllResetWithOutCache()
	{
		dic_ScrollCells.Clear();
		#region 内部
		
		if(go_ScrollParent != null)
		{
			GameObject.Destroy(go_ScrollParent);
		}
		foreach(TALVENOScrollViewCell cell in list_CacheCells)
		{
			GameObject.Destroy(cell.gameObject);
		}
		list_CacheCells.Clear();
		go_ScrollParent = new GameObject("ScrollParent");
		go_ScrollParent.transform.position = transform.position;
		go_ScrollParent.transform.parent = transform;
		list_ClipItem.Clear();
		list_ScrollItem.Clear();
		list_ScrollPosRecorder.Clear();
		#endregion
	}
	#endregion

	#region 添加裁剪Item
	/// <summary>
	/// Adds a MeshAnim to go and registers it for CalculateAllBounds. A new item starts as In, so
	/// if it is wholly inside at the first check, SetClip is not called.
	/// </summary>
	public void AddClipItem(GameObject go)
	{
		///添加裁剪组件
		MeshAnim mesh = go.AddComponent<MeshAnim>();
		mesh.Init(MeshAnim.vertexIndexType_2);
		TALVENOClipItem item = new TALVENOClipItem(go,mesh);
		list_ClipItem.Add(item);
	}
	public void AddClipItem(GameObject go , int[] vertexType)
	{
		///添加裁剪组件
		MeshAnim mesh = go.AddComponent<MeshAnim>();
		mesh.Init(vertexType);
		TALVENOClipItem item = new TALVENOClipItem(go,mesh);
		list_ClipItem.Add(item);
	}
	#endregion

	#region 添加列表Item
	/// <summary>
	/// Needs go_ScrollParent, which Awake creates; the caller positions the item.
	/// </summary>
	public void AddScrollItem(GameObject go)
	{
		go.transform.parent = go_ScrollParent.transform;
		list_ScrollItem.Add(go);
	}
	#endregion

	#region 获取位置
	/// <summary>
	/// Same layout as getPosWithIndex, but relative to the view rather than the scrolled parent.
	/// </summary>
	public Vector3 GetPos(int index)
	{
		int hang = index/I_Lie;
		int lie = index % I_Lie;
		return transform.position + new Vector3(f_EndSpace+f_TileWidth/2+(f_TileWidth+f_LieSpace)*lie,-f_EndSpace - f_TileHeight/2-(f_TileHeight+f_HangSpace)*(hang),0);
	}
	#endregion

	#region Awake
	/// <summary>
	/// UpdateHeight projects through Camera.main, so a main camera must exist when this runs.
	/// </summary>
	void Awake()
	{
		list_ClipItem = new List<TALVENOClipItem>();
		#region 内部
		go_ScrollParent = new GameObject("ScrollParent");
		go_ScrollParent.transform.position = transform.position;
		go_ScrollParent.transform.parent = transform;
		UpdateHeight();
		// Adds a BoxCollider over the view rectangle, using the sizes UpdateHeight just computed.
		GenerateCollider();
		#endregion
	}
	#endregion

	#region Update
	void Update()
	{
		switch(myState)
		{
		case State.Drag:
			break;
		case State.Normal:
			break;
		case State.Inertia:
			int tempDirection = 0;//0表示无方向,1表示向上,-1表示向下
			if(f_Speed > 0)
			{
				tempDirection = 1;
			}
			else if(f_Speed < 0)
			{
				tempDirection = -1;
			}
			// Exactly zero speed settles at once: it bounces if out of range, otherwise it rests.
			if(tempDirection == 0)
			{
				if(f_Offset < f_MinOffset)
				{
					f_BoundsTarget = f_MinOffset;
					myState = State.Bounds;
				}
				else if(f_Offset > f_MaxOffset)
				{
					f_BoundsTarget = f_MaxOffset;
					myState = State.Bounds;
				}
				else
				{
					myState = State.Normal;
				}
			}
			else
			{
				// Keeps the pre-friction speed; if the product with the new speed is not positive,
				// friction crossed zero, and the view stops rather than reversing.
				float f_DealSpeed = f_Speed;
				float f_AbsSpeed = Mathf.Abs(f_Speed);
				float f_BaseFriction = Mathf.Pow(f_AbsSpeed,i_Friction)*f_Friction;
				float f_SpeedSymbol = f_Speed/f_AbsSpeed;
				// At speed 10 and dt 0.02, the deceleration is 22, so speed falls by 0.44 to 9.56
				// and the content moves about 0.19.
				f_Speed -= f_SpeedSymbol*Time.deltaTime*((f_BaseFriction) + f_FrictionBase);
				UpdataParentPosition(go_ScrollParent.transform.position + new Vector3(0,f_Speed*Time.deltaTime,0));
				f_Offset = GetOffset();
				
				UpdateProcessBar(f_Offset);
				CalculateAllBounds();
				if(f_Offset < f_MinOffset)
				{
					f_BoundsTarget = f_MinOffset;
					myState = State.Bounds;
				}
				else if(f_Offset > f_MaxOffset)
				{
					f_BoundsTarget = f_MaxOffset;
					myState = State.Bounds;
				}
				else if((f_Speed * f_DealSpeed) <= 0)
				{
					myState = State.Normal;
				}
			}
			break;
		case State.Bounds:
			// Each frame closes dt*10 of the gap (about 0.16 at 60 fps) and snaps to the target
			// within 0.001.
			f_Offset = Mathf.Lerp(f_Offset,f_BoundsTarget,Time.deltaTime* f_BoundsReturnSpeed);
			if(Mathf.Abs(f_Offset - f_BoundsTarget) < 0.001f)
			{
				f_Offset = f_BoundsTarget;
				myState = State.Normal;
			}
			UpdateProcessBar(f_Offset);
			UpdataParentPosition(transform.position + new Vector3(0, f_Offset, 0));
			CalculateAllBounds();
			break;
		}
	}
	#endregion

	#region 获取偏移量
	/// <summary>
	/// Returns 0 when there is no ScrollParent.
	/// </summary>
	public float GetOffset()
	{
		if(go_ScrollParent == null)
		{
			return 0;
		}
		Vector3 v3 = go_ScrollParent.transform.position;
		return v3.y - transform.position.y;
	}

	#endregion

	#region 计算总高度
	public void UpdateHeight()
	{
		UpdateHeight(false);
	}
	/// <summary>
	/// With a margin of 0.5, 5 columns of tile 1 and spacing 0.2 give a width of 1+0.8+5 = 6.8, and
	/// 6 rows give a height of 1+1+6 = 8. By default the max offset is computed one frame later by
	/// the coroutine; passing true computes it now.
	/// </summary>
	public void UpdateHeight(bool b_CalculateMaxOffsetDirectly)
	{
		f_WidthInWorld = 2*f_EndSpace + (I_Lie-1)*f_LieSpace + I_Lie*f_TileWidth;
		f_HeightInWorld = 2*f_EndSpace + (I_Hang - 1)*f_HangSpace + I_Hang*f_TileHeight;
		
		f_HeightInScreen = Mathf.Abs(Camera.main.WorldToScreenPoint(transform.position).y - Camera.main.WorldToScreenPoint(new Vector3(transform.position.x,transform.position.y-f_HeightInWorld,transform.position.z)).y);
		f_WorldInScreenRate = f_HeightInWorld/(f_HeightInScreen);
		if(b_CalculateMaxOffsetDirectly)
		{
			CalculateMaxOffset2();
		}
		else
		{
			StartCoroutine(CalculateMaxOffset());
		}
	}

	/// <summary>
	/// Fractions of total = scroll range + view height. With a range of 0 to 4 and a height of 8,
	/// total is 12, so offset 2 gives a visible span of 0.167 to 0.833.
	/// </summary>
	void UpdateProcessBar(float offset)
	{
		if(processBar != null)
		{
			processBar.f_Start = offset/(f_MaxOffset - f_MinOffset + f_HeightInWorld);
			processBar.f_End = (offset + f_HeightInWorld)/(f_MaxOffset - f_MinOffset + f_HeightInWorld);
		}
	}

	public void  CalculateMaxOffset2()
	{
		if(processBar != null)
		{
			processBar.renderer.enabled = false;
		}
		
		// Content height minus view height, floored at 0 so short content cannot scroll. 8 rows
		// give 1+1.4+8-8 = 2.4; 3 rows give a negative value, so 0.
		f_MaxOffset = 2*f_EndSpace + (I_HangAll - 1)*f_HangSpace + I_HangAll*f_TileHeight - f_HeightInWorld;
		if(f_MaxOffset <0)
		{
			f_MaxOffset = 0;
		}
		if(processBar != null)
		{
			processBar.renderer.enabled = true;
			UpdateProcessBar(f_Offset);
		}
	}

	/// <summary>
	/// Hides the bar for one frame, then computes the same limit as CalculateMaxOffset2.
	/// </summary>
	IEnumerator CalculateMaxOffset()
	{
		if(processBar != null)
		{
			processBar.renderer.enabled = false;
		}
		
		yield return null;
		f_MaxOffset = 2*f_EndSpace + (I_HangAll - 1)*f_HangSpace + I_HangAll*f_TileHeight - f_HeightInWorld;
		if(f_MaxOffset <0)
		{
			f_MaxOffset = 0;
		}
		if(processBar != null)
		{
			processBar.renderer.enabled = true;
			UpdateProcessBar(f_Offset);
		}
	}
	#endregion

	#region 点击了哪个
	/// <summary>
	/// Clicks the what.
	/// </summary>
	/// <returns>The what.</returns>
	/// <param name="mousePostion">Mouse postion.</param>
	int ClickWhat(Vector3 mousePostion)
	{
		
		// Converts to world space and scans every cell rectangle, shifted up by f_Offset,
		// returning the first hit; gaps between tiles and empty space return -1.
		Vector3 v3 = Camera.mainCamera.ScreenToWorldPoint(mousePostion);
		int i = 0, targetIdx = -1;
		for(;i < GetCellCount();i++)
		{
			int hang = i/I_Lie;
			int lie = i%I_Lie;
			if(PtInRect(v3.x,v3.y,lie*(f_LieSpace + f_TileWidth) + f_EndSpace,lie*(f_LieSpace + f_TileWidth) + f_EndSpace + f_TileWidth,-hang*(f_HangSpace + f_TileHeight) - f_EndSpace  + f_Offset,-hang*(f_HangSpace + f_TileHeight) - f_EndSpace - f_TileHeight + f_Offset))
			{
				targetIdx = i;
				break;
			}
		}
		return targetIdx;
		
	}
	#endregion

	#region 鼠标点下
	/// <summary>
	/// Raises the red mouse down event.
	/// </summary>
	/// <param name="mousePosition">Mouse position.</param>
	public override void OnRedMouseDown(Vector3 mousePosition)
	{
		// When not draggable the press is ignored, so the state and click index keep their
		// previous values.
		if(!b_Dragable)
		{
			return;
		}
		f_PressStartTime = Time.time;
		v3_PressStartScreenPos = mousePosition;
		i_ClickIndex = ClickWhat(mousePosition);
		
		b_DraggedBig = false;
		myState = State.Drag;
		v3_StartMousePos = mousePosition;
		list_ScrollPosRecorder.Clear();
		// The first sample records the offset at the press.
		list_ScrollPosRecorder.Add(new MDScrollPosRecorder(f_Offset,Time.deltaTime));
	}
	#endregion

	#region 鼠标松开
	/// <summary>
	/// Raises the red mouse up event.
	/// </summary>
	/// <param name="mousePosition">Mouse position.</param>
	public override void OnRedMouseUp(Vector3 mousePosition)
	{
		// myOnTapDeletate takes precedence; csDelegate receives a null cell when the index has no
		// placed cell.
		if(i_ClickIndex != -1 && !b_DraggedBig && (Time.time - f_PressStartTime) < F_TapTime)
		{
			if(b_SoundEnable && Music.St_Self != null )
			{
				Music.St_Self.PlayButtonSound(Button.ButtonSoundType.Yes);
			}
			TALVENOScrollViewCell cell = null;
			if(myOnTapDeletate != null)
			{
				myOnTapDeletate(i_ClickIndex);
			}
			else if(dic_ScrollCells.TryGetValue(i_ClickIndex ,out cell))
			{
				csDelegate.selectScrollViewCellAndIndex(cell,i_ClickIndex);
			}
			else
			{
				csDelegate.selectScrollViewCellAndIndex(null,i_ClickIndex);
			}
			RedUICamera.St_Self.RemoveCurListener();
		}

		// Tap handling has already happened above, whatever these checks decide.
		if(go_ScrollParent == null)
		{
			return;
		}
		if(!b_MoveEnable)
		{
			return;
		}
		if(myState == State.Drag)
		{
			// f_Offset stays unchanged during moves, so the total travel since the press is
			// committed here, read from Input.mousePosition rather than the argument.
			float f_Delta = (Input.mousePosition.y - v3_StartMousePos.y)*f_WorldInScreenRate;
			float f_NewOffset = f_Offset + f_Delta;
			f_Offset = f_NewOffset;
			
			UpdateProcessBar(f_Offset);
			if(f_Offset < f_MinOffset)
			{
				f_BoundsTarget = f_MinOffset;
				myState = State.Bounds;
			}
			else if(f_Offset > f_MaxOffset)
			{
				f_BoundsTarget = f_MaxOffset;
				myState = State.Bounds;
			}
			else
			{
				// Inertia uses f_Speed, which is computed below in this same call before Update
				// runs.
				myState = State.Inertia;
			}
			UpdataParentPosition(transform.position + new Vector3(0,f_NewOffset,0));

			CalculateAllBounds();

			if(list_ScrollPosRecorder.Count >= i_TakeSampleCount)
			{
				list_ScrollPosRecorder.RemoveAt(0);
			}	
			list_ScrollPosRecorder.Add(new MDScrollPosRecorder(f_NewOffset,Time.deltaTime));
			float f_DisTime = 0;
			foreach(MDScrollPosRecorder recorder in list_ScrollPosRecorder)
			{
				f_DisTime += recorder.f_DeltaTime;
			}

			// Offset change over the summed frame times: samples 0, 0.2 and 0.5 at dt 0.02 each
			// give 0.5/0.06 ≈ 8.3 per second.
			f_Speed = (list_ScrollPosRecorder[list_ScrollPosRecorder.Count - 1].f_Offset-list_ScrollPosRecorder[0].f_Offset)/f_DisTime;
		}
	}
	#endregion

	#region 鼠标移动
	/// <summary>
	/// Raises the red mouse move event.
	/// </summary>
	/// <param name="mousePosition">Mouse position.</param>
	public override void OnRedMouseMove(Vector3 mousePosition)
	{
		if(!b_MoveEnable)
		{
			return;
		}
		if(Mathf.Abs(mousePosition.y - v3_PressStartScreenPos.y) > F_HoldDownOffset)
		{
			b_DraggedBig = true;
		}
		TALVENOScrollViewCell cell = null;
		// A hold fires only on a move event; clearing i_ClickIndex stops the csDelegate block
		// below and the tap on release.
		if(i_ClickIndex != -1 && !b_DraggedBig && (Time.time - f_PressStartTime )>= F_HoldDownTime && myOnHoldDelegate != null)
		{
			myOnHoldDelegate(i_ClickIndex);
			RedUICamera.St_Self.RemoveCurListener();
			i_ClickIndex =-1;
		}
		// The csDelegate hold fires only when the pressed index has a placed cell.
		if(i_ClickIndex != -1 && !b_DraggedBig && (Time.time - f_PressStartTime )>= F_HoldDownTime && dic_ScrollCells.TryGetValue(i_ClickIndex,out cell))
		{
			csDelegate.holdScrollViewCellAndIndex(cell,i_ClickIndex);
			RedUICamera.St_Self.RemoveCurListener();
			i_ClickIndex =-1;
		}
		// The offset is recomputed from the press position each time, so the content follows the
		// pointer one to one.
		if(myState == State.Drag)
		{
			
			float f_Delta = (Input.mousePosition.y - v3_StartMousePos.y)*f_WorldInScreenRate;
			float f_NewOffset = f_Offset + f_Delta;
			UpdateProcessBar(f_NewOffset);
			
			UpdataParentPosition(transform.position + new Vector3(0,f_NewOffset,0));
			CalculateAllBounds();
			if(list_ScrollPosRecorder.Count >= i_TakeSampleCount)
			{
				list_ScrollPosRecorder.RemoveAt(0);
			}	
			list_ScrollPosRecorder.Add(new MDScrollPosRecorder(f_NewOffset,Time.deltaTime));
		}
	}
	#endregion
	#region 范围切割


	/// <summary>
	/// Local centre is half the size right and down, because the origin is the top-left; depth is
	/// zero.
	/// </summary>
	void GenerateCollider()
	{
		BoxCollider collider = gameObject.AddComponent<BoxCollider>();
		collider.center = new Vector3(f_WidthInWorld/2,-f_HeightInWorld/2,0);
		collider.size = new Vector3(f_WidthInWorld,f_HeightInWorld,0);
	}

	public void CalculateAllBounds()
	{
		for(int i = 0 ; i < list_ClipItem.Count ; i++)
		{
			CalculateBounds(list_ClipItem[i]);
		}
	}

	#region 是否在矩形范围内
	
	/// <summary>
	/// Edges are relative to the view's position, and the test includes the edges.
	/// </summary>
	bool PtInRect(float ptX , float ptY , float left , float right , float up , float down)
	{
		left += transform.position.x;
		right += transform.position.x;
		up += transform.position.y;
		down += transform.position.y;
		if((ptX >= left && ptX <= right) && (ptY >= down && ptY <= up))
		{
			return true;
		}
		return false;
	}

	#endregion
	#region 是否在矩形范围内
	
	/// <summary>
	/// For In and Out, work is done only on a change of class; Part is recomputed on every call.
	/// </summary>
	void CalculateBounds( TALVENOClipItem item)
	{
		BoundsWithRect cBoundsWithRect = IsBoundsInRect(item.go.renderer.bounds);
		switch(cBoundsWithRect)
		{
		case BoundsWithRect.In:
			if(item.curPosInfo != BoundsWithRect.In)
			{
				item.meshAnim.SetClip(0,1,1,0);
				item.go.renderer.enabled = true;
				item.curPosInfo = BoundsWithRect.In;
			}
			break;
		case BoundsWithRect.Out:
			if(item.curPosInfo != BoundsWithRect.Out)
			{
				item.go.renderer.enabled = false;
				item.curPosInfo = BoundsWithRect.Out;
			}
			break;
		case BoundsWithRect.Part:
			item.go.renderer.enabled = true;
			item.curPosInfo = BoundsWithRect.Part;
			Bounds bounds = item.go.renderer.bounds;
			MeshAnim meshAnim = item.meshAnim;
			float f_BoundsLeft = bounds.center.x-bounds.extents.x;
			float f_BoundsRight = bounds.center.x + bounds.extents.x;
			float f_BoundsUp = bounds.center.y + bounds.extents.y;
			float f_BoundsDown = bounds.center.y - bounds.extents.y;
			// Chooses which view edges cut the item: 0 top-left, 1 top, 2 top-right, 3 right, 4
			// bottom-right, 5 bottom, 6 bottom-left, 7 left. Edges exactly equal fall into the
			// else branches.
			int i = -1;
			if(f_BoundsLeft < f_Left)
			{
				
				if(f_BoundsUp > f_Up)
				{
					i = 0;
				}
				else if(f_BoundsUp < f_Up && f_BoundsDown > f_Down)
				{
					i = 7;
				}
				else
				{
					
					i = 6;
					
				}
				
			}
			else if(f_BoundsLeft > f_Left && f_BoundsRight < f_Right)
			{
				if(f_BoundsUp > f_Up)
				{
					i = 1;
				}
				else if(f_BoundsUp < f_Up && f_BoundsDown > f_Down)
				{
					Debug.Log("不会出现的");
				}
				else
				{
					i = 5;
					
				}
			}
			else
			{
				if(f_BoundsUp > f_Up)
				{
					i = 2;
				}
				else if(f_BoundsUp < f_Up && f_BoundsDown > f_Down)
				{
					i = 3;
				}
				else
				{
					i = 4;
				}
			}
			// SetClip takes a horizontal pair and then a vertical pair of fractions measured from
			// the bounds' left and bottom, with (0,1,1,0) meaning no cut. An item from y -0.5 to
			// 0.5 under a top edge at 0 gets a top of 0.5.
			switch(i)
			{
			case 0:
				meshAnim.SetClip((f_Left - f_BoundsLeft)/bounds.size.x,1,(f_Up - f_BoundsDown)/bounds.size.y,0);
				break;
			case 1:
				meshAnim.SetClip(0,1,(f_Up - f_BoundsDown)/bounds.size.y,0);
				break;
			case 2:
				meshAnim.SetClip(0,(f_Right - f_BoundsLeft)/bounds.size.x,(f_Up - f_BoundsDown)/bounds.size.y,0);
				break;
			case 3:
				meshAnim.SetClip(0,(f_Right - f_BoundsLeft)/bounds.size.x,1,0);
				break;
			case 4:
				meshAnim.SetClip(0,(f_Right - f_BoundsLeft)/bounds.size.x,1,(f_Down - f_BoundsDown)/bounds.size.y);
				break;
			case 5:
				meshAnim.SetClip(0,1,1,(f_Down - f_BoundsDown)/bounds.size.y);
				break;
			case 6:
				meshAnim.SetClip((f_Left - f_BoundsLeft)/bounds.size.x,1,1,(f_Down - f_BoundsDown)/bounds.size.y);
				break;
			case 7:
				meshAnim.SetClip((f_Left - f_BoundsLeft)/bounds.size.x,1,1,0);
				break;
			default:
				Debug.Log("不可能出现");
				break;
			}
			break;
		default:
			break;
		}
	}
		
		
	#endregion
	#endregion

	#region 绘制Gizmos
	/// <summary>
	/// Draws the view outline, the cell rectangles of the visible rows shifted by f_Offset, and
	/// each clip item's renderer bounds in itemColor.
	/// </summary>
	void OnDrawGizmos()
	{
		if(b_drawGizmos)
		{
			Gizmos.color = gizmosColor;
			GizmosRect(0,(f_LieSpace + f_TileWidth)*I_Lie - f_LieSpace+f_EndSpace*2,0,-(f_HangSpace + f_TileHeight)*I_Hang + f_HangSpace -f_EndSpace*2);
			for(int hang = 0 ; hang < I_Hang ; hang++)
			{
				
				for(int lie = 0 ; lie < I_Lie ; lie++)
				{
					GizmosRect(lie*(f_LieSpace + f_TileWidth) + f_EndSpace,lie*(f_LieSpace + f_TileWidth) + f_EndSpace + f_TileWidth,-hang*(f_HangSpace + f_TileHeight)-f_EndSpace + f_Offset,f_Offset - hang*(f_HangSpace + f_TileHeight) - f_EndSpace - f_TileHeight );
				}
			}
			Gizmos.color = itemColor;
			for(int i = 0 ; i < list_ClipItem.Count ; i++)
			{
				GameObject go = list_ClipItem[i].go;
				float f_Left = go.renderer.bounds.center.x-go.renderer.bounds.extents.x;
				float f_Right = go.renderer.bounds.center.x + go.renderer.bounds.extents.x;
				float f_Up = go.renderer.bounds.center.y + go.renderer.bounds.extents.y;
				float f_Down = go.renderer.bounds.center.y - go.renderer.bounds.extents.y;
				Gizmos.DrawLine(new Vector3(f_Left,f_Up,0),new Vector3(f_Right,f_Up,0));
				Gizmos.DrawLine(new Vector3(f_Left,f_Down,0),new Vector3(f_Right,f_Down,0));
				Gizmos.DrawLine(new Vector3(f_Left,f_Up,0),new Vector3(f_Left,f_Down,0));
				Gizmos.DrawLine(new Vector3(f_Right,f_Up,0),new Vector3(f_Right,f_Down,0));
			}
		}
	}

	/// <summary>
	/// Edges are relative to the view's position.
	/// </summary>
	void GizmosRect(float left , float right , float up , float down)
	{
		Vector3 v3 = transform.position;
		Gizmos.DrawLine(v3 + new Vector3(left,up,0),v3 + new Vector3(right,up,0));
		Gizmos.DrawLine(v3 + new Vector3(left,down,0), v3 + new Vector3(right,down,0));
		Gizmos.DrawLine(v3 + new Vector3(left,up,0), v3 + new Vector3(left ,down,0));
		Gizmos.DrawLine(v3 + new Vector3(right,up,0), v3 + new Vector3(right ,down,0));
	}

	#endregion

	#region 裁剪相关

	/// <summary>
	/// In requires being strictly inside on all four sides. For Out, touching the left or right
	/// edge counts, but at the top or bottom the item must lie strictly beyond the edge, so
	/// touching there counts as Part.
	/// </summary>
	BoundsWithRect IsBoundsInRect(Bounds bounds)
	{
		float f_BoundsLeft = bounds.center.x-bounds.extents.x;
		float f_BoundsRight = bounds.center.x + bounds.extents.x;
		float f_BoundsUp = bounds.center.y + bounds.extents.y;
		float f_BoundsDown = bounds.center.y - bounds.extents.y;
		
		if(f_BoundsLeft > f_Left && f_BoundsRight < f_Right && f_BoundsUp < f_Up && f_BoundsDown > f_Down)
		{
			return BoundsWithRect.In;
		}
		else
		{
			if(f_BoundsRight <= f_Left || f_BoundsLeft >= f_Right || f_BoundsDown > f_Up || f_BoundsUp < f_Down)
			{
				return BoundsWithRect.Out;
			}
			else
			{
				return BoundsWithRect.Part;
			}
		}
	}
	#endregion
}

/// <summary>
/// Pairs an object with its MeshAnim and its last classification, so that CalculateBounds reapplies
/// changes only on a transition.
/// </summary>
public class TALVENOClipItem
{
	public GameObject go;
	public MeshAnim meshAnim = null;
	public TALVENOScrollView.BoundsWithRect curPosInfo = TALVENOScrollView.BoundsWithRect.In;
	public TALVENOClipItem(GameObject go , MeshAnim meshAnim)
	{
		this.go = go;
		this.meshAnim  =meshAnim;
	}
}
