/*
 * Plays one legacy animation clip, with an optional delayed sound, a spawned effect and
 * self-destruction. Start schedules each step by method name, and only when Main_Key is set. Once
 * MyPlay runs, it can start a countdown that notifies myOverAnimation subscribers and then
 * destroys the object.
 */
using UnityEngine;
using System.Collections;

public class OneAminPlay : MonoBehaviour
{
    public delegate void OverAnimation();

    public bool Main_Key;

    public float MyPlayTime;

    public string AnimName = "idle";

    public bool Delete_Key;//을숈朞嶺

    public float MyDeleteTime = 3f;

    public bool Sound_Key;//角뤠警slider

    public AudioClip PlaySounds;//괏頓흙맣렴

    public float PlaySoundTime;


    public bool FX_Key;
    public GameObject P_Fx;

    public Vector3 FxPosOffset = new Vector3(0, 0, 0);
    public float FX_Time;



    OverAnimation overAnimationHandlers;

    /// <summary>
    /// Explicit accessors route subscriptions into the private delegate field, so only isOver can
    /// raise the notification.
    /// </summary>
    public event OverAnimation myOverAnimation
    {
        add { overAnimationHandlers += value; }
        remove { overAnimationHandlers -= value; }
    }
    // Use this for initialization
    void Start()
    {
        if (Main_Key)
        {
            // Invoke looks methods up by string, so renaming MyPlay, MySound or MyFX silently
            // stops them from running. Each delay is measured from Start.
            Invoke("MyPlay", MyPlayTime);
            if (Sound_Key) Invoke("MySound", PlaySoundTime);
            if (FX_Key) Invoke("MyFX", FX_Time);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }



    void MyPlay()
    {
        animation.CrossFade(AnimName);
        // The delete countdown begins when the clip starts, not at Start. For example, MyPlayTime
        // 1 and MyDeleteTime 3 destroy the object 4 seconds after Start.
        if (Delete_Key) StartCoroutine(isOver(MyDeleteTime));
    }

    IEnumerator isOver(float time)
    {
        yield return new WaitForSeconds(time);
        // Subscribers run before the Destroy request, while the object still exists.
        if (overAnimationHandlers != null) overAnimationHandlers();
        Object.Destroy(gameObject);
    }

    void MySound()
    {
        Music.St_Self.Play(PlaySounds);
    }

    void MyFX()
    {
        if (P_Fx != null)
        {
            EmptyLoad.CreateObj(P_Fx, gameObject.transform.position + FxPosOffset, gameObject.transform.rotation);
        }
    }
}
