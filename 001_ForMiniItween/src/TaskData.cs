/// <summary>
///关于任务 配置完成后无法变更
/// </summary>
public class TaskData
{
	public int id;//任务ID
	public int act;//客户端发送的请求编号
	public int tasktype;//任务类型
	public int goal;//如果是满足任务的条件的，则此处为条件参数
	public int times;//此任务要求完成的的次数
	public int grade;//完成本任务可获得的成就任务分数
	public string taskname;//任务名称
	public string des;//任务描述
	public string goal_des;//任务目标描述

	public SimpleTask toSimpleTask()
	{
		SimpleTask simpleTask=new SimpleTask();
		simpleTask.id=id;
		simpleTask.act=act;
		return simpleTask;
	}

    /// <summary>
    /// Returns true only for tasks of type PASS_SUBDUNGEONS_TASK, filling the ref outputs from
    /// DungeonsController.isAvaliable with goal as the lookup id. Otherwise it returns false with
    /// available set to -1 and dungeons and subDungeons set to null, while dungeonsui is left as it
    /// was passed in on that path.
    /// </summary>
    public bool jumpToSubdungeones(ref int available  ,ref DungeonsUI dungeonsui ,ref Dungeons dungeons ,ref SubDungeons subDungeons)
    {
        bool result=false;
        available=-1;
        dungeons=null;
        subDungeons=null;
		if(tasktype==TaskTypeConst.PASS_SUBDUNGEONS_TASK)
		{
            result = true;
            DungeonsController dungeonsCtrl = onApplicationLaunched.dungeonsController;
            available = dungeonsCtrl.isAvaliable(goal, ref dungeonsui, ref dungeons, ref subDungeons);//是否存在改关入口
		}
        return result;

	}

}
