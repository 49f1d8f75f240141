// Stand-in for Unity's UnityEngine.AddComponentMenu (engine not available here).

namespace UnityEngine
{
    // Where a script is listed in the editor's component menu (there is no editor here).
    public sealed class AddComponentMenu : System.Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
