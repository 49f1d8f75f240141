
/// <summary>
/// Lazily creates one shared controller and offers static helpers that store a BattleData through
/// the SharedPrefs singleton and read it back.
/// </summary>
public class BattleDataController {
	private static BattleDataController dataCtrl;
	
	private BattleDataController (){
	}
	
	public static BattleDataController getInstance () {
		// Created on the first call, then the same instance is returned on every later call.
		if (dataCtrl == null) {
			dataCtrl = new BattleDataController ();
		}
		return dataCtrl;
	}

	public static void saveBattleData (BattleData data) {
		SharedPrefs sp = SharedPrefs.getInstance ();
		sp.saveValue (data, 3, true);
	}
	
	public static BattleData loadBattleData () {
		SharedPrefs sp = SharedPrefs.getInstance ();
		BattleData data = sp.loadBattle (true);
		return data;
	}
}
