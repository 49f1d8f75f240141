
/// <summary>
/// Defines the shapes a reward reply can take: an int gift, a PetList gift or an int array gift,
/// each paired with a flag, and wraps each as an array in its own Response type for
/// GetDailyRewardRespHandle to choose.
/// </summary>
public class GetTotalRewardResp_1{
	public int type;
	public int data;
}
public class GetTotalRewardResp_2{
	public int type;
	public PetList data;
}

public class GetTotalReward1{
	public int flag;
	public GetTotalRewardResp_1 gift;
}

public class GetTotalReward2{
	public int flag;
	public GetTotalRewardResp_2 gift;
}

public class GetContinueReward{
	
	public const int FRIEND_VALUE = 1;
	public const int COIN_VALUE = 0;
	public int flag;
	public int[] gift;
	
}	

public class GetContinueRewardResp: Response {
	public GetContinueReward [] data;
}

public class GetTotalRewardResp1: Response {
	public GetTotalReward1 [] data;
}


public class GetTotalRewardResp2: Response {
	public GetTotalReward2 [] data;
}
