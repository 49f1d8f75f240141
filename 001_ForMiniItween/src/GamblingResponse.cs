/*
 * Filters a gambling reply. Entries with lh equal to 0 are kept as pets and, when they have
 * pet_skill, get an easySkill built from it, while an entry with lh above 0 sets
 * DragonSoulManager's offset from ad and its current value from lh. The offset is reset to 0
 * first, so a reply without such an entry leaves it at 0. Entries with negative lh are dropped and
 * change nothing.
 */
using System.Collections.Generic;
[System.Serializable]
public class DragonSoulData{
	public int lh;
	
	public int ad;
}

[System.Serializable]
public class Gambling : DragonSoulData
{
        public int ur_petid;//自己玩家宠物的id
		public int pet_num;
		public int pet_exp;
		public int pet_skillLevel;
		public int pet_recover;
		public int sell_price;
		public int pet_attack;
		public int pet_level;
		public int pet_hp;
		public int[] pet_add;
		public int pet_speed;
		public NewPetSkill  pet_skill;
		public PetSkill easySkill;
};

public class GamblingResponse:Response
{
        public Gambling[] data;
        public GamblingResponse()
        {
        }
        public override void handleResponse()
        {
				if(data != null && data.Length>0){
					DragonSoulManager.getInstance().OffsetDragonSoul = 0;
					List<Gambling> pureList = new List<Gambling>();
						foreach(Gambling pet in data)
						{
								if(pet != null && pet.lh == 0)
								{
										pureList.Add(pet);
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
												}
												else
												{
														pet.easySkill.own = null;
												}
										}
								}
								
								//设置偏移量和当前龙珠值
								if(pet != null && pet.lh > 0){
									// If several entries have lh above 0, the last one wins.
									DragonSoulManager.getInstance().OffsetDragonSoul = pet.ad;
									DragonSoulManager.getInstance().curDragonSoul = pet.lh;
								}
						}
						
						// When no entry has lh 0, data keeps the original array, dragon soul
						// entries included.
						if(pureList.Count > 0){
								data = pureList.ToArray();
						}
						
				}
        }
}
