using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The list of the heavens dungeons (adventure type 2), drawn like the regular dungeon list (see
/// TALVENOAdventureDungeonsListView). Made from the "TALVENOAdventureTJPView" prefab.
/// </summary>
public class TALVENOAdventureTJPView : TALVENOAdventureDungeonsListView
{
    const int CELL_IDENTIFIER = 3;

    protected override int CellIdentifier
    {
        get { return CELL_IDENTIFIER; }
    }

    protected override List<DungeonsUI> LoadDungeons()
    {
        return onApplicationLaunched.dungeonsController.getCommHeavensDungoneList();
    }

    public void reloadTJPDungeonsListView()
    {
        ReloadDungeonsList();
    }

    public static TALVENOAdventureTJPView CreateTJPDungeonsListView()
    {
        return CreateListView<TALVENOAdventureTJPView>("TALVENOAdventureTJPView");
    }
}
