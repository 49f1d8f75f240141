/*
 * Moves this object around a closed loop of waypoints, spending 1/speed seconds on each leg, e.g.
 * 1/3 s at speed 3.
 */
using UnityEngine;

public class BanWayPoint : MonoBehaviour
{
	public GameObject[] pos;
	public int fromIndex;
	int curIndex;
	float process = 0;
	public float speed = 3;
	void Start()
	{
		transform.position = pos[fromIndex].transform.position;
		curIndex = fromIndex;
	}
	void Update()
	{
		process += Time.deltaTime * speed;
		// When the next point is reached, progress restarts at 0 and any overshoot is dropped.
		if (process >= 1)
		{
			process = 0;
			curIndex = NextIndex(curIndex);
		}
		transform.position = GetCurPos();
	}
	Vector3 GetCurPos()
	{
		int next  = NextIndex(curIndex);
		Vector3 dir = pos[next].transform.position - pos[curIndex].transform.position;
		return dir * process + pos[curIndex].transform.position;
	}
	int NextIndex(int index)
	{
		if (index+1 < pos.Length)
		{
			return index+1;
		}
		return 0;
	}
}
