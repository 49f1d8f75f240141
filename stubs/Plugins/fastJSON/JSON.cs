// Stand-in for fastJSON's fastJSON.JSON (the library is not on a package registry); Newtonsoft.Json does the parsing.
using Newtonsoft.Json;

namespace fastJSON
{
    /// <summary>
    /// Writes an object's public fields and properties as JSON text, and fills an object of the asked type from JSON text: public fields and properties are set by
    /// name, members missing from the text keep their defaults and names the type lacks are skipped.
    /// Malformed text throws.
    /// </summary>
    public sealed class JSON
    {
        public static readonly JSON Instance = new JSON();

        private readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            DateParseHandling = DateParseHandling.None,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MissingMemberHandling = MissingMemberHandling.Ignore
        };

        private JSON()
        {
        }

        public T ToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        public string ToJSON(object obj)
        {
            return JsonConvert.SerializeObject(obj, settings);
        }
    }
}
