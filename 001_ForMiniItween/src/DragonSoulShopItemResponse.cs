
/// <summary>
/// Holds one shop item: an lh count and a single Gambling pet. handleResponse gives that pet, when
/// it has pet_skill, an easySkill with cap and n copied, com packed from com, l and e, and own
/// cloned, or null when missing or empty.
/// </summary>
public class DSShopItem {
		public int lh;
		public Gambling pet;
}


public class DragonSoulShopItemResponse : Response 
{
    public DSShopItem data;
    public DragonSoulShopItemResponse() {

    }
    public override void handleResponse()
    {
				if(data != null && data.pet != null){
						Gambling pet = data. pet;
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
