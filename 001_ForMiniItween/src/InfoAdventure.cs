/// <summary>
/// Plain data record with public fields and an empty constructor, holding a city and floor entry:
/// city and floor ids and names, a city type, a monster id, a boss name and three text fields, then
/// twenty numbered loot slots, numbered 1 to 20, with four fields each (loot id, item name, item
/// description, rarity), and finally a number and three support strings. It has no behaviour of its
/// own, so ints stay 0 and strings stay null until the code that fills it assigns them.
/// </summary>
public class InfoAdventure
	{
		public int num;
        public int cityId;
		public string cityName;
		public int floorID;
		public string floorName;
		public int cityType;
		public int monsterID;
		public string BossName;
		public string description;
		public string type;
		public string introduce;
		public int lootID1;
		public string itemName1;
		public string itemDescription1;
		public string rarity1;
		public int lootID2;
		public string itemName2;
		public string itemDescription2;
		public string rarity2;
		public int lootID3;
		public string itemName3;
		public string itemDescription3;
		public string rarity3;
		public int lootID4;
		public string itemName4;
		public string itemDescription4;
		public string rarity4;
		public int lootID5;
		public string itemName5;
		public string itemDescription5;
		public string rarity5;
		public int lootID6;
		public string itemName6;
		public string itemDescription6;
		public string rarity6;
		public int lootID7;
		public string itemName7;
		public string itemDescription7;
		public string rarity7;
		public int lootID8;
		public string itemName8;
		public string itemDescription8;
		public string rarity8;
		public int lootID9;
		public string itemName9;
		public string itemDescription9;
		public string rarity9;
		public int lootID10;
		public string itemName10;
		public string itemDescription10;
		public string rarity10;
		public int lootID11;
		public string itemName11;
		public string itemDescription11;
		public string rarity11;
		public int lootID12;
		public string itemName12;
		public string itemDescription12;
		public string rarity12;
		public int lootID13;
		public string itemName13;
		public string itemDescription13;
		public string rarity13;
		public int lootID14;
		public string itemName14;
		public string itemDescription14;
		public string rarity14;
		public int lootID15;
		public string itemName15;
		public string itemDescription15;
		public string rarity15;
		public int lootID16;
		public string itemName16;
		public string itemDescription16;
		public string rarity16;
		public int lootID17;
		public string itemName17;
		public string itemDescription17;
		public string rarity17;
		public int lootID18;
		public string itemName18;
		public string itemDescription18;
		public string rarity18;
		public int lootID19;
		public string itemName19;
		public string itemDescription19;
		public string rarity19;
		public int lootID20;
		public string itemName20;
		public string itemDescription20;
		public string rarity20;
		public int number;
		public string gssupport;
		public string classsupport;
		public string teamsupport;
		public InfoAdventure()
		{
		}
	}
