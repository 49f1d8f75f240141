using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmoothMoves;

/// <summary>
/// Spawns effects at given keyframes of the default animation, timed from Start (the effect
/// counterpart of SMEventSound).
/// </summary>
public class SMEvent : MonoBehaviour
{
    public string defaultAnimName;
    public List<SMEventGenerateInfo> list_Generate = new List<SMEventGenerateInfo>();

    void Start()
    {
        BoneAnimation boneAnimation = gameObject.GetComponent<BoneAnimation>();
        float fps = 30f;
        if (boneAnimation != null)
        {
            AnimationStateSM st = boneAnimation[defaultAnimName];
            if (st != null && st.fps > 0)
            {
                fps = st.fps;
            }
        }
        foreach (SMEventGenerateInfo info in list_Generate)
        {
            StartCoroutine(HandleGenerate(1 / fps * info.keyFrame, info));
        }
    }

    IEnumerator HandleGenerate(float delayTime, SMEventGenerateInfo info)
    {
        yield return new WaitForSeconds(delayTime);
        // enable is read when the timer fires, so it can be switched off after Start.
        if (info.enable && info.prefab != null)
        {
            GameObject go = Instantiate(info.prefab, transform.position, transform.rotation) as GameObject;
            if (go != null)
            {
                go.transform.parent = transform;
            }
        }
    }
}
/// <summary>
/// One effect cue: keyframe, prefab and an on/off switch.
/// </summary>
[Serializable]
public class SMEventGenerateInfo
{
    public int keyFrame;
    public GameObject prefab;
    public bool enable = true;
}
