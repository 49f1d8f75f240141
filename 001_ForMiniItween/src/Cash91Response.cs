
/// <summary>
/// Unpacks a payment reply in three independent steps: the flat at array is spread into gift,
/// fvalue, coin, overload and stone, the mon array becomes a MonthCard, and each pet with pet_skill
/// gets an easySkill with cap and n copied, com packed from com, l and e, and own cloned or set to
/// null.
/// </summary>
public class PayCash{
				private const int Max_Length = 5;
				public int[] at;
				public Gambling[] p;
				public string tid;
				public int gift;
				public int fvalue;
				public int coin;

				public int overload;
				public int stone;

				//get int from mon[0]~mon[4]
				public long[] mon;
				public MonthCard monthCard;
}

public class Cash91Response:Response
{
    public PayCash data;
    public Cash91Response() {

    }
    public override void handleResponse()
    {
				// Reads at[0] through at[4] in this fixed order, so at needs at least five
				// entries; a shorter array throws IndexOutOfRangeException.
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
