/*
 * Runs a wish roulette over a fixed grid of reward cells. WishGridList.UpdateGrid fills each
 * WishGirdItem with a coin, gem or pet built from the data array. PlayAnim then starts a highlight
 * that Update steps around the grid, fast in the middle phase and slower toward the end, until it
 * lands on the destination index. Landing schedules PlayEffect, which spawns a timed effect on
 * that cell and then calls OnAnimFinished after a delay. Each cell shows its highlight by fading
 * its mask's alpha through MiniItween.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One grid cell: a reward display under a child root, plus a mask that fades in to mark selection.
/// </summary>
public class WishGirdItem : MonoBehaviour
{
    public SXSprite mask;

    private GameObject coinTemplate;
    private GameObject gemTemplate;
    private TALVENOPetView pet;

    private GameObject root;
    /// <summary>
    /// mState starts true, so the first SetSel(false) from InitGridInfo actually runs a fade to
    /// hidden.
    /// </summary>
    private bool mState = true;

    void Start()
    {
        
    }

    /// <summary>
    /// Rebuilds the cell's content under a fresh child root, destroying the old root with
    /// everything parented to it. With null data the cell is deactivated and false is returned.
    /// </summary>
    public bool InitGridInfo(WishItemData _data)
    {
        SetSel(false,0.0f);
        
        if (root != null)
        {
            Destroy(root.gameObject);
        }
        root = NGUITools.AddChild(gameObject);
        
        if (_data != null)
        {
            NGUITools.SetActive(gameObject, true);
            GameObject obj = CreateItemAndSetValue(_data);
            if (obj != null)
            {
                Transform trans = obj.transform;
                trans.parent = root.transform;
                trans.localPosition = Vector3.zero;
            }
            return true;
        }
        else
        {
            NGUITools.SetActive(gameObject, false);
        }
        return false;
    }

    private GameObject CreateItemAndSetValue(WishItemData _data)
    {
        GameObject obj = null;
        switch (_data.type)
        {
            case ERewardItemType.Coin:
                // Templates are loaded on first use and kept on this cell for later rebuilds.
                if (coinTemplate == null)
                {
                    coinTemplate = GalbelixLoadPrefab.GetPrefab("RewardItem_Coin");
                }
                obj = Instantiate(coinTemplate) as GameObject;
                if (obj != null)
                {
                    RewardItemCount sc = obj.GetComponent<RewardItemCount>();
                    if (sc != null)
                    {
                        sc.SetCount(_data.value);
                    }
                }
                break;
            case ERewardItemType.Gem:
                if (gemTemplate == null)
                {
                    gemTemplate = GalbelixLoadPrefab.GetPrefab("RewardItem_Gem");
                }
                obj = Instantiate(gemTemplate) as GameObject;
                if (obj != null)
                {
                    RewardItemCount sc = obj.GetComponent<RewardItemCount>();
                    if (sc != null)
                    {
                        sc.SetCount(_data.value);
                    }
                }
                break;
            case ERewardItemType.Pet:

                // The pet view is parented under root by InitGridInfo, so it is destroyed along
                // with root on the next rebuild.
                pet = TALVENOPetView.CreatePetView();
                if (pet != null)
                {
                    pet.IconID = _data.pet.ur_petid;
                    pet.iconActive = true;
                    obj = pet.gameObject;
                }
                break;
        }

        return obj;
    }

    /// <summary>
    /// Fades the mask alpha to 1 when selected and to 0 when not, over _duration seconds; a call
    /// matching the current state starts no fade.
    /// </summary>
    public void SetSel(bool state, float _duration)
    {
        if (mask != null && mState != state)
        {
            mState = state;
            MiniItween it = MiniItween.ColorTo(mask.gameObject, new V4(1.0f, 1.0f, 1.0f, mState ? 1.0f : 0.0f), _duration);
            it.myDelegateFunc += AnimColorEnd;
        }
    }

    private void AnimColorEnd()
    {
        
    }
}

/// <summary>
/// Holds the grid cells and runs the timed highlight spin over them.
/// </summary>
public class WishGridList : MonoBehaviour
{
    public delegate void onAnimFinished();

    public GameObject effect;

    public List<WishGirdItem> list;

    /// <summary>
    /// count is at least 1, even for a null or empty list, so the modulo in Update and CalcIndex
    /// never divides by zero.
    /// </summary>
    public int count { get { return Mathf.Max(list == null ? 1 : list.Count, 1); } }

    public onAnimFinished OnAnimFinished;

    public float duration = 5.0f;
    public int speed_0 = 8;
    public int speed_1 = 12;
    public int speed_2 = 20;
    public int speed_3 = 10;
    public int speed_4 = 5;

    public float effectDuration = 1.0f;
    public float delay = 2.0f;
   
    /// <summary>
    /// mDuration and nextTime start at 100, above the default duration, so Update does nothing
    /// until PlayAnim resets them.
    /// </summary>
    private int destIndex = -1;
    private float mDuration = 100.0f;
    private int currIndex = -1;

    private float nextTime = 100.0f;

    void Start()
    {
        
    }
	
	/// <summary>
	/// mDuration is accumulated step time, not real time. With duration 5 the step lengths are: up
	/// to 1 is 1/8 s, up to 2 is 1/12 s, up to 3 is 1/20 s, up to 4 is 1/10 s, and past 4 is 1/5 s.
	/// The highlight therefore speeds up and then slows down before landing.
	/// </summary>
	void Update ()
    {
        if (mDuration < duration && nextTime < Time.time)
        {
            currIndex++;
            currIndex %= count;

            float updateTime = 1;

            if (mDuration > duration * 0.6f)
            {
                if (mDuration > duration * 0.8f)
                {
                    updateTime /= speed_4;
                }
                else
                {
                    updateTime /= speed_3;
                }
            }
            else if (mDuration > duration * 0.4f)
            {
                updateTime /= speed_2;
                if (mDuration > duration / 2.0f)
                {
                    // Between 50% and 60% of duration, subtracting here cancels the add below, so
                    // mDuration stays put and the fast spin continues until the highlight reaches
                    // CalcIndex. It then jumps to 60%, and the slowing phases begin from that
                    // cell.
                    if (currIndex == CalcIndex())
                    {
                        mDuration = duration * 0.6f;
                    }
                    else
                    {
                        mDuration -= updateTime;
                    }
                }
            }
            else if (mDuration > duration * 0.2f)
            {
                updateTime /= speed_1;
            }
            else
            {
                updateTime /= speed_0;
            }

            // A step is never shorter than one frame.
            updateTime = Mathf.Max(Time.deltaTime, updateTime);
            mDuration += updateTime;
            nextTime = Time.time + updateTime;

            // Past duration, the highlight is forced onto destIndex and PlayEffect is scheduled
            // 1.5 steps later; since mDuration now exceeds duration, Update stops stepping.
            if (mDuration > duration)
            {
                updateTime *= 1.5f;
                currIndex = destIndex;
                Invoke("PlayEffect", updateTime);
            }

            OnUpdate(currIndex, updateTime);
        }
	}

    /// <summary>
    /// Data is used only when the array has at least count entries; otherwise every cell gets null
    /// and is hidden. Example: 8 cells with a 6-entry array hides all 8.
    /// </summary>
    public bool UpdateGrid(WishItemData[] _data)
    {
        if (list == null) return false;

        for (int i = 0; i < count; i++)
        {
            list[i].InitGridInfo(_data != null && count <= _data.Length ? _data[i]:null);
        }

        return true;
    }

    public void PlayAnim(int destPos)
    {
        destIndex = destPos;
        mDuration = 0.0f;
        nextTime = 0.0f;
        // The spin starts from a random cell; Update advances it before the first highlight is
        // shown.
        currIndex = (int)(Random.value * count);
    }

    private void PlayEffect()
    {
        // The effect is skipped when there is no effect prefab or destIndex is not below count,
        // but Finished is still invoked after the delay.
        if (effect != null && destIndex < count)
        {
            Destroy(NGUITools.AddChild(list[destIndex].gameObject, effect), effectDuration);
        }
        Invoke("Finished", (effect != null ? effectDuration : 0) + delay);
    }

    /// <summary>
    /// Deselects every cell and then selects the clamped index, with fades two thirds as long as
    /// the step.
    /// </summary>
    private void OnUpdate(int index, float _duration)
    {
        foreach (var item in list)
        {
            item.SetSel(false, _duration / 1.5f);
        }
        index = Mathf.Clamp(index, 0, count - 1);
        list[index].SetSel(true, _duration / 1.5f);
    }

    /// <summary>
    /// The landing index is offset back by duration * (speed_4 + speed_3) / 5 cells, and count * 10
    /// keeps the left side non-negative. Defaults: 5 * 15 / 5 = 15; with destIndex 3 and count 8
    /// this gives (3 - 15 + 80) % 8 = 4.
    /// </summary>
    private int CalcIndex()
    {
        return (destIndex - (int)(duration * (speed_4 + speed_3) / 5) + count * 10) % count;
    }

    private void Finished()
    {
        if (OnAnimFinished != null)
        {
            OnAnimFinished();
        }
    }    
}
