
/// <summary>
/// Holds a stone amount and an array of Gambling pets; handleResponse skips null pets and gives
/// each pet with pet_skill an easySkill whose cap and n are copied, whose com is packed from com, l
/// and e, and whose own is a cloned array, or null when the source is missing or empty.
/// </summary>
public class OwnedVipItem
{
	public short stone;
	public Gambling[] p;
}


public class BuyVipItemResponse : Response 
{
    public OwnedVipItem data;
    public BuyVipItemResponse() {

    }
    public override void handleResponse()
    {
		if(data != null && data.p != null && data.p.Length > 0){
			foreach(Gambling pet in data.p){
				if(pet != null && pet.pet_skill != null){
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
