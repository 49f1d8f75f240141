/*
 * When Sound_Key is set, plays MySounds through the shared Music instance PlaySoundTime seconds
 * after Start, and skips it if the clip or that instance is null.
 */
using UnityEngine;

public class ParticleSound : MonoBehaviour
{

    public bool Sound_Key;//角뤠警slider

    public AudioClip MySounds;//괏頓흙맣렴

    public float PlaySoundTime;



    // Use this for initialization
    void Start()
    {
        if (Sound_Key) Invoke("CreatMySound", PlaySoundTime);
    }

    void CreatMySound()
    {
        if (MySounds != null && Music.St_Self != null)
            Music.St_Self.Play(MySounds);
    }
}
