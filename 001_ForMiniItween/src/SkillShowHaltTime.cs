/*
 * Wraps a halt-time display made of a timer and a flashing frame. Create loads a device-specific
 * prefab, marks it ready and presets the timer to 1, and the first StartHaltTime call then starts
 * the timer; later calls do nothing.
 */
using UnityEngine;

public class SkillShowHaltTime : MonoBehaviour
{
    // 计时器脚本
    public CyreVik_TimeWatch clock;

    // 闪烁的边框
    public CyreVik_AlphaFlash kuang;

    /// <summary>
    /// Set by Create and cleared by the first StartHaltTime, so the timer starts at most once.
    /// </summary>
    private bool first = false;
    public Renderer back;

    public Texture tex;

    public void StartHaltTime(float _time)
    {
        if (first)
        {
            if (clock != null)
            {
                // Both watch values are set to the requested time, and AutoDelete is turned off
                // before starting.
                clock.setWatch(_time, _time);
                clock.AutoDelete = false;
                clock.TimeGo();
            }
            first = false;
        }
    }

    public void StartHaltTime()
    {
        if (first)
        {
            if (clock != null)
            {
                clock.AutoDelete = false;
                clock.TimeGo();
            }
            first = false;
        }
    }

    /// <summary>
    /// Removes the timer and the frame through their own delete calls.
    /// </summary>
    private void Destroy()
    {
        if (clock != null)
        {
            clock.Delete();
        }
        if (kuang != null)
        {
            kuang.DeleteObj();
        }
    }

    public static SkillShowHaltTime Create()
    {
        // IsIPHONE5 picks the prefab variant whose name ends in 5.
        GameObject pre = GalbelixLoadPrefab.GetPrefab("SkillHaltTimeTemp" + (BanDeviceInfo.IsIPHONE5() ? "5" : string.Empty));
        if (pre != null)
        {
            SkillShowHaltTime item = (Instantiate(pre) as GameObject).GetComponent<SkillShowHaltTime>();

            if (item != null)
            {
                item.first = true;
                if (item.clock != null)
                {
                    item.clock.setWatch(1, 1);
                    item.clock.Try_Key1 = false;
                }

                if (item.back != null)
                {
                    // Swaps the shader of the background renderer's first material.
                    item.back.materials[0].shader = UnityEngine.Shader.Find("Unlit/REDCommonModel");
                }
                return item;
            }
        }
        return null;
    }
}
