// Stand-in for Unity's UnityEngine.KeyCode (engine not available here).

namespace UnityEngine
{
    /// <summary>
    /// Members are numbered 0, 1, 2 ... in order here, while Unity's carry fixed key values, so int
    /// casts differ.
    /// </summary>
    public enum KeyCode
    {
        None,
        Escape,
        Space,
        Plus,
        Minus,
        Alpha0,
        Alpha1,
        Alpha2,
        Alpha3,
        Alpha4,
        Alpha5,
        Alpha6,
        Alpha7,
        Alpha8,
        Alpha9,
        A,
        B,
        E,
        K,
        N,
        O,
        Q,
        R,
        S,
        T,
        V,
        W,
        Y
    }
}
