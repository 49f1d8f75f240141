/*
 * Plays lottery sounds through the shared Music player. getInstance instantiates the LotterySound
 * prefab and stores the machine type. playRunSound uses that type to pick the stone clip for
 * StoneEgg machines and the friend clip otherwise. PlayEggSound plays the end clip after a
 * 0.3-second coroutine delay, and Delete destroys the instance.
 */
using UnityEngine;
using System.Collections;

public class LotterySound : MonoBehaviour {
	
	public AudioClip StartSound;
	public AudioClip EndSound;
	public AudioClip FriendSound;
	public AudioClip StoneSound;
	
	private SlotMachine.MachineType mType;
	
	public void playStartSound () {
		Music.St_Self.Play(StartSound);
	}
	
	public void playRunSound(){
		if(mType == SlotMachine.MachineType.StoneEgg)
			Music.St_Self.Play(StoneSound);	
		else
			Music.St_Self.Play(FriendSound);	
	}
	
	public void PlayEggSound(){
		StartCoroutine (PlaySound (EndSound, 0.3f));
	}
	
	private IEnumerator PlaySound(AudioClip audio, float time){
		yield return new WaitForSeconds(time);

		Music.St_Self.Play(audio);
	}
	
	public void Delete(){
		GameObject.Destroy(gameObject);
	}
	
	/**
	 * 得到实例
	 */
	public static LotterySound getInstance(SlotMachine.MachineType type){
		GameObject obj = GameObject.Instantiate(PrefabLoader.getPrefab("Pack/quavedex/LotterySound", LoadType.GAMEOBJECT), Vector3.zero, Quaternion.identity) as GameObject;
		
		LotterySound sound = obj.GetComponent<LotterySound>();
		sound.mType = type;
		return sound;
	}
}
