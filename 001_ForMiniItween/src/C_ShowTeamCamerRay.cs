/*
 * On a left click that hits an object carrying PlayAnim_FX, plays one randomly chosen animation on
 * it, drawn only from the actions whose *_key flag is set. The hit component is cached in
 * aPlayAnim_FX so that RandomAction can call it.
 */
using UnityEngine;

public class C_ShowTeamCamerRay : MonoBehaviour
{
	public Camera CharacterCamera;

	public bool Touch_key = true;
	public bool Attack_key = false;
	public bool Skill_key = false;
	public bool Free1_key = false;
	public bool Free2_key = false;
	public bool Injure_key = false;
	PlayAnim_FX aPlayAnim_FX;

	//被点击的OBJ上必须添加PlayAnim_FX.cs 使用此脚本调用PlayAnim_FX里的内容
	//而且，需要添中一pCollider才能被碰撞到

	// Use this for initialization
	void Start ()
	{ 

	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButtonDown (0))
		{
			RaycastHit hit;
			if (Physics.Raycast (CharacterCamera.ScreenPointToRay (Input.mousePosition),out hit)) 
			{
				aPlayAnim_FX = hit.transform.GetComponent<PlayAnim_FX>();
				//如果碰撞到此脚本已到OBJ，就随机调用一个动作
				if (aPlayAnim_FX != null)
				{
					RandomAction();
				}
			}
		}
	}

	private void RandomAction()
	{
		// With every flag off no action could ever be picked, so this return is what stops the
		// re-rolling below from recursing forever.
		if (!(Touch_key || Attack_key || Skill_key || Free1_key || Free2_key || Injure_key))
			return;
		// Random.Range with ints excludes the upper bound, so this yields 0 to 6. Case 0 and any
		// disabled action re-roll by recursing until an enabled one comes up. With only Touch_key
		// set, each roll has a 1 in 7 chance of landing on case 3.
		switch(Random.Range(0,7))
		{
		case 0:
			RandomAction();
			break;
		case 1:
			if(Free1_key)
			{
				aPlayAnim_FX.Free1();
			}
			else
			{
				RandomAction();
			}
			break;
		case 2:
			if(Free2_key)
			{
				aPlayAnim_FX.Free2();
			}
			else
			{
				RandomAction();
			}
			break;
		case 3:
			if(Touch_key)
			{
				aPlayAnim_FX.Touch();
			}
			else
			{
				RandomAction();
			}
			break;
		case 4:
			if(Attack_key)
			{
				aPlayAnim_FX.Attack(false);
			}
			else
			{
				RandomAction();
			}
			break;
		case 5:
			if(Skill_key)
			{
				aPlayAnim_FX.Skill();
			}
			else
			{
				RandomAction();
			}
			break;
		case 6:
			if(Injure_key)
			{
				aPlayAnim_FX.Injure();
			}
			else
			{
				RandomAction();
			}
			break;
		}
	}
}
