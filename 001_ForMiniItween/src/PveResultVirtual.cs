/*
 * Holds one battle event as a type tag plus a flat list of ints, and StateMent prints it to the
 * Unity console. For Attack, params[0] is the actor, params[2] is the target count, and each
 * target takes five ints starting at index 3.
 */
using System.Collections.Generic;
public class PveResultVirtual
{
	public const int I_AttackDetailParamNum = 5;
	public const int I_AttackBaseParamNum = 3;
	public enum EventType
	{ Attack,Skill,Recover};
	public EventType eventType;
	public List<int> @params = new List<int>();
	public PveResultVirtual(EventType eventType)
	{
		this.eventType = eventType;
	}
	public void StateMent()
	{
		UnityEngine.Debug.Log ("========aPveResultVirtual========");
		UnityEngine.Debug.Log ("========Who:" + @params [0] + "========");
		if (eventType == EventType.Attack) {
			UnityEngine.Debug.Log ("====!!!!!!!Attack!!!!!!!====");
			int j = @params [1];//额外技能
			// The loop runs params[2] times and reads five consecutive slots per target. For
			// example, i = 1 reads indices 8 to 12, because 1 * 5 + 3 = 8, so the list must hold
			// at least 3 + 5 * params[2] entries.
			for (int i = 0; i < @params[2]; i++) {
				UnityEngine.Debug.Log ("Attack the pet of Index:" + @params [i * I_AttackDetailParamNum + I_AttackBaseParamNum]);
				UnityEngine.Debug.Log ("Damage with out atttibute is:" + @params [i * I_AttackDetailParamNum + I_AttackBaseParamNum + 1]);
				UnityEngine.Debug.Log ("Damage with atttibute is:" + @params [i * I_AttackDetailParamNum + I_AttackBaseParamNum + 2]);
				UnityEngine.Debug.Log ("Suffer pet`s curHP is:" + @params [i * I_AttackDetailParamNum + I_AttackBaseParamNum + 3]);
				UnityEngine.Debug.Log ("Suffer pet`s maxHP is:" + @params [i * I_AttackDetailParamNum + I_AttackBaseParamNum + 4]);
			}
		} else if (eventType == EventType.Recover) {
			UnityEngine.Debug.Log ("====!!!!!!!Recover!!!!!!!====");
			UnityEngine.Debug.Log ("recover by :" + @params [1]);
			UnityEngine.Debug.Log ("recover to :" + @params [2]);
		} else if (eventType == EventType.Skill) {
			UnityEngine.Debug.Log ("====!!!!!!!Recover!!!!!!!====");
			UnityEngine.Debug.Log ("Skill还没做");
		} 
	}
}
