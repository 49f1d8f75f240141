// Stand-in for Unity's UnityEngine.ContextMenu (engine not available here).

namespace UnityEngine
{
    // Lists a method in the editor's context menu of the script (there is no editor here).
    public sealed class ContextMenu : System.Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }
}
