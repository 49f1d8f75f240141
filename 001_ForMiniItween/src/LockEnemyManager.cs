/*
 * Tracks the enemy pet the player has locked onto by clicking, and shows a focus marker on it.
 * Lock raycasts from the mouse, toggles or switches the lock and reports each change through
 * BanBattle.LockEnemy. UpdateLock rebinds the marker from a stored index, and CheckDieEnemy clears
 * the lock for a matching pet. i_LockIndex and curPlayAnim are kept in step by all three.
 */
using UnityEngine;
using System.Collections;

public class LockEnemyManager 
{
	Focus _focus;
	public Focus focus{
		get{
			// The marker is loaded and instantiated on first access, then reused.
			if(_focus == null)
			{
				GameObject go = (GameObject)PrefabLoader.getPrefab("Pack/Focus",LoadType.GAMEOBJECT);
				_focus = EmptyLoad.CreateObj(go).GetComponent<Focus>();
			}
			return _focus;
		}
	}
	
	public int i_LockIndex = 0;
	public PlayAnim_FX curPlayAnim;
	

	public LockEnemyManager ()
	{
	}
	
	public void PetRandomMove()
	{
		Ray ray = Manager.St_Self.camera3D.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		// Hits only colliders within 100 units and on layer mask 512.
		if (Physics.Raycast(ray,out hit,100,512)) 
		{
			PlayAnim_FX ef = hit.transform.GetComponent<PlayAnim_FX>();
			if(ef != null)
			{
				// The integer Range excludes its upper bound, so this picks 0 or 1 with equal
				// chance.
				if(Random.Range(0,2) == 0)
				{
					ef.Free1 ();
				}else
				{
					ef.Free2 ();
				}
			}
		}
	}
	
	public void UpdateLock()
	{
		// Both the initial 0 and the cleared -1 count as no lock; the null check stops rebinding
		// once a pet is bound.
		if(i_LockIndex > 0 && curPlayAnim == null)
		{
			PetBattleModel pbm = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(i_LockIndex);
			if(pbm != null)
			{
				focus.gameObject.SetActiveRecursively(true);
				focus.FitSize(pbm.myPlayAnim_FX);
				curPlayAnim = pbm.myPlayAnim_FX;
				Manager.St_Self.StartCoroutine(UpdatePos());
			}
		}
	}
	
	IEnumerator UpdatePos()
	{
		// Copies the position once after a frame; the marker does not follow afterwards.
		yield return null;
		focus.transform.position = curPlayAnim.transform.position;
	}
	
	public void Lock()
	{
		Ray ray = Manager.St_Self.camera3D.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray,out hit,100,512)) 
		{
			PlayAnim_FX ef = hit.transform.GetComponent<PlayAnim_FX>();
			if(ef != null)
			{
				int i_Index = Manager.St_Self.myPetManager.GetPvpIndexUsePlayAnim(ef);
				
				// Clicking the already-locked pet unlocks it; any other pet takes over the lock.
				if(i_LockIndex == i_Index)
				{
					i_LockIndex = -1;
					focus.gameObject.SetActiveRecursively(false);
					focus.transform.position = new Vector3(1000,0,0);
					curPlayAnim = null;
					SendLockMessage();
				}else
				{
					i_LockIndex = i_Index;
					focus.gameObject.SetActiveRecursively(true);
					focus.transform.position = ef.transform.position;
					focus.FitSize(ef);
					curPlayAnim = ef;
					SendLockMessage();
				}
				
				// The clicked pet plays a random free animation whether it was locked or unlocked.
				if(Random.Range(0,2) == 0)
				{
					ef.Free1 ();
				}else
				{
					ef.Free2 ();
				}
			}
		}
	}
	
	void SendLockMessage()
	{
		BanBattle.LockEnemy (i_LockIndex);
	}
	
	public void CheckDieEnemy(PlayAnim_FX aPlayAnim)
	{
		if(curPlayAnim == aPlayAnim)
		{
			curPlayAnim = null;
			i_LockIndex = -1;
			focus.gameObject.SetActiveRecursively(false);
		}
	}
}
