/// <summary>
/// 用来展现的服务端返回的当日任务
/// </summary>
public class TaskDataUI
{
	/// <summary>
	/// Points to the shared TaskData object, so later changes to that config show up here too.
	/// </summary>
	public TaskData configData;
	public int progress;
	public bool isFinish;
}
