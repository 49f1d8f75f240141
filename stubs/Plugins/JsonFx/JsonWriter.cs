// Stand-in for JsonFx's JsonFx.Json.JsonWriter (the library is not on a package registry); Newtonsoft.Json does the writing.
using Newtonsoft.Json;

namespace JsonFx.Json
{
    /// <summary>
    /// Writes an object's public fields and properties as compact JSON text; enums are written as
    /// their numbers.
    /// </summary>
    public class JsonWriter
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
