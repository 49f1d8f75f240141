/*
 * Builds a scrolling detail panel for one adventure entry, taken either from the controller's boss
 * list or from its common list and chosen by city. The panel gets a ten-slot header with the boss
 * details, then one row per loot entry showing the item's name, its rarity in colour and a pet,
 * skill or animation preview. CreateAdventrue is the entry point. It picks the mode, destroys the
 * previous panel if one is marked built, and then either collects the matching list indexes into
 * IDlist or steps through IDlist on refresh. The finished panel is parked at ParentObj's position
 * plus an offset. ResetPos moves it back there and DeleteMe destroys it, so both rely on the state
 * a build leaves in bCreate, menuList and the cursors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one panel at a time: menuList and bCreate describe the panel built most recently, and each
/// later create, reset or delete acts on that one. It is a plain class rather than a component, so
/// all of its state lives in these fields.
/// </summary>
public class AdventureInfo
{
	/// <summary>
	/// Set at the end of a build and cleared by DeleteMe, ResetPos or the start of the next create.
	/// While it is true, the next create destroys the current panel root before building a new one.
	/// </summary>
	private bool bCreate;

	/// <summary>
	/// Replaced on every CreateAdventrue call. New panel roots are parented to it and positioned
	/// relative to its position.
	/// </summary>
	private GameObject ParentObj;

	/// <summary>
	/// Root of the PartItem2 prefab instantiated most recently; menuList's object is its first
	/// child.
	/// </summary>
	private GameObject TempAdventure;

	/// <summary>
	/// Scroll view of the current panel. DeleteMe, ResetPos, CreateNullGameObject and
	/// GetScrollList's callers all need a create to have run first, since it stays null until then.
	/// </summary>
	private TALVENOScrollView menuList;

	/// <summary>
	/// Index into AdventureBossList of the entry last shown by the boss-list path. It stays 0 until
	/// that path runs.
	/// </summary>
	private int AdventureBossIndex;

	/// <summary>
	/// Index into AdventureCommonList of the entry last shown by the timed path.
	/// </summary>
	private int AdventureCommonIndex;

	/// <summary>
	/// Refresh cursor into IDlist for boss mode. A fresh build sets it to 1 because IDlist[0] is
	/// the entry shown by that build.
	/// </summary>
	private int AdventureBossListIndex;

	/// <summary>
	/// Refresh cursor into IDlist for common mode, set to 1 by a fresh build for the same reason.
	/// </summary>
	private int AdventureCommonListIndex;

	private Vector3 v3_InPosition = new Vector3(0f, 0f, -0.5f);

	/// <summary>
	/// Added to ParentObj's position to place the panel root after a build or a ResetPos. With the
	/// parent at (2, 1, 0), the root lands at (16.5, 1, -0.5).
	/// </summary>
	private Vector3 v3_OutPosition = new Vector3(14.5f, 0f, -0.5f);

	/// <summary>
	/// Indexes into whichever controller list the last fresh build scanned, kept in list order.
	/// Both modes share this list, so a refresh replays the list from the last fresh build,
	/// whatever mode built it.
	/// </summary>
	private List<int> IDlist = new List<int>();

	/// <summary>
	/// Destroys the panel root, so Unity removes the scroll view and every item under it. It throws
	/// if no panel was ever built, because menuList is still null then.
	/// </summary>
	public void DeleteMe()
	{
		bCreate = false;
		UnityEngine.Object.Destroy(menuList.gameObject.transform.parent.gameObject);
	}

	public int GetBossIndex()
	{
		return AdventureBossIndex;
	}

	public int GetCommonIndex()
	{
		return AdventureCommonIndex;
	}

	/// <summary>
	/// bTimeDungeons selects the common-list path; otherwise the boss-list path runs. With bRefresh
	/// false the list is rescanned for CityID. With bRefresh true the next entry in IDlist is shown
	/// and CityID is not read.
	/// </summary>
	public void CreateAdventrue(int CityID, GameObject ParentOBJ, bool bTimeDungeons, bool bRefresh)
	{
		// Stored before building, because both builders parent and position the new root against
		// it.
		ParentObj = ParentOBJ;
		if (bTimeDungeons)
		{
			CreateTiemDungeons(CityID, bRefresh);
		}
		else
		{
			CreateDungeons(CityID, bRefresh);
		}
	}

	/// <summary>
	/// Returns the field itself, so callers see every later clear and refill.
	/// </summary>
	public List<int> GetList()
	{
		return IDlist;
	}

	public TALVENOScrollView GetScrollList()
	{
		return menuList;
	}

	private void CreateDungeons(int CityID, bool bRefresh)
	{
		// When a panel is marked built, its root is destroyed before the new one is instantiated,
		// so repeated creates do not stack panels under ParentObj.
		if (bCreate)
		{
			if (menuList.gameObject != null)
			{
				UnityEngine.Object.Destroy(menuList.gameObject.transform.parent.gameObject);
			}
			bCreate = false;
		}
		if (!bCreate)
		{
			int num = 0;
			// Fresh build: collect every index whose cityId equals CityID and show the first one.
			// For example, cityIds [4, 2, 4, 4] with CityID 4 give IDlist [0, 2, 3] and num 0.
			// With no match, IDlist stays empty and num stays 0, so entry 0 is shown whatever its
			// city.
			if (!bRefresh)
			{
				IDlist.Clear();
				AdventureBossListIndex = 1;
				bool flag = false;
				for (int i = 0; i < TALVENOPart6Controller.getInstance().AdventureBossList.Count; i++)
				{
					if (CityID == TALVENOPart6Controller.getInstance().AdventureBossList[i].cityId)
					{
						IDlist.Add(i);
						if (!flag)
						{
							num = i;
							flag = true;
						}
					}
				}
			}
			else
			{
				// Refresh: show the IDlist entry at the cursor, then advance the cursor, wrapping
				// to 0 after the last entry. With IDlist [0, 2, 3] and the cursor at 1 after a
				// fresh build, refreshes show 2, 3, 0, 2 and so on. With one entry the cursor goes
				// 1 then 0 and the same entry repeats; with an empty list, entry 0 is shown.
				num = (AdventureBossListIndex < IDlist.Count) ? IDlist[AdventureBossListIndex] : ((IDlist.Count > 0) ? IDlist[0] : 0);
				if (AdventureBossListIndex < IDlist.Count - 1)
				{
					AdventureBossListIndex++;
				}
				else
				{
					AdventureBossListIndex = 0;
				}
			}
			// Recorded before building so that GetBossIndex reports the entry now on screen.
			AdventureBossIndex = num;
			// Assigning transform.parent keeps the prefab's world position; the root gets its
			// final position only at the end of the method.
			TempAdventure = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().PartItem2);
			TempAdventure.transform.parent = ParentObj.transform;
			// The TALVENOScrollView sits on the prefab's first child. Its parent, the prefab root, is
			// what gets moved and destroyed.
			TALVENOScrollView scrollList = (menuList = TempAdventure.transform.GetChild(0).GetComponent<TALVENOScrollView>());
			// The first ten scroll slots form the header. Slot 1 is a title showing introduce,
			// slot 6 is the boss card, slot 9 is a title showing the type of list entry 0, and the
			// other seven are empty GameObjects that only keep the spacing. Each item is placed at
			// GetPos(j), so header slots map one to one onto positions 0 to 9.
			for (int j = 0; j < 10; j++)
			{
				GameObject gameObject;
				if (j == 1)
				{
					gameObject = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().LootTitleItem);
					gameObject.transform.GetChild(0).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureBossList[num].introduce;
				}
				else if (j == 6)
				{
					gameObject = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().BossItem);
					// A pet view for the boss's monsterID goes under the card's child 1 and takes
					// that child's world position.
					TALVENOPetView talveNoPetView = TALVENOPetView.CreatePetView();
					talveNoPetView.IconID = TALVENOPart6Controller.getInstance().AdventureBossList[num].monsterID;
					talveNoPetView.transform.parent = gameObject.transform.GetChild(1).gameObject.transform;
					talveNoPetView.transform.position = gameObject.transform.GetChild(1).gameObject.transform.position;
					// Card labels under child 0 are addressed by index: 0 is the city name, 1 the
					// boss name, 2 the floor name, 3 the description, 4 to 6 the three support
					// texts and 7 introduce. Reordering the prefab's children changes which text
					// appears where.
					gameObject.transform.GetChild(0).GetChild(7).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureBossList[num].introduce;
					gameObject.transform.GetChild(0).GetChild(0).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureBossList[num].cityName;
					gameObject.transform.GetChild(0).GetChild(2).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureBossList[num].floorName;
					gameObject.transform.GetChild(0).GetChild(1).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureBossList[num].BossName;
					gameObject.transform.GetChild(0).GetChild(3).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureBossList[num].description;
					gameObject.transform.GetChild(0).GetChild(4).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureBossList[num].gssupport;
					gameObject.transform.GetChild(0).GetChild(5).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureBossList[num].classsupport;
					gameObject.transform.GetChild(0).GetChild(6).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureBossList[num].teamsupport;
				}
				else if (j == 9)
				{
					gameObject = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().LootTitleItem);
					// Reads entry 0 rather than num, so this title is the same for every entry
					// shown.
					gameObject.transform.GetChild(0).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureBossList[0].type;
				}
				else
				{
					gameObject = new GameObject();
				}
				scrollList.AddScrollItem(gameObject);
				gameObject.transform.position = scrollList.GetPos(j);
			}
			// Slot index for the next loot row. It starts at 0, but case 0 replaces it with 12
			// through CreateNullGameObject(2, 10).
			int num2 = 0;
			// Adds one row per loot entry, up to number. Each case reads the fields with suffix
			// k+1, so this path covers 15 loot entries. For k of 15 or more no case matches: no
			// spacers are added, the row gets no text or preview, and it goes in the slot right
			// after the previous row.
			for (int k = 0; k < TALVENOPart6Controller.getInstance().AdventureBossList[num].number; k++)
			{
				GameObject gameObject2 = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().BossChildItem);
				string text = string.Empty;
				string text2 = string.Empty;
				string text3 = string.Empty;
				Color color;
				switch (k)
				{
				case 0:
					// Case 0 anchors the loot area after the ten header slots: two spacers go to
					// slot 12 and 12 is returned. Each later case adds two spacers after num2 has
					// been incremented, so rows land on slots 12, 15, 18 and so on, row k at 12 +
					// 3k.
					num2 = CreateNullGameObject(2, 10);
					text = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemName1;
					text2 = TALVENOPart6Controller.getInstance().AdventureBossList[num].rarity1;
					text3 = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemDescription1;
					// The preview is added before the rarity check, so a row with empty rarity
					// text still gets its pet, skill or animation but no labels.
					CreateShow(TALVENOPart6Controller.getInstance().AdventureBossList[num].lootID1, gameObject2);
					break;
				case 1:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemName2;
					text2 = TALVENOPart6Controller.getInstance().AdventureBossList[num].rarity2;
					text3 = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemDescription2;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureBossList[num].lootID2, gameObject2);
					break;
				case 2:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemName3;
					text2 = TALVENOPart6Controller.getInstance().AdventureBossList[num].rarity3;
					text3 = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemDescription3;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureBossList[num].lootID3, gameObject2);
					break;
				case 3:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemName4;
					text2 = TALVENOPart6Controller.getInstance().AdventureBossList[num].rarity4;
					text3 = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemDescription4;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureBossList[num].lootID4, gameObject2);
					break;
				case 4:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemName5;
					text2 = TALVENOPart6Controller.getInstance().AdventureBossList[num].rarity5;
					text3 = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemDescription5;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureBossList[num].lootID5, gameObject2);
					break;
				case 5:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemName6;
					text2 = TALVENOPart6Controller.getInstance().AdventureBossList[num].rarity6;
					text3 = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemDescription6;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureBossList[num].lootID6, gameObject2);
					break;
				case 6:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemName7;
					text2 = TALVENOPart6Controller.getInstance().AdventureBossList[num].rarity7;
					text3 = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemDescription7;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureBossList[num].lootID7, gameObject2);
					break;
				case 7:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemName8;
					text2 = TALVENOPart6Controller.getInstance().AdventureBossList[num].rarity8;
					text3 = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemDescription8;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureBossList[num].lootID8, gameObject2);
					break;
				case 8:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemName9;
					text2 = TALVENOPart6Controller.getInstance().AdventureBossList[num].rarity9;
					text3 = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemDescription9;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureBossList[num].lootID9, gameObject2);
					break;
				case 9:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemName10;
					text2 = TALVENOPart6Controller.getInstance().AdventureBossList[num].rarity10;
					text3 = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemDescription10;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureBossList[num].lootID10, gameObject2);
					break;
				case 10:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemName11;
					text2 = TALVENOPart6Controller.getInstance().AdventureBossList[num].rarity11;
					text3 = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemDescription11;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureBossList[num].lootID11, gameObject2);
					break;
				case 11:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemName12;
					text2 = TALVENOPart6Controller.getInstance().AdventureBossList[num].rarity12;
					text3 = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemDescription12;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureBossList[num].lootID12, gameObject2);
					break;
				case 12:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemName13;
					text2 = TALVENOPart6Controller.getInstance().AdventureBossList[num].rarity13;
					text3 = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemDescription13;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureBossList[num].lootID13, gameObject2);
					break;
				case 13:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemName14;
					text2 = TALVENOPart6Controller.getInstance().AdventureBossList[num].rarity14;
					text3 = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemDescription14;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureBossList[num].lootID14, gameObject2);
					break;
				case 14:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemName15;
					text2 = TALVENOPart6Controller.getInstance().AdventureBossList[num].rarity15;
					text3 = TALVENOPart6Controller.getInstance().AdventureBossList[num].itemDescription15;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureBossList[num].lootID15, gameObject2);
					break;
				}
				// Labels and rarity colour are written only when the rarity text is non-empty;
				// otherwise the prefab's own texts stay.
				if (text2 != string.Empty)
				{
					// Starts fully transparent, so a rarity that matches none of RarityName[0] to
					// [2] is written but not visible.
					color = new Color(0f, 0f, 0f, 0f);
					if (string.Equals(text2, TALVENOPart6Controller.getInstance().RarityName[1]))
					{
						// In 0-255 terms, RarityName[1] gives (255, 190, 0), RarityName[0] gives
						// (255, 104, 0) and RarityName[2] gives grey (155, 155, 155), all fully
						// opaque.
						color.a = 1f;
						color.r = 1f;
						color.g = 0.74509805f;
						color.b = 0f;
					}
					else if (string.Equals(text2, TALVENOPart6Controller.getInstance().RarityName[0]))
					{
						color.a = 1f;
						color.r = 1f;
						color.g = 0.40784314f;
						color.b = 0f;
					}
					else if (string.Equals(text2, TALVENOPart6Controller.getInstance().RarityName[2]))
					{
						color.a = 1f;
						color.r = 0.60784316f;
						color.g = 0.60784316f;
						color.b = 0.60784316f;
					}
					// Row labels under child 0: child 0 gets the item name, child 1 the rarity
					// text and its colour, and child 2 the item description.
					gameObject2.transform.GetChild(0).transform.GetChild(0).GetComponent<MDSQYText>().text = text;
					gameObject2.transform.GetChild(0).transform.GetChild(1).GetComponent<MDSQYText>().text = text2;
					gameObject2.transform.GetChild(0).transform.GetChild(1).GetComponent<MDSQYText>().textColor = color;
					gameObject2.transform.GetChild(0).transform.GetChild(2).GetComponent<MDSQYText>().text = text3;
				}
				// The row is added, then placed at GetPos(num2); num2 then moves one slot past it,
				// which is where the next case's spacers start.
				scrollList.AddScrollItem(gameObject2);
				gameObject2.transform.position = scrollList.GetPos(num2);
				num2++;
			}
			// Set once the whole build is finished; the next create reads it to decide whether to
			// destroy this panel.
			bCreate = true;
		}
		// Runs on every call, after the build. It hides the scroll view's first child and all of
		// its descendants with the legacy SetActiveRecursively, recomputes the scroll height with
		// UpdateHeight(true) now that every item is in, and then parks the root at the out offset.
		menuList.transform.gameObject.transform.GetChild(0).transform.gameObject.SetActiveRecursively(false);
		menuList.UpdateHeight(true);
		menuList.transform.parent.position = ParentObj.transform.position + v3_OutPosition;
	}

	/// <summary>
	/// Adds num empty GameObjects to menuList as slot fillers and returns index + num as the slot
	/// for the caller's next item. Every filler is placed at GetPos(index + num), the same slot as
	/// that item. For example, (2, 13) puts both fillers at slot 15 and returns 15.
	/// </summary>
	private int CreateNullGameObject(int num, int index)
	{
		for (int i = 0; i < num; i++)
		{
			GameObject obj = new GameObject();
			menuList.AddScrollItem(obj);
			obj.transform.position = menuList.GetPos(index + num);
		}
		return index + num;
	}

	/// <summary>
	/// Mirrors CreateDungeons, but reads AdventureCommonList, uses its own cursor
	/// AdventureCommonListIndex and records AdventureCommonIndex. Its switch covers 20 loot
	/// entries, suffixes 1 to 20, so rows reach slot 12 + 3 × 19 = 69.
	/// </summary>
	private void CreateTiemDungeons(int CityID, bool bRefresh)
	{
		if (bCreate)
		{
			if (menuList.gameObject != null)
			{
				UnityEngine.Object.Destroy(menuList.gameObject.transform.parent.gameObject);
			}
			bCreate = false;
		}
		if (!bCreate)
		{
			int num = 0;
			// The same fresh scan as the boss path; it also clears and refills the shared IDlist.
			if (!bRefresh)
			{
				IDlist.Clear();
				AdventureCommonListIndex = 1;
				bool flag = false;
				for (int i = 0; i < TALVENOPart6Controller.getInstance().AdventureCommonList.Count; i++)
				{
					if (CityID == TALVENOPart6Controller.getInstance().AdventureCommonList[i].cityId)
					{
						IDlist.Add(i);
						if (!flag)
						{
							num = i;
							flag = true;
						}
					}
				}
			}
			else
			{
				// The same cycling rule as the boss path, using the common-mode cursor.
				num = (AdventureCommonListIndex < IDlist.Count) ? IDlist[AdventureCommonListIndex] : ((IDlist.Count > 0) ? IDlist[0] : 0);
				if (AdventureCommonListIndex < IDlist.Count - 1)
				{
					AdventureCommonListIndex++;
				}
				else
				{
					AdventureCommonListIndex = 0;
				}
			}
			// Recorded before building so that GetCommonIndex reports the entry now on screen.
			AdventureCommonIndex = num;
			TempAdventure = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().PartItem2);
			TempAdventure.transform.parent = ParentObj.transform;
			TALVENOScrollView scrollList = (menuList = TempAdventure.transform.GetChild(0).GetComponent<TALVENOScrollView>());
			// The same ten-slot header, filled from AdventureCommonList; the slot 9 title again
			// reads entry 0.
			for (int j = 0; j < 10; j++)
			{
				GameObject gameObject;
				if (j == 1)
				{
					gameObject = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().LootTitleItem);
					gameObject.transform.GetChild(0).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].introduce;
				}
				else if (j == 6)
				{
					gameObject = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().BossItem);
					TALVENOPetView talveNoPetView = TALVENOPetView.CreatePetView();
					talveNoPetView.IconID = TALVENOPart6Controller.getInstance().AdventureCommonList[num].monsterID;
					talveNoPetView.transform.parent = gameObject.transform.GetChild(1).gameObject.transform;
					talveNoPetView.transform.position = gameObject.transform.GetChild(1).gameObject.transform.position;
					gameObject.transform.GetChild(0).GetChild(7).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].introduce;
					gameObject.transform.GetChild(0).GetChild(0).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].cityName;
					gameObject.transform.GetChild(0).GetChild(2).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].floorName;
					gameObject.transform.GetChild(0).GetChild(1).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].BossName;
					gameObject.transform.GetChild(0).GetChild(3).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].description;
					gameObject.transform.GetChild(0).GetChild(4).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].gssupport;
					gameObject.transform.GetChild(0).GetChild(5).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].classsupport;
					gameObject.transform.GetChild(0).GetChild(6).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].teamsupport;
				}
				else if (j == 9)
				{
					gameObject = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().LootTitleItem);
					gameObject.transform.GetChild(0).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureCommonList[0].type;
				}
				else
				{
					gameObject = new GameObject();
				}
				scrollList.AddScrollItem(gameObject);
				gameObject.transform.position = scrollList.GetPos(j);
			}
			int num2 = 0;
			// Loot rows work as in the boss path, but k from 0 to 19 is matched here. Rows from k
			// = 20 on get no spacers, text or preview.
			for (int k = 0; k < TALVENOPart6Controller.getInstance().AdventureCommonList[num].number; k++)
			{
				GameObject gameObject2 = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().BossChildItem);
				string text = string.Empty;
				string text2 = string.Empty;
				string text3 = string.Empty;
				Color color;
				switch (k)
				{
				case 0:
					num2 = CreateNullGameObject(2, 10);
					text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemName1;
					text2 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].rarity1;
					text3 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemDescription1;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureCommonList[num].lootID1, gameObject2);
					break;
				case 1:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemName2;
					text2 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].rarity2;
					text3 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemDescription2;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureCommonList[num].lootID2, gameObject2);
					break;
				case 2:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemName3;
					text2 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].rarity3;
					text3 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemDescription3;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureCommonList[num].lootID3, gameObject2);
					break;
				case 3:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemName4;
					text2 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].rarity4;
					text3 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemDescription4;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureCommonList[num].lootID4, gameObject2);
					break;
				case 4:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemName5;
					text2 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].rarity5;
					text3 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemDescription5;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureCommonList[num].lootID5, gameObject2);
					break;
				case 5:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemName6;
					text2 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].rarity6;
					text3 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemDescription6;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureCommonList[num].lootID6, gameObject2);
					break;
				case 6:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemName7;
					text2 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].rarity7;
					text3 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemDescription7;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureCommonList[num].lootID7, gameObject2);
					break;
				case 7:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemName8;
					text2 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].rarity8;
					text3 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemDescription8;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureCommonList[num].lootID8, gameObject2);
					break;
				case 8:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemName9;
					text2 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].rarity9;
					text3 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemDescription9;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureCommonList[num].lootID9, gameObject2);
					break;
				case 9:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemName10;
					text2 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].rarity10;
					text3 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemDescription10;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureCommonList[num].lootID10, gameObject2);
					break;
				case 10:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemName11;
					text2 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].rarity11;
					text3 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemDescription11;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureCommonList[num].lootID11, gameObject2);
					break;
				case 11:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemName12;
					text2 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].rarity12;
					text3 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemDescription12;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureCommonList[num].lootID12, gameObject2);
					break;
				case 12:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemName13;
					text2 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].rarity13;
					text3 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemDescription13;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureCommonList[num].lootID13, gameObject2);
					break;
				case 13:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemName14;
					text2 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].rarity14;
					text3 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemDescription14;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureCommonList[num].lootID14, gameObject2);
					break;
				case 14:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemName15;
					text2 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].rarity15;
					text3 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemDescription15;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureCommonList[num].lootID15, gameObject2);
					break;
				case 15:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemName16;
					text2 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].rarity16;
					text3 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemDescription16;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureCommonList[num].lootID16, gameObject2);
					break;
				case 16:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemName17;
					text2 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].rarity17;
					text3 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemDescription17;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureCommonList[num].lootID17, gameObject2);
					break;
				case 17:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemName18;
					text2 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].rarity18;
					text3 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemDescription18;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureCommonList[num].lootID18, gameObject2);
					break;
				case 18:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemName19;
					text2 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].rarity19;
					text3 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemDescription19;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureCommonList[num].lootID19, gameObject2);
					break;
				case 19:
					num2 = CreateNullGameObject(2, num2);
					text = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemName20;
					text2 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].rarity20;
					text3 = TALVENOPart6Controller.getInstance().AdventureCommonList[num].itemDescription20;
					CreateShow(TALVENOPart6Controller.getInstance().AdventureCommonList[num].lootID20, gameObject2);
					break;
				}
				// The same rarity colours and label layout as the boss path.
				if (text2 != string.Empty)
				{
					color = new Color(0f, 0f, 0f, 0f);
					if (string.Equals(text2, TALVENOPart6Controller.getInstance().RarityName[1]))
					{
						color.a = 1f;
						color.r = 1f;
						color.g = 0.74509805f;
						color.b = 0f;
					}
					else if (string.Equals(text2, TALVENOPart6Controller.getInstance().RarityName[0]))
					{
						color.a = 1f;
						color.r = 1f;
						color.g = 0.40784314f;
						color.b = 0f;
					}
					else if (string.Equals(text2, TALVENOPart6Controller.getInstance().RarityName[2]))
					{
						color.a = 1f;
						color.r = 0.60784316f;
						color.g = 0.60784316f;
						color.b = 0.60784316f;
					}
					gameObject2.transform.GetChild(0).transform.GetChild(0).GetComponent<MDSQYText>().text = text;
					gameObject2.transform.GetChild(0).transform.GetChild(1).GetComponent<MDSQYText>().text = text2;
					gameObject2.transform.GetChild(0).transform.GetChild(1).GetComponent<MDSQYText>().textColor = color;
					gameObject2.transform.GetChild(0).transform.GetChild(2).GetComponent<MDSQYText>().text = text3;
				}
				scrollList.AddScrollItem(gameObject2);
				gameObject2.transform.position = scrollList.GetPos(num2);
				num2++;
			}
			bCreate = true;
		}
		// Runs after every build: hides the first child, refreshes the height and parks the root
		// at the out offset.
		menuList.transform.gameObject.transform.GetChild(0).transform.gameObject.SetActiveRecursively(false);
		menuList.UpdateHeight(true);
		menuList.transform.parent.position = ParentObj.transform.position + v3_OutPosition;
	}

	/// <summary>
	/// Maps the four IDs handled here to sprite animation names for PlayAnim; any other ID returns
	/// an empty string.
	/// </summary>
	private string GetAnimationName(int index)
	{
		string text = string.Empty;
		switch (index)
		{
		case 6001:
			text = "EU-(C23456)-48";
			break;
		case 6002:
			text = "EU-(C23456)-47";
			break;
		case 6003:
			text = "EU-(C23456)-49";
			break;
		case 7000:
			text = "EU-(H0-H10)-29";
			break;
		}
		return text;
	}

	/// <summary>
	/// Moves the panel root back to the out offset and clears bCreate without destroying the root.
	/// The next create, seeing bCreate false, builds a new panel next to this one instead of
	/// replacing it.
	/// </summary>
	public void ResetPos()
	{
		menuList.transform.parent.position = ParentObj.transform.position + v3_OutPosition;
		bCreate = false;
	}

	/// <summary>
	/// Chooses a loot row's preview by ID range. IDs 1 to 3000 or 5000 to 5003 get a pet view, 3104
	/// to 3275 a skill view, and 6001 and up an animation on the row's child 1/1 sprite. For
	/// example, 3200 gets a skill view, while 0, 3050 or 5500 match nothing and leave the preview
	/// slot as the prefab has it.
	/// </summary>
	public void CreateShow(int ID, GameObject obj)
	{
		if ((ID >= 1 && ID <= 3000) || (ID >= 5000 && ID <= 5003))
		{
			CreatePet(ID, obj);
		}
		else if (ID >= 3104 && ID <= 3275)
		{
			CreateSkill(ID, obj);
		}
		else if (ID >= 6001)
		{
			// An ID of 6001 or more that has no name in GetAnimationName, such as 6004, reaches
			// PlayAnim with an empty string.
			obj.transform.GetChild(1).transform.GetChild(1).GetComponent<TALVENOSprite>().PlayAnim(GetAnimationName(ID));
		}
	}

	/// <summary>
	/// Puts a pet view for ID under the row's child 1/0 at that child's position, then hides child
	/// 1/1, the sprite that CreateShow's animation branch plays on.
	/// </summary>
	public void CreatePet(int ID, GameObject obj)
	{
		TALVENOPetView talveNoPetView = TALVENOPetView.CreatePetView();
		talveNoPetView.IconID = ID;
		talveNoPetView.transform.parent = obj.transform.GetChild(1).transform.GetChild(0).gameObject.transform;
		talveNoPetView.transform.position = obj.transform.GetChild(1).transform.GetChild(0).gameObject.transform.position;
		obj.transform.GetChild(1).transform.GetChild(1).gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Places a skill view the same way as CreatePet and hides child 1/1 the same way. bStarActive
	/// is cleared before iconID is assigned.
	/// </summary>
	public void CreateSkill(int ID, GameObject obj)
	{
		TALVENOSkillView talveNoSkillView = TALVENOSkillView.CreateSkillView();
		talveNoSkillView.bStarActive = false;
		talveNoSkillView.iconID = ID;
		talveNoSkillView.transform.parent = obj.transform.GetChild(1).transform.GetChild(0).gameObject.transform;
		talveNoSkillView.transform.position = obj.transform.GetChild(1).transform.GetChild(0).gameObject.transform.position;
		obj.transform.GetChild(1).transform.GetChild(1).gameObject.SetActiveRecursively(false);
	}
}
