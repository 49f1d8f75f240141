/*
 * Parameterless void callback, shaped like global Task but a distinct type.
 */
namespace PVP2 {
    public delegate void m_Task();
}
