/// <summary>
/// Handles the same PayCash payload as Cash91Response with identical unpacking: the five at slots
/// go into gift, fvalue, coin, overload and stone, mon becomes a MonthCard, and each pet with
/// pet_skill gets an easySkill.
/// </summary>
public class CashToAppStoneResponse:Response{
		public PayCash data;
		
		public Request request;
		
		public CashToAppStoneResponse ()
		{
		}
		public override void handleResponse ()
		{
						// Reads at[0] through at[4], so at needs five or more entries or this
						// throws.
						if(data != null
						   && data.at != null){
										data.gift=data.at[0];
										data.fvalue=data.at[1];
										data.coin=data.at[2];
										data.overload=data.at[3];
										data.stone=data.at[4];
						}
						
						if(data != null
						   && data.mon != null){
										data.monthCard = new MonthCard(data.mon);
						}
						
						if(data != null && data.p != null && data.p.Length > 0){
								foreach(Gambling pet in data.p){
									if(pet.pet_skill != null){
										pet.easySkill = new PetSkill();
										pet.easySkill.cap = pet.pet_skill.cap;
										pet.easySkill.com = new PassiveSkillInfo(pet.pet_skill.com,pet.pet_skill.l,pet.pet_skill.e);
										pet.easySkill.n =pet.pet_skill.n;
										if(pet.pet_skill.own != null && pet.pet_skill.own.Length > 0){
											pet.easySkill.own = new NegSkillInfo[pet.pet_skill.own.Length];
											for(int i= 0;i<pet.pet_skill.own.Length;i++){
												pet.easySkill.own[i] = pet.pet_skill.own[i].clone();
											}
										}else{
											pet.easySkill.own = null;
										}
									
									}
								}
						}
		}
}
