
/// <summary>
/// Picks which Response type to deserialize a raw JSON string into by peeking at single characters
/// before any parsing. Any flag other than 1 to 4 leaves the result null.
/// </summary>
public class GetDailyRewardRespHandle 
{
    public GetDailyRewardRespHandle() {
		
	}
	public const int FLAG_FV = 1;
	public const int FLAG_SKILLBOOK = 2;
	public const int FLAG_STONE = 3;
	public const int FLAG_COIN = 4;
	
	
	public Response getResponse(string json){
		Response response = null;
		
		int index = json.IndexOf("flag");	
		if(index > 0){
			
			// index points at the f of flag, so +6 steps over flag, its closing quote and the
			// colon; in "flag":2 it reads 2. int.Parse throws if that character is not a digit.
			string subString = json.Substring(index+6, 1);
			int flag = int.Parse(subString);
			
			if(flag == FLAG_SKILLBOOK){	
		  		int type = 0;
		   		index = json.IndexOf("type");
				subString = json.Substring(index+6, 1);
				type = int.Parse(subString);
				// Type 2 means the gift holds a PetList; any other type uses the int gift form.
				if(type == 2){
					response = JsonFx.Json.JsonReader.Deserialize<GetTotalRewardResp2>(json);
				}
				else{
					response = JsonFx.Json.JsonReader.Deserialize<GetTotalRewardResp1>(json);
				}
		  }
		  else if(flag == FLAG_FV){
		  		
		  		response = JsonFx.Json.JsonReader.Deserialize<GetContinueRewardResp>(json);
					
			  }
		  else if(flag == FLAG_STONE || flag == FLAG_COIN){
				// A stone or coin amount is a number, so it takes the integer gift form.
				response = JsonFx.Json.JsonReader.Deserialize<GetTotalRewardResp1>(json);
		  }
		}
		else{
			
		// Only taken when "flag" is missing or at position 0.
		response = JsonFx.Json.JsonReader.Deserialize<Response>(json);
	
		}
		return response;
	}
}
