/*
 * Plays the sounds of a lottery draw from four AudioSources on a prefab: a start sound, a looping
 * run sound that later gives way to an end sound, and a separate delayed sound. Start silences all
 * four sources. Each Play method schedules its sound with coroutines and applies the effects
 * volume from BanGameData.f_FXSound first. CreateSound instantiates the prefab, and Delete
 * destroys it, which also stops any coroutine still waiting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayLotterSound : MonoBehaviour 
{
    public AudioSource StartSound;    //抽奖开始
    public AudioSource RunSound;      //循环声音
    public AudioSource EndSound;      //抽奖结束音效
    public AudioSource EggSound;      //神兽音效
    public float runStartTime;   //开始运转的时间
    public float runEndTime;  //停止运转的时间
    public float startEggTime;
   
	void Awake()
	{

	}

    /// <summary>
    /// 开始音效
    /// </summary>
    public void PlayStartSound()
    {
        StartSound.volume = BanGameData.f_FXSound;
        Music.St_Self.Play(StartSound.clip);
    }

    /// <summary>
    /// 转动音效
    /// </summary>
    public void PlayRunSound()
    {
        // The timing is chained. The run sound starts runStartTime seconds after this call and
        // stops runEndTime seconds after that; for example, 0.5 and 3 start it at 0.5 s and play
        // the end sound at 3.5 s.
        StartCoroutine(PlaySound(RunSound, EndSound, runStartTime, runEndTime));

    }

    public void PlayEggSound(){
        StartCoroutine(PlaySound(EggSound,startEggTime));
    }

    /// <summary>
    /// Waits for the delay, then plays the clip through Music.St_Self with the effects volume set
    /// on the source first.
    /// </summary>
    IEnumerator PlaySound(AudioSource audio, float time)
    {
        yield return new WaitForSeconds(time);
        audio.volume = BanGameData.f_FXSound;
        Music.St_Self.Play(audio.clip);
    }

    /// <summary>
    /// 序列切换音效
    /// </summary>
    IEnumerator PlaySound(AudioSource audio1,AudioSource audio2, float Starttime, float Endtime)
    {
        yield return new WaitForSeconds(Starttime);
        audio1.volume = BanGameData.f_FXSound;
        // The run sound plays on its own source rather than through Music.St_Self, so StopSound
        // can halt it with audio1.Stop.
        audio1.Play();
        StartCoroutine(StopSound(audio1, audio2, Endtime));
    }

    /// <summary>
    /// 停止转动音效，开始序列切换音效
    /// </summary>
    /// <param name="audio1">转动音效</param>
    /// <param name="audio2">切换音效</param>
    /// <param name="time">停止时间</param>
    IEnumerator StopSound(AudioSource audio1, AudioSource audio2,float time)
    {

        yield return new WaitForSeconds(time);
        audio1.Stop();
        audio2.volume = BanGameData.f_FXSound;
        Music.St_Self.Play(audio2.clip);
        // The source's own volume is set back to 1 after its clip has been handed to
        // Music.St_Self.
        audio2.volume = 1;
    }


    public void Delete()
    {
        UnityEngine.Object.Destroy(this.gameObject);
    }

    public static GameObject CreateSound()
    {

        string tempSpritePackName = "Pack/QG/";
        GameObject LotterSound = UnityEngine.Object.Instantiate(PrefabLoader.getPrefab(tempSpritePackName + "LotterSound",LoadType.GAMEOBJECT)) as GameObject;
        return LotterSound;
    }

	// Use this for initialization
	void Start () {
        // Stops all four sources as soon as the object starts, so none plays on its own from its
        // source settings.
        StartSound.Stop();
        RunSound.Stop();
        EndSound.Stop();
        EggSound.Stop();
	}
	
	// Update is called once per frame
	void Update () {

	}
}
