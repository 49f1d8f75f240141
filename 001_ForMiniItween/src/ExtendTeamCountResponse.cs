
/// <summary>
/// Holds an array of id, type and rank records, with no handling of its own.
/// </summary>
public class ExtendTeamData{
	public  int id;
	public  short type;
	public int rank;
}

public class ExtendTeamCountResponse : Response {
	
	public ExtendTeamData[] data;
	public ExtendTeamCountResponse ()
	{
	}
}
