
/// <summary>
/// Pairs a task id with its act, as kept in TaskController's per-act lookup lists.
/// </summary>
public class SimpleTask
{
	public int id;
	public int act;

	public SimpleTask()
	{

	}

	public SimpleTask(int id,int action)
	{
		this.id=id;
		act=action;
	}
}
