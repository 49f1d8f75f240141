
/// <summary>
/// Holds an array of Gambling pets plus a stone cost, and after parsing gives each pet that has
/// pet_skill an easySkill: cap and n copied, com packed from com, l and e, and own cloned entry by
/// entry, or null when missing or empty.
/// </summary>
public class BuySecretItemData {
  public Gambling[] pets;
  public int stoneCost;
	
}

public class BuySecretItemResponse: Response {
	public BuySecretItemData data;
	
	public BuySecretItemResponse ()
	{}
	public override void handleResponse(){
		if(data != null && data.pets != null && data.pets.Length > 0){
			foreach(Gambling pet in data.pets){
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
