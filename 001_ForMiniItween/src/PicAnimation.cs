/*
 * Flipbook animation that swaps textures on a renderer's material. An optional intro sequence
 * plays once over f_StartTime, then the main sequence loops at FPS. After TimeLong, an optional
 * outro stops the loop and plays once over f_EndTime. Timing runs entirely through Invoke and
 * InvokeRepeating by method name. Every assigned texture is first registered with EmptyLoad for
 * release.
 */
using UnityEngine;

public class PicAnimation : MonoBehaviour
{

    public Renderer myRenderer;

    public int FPS = 15;

    public float TimeLong;

    public bool ModeAnim;//角뤠角芚폘땡攣瞳

    public bool OneShot;//角뤠角寧늴꼉嶺

    public Texture2D[] textures;

    int curFrameStart;

    int curFrameMain;

    int curFrameEnd;

    public bool b_EnableStart;

    public float f_StartTime;

    public Texture2D[] Start_textures;

    public bool b_EnableEnd;

    public float f_EndTime;

    public Texture2D[] END_textures;

    string FileName;

    // Use this for initialization
    void Start()
    {
        AddReleaseTextures();

        if (b_EnableStart)
        {
            // The per-frame interval spreads the intro over its total time; for example, 10
            // textures in 1 second gives 0.1 seconds per frame. Start_textures must be assigned
            // whenever b_EnableStart is set, because Length is read here.
            InvokeRepeating("StartPicUpdate", 0.01f, f_StartTime / Start_textures.Length);
        }
        if (b_EnableStart)
        {
            // With an intro, the main loop waits until the intro's full duration has passed, so
            // the two sequences do not overwrite each other's texture.
            InvokeRepeating("MainPicUpdate", f_StartTime, 1f / FPS);
        }
        else
        {
            InvokeRepeating("MainPicUpdate", 0.01f, 1f / FPS);
        }

        if (b_EnableEnd)
        {
            if (b_EnableStart)
            {
                // TimeLong counts from the end of the intro. For example, f_StartTime 1 and
                // TimeLong 2 start the outro 3 seconds after Start.
                Invoke("EndPicUpdate", f_StartTime + TimeLong);
            }
            else
            {
                Invoke("EndPicUpdate", TimeLong);
            }
        }

        if (OneShot)
        {
            // The lifetime is the sum of all three durations; for example, 1 + 2 + 0.5 destroys
            // the object after 3.5 seconds.
            Object.Destroy(gameObject, TimeLong + f_StartTime + f_EndTime);
        }

        if (ModeAnim)
        {
            // Requires a legacy Animation component with an "idle" clip whenever ModeAnim is set.
            animation.CrossFade("idle");
        }

    }

    /// <summary>
    /// Null arrays and null entries are skipped, so partly filled arrays are allowed.
    /// </summary>
    void AddReleaseTextures()
    {
        if (textures != null)
            foreach (Texture2D temp in textures)
            {
                if (temp != null)
                    EmptyLoad.AddReleaseTexture(temp);
            }
        if (Start_textures != null)
            foreach (Texture2D temp in Start_textures)
            {
                if (temp != null)
                    EmptyLoad.AddReleaseTexture(temp);
            }
        if (END_textures != null)
            foreach (Texture2D temp in END_textures)
            {
                if (temp != null)
                    EmptyLoad.AddReleaseTexture(temp);
            }
    }

    void StartPicUpdate()
    {
        if (Start_textures != null && Start_textures.Length > 0)
        {
            myRenderer.material.mainTexture = Start_textures[curFrameStart];
            curFrameStart++;

            // Resetting the counter and cancelling the repeat makes the intro play exactly once
            // and leaves the last intro frame shown until the main loop takes over.
            if (curFrameStart >= Start_textures.Length)
            {
                curFrameStart = 0;
                CancelInvoke("StartPicUpdate");
            }
        }
    }

    void EndPicUpdate()
    {
        // The main loop is cancelled first so it no longer competes with the outro for
        // mainTexture.
        CancelInvoke("MainPicUpdate");
        // Uses the same interval formula as the intro; END_textures must be assigned when
        // b_EnableEnd is set.
        InvokeRepeating("EndPicUpdate2", 0.01f, f_EndTime / END_textures.Length);
    }

    void EndPicUpdate2()
    {
        if (END_textures != null && END_textures.Length > 0)
        {
            myRenderer.material.mainTexture = END_textures[curFrameEnd];
            curFrameEnd++;

            // After the last outro frame, the repeat stops and that frame stays visible.
            if (curFrameEnd >= END_textures.Length)
            {
                curFrameEnd = 0;
                CancelInvoke("EndPicUpdate2");
            }
        }

    }

    void MainPicUpdate()
    {
        if (textures != null && textures.Length > 0)
        {
            myRenderer.material.mainTexture = textures[curFrameMain];
            curFrameMain++;

            // Loop animation
            if (curFrameMain >= textures.Length) curFrameMain = 0;
        }
    }

    void Show()
    {
        // Activates this object and every child in its hierarchy.
        gameObject.SetActiveRecursively(true);
    }

    void Hide()
    {
        gameObject.SetActiveRecursively(false);
    }
}
