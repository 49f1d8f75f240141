using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The list of the hero dungeons (adventure type 3), drawn like the regular dungeon list (see
/// TALVENOAdventureDungeonsListView). Made from the "TALVENOAdventureYXPView" prefab.
/// </summary>
public class TALVENOAdventureYXPView : TALVENOAdventureDungeonsListView
{
    const int CELL_IDENTIFIER = 4;

    protected override int CellIdentifier
    {
        get { return CELL_IDENTIFIER; }
    }

    protected override List<DungeonsUI> LoadDungeons()
    {
        return onApplicationLaunched.dungeonsController.getCommHeroDungoneList();
    }

    public void reloadYXPDungeonsListView()
    {
        ReloadDungeonsList();
    }

    public static TALVENOAdventureYXPView CreateYXPDungeonsListView()
    {
        return CreateListView<TALVENOAdventureYXPView>("TALVENOAdventureYXPView");
    }
}
