
/// <summary>
/// Turns a battle payload into a linked list of rounds and prepares each monster in them.
/// handleResponse wraps each row of data.fl in a OneRound numbered from 1, sets data.enemyHasSkill
/// when a monster has s equal to 1 and nulls sk when s is 0, then calls Anaylize. Anaylize fills
/// each monster's kind and property from the pet controller's data for its num, copies the
/// payload's ai and viord onto it, and has AnaylizeSkill build easySkill from pet_skill.
/// </summary>
public class BattleResponse:Response {
				public HttpBattleData data;
				/// <summary>
				/// Each handleResponse call appends to this list; nothing here clears it.
				/// </summary>
				public System.Collections.Generic.LinkedList<OneRound> rounds=new System.Collections.Generic.LinkedList<OneRound>();
				public BattleResponse ()
				{
				}
				public override void handleResponse ()
				{
								if (data != null) {
												// For the jagged fl array GetLength(0) is its row
												// count; two rows of three monsters give two
												// OneRound entries, with currentRound 1 and 2, of
												// three monsters each.
												int size = data.fl.GetLength (0);
												for (int j=0; j<size; j++) {
																OneRound aRound = new OneRound ();
																aRound.currentRound = j + 1;
																int monsterNumber = data.fl [j].Length;
																aRound.monsters = new Monster[monsterNumber];
																for (int monIndex=0; monIndex < monsterNumber; monIndex++) {
																				Monster monster = data.fl [j] [monIndex];
																				aRound.monsters [monIndex] = monster;
																				// Values of s other than 0 and 1 leave both the flag
																				// and sk as they are.
																				if (monster != null && monster.s == 1) {
																								data.enemyHasSkill = true;
																				} else if (monster != null && monster.s == 0) { 
																								//clear the skill Information 
																								monster.sk = null;
																				}
																}
																rounds.AddLast (aRound);
												}
												Anaylize ();
								}
				}

				public void Anaylize ()
				{
								// A null monster in a round is skipped
								// here.
								for (System.Collections.Generic.LinkedListNode<OneRound> temp=this.rounds.First; temp!=null; temp = temp.Next) {
												OneRound oneRound = temp.Value;
												for (int a=0; a<oneRound.monsters.Length; a++) {
																if (oneRound.monsters [a] == null) {
																				continue;
																}
																oneRound.monsters [a].kind = onApplicationLaunched.petController.getPetDataFromNum (oneRound.monsters [a].num).type;
																oneRound.monsters [a].property = onApplicationLaunched.petController.getPetDataFromNum (oneRound.monsters [a].num).attribute;
																oneRound.monsters [a].Ai = data.ai;
																oneRound.monsters [a].viord = data.viord;
																// Rebuilds easySkill for every monster in the round,
																// not just monster a.
																AnaylizeSkill (oneRound);
												}
								}
				}
				

				private void AnaylizeSkill (OneRound round)
				{
								if (round != null && round.monsters != null) {
												foreach (Monster monster in round.monsters) {
																if (monster != null && monster.pet_skill != null) {
																				monster.easySkill = new PetSkill ();
																				monster.easySkill.cap = monster.pet_skill.cap;
																				monster.easySkill.com = new PassiveSkillInfo (monster.pet_skill.com, monster.pet_skill.l, monster.pet_skill.e);
																				monster.easySkill.n = monster.pet_skill.n;
																				if (monster.pet_skill.own != null && monster.pet_skill.own.Length > 0) {
																								monster.easySkill.own = new NegSkillInfo[monster.pet_skill.own.Length];
																								for (int i=0; i<monster.pet_skill.own.Length; i++) {
																												monster.easySkill.own [i] = monster.pet_skill.own [i].clone ();
																								}
																				} else {
																								// A missing or empty own array is stored as null,
																								// not as a zero-length array.
																								monster.easySkill.own = null;
																				}
																}
												}
								}
				}
}
