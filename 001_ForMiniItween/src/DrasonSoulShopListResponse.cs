/*
 * Turns a compact shop list reply into readable entries: a one-element olh sets
 * DragonSoulManager's current dragon soul count, and each int row of shop becomes a
 * DragonSoulShopListData.
 */
using System.Collections.Generic;

public class DragonSoulShopListData{
	public const int STATUS_OPEN = 1;
	public const int STATUS_CLOSE = 2;
	public const int STATUS_ALLWAYS_OPEN = 3;
	
	public int		ShopItemId;
	public int		MonsterNum;
	public int		ShopItemStatus;
	public long		ShopItemStartTime;
	public long		ShopItemEndTime;
	public int		DragonSoulCount;
	
	public string	leftTime;
	
	public DragonSoulShopListData(int[] od){
		// Only a row of exactly six ints is unpacked; any other row leaves every field at 0. The
		// start and end times are widened from int to long.
		if(od != null && od.Length == 6){
			ShopItemId = od[0];
			MonsterNum = od[1];
			ShopItemStatus = od[2];
			ShopItemStartTime = od[3];
			ShopItemEndTime = od[4];
			DragonSoulCount = od[5];
		}
	}
}

public class HardToReadDragonSoulShopList{
	public int[] olh;
	public int[][] shop;
}

public class DrasonSoulShopListResponse : Response {
	
	public HardToReadDragonSoulShopList data;
	
	public List<DragonSoulShopListData> EasyData;
	
	public DrasonSoulShopListResponse ()
	{
	}
	public override void handleResponse ()
	{
		if(data != null){
			if(data.olh != null && data.olh.Length == 1){
				DragonSoulManager.getInstance().curDragonSoul = data.olh[0];
			}
			
			if(data.shop != null){
				EasyData = new List<DragonSoulShopListData>();
				
				int size = data.shop.GetLength(0);
				for(int i=0;i< size; i++){
				
					// Rows keep their order, and a malformed row still adds an entry whose fields
					// are all 0.
					EasyData.Add(new DragonSoulShopListData(data.shop[i]));
				
				}
			}
		}
	}
}
