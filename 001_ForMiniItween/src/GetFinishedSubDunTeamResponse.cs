/*
 * Converts a compact reply about other players' finished teams into readable PlayerData records.
 * handleResponse gathers fst, pwr, bout and then every lately entry in that order, and for each
 * one fills a PlayerData from the positional a array, turns each g row into a Dgift through
 * converToDgift, and turns each t member into a MonsterTeamMember through convertToMonster, which
 * rebuilds a full Pet from its positional p array and the pet controller's base data.
 * ConvertToFriendList later packs a PlayerData into the FriendList shape.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// p is read by the MONSTER_POS constants: number, level, captain skill, captain flag, exp and slot
/// count, so it needs six entries.
/// </summary>
public class RawTeamData{
				public const short MONSTER_POS_NUM=0;
				public const short MONSTER_POS_LEVEL=1;
				public const short MONSTER_POS_CAPSK=2;
				public const short MONSTER_POS_ISCAP=3;
				public const short MONSTER_POS_EXP=4;
				public const short MONSTER_POS_SLOT=5;
				public int[] p;
				public short[] add;
				
				/// <summary>
				/// Each row holds two ints that become one NegSkillInfo; rows of any other length
				/// are skipped.
				/// </summary>
				public int[][] sk;
				
				/// <summary>
				/// Exactly three values build the passive skill; any other length gives no passive
				/// skill.
				/// </summary>
				public int[] psk;
				
				
}
public class RawPlayerData{
				public const short PLAYER_POS_ID=0;
				public const short PLAYER_POS_HEAD=1;
				public const short PLAYER_POS_GS=2;
				public const short PLAYER_POS_ROUND=3;
				public const short PLAYER_POS_REVIVE=4;
				public const short PLAYER_POS_LEVEL=5;
				public const short PlAYER_POS_AGEDEN=6;
				/// <summary>
				/// Read by the PLAYER_POS constants, so it needs seven entries; level sits at index
				/// 5 and agend at index 6.
				/// </summary>
				public int[] a;
				/// <summary>
				/// Each row holds a gift id at index 0 and a level at index 1.
				/// </summary>
				public int[][] g;
				public string n;
				public RawTeamData[] t;
				
				public string facebookid;
}
public class RawChallengeTeam
{
    public RawPlayerData fst;
    public RawPlayerData pwr;
    public RawPlayerData bout;
    public RawPlayerData[] lately;
}
public class MonsterTeamMember{
				public Pet pet;
				public int isCap;
}
/// <summary>
/// The TYPE constants record the source of a record: 0 for fst, 1 for pwr, 2 for bout and 3 for
/// every lately entry.
/// </summary>
public class PlayerData{
				public const short TYPE_FIRST=0;
				public const short TYPE_GS=1;
				public const short TYPE_ROUND=2;
				public const short TYPE_LASTED=3;
				//临时存储玩家id
				public int player_id;
				public int player_head;
				public int player_gs;
				public int player_battle_round;
				public int player_revive_times;
				public string player_name;
				public int player_level;
				public int player_agend;
				public List<Dgift> learnedGifts=new List<Dgift>();
				public List<MonsterTeamMember> Team=new List<MonsterTeamMember>();
				public string fb_id;
				public short type;
				public PlayerData ()
				{
				}

				public PlayerData (short type)
				{
						this.type=type;
				}

				/// <summary>
				/// Copies the player fields across, fixes ur_vip at 0 and turns each team member
				/// into a SimplePetList with base stats, the four additional stats and a rebuilt
				/// easySkill.
				/// </summary>
				public FriendList ConvertToFriendList ()
				{
						FriendList friendList=new FriendList ();
						friendList.ur_icon=this.player_head;
						friendList.ur_id3=this.fb_id;
						friendList.ur_level=this.player_level;
						friendList.ur_name=this.player_name;
						friendList.ur_sex=this.player_agend;
						friendList.ur_id=this.player_id;
						friendList.ur_vip=0;
						// Sized to Team.Count; a member with a null pet is skipped and its slot
						// stays null at the end.
						friendList.pets=new SimplePetList[Team.Count];
						int count=0;
						foreach (MonsterTeamMember petInformation in Team) {
								if (petInformation != null && petInformation.pet != null) {
										SimplePetList member=new SimplePetList ();
										member.attack=petInformation.pet.att;
										member.hp=petInformation.pet.HP;
										member.recover=petInformation.pet.cure;
										member.speed=petInformation.pet.speed;
										member.num=petInformation.pet.number;
										member.level=petInformation.pet.level;
										member.exp=petInformation.pet.totalExp;
										// The order here is HP, attack, cure, speed.
										member.add=new int[]{
			petInformation.pet.additionalHP,
			petInformation.pet.additionalAtt,
			petInformation.pet.additionalCure,
			petInformation.pet.additionalSpeed
			};
										member.cp=petInformation.isCap;
										member.easySkill=new PetSkill ();
										member.easySkill.cap=petInformation.pet.lSkill;
												// A pet without a passive skill gets
												// PassiveSkillInfo(0,0,0) rather than null.
												if(petInformation.pet.pSkill!=null)
												member.easySkill.com = petInformation.pet.pSkill.clone();
												else
												member.easySkill.com=new PassiveSkillInfo(0,0,0);
												
										
										if (petInformation.pet.skills != null) {
												// Includes the blank NegSkillInfo entries that
												// convertToMonster pads in up to the slot count.
												member.easySkill.own = petInformation.pet.skills.ToArray ();
												
										} else {
												member.easySkill.own=null;
										}
										member.easySkill.n=petInformation.pet.skills.Count;
										
										friendList.pets[count++]=member;
										
								}

			

						}
						
						return friendList;
				}
}
public class ChallengeTeam{
				public List<PlayerData> FinishedTeam=new List<PlayerData>();
}
public class GetFinishedSubDunTeamResponse : Response
{
    public RawChallengeTeam data;
				public ChallengeTeam easyRead;
    public GetFinishedSubDunTeamResponse() {

    }
    public override void handleResponse()
    {
						// When data is null, easyRead is not built and stays null.
						if(data!=null){
							List<RawPlayerData> rawChallengeTeamList=new List<RawPlayerData>();
							// Null entries are added too and still yield a PlayerData carrying
							// only its type, so FinishedTeam holds at least three entries whenever
							// data is not null.
							rawChallengeTeamList.Add(data.fst);
							rawChallengeTeamList.Add(data.pwr);
							rawChallengeTeamList.Add(data.bout);
							if(data.lately!=null){
									int count=0;
									foreach(RawPlayerData p in data.lately){
										rawChallengeTeamList.Add(p);	
										count++;	
									}
							}
							easyRead=new ChallengeTeam();
							for(int i=0;i<rawChallengeTeamList.Count;i++){
									RawPlayerData rawPlayerData=rawChallengeTeamList[i];
									PlayerData temp=new PlayerData();
									// Positions 0, 1 and 2 keep their index as type; everything
									// after is TYPE_LASTED. With two lately entries the types are
									// 0, 1, 2, 3, 3.
									temp.type=i<3?(short)i:(short)PlayerData.TYPE_LASTED;
									if(rawPlayerData!=null){
										if(rawPlayerData.a!=null){
												temp.player_id=rawPlayerData.a[RawPlayerData.PLAYER_POS_ID];
                                                temp.player_head = rawPlayerData.a[RawPlayerData.PLAYER_POS_HEAD];
                                                temp.player_gs = rawPlayerData.a[RawPlayerData.PLAYER_POS_GS];
                                                temp.player_battle_round = rawPlayerData.a[RawPlayerData.PLAYER_POS_ROUND];
                                                temp.player_revive_times = rawPlayerData.a[RawPlayerData.PLAYER_POS_REVIVE];
                                                temp.player_agend = rawPlayerData.a[RawPlayerData.PlAYER_POS_AGEDEN];
                                                temp.player_level = rawPlayerData.a[RawPlayerData.PLAYER_POS_LEVEL];
                                                temp.player_name = rawPlayerData.n;
                                                temp.fb_id = rawPlayerData.facebookid;}
                                                
                                                // This block and the team block run even when a is
                                                // null, since the a check closes above.
                                                if (rawPlayerData.g != null) {
												int giftSize=rawPlayerData.g.GetLength(0);
												if(giftSize>0)
												{
														for(int j=0;j<giftSize;j++)
														{
																Dgift tmpGift = converToDgift(rawPlayerData.g[j]);
																if(tmpGift != null)
																{
																		temp.learnedGifts.Add(tmpGift);
																}	
														}	
												}	
										}	
										

										
										if (rawPlayerData.t != null) {
												foreach(RawTeamData member in rawPlayerData.t){
														MonsterTeamMember monster = convertToMonster(member);
														// Number 0 marks an empty slot; a null p gives a
														// null monster, which is skipped.
														if(monster != null && monster.pet.number != 0){
																temp.Team.Add(monster);		
														}
												}
										}
									}
									
									easyRead.FinishedTeam.Add(temp);	
							}
							
						}
		}
		
		/// <summary>
		/// Looks up the base gift by info[0] and returns a clone carrying level info[1]; a null row
		/// or an unknown id gives null, and the caller drops it.
		/// </summary>
		private Dgift converToDgift(int [] info){
				Dgift ret=null;
				Dgift tmp=null;
				if(info != null)
						{
								GiftController controller = onApplicationLaunched.playerController.giftController;
								ret = controller.getBaseGift(info[0]); 
								if(ret != null)
								{
										tmp=ret.clone();	
										tmp.level = info[1];
								}
				}
				return tmp;
		}
		
		/// <summary>
		/// Returns null when member or its p array is null; otherwise the new Pet is always on the
		/// player's own camp and enabled.
		/// </summary>
		private MonsterTeamMember convertToMonster(RawTeamData member){
				MonsterTeamMember ret=null;
				Pet monster = null;
				if(member != null && member.p != null){
						ret=new MonsterTeamMember();
						monster = new Pet();
						monster.enable = true;
						
						monster.number = member.p[RawTeamData.MONSTER_POS_NUM];
						monster.level = member.p[RawTeamData.MONSTER_POS_LEVEL];
						monster.totalExp = member.p[RawTeamData.MONSTER_POS_EXP];
						monster.lSkill = member.p[RawTeamData.MONSTER_POS_CAPSK];
						monster.slot = member.p[RawTeamData.MONSTER_POS_SLOT];
						
						if(member.psk != null && member.psk.Length == 3){
								monster.pSkill = new PassiveSkillInfo(member.psk[0],member.psk[1],member.psk[2]);
						}
						else{
								monster.pSkill = null;
						}
						
						if(member.sk != null){
								int len = member.sk.GetLength(0);
								int k = 0,temp = 0;
								for(int j=0;j<len;j++){
										// Each valid row [k, temp] becomes one learned skill, in
										// row order.
										if(member.sk[j] != null && member.sk[j].Length == 2){
												k = member.sk[j][0];
												temp = member.sk[j][1];
												NegSkillInfo info = new NegSkillInfo(k,temp);
												monster.skills.Add(info);
										}
								}
						}
						
						// Pads skills with blank entries up to the slot count; with slot 4 and one
						// learned skill, three blanks are added, giving four. When skills already
						// meets or exceeds slot, nothing is added or removed.
						int diff = monster.slot - monster.skills.Count ;
						if(diff > 0){
								for(int i=0;i<diff;i++){
										monster.skills.Add(new NegSkillInfo());
								}
						}
						monster.camp = CAMP_TYPE.CAMP_SELF_ARMY;
						
						// Base stats are derived from the level through the pet's PetData; when no
						// PetData is found, the stats, name and exp fields keep their defaults.
						PetData info2 = onApplicationLaunched.petController.getPetDataFromNum(monster.number);
						if(info2 != null){
								monster.HP = info2.getPrivoteHp(monster.level);
								monster.att = info2.getPrivotAttack(monster.level);
								monster.cure = info2.getPriovteRecovery(monster.level);
								monster.speed = info2.getSpeed(monster.level);
								// add holds HP, attack, cure and then speed; the MONSTER_POS
								// constants serve here only as the indexes 0 to 3.
								if(member.add != null && member.add.Length>0){
										monster.additionalAtt = member.add[RawTeamData.MONSTER_POS_LEVEL];
										monster.additionalCure = member.add[RawTeamData.MONSTER_POS_CAPSK];
										monster.additionalHP = member.add[RawTeamData.MONSTER_POS_NUM];
										if(member.add.Length == 4){
												monster.additionalSpeed = member.add[RawTeamData.MONSTER_POS_ISCAP];
										}
								}
								monster.name = info2.name;
								monster.attribute = info2.attribute;
								monster.rarity = info2.rarity;
								monster.teamOverload = info2.teamOverload;
								monster.size = info2.size;
								monster.type = info2.type;
								monster.maxLevel = info2.maxLevel;
								// Exp within the current level: if getPrivotExp(level) returned
								// 1000 and totalExp were 1200, currentExp would be 200.
								monster.currentExp = Mathf.Abs(monster.totalExp - info2.getPrivotExp(monster.level)) ;
								monster.speed = info2.getSpeed(monster.level);
								monster.currentMaxExp = info2.getPrivotExp(monster.level + 1);
						}
						monster.curHp = monster.getHp();
						ret.pet = monster;
						// The captain flag comes from p[3] and is later copied to
						// SimplePetList.cp.
						ret.isCap = member.p[RawTeamData.MONSTER_POS_ISCAP];
				}
				return ret;
		}
}
