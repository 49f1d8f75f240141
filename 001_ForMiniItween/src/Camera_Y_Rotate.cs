/*
 * Turns RotYCamera about its local up axis while Q or E is held, speeding up by RotAddSpeed each
 * frame until RotNowSpeed reaches RotUpSpeed. Start stores the initial rotation and Space passes
 * it to MiniItween.RotateTo. Q takes priority over E, and Invert flips both directions.
 */
using UnityEngine;

public class Camera_Y_Rotate : MonoBehaviour {

	public GameObject RotYCamera;
	[System.NonSerialized]
	public Quaternion Default_Rot;
	[System.NonSerialized]
	public float RotNowSpeed;
	public float RotAddSpeed = 0.1f;
	public float RotUpSpeed = 5f;
	public bool Invert;
	
	// Use this for initialization
	void Start () {
		Default_Rot = RotYCamera.transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		// A fresh press zeroes the speed before the held-key branch adds to it, so each hold
		// starts from rest.
		if (Input.GetKeyDown(KeyCode.Q)) {
			ClearSpeed();
		}
		else if (Input.GetKeyDown(KeyCode.E)) {
			ClearSpeed();
		}
		
		if (Input.GetKey(KeyCode.Q)) {
			CameraRotL();
		}
		else if (Input.GetKey(KeyCode.E)) {
			CameraRotR();
		}
		
		if (Input.GetKeyDown(KeyCode.Space)) {
			Reset();
		}
	}
	
	void ClearSpeed(){
		RotNowSpeed = 0;
	}
	
	public void Reset(){
		MiniItween.RotateTo(RotYCamera,Default_Rot,1,true);
	}
	
	public void CameraRotL(){
		if(RotNowSpeed<RotUpSpeed){
			RotNowSpeed += RotAddSpeed;
		}
		float temp_num;
		if(Invert == true){
			temp_num = -1;
		}else{
			temp_num = 1;
		}
		RotYCamera.transform.Rotate(Vector3.up * RotNowSpeed * Time.deltaTime * temp_num);
	}
	
	public void CameraRotR(){
		if(RotNowSpeed<RotUpSpeed){
			RotNowSpeed += RotAddSpeed;
		}
		float temp_num;
		if(Invert == true){
			temp_num = -1;
		}else{
			temp_num = 1;
		}
		RotYCamera.transform.Rotate(Vector3.up * -RotNowSpeed * Time.deltaTime * temp_num);
	}
}
