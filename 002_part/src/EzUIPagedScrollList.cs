/*
 * A paged scroll list that snaps to evenly spaced pages when the pointer is released. On the first
 * Update it caches the EzUIButton children of every item. Update records when and where each press
 * started. PointerReleased picks a target page and starts a repeating MyUpdate that eases the
 * scroll position toward it. MyCalcClippingRect reapplies the list's clipping rect to item text
 * and cached buttons while dragging and while easing.
 */
using System.Collections;
using UnityEngine;

/// Scroll list with some additional features to make
/// it better suited to be a page navigator.
public class EzUIPagedScrollList : EzUIScrollList
{
	float pos;
	
	EzUIButton[][]	manyButtons;
	
	bool hasComed = false;	//was MyStart() called?
	
	float myLastTime;
	
	int autoSetPos = 0;
	float myLastScrollPosition;
	
	int target;
	
	/// <summary>
	/// Must run before MyCalcClippingRect, which walks manyButtons. Only direct children of each
	/// item that carry an EzUIButton are kept.
	/// </summary>
	void MyStart() {
		manyButtons = new EzUIButton[items.Count][];
		
		for(int i=0; i<items.Count; i++){
			int childCount = items[i].transform.childCount;
			ArrayList tempA = new ArrayList();
			for(int j=0; j<childCount; j++) {
				EzUIButton tmp = items[i].transform.GetChild(j).GetComponent<EzUIButton>();
				if(tmp != null) {
					tempA.Add(tmp);
				}
			}
			manyButtons[i] = (EzUIButton[]) tempA.ToArray(typeof(EzUIButton));
		}
	}
	
	void Update () {
		if(!hasComed) {
			MyStart();
			hasComed = !hasComed;
		}

		if(Input.GetMouseButtonDown(0)) {
			myLastScrollPosition = scrollPos;
			myLastTime = Time.time;
			// A new press stops any running snap so the easing does not fight the drag.
			CancelInvoke("MyUpdate");
		} else if(Input.GetMouseButtonUp(0)) {
			// A release within 0.2 seconds of the press counts as a flick, and its direction comes
			// from whether scrollPos grew during the press.
			if(Time.time - myLastTime < 0.2f) {
				if(scrollPos > myLastScrollPosition) {
					autoSetPos = 1;
				} else {
					autoSetPos = -1;
				}
			} else {
				autoSetPos = 0;
			}
		} else if(Input.GetMouseButton(0) && isScrolling) {
			MyCalcClippingRect();
		}
		
	}
	float onePiece = 1f/4;
	override public void PointerReleased() {
		// Pages are evenly spaced over 0..1. For example, 5 scene items give a step of 0.25. A
		// single item uses a step of 1.
		onePiece = 1f/Mathf.Max(1, sceneItems.Length-1);
		if(autoSetPos == 1) {
			if(target < sceneItems.Length-1)
				target++;
		} else if (autoSetPos == -1) {
			if(target > 0)
				target--;
		} else {
			// Rounds to the nearest page, for example 0.6 with a step of 0.25 gives
			// (0.6+0.125)/0.25 = 2.9, so page 2.
			target = (int) ((ScrollPosition+(onePiece/2))/onePiece);
		}
		InvokeRepeating("MyUpdate",0f,0.04f);
		base.PointerReleased();
	}
	
	void MyUpdate() {
		// Runs every 0.04 s and closes a fraction of the gap each call, then snaps exactly once
		// within 0.001.
		ScrollPosition = Mathf.Lerp(ScrollPosition, (float) target*onePiece, Time.deltaTime*8);
		
		if(Mathf.Abs(ScrollPosition - (float)target*onePiece) < 0.001f) {
			ScrollPosition = (float)target*onePiece;
			CancelInvoke("MyUpdate");
		}
		MyCalcClippingRect();
		
	}
	
	void MyCalcClippingRect() {
		// Builds the rect from three corners of the viewable area centered on the list, then moves
		// it into world space.
		clientClippingRect.FromPoints
			(new Vector3(-viewableArea.x*0.5f,viewableArea.y*0.5f),
			 new Vector3(viewableArea.x*0.5f,viewableArea.y*0.5f),
			 new Vector3(-viewableArea.x*0.5f, -viewableArea.y*0.5f));
		clientClippingRect.MultFast(transform.localToWorldMatrix);
		
		for(int i=0; i<items.Count; i++) {
			if(items[i].TextObj != null) {
				items[i].TextObj.ClippingRect = clientClippingRect;
			}
		}
		
		foreach(EzUIButton[] btns in manyButtons) {
			foreach(EzUIButton b in btns) {
				b.ClippingRect = clientClippingRect;
			}
		}	
	}
	
}
