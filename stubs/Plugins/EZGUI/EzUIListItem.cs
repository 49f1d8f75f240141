// Stand-in for EZ GUI's UIListItem (the plug-in is not available here): a button in a scroll list, with its text object.
public class EzUIListItem : EzUIButton
{
    public EzSpriteText TextObj;
}
