// Stand-in for fastJSON's internal fastJSON.Reflection class: only the GenericGetter delegate that the game's fastJSON/fastJSONTypes.cs names.
namespace fastJSON
{
    internal sealed class Reflection
    {
        public delegate object GenericGetter(object obj);
    }
}
