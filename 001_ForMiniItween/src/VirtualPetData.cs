
/// <summary>
/// Holds one pet's stats, with current HP starting equal to maximum HP. Each instance gets a
/// sequence number from a static counter shared by all instances. StateMent writes the values to
/// the Unity console.
/// </summary>
public class VirtualPetData
{

	public int i_ID;
	public int i_PveIndex;
	public int i_Attribute;
	public int i_MaxHp;
	public int i_CurHp;
	public int i_Att;
	public int i_Defence;
	public int i_Speed;
	public int i_Rocover;

	public VirtualPetData(int id,int attribute,int hp,int att,int defence,int speed,int recover)
	{
		i_ID = id;
		// Pre-increment, so the first instance gets 1 and the second gets 2; no code here resets
		// the counter.
		i_PveIndex = ++static_i_TotalIndex;
		UnityEngine.Debug.Log (i_PveIndex);
		i_Attribute = attribute;
		i_MaxHp = hp;
		i_CurHp = hp;
		i_Att = att;
		i_Defence = defence;
		i_Speed = speed;
		i_Rocover = recover;
	}
	static int static_i_TotalIndex;
	public void StateMent()
	{
		UnityEngine.Debug.Log ("-------------------------------VirtualPetData-------------------------------");
		UnityEngine.Debug.Log ("ID:" + i_ID);
		UnityEngine.Debug.Log ("pvpIndex:" + i_PveIndex);
		UnityEngine.Debug.Log ("Hp:" + i_MaxHp);
		UnityEngine.Debug.Log ("Att:" + i_Att);
		UnityEngine.Debug.Log ("Defence:" + i_Defence);
		UnityEngine.Debug.Log ("Speed:" + i_Speed);
		UnityEngine.Debug.Log ("Recover:" + i_Rocover);
		UnityEngine.Debug.Log ("---------------------------------------------------------------------------------");
	}

}
