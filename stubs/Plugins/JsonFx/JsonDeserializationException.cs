// Stand-in for JsonFx's JsonFx.Json.JsonDeserializationException: thrown by the JsonReader stand-in on malformed JSON text.
using System;

namespace JsonFx.Json
{
    public class JsonDeserializationException : Exception
    {
        public JsonDeserializationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
