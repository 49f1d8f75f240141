// Passive-skill button of one of the player's pets in the PVP battle: its cooldown, whether it is armed, and the enemy it aims at.
using UnityEngine;

public class BanPvpSkill : MonoBehaviour
{
    public int i_PvpIndex;
    public int i_SkillID;
    public GameObject go_SkillIcon;

    /// <summary>Rounds left before the skill can be cast; int.MaxValue when the pet is dead.</summary>
    public int i_LeftRound;
    public bool b_ReadyToCast;
    public bool b_PlanToCastSkill;

    /// <summary>Enemy this pet's attacks go to (-1 for none), and the enemy the player focused.</summary>
    public int i_DefaultTargetIndex = -1;
    public int i_FocusTargetIndex = -1;

    /// <summary>The arrow to the default target; present only while there is a target.</summary>
    public GameObject go_Arrow;

    /// <summary>The skill icon sits on this button.</summary>
    public void SetSkillIconPos()
    {
        if (go_SkillIcon != null)
        {
            go_SkillIcon.transform.parent = transform;
            go_SkillIcon.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Shows a new cooldown, after delay seconds (so it changes when the playback reaches it).
    /// </summary>
    public void SetColdCount(int leftRound, float delay = 0f)
    {
        if (delay > 0f)
        {
            StartCoroutine(DelaySetColdCount(leftRound, delay));
            return;
        }
        i_LeftRound = leftRound;
        if (leftRound > 1 && b_ReadyToCast)
        {
            // Arming is only allowed with at most one round left.
            SetReadyToCast(false);
        }
    }

    private System.Collections.IEnumerator DelaySetColdCount(int leftRound, float delay)
    {
        yield return new WaitForSeconds(delay);
        SetColdCount(leftRound, 0f);
    }

    public void SetReadyToCast(bool ready)
    {
        b_ReadyToCast = ready;
    }

    /// <summary>
    /// The battle confirmed the skill round: a cast that started the cooldown has been done, so
    /// the plan and the arming end.
    /// </summary>
    public void SetTalleViaConfirm(bool casted)
    {
        if (casted)
        {
            b_PlanToCastSkill = false;
            b_ReadyToCast = false;
        }
    }

    /// <summary>
    /// Shows the arrow while the pet has a default target and removes it when it has none;
    /// force shows it even without a target.
    /// </summary>
    public void UpdateArrow(bool force)
    {
        if (i_DefaultTargetIndex >= 0 || force)
        {
            if (go_Arrow == null)
            {
                go_Arrow = new GameObject("Arrow");
                go_Arrow.transform.parent = transform;
                go_Arrow.transform.localPosition = Vector3.zero;
            }
        }
        else
        {
            DistroyArrow();
        }
    }

    public void DistroyArrow()
    {
        if (go_Arrow != null)
        {
            Destroy(go_Arrow);
            go_Arrow = null;
        }
    }
}
