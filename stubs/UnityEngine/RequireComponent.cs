// Stand-in for Unity's UnityEngine.RequireComponent (engine not available here).

namespace UnityEngine
{
    // AddComponent adds the named components first when the object lacks them.
    public sealed class RequireComponent : System.Attribute
    {
        public System.Type m_Type0;
        public System.Type m_Type1;

        public RequireComponent(System.Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }

        public RequireComponent(System.Type requiredComponent, System.Type requiredComponent2)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
        }
    }
}
