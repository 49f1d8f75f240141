// Stand-in for EZ GUI's PackedSprite (the plug-in is not available here): a sprite that plays frame animations.
using UnityEngine;

/// <summary>
/// Steps the chosen animation's frame counter at its framerate, wrapping or stopping at the end;
/// this stub draws nothing, unlike EZ GUI's PackedSprite, which shows each frame.
/// </summary>
public class EzPackedSprite : MonoBehaviour
{
    [System.Serializable]
    public class Anim
    {
        public string name = string.Empty;
        public int frameCount = 1;
        public float framerate = 15f;
        public bool loop;
    }

    public Anim[] animations = new Anim[0];

    int curAnim = -1;
    int curFrame;
    float frameTime;
    bool playing;

    public void PlayAnim(int index)
    {
        PlayAnim(index, 0);
    }

    /// <summary>
    /// Plays animation index from frame; an index with no animation does nothing.
    /// </summary>
    public void PlayAnim(int index, int frame)
    {
        if (index < 0 || index >= animations.Length)
        {
            return;
        }
        curAnim = index;
        curFrame = Mathf.Clamp(frame, 0, animations[index].frameCount - 1);
        frameTime = 0f;
        playing = true;
    }

    public void PauseAnim()
    {
        playing = false;
    }

    void Update()
    {
        if (!playing)
        {
            return;
        }
        Anim anim = animations[curAnim];
        if (anim.framerate <= 0f)
        {
            return;
        }
        frameTime += Time.deltaTime;
        float step = 1f / anim.framerate;
        while (playing && frameTime >= step)
        {
            frameTime -= step;
            if (curFrame + 1 < anim.frameCount)
            {
                curFrame++;
            }
            else if (anim.loop)
            {
                curFrame = 0;
            }
            else
            {
                playing = false;
            }
        }
    }
}
