
/// <summary>
/// Post-processes a leaderboard reply with three item lists, top10, ak and other. Each item with at
/// least one pet is tagged with the Leaderboard_Type of its list, and each of its pets gets an
/// easySkill built from skill, or null when skill is missing. The three loops differ only in the
/// list they read and the tag they set.
/// </summary>
public class Leaderboard
{
    public  LeaderboardItem[]  top10;
    public LeaderboardItem[]  ak;
    public LeaderboardItem[]  other;
    public string[]      my;
}

public class NetGifts
{
    public int d;//dgiftid
    public int l;//dgiftlevel
	
}
public class LeaderboardItem
{
    public string[] u;
    public string[] au;
    public NetGifts[]s;
    public SimplePetList[] p;
	public int trick_point;
	
	public SimplePetList a;
	/// <summary>
	/// Set by handleResponse from the list the item came from.
	/// </summary>
	public Leaderboard_Type type;
}



public class GetLeaderboardResponse:Response{
	public Leaderboard data;
		
	public GetLeaderboardResponse (){}
	public override void handleResponse ()
	{
			if(data !=null){
						if(data.top10 != null
							&& data.top10.Length > 0){
								foreach(LeaderboardItem item in data.top10){
									// Items with a null or empty p keep their default type, since
									// tagging happens inside this check.
									if(item !=null && item.p !=null && item.p.Length > 0){
													item.type  = Leaderboard_Type.TOP10;
													foreach(SimplePetList pet in item.p){
															if(pet != null && pet.skill!=null){
																	pet.easySkill = new PetSkill();
																	pet.easySkill.cap = pet.skill.cap;
																	// com, l and e of the raw skill are packed into one
																	// PassiveSkillInfo; cap and n are copied as they
																	// are.
																	pet.easySkill.com = new PassiveSkillInfo(pet.skill.com,pet.skill.l,pet.skill.e);
																	pet.easySkill.n =pet.skill.n;
																	// A missing or empty own array becomes null rather
																	// than a zero-length array.
																	if(pet.skill.own != null && pet.skill.own.Length > 0){
																			pet.easySkill.own = new NegSkillInfo[pet.skill.own.Length];
																			for(int i= 0;i<pet.skill.own.Length;i++){
																					// Each own entry goes through clone() into a new
																					// array of equal length.
																					pet.easySkill.own[i] = pet.skill.own[i].clone();
																			}
																	}else{
																			pet.easySkill.own = null;
																	}
															}else{
																	// Set explicitly, so a pet without skill always ends
																	// with easySkill null.
																	pet.easySkill = null;
															}
													}
									}
								}
						}
						if(data.ak != null
							&& data.ak.Length > 0){
								foreach(LeaderboardItem item in data.ak){
									if(item !=null && item.p !=null && item.p.Length > 0){
													// ak items get ATTAK; the skill handling matches the
													// top10 loop.
													item.type  = Leaderboard_Type.ATTAK;
													foreach(SimplePetList pet in item.p){
														if(pet != null && pet.skill!=null){
															pet.easySkill = new PetSkill();
															pet.easySkill.cap = pet.skill.cap;
															pet.easySkill.com = new PassiveSkillInfo(pet.skill.com,pet.skill.l,pet.skill.e);
															pet.easySkill.n =pet.skill.n;
															if(pet.skill.own != null && pet.skill.own.Length > 0){
																	pet.easySkill.own = new NegSkillInfo[pet.skill.own.Length];
																	for(int i= 0;i<pet.skill.own.Length;i++){
																			pet.easySkill.own[i] = pet.skill.own[i].clone();
																	}
															}else{
																	pet.easySkill.own = null;
															}
														}else{
																pet.easySkill = null;
														}
													}
									}
								}
						}
						if(data.other != null 
							&& data.other.Length > 0){
								foreach(LeaderboardItem item in data.other){
									if(item !=null && item.p !=null && item.p.Length > 0){
													// other items get OTHER, again with the same per-pet
													// skill handling.
													item.type = Leaderboard_Type.OTHER;
													foreach(SimplePetList pet in item.p){
														if(pet != null && pet.skill!=null){
															pet.easySkill = new PetSkill();
															pet.easySkill.cap = pet.skill.cap;
															pet.easySkill.com = new PassiveSkillInfo(pet.skill.com,pet.skill.l,pet.skill.e);
															pet.easySkill.n =pet.skill.n;
															if(pet.skill.own != null && pet.skill.own.Length > 0){
																	pet.easySkill.own = new NegSkillInfo[pet.skill.own.Length];
																	for(int i= 0;i<pet.skill.own.Length;i++){
																			pet.easySkill.own[i] = pet.skill.own[i].clone();
																	}
															}else{
																	pet.easySkill.own = null;
															}
														}else{
																pet.easySkill = null;
														}
													}
									}
							}
					}
			}
	}
}
