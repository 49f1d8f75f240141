/// <summary>
/// One reward item in a tier: a type code and a quantity, copied from the server reply.
/// </summary>
public class TaskRdEasy
{
	public int type;
	public int quanlity;
}
