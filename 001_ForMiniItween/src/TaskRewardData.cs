/*
 * One reward tier: the score it needs, its items, and whether it has been claimed.
 */
using System.Collections.Generic;

public class TaskRewardData
{
	public bool gottenBefore;//标志是否是已经领取过奖励 是决定UI触发点击方式
	public int score;//需要的分数
	public List<TaskRdEasy> reward=new List<TaskRdEasy>();
}
