/*
 * Declares string-to-object conversion delegates and a struct pairing a name with a getter.
 */
namespace fastJSON {
    public delegate object Deserialize(string data);

    public delegate string Serialize(object data);

    internal struct Getters {
        public string Name;
        public Reflection.GenericGetter Getter;
    }
}
