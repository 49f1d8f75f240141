// The PVP battle tutorial: until it is done the player is led through focus, aim, skill and start, one step at a time.
using UnityEngine;

public class BanPvpBegin : MonoBehaviour
{
    public const string PREFS_KEY = "PvpGuideDone";

    public enum Step
    {
        None,
        Focus,
        Aim,
        Skill,
        StartBattle,
        Done,
    }

    /// <summary>True while the tutorial has not been finished on this device.</summary>
    public bool b_GUIDE_Enable;
    public Step step = Step.None;

    /// <summary>Marker the tutorial points with.</summary>
    public GameObject go_TempCube;

    void Awake()
    {
        b_GUIDE_Enable = PlayerPrefs.GetInt(PREFS_KEY, 0) != 1;
    }

    /// <summary>The battle is ready for input: the tutorial starts at its first step.</summary>
    public void CheckHelp()
    {
        if (b_GUIDE_Enable && step == Step.None)
        {
            step = Step.Focus;
        }
    }

    public bool InUse()
    {
        return b_GUIDE_Enable && step != Step.None && step != Step.Done;
    }

    public bool CanFocus(int pvpIndex)
    {
        return !InUse() || step == Step.Focus;
    }

    public bool CanAimFrom(int pvpIndex)
    {
        return !InUse() || step == Step.Aim;
    }

    public bool CanAimTo(int pvpIndex)
    {
        return !InUse() || step == Step.Aim;
    }

    public bool CanUseSkill()
    {
        return !InUse() || step == Step.Skill;
    }

    public bool CanStartBattle()
    {
        return !InUse() || step == Step.StartBattle;
    }

    public bool CanAddSpeed()
    {
        return !InUse();
    }

    public void OnFinishFocus()
    {
        Finish(Step.Focus);
    }

    public void OnFinishAim()
    {
        Finish(Step.Aim);
    }

    public void OnFinishSkill()
    {
        Finish(Step.Skill);
    }

    public void OnFinishStartBattle()
    {
        Finish(Step.StartBattle);
    }

    /// <summary>The marker faces the battle camera.</summary>
    public void UpdateTempCube()
    {
        if (go_TempCube != null && Manager.St_Self != null && Manager.St_Self.camera3D != null)
        {
            go_TempCube.transform.rotation = Manager.St_Self.camera3D.transform.rotation;
        }
    }

    private void Finish(Step done)
    {
        if (!InUse() || step != done)
        {
            return;
        }
        step = step + 1;
        if (step == Step.Done)
        {
            b_GUIDE_Enable = false;
            PlayerPrefs.SetInt(PREFS_KEY, 1);
            if (go_TempCube != null)
            {
                Destroy(go_TempCube);
                go_TempCube = null;
            }
        }
    }
}
