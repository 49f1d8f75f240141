/*
 * Fills one row of the auction list. Create instantiates the row prefab from the part 4
 * controller. Init then takes an AuctionDetail, shows the coin or gem icon and builds a book or
 * pet icon under PosObj. It also sets the name, type, time band and price labels. Start replaces
 * the label texts and the TypeName and TimeState arrays with localized strings, and OnEnable
 * reapplies the currency icon from the stored data whenever the row is re-enabled.
 */
using System;
using System.Text;
using UnityEngine;

public class AuctionShop : MonoBehaviour {

    public MDSQYText NameItem;
    public MDSQYText TypeItem;
    public MDSQYText TimeItem;
    public MDSQYText PriceItem;
    public MDSQYText OtherPlayerName;
    public MDSQYText Time;
    public MDSQYText TempName;
    public GameObject PosObj;
    public GameObject Go_Cash_Gem;
    public GameObject Go_Cash_Coin;
    public string[] TypeName;
    public string[] TimeState;
    private AuctionDetail mAuctionData = null;

    void Start()
    {
        Time.text = StringsController.GetString(2102);
        TempName.text = StringsController.GetString(2103);
        // TypeName takes strings from ID 2104 upward and TimeState from ID 2106 upward, one per
        // existing element. The array lengths set on the prefab therefore decide how many strings
        // are loaded.
        int index = 2104;
		for(int i=0; i<TypeName.Length; i++)
			TypeName[i] = StringsController.GetString(index + i);
        index = 2106;
        for(int i=0; i<TimeState.Length; i++)
            TimeState[i] = StringsController.GetString(index + i);
    }

    public static AuctionShop Create()
    {
        GameObject obj = (GameObject)Instantiate(TALVENOPart4Controller.Instance.AuctionItem);
        AuctionShop AShop = obj.GetComponent<AuctionShop>();
        return AShop;
    }

    void OnEnable()
    {
        if (mAuctionData != null)
        {
            if (mAuctionData.cashType == 1)
            {
                Go_Cash_Coin.SetActive(true);
                Go_Cash_Gem.SetActive(false);
            }
            else
            {
                Go_Cash_Coin.SetActive(false);
                Go_Cash_Gem.SetActive(true);
            }
        }
    }

    public void Init(AuctionDetail AuctionData)
    {
        if (AuctionData != null)
        {
            mAuctionData = AuctionData;
            if (AuctionData.cashType == 1)
            {
                Go_Cash_Coin.SetActive(true);
                Go_Cash_Gem.SetActive(false);
            }
            else
            {
                Go_Cash_Coin.SetActive(false);
                Go_Cash_Gem.SetActive(true);
            }
        }

        if (AuctionData == null)
            return;

        int Type;
        // Numbers in [3000, 5000) become book views (Type 1) and all others pet views (Type 0);
        // Type is the index into TypeName.
        if (AuctionData.detail.pet_num >= 3000 && AuctionData.detail.pet_num < 5000)
        {
            TALVENOBookView j0 = TALVENOBookView.CreateBookView();
            j0.bookID = AuctionData.detail.pet_num;
            j0.skillName = onApplicationLaunched.skillController.getSkill(AuctionData.detail.pet_num).name;
            j0.skillType = onApplicationLaunched.skillController.getSkill(AuctionData.detail.pet_num).booktype;
            j0.transform.parent = PosObj.transform;
            j0.transform.position = PosObj.transform.position;
            NameItem.text = onApplicationLaunched.skillController.getSkill(AuctionData.detail.pet_num).name;
            Type = 1;
        }
        else
        {
            TALVENOPetView _pet = TALVENOPetView.CreatePetView();
            _pet.IconID = AuctionData.detail.pet_num;
            _pet.transform.parent = PosObj.transform;
            _pet.transform.position = PosObj.transform.position;
            // The pet bonus is the sum of pet_add; for example, {2, 3, 1} shows 6. With a null
            // array, no bonus is shown.
            if (AuctionData.detail.pet_add != null)
            {
                int num = 0;
                for (int i = 0; i < AuctionData.detail.pet_add.Length; i++)
                {
                    num += AuctionData.detail.pet_add[i];
                }
                _pet.AddNum = num;
                _pet.addNumEffect = true;
            }
            _pet.Level = AuctionData.detail.pet_level;
            _pet.levelActive = true;
            NameItem.text = onApplicationLaunched.petController.getPetDataFromNum(AuctionData.detail.pet_num).name;
            Type = 0;
        }
		// The auction span is split into thirds with integer division. Example: start 0 and end
		// 301 give t = 100. A leftTime of 250 is state 0 and 150 is state 1, while 100, 0 or 301
		// all fall to state 2.
		long dt = AuctionData.endTime - AuctionData.startTime;
		long t = dt / 3;
		int State;
		if(AuctionData.leftTime > t*2 && AuctionData.leftTime <= t*3)
			State = 0;
		else if(AuctionData.leftTime > t && AuctionData.leftTime <= t*2)
			State = 1;
		else
			State = 2;
		
		// The bidder's name is filled in only once someone has bid; otherwise the label keeps its
		// prefab text and the floor price is shown.
		if(AuctionData.price > 0)
			OtherPlayerName.text = AuctionData.uname + ":";
		TypeItem.text =	TypeName[Type];
        TimeItem.text = TimeState[State];
		if(AuctionData.price > 0)
			PriceItem.text = AuctionData.price.ToString();
		else
            PriceItem.text = AuctionData.floorPrice.ToString();
    }
}
