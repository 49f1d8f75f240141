// Stand-in for JsonFx's JsonFx.Json.JsonReader (the library is not on a package registry); Newtonsoft.Json does the parsing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using Newtonsoft.Json;

namespace JsonFx.Json
{
    /// <summary>
    /// Reads JSON text. Into a type: public fields and properties are set by name, members missing
    /// from the text or null in it keep their defaults and names the type lacks are skipped. Without a type:
    /// objects come back as Dictionary&lt;string, object&gt;, arrays as object[], whole numbers as
    /// int where they fit (else long, else double), other numbers as double.
    /// </summary>
    public class JsonReader
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            DateParseHandling = DateParseHandling.None,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            // null leaves a member as it is: JsonFx reads null into an int as 0 (AllowNullValueTypes)
            NullValueHandling = NullValueHandling.Ignore
        };

        public static T Deserialize<T>(string value)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(value, Settings);
            }
            catch (JsonException ex)
            {
                throw new JsonDeserializationException(ex.Message, ex);
            }
        }

        public static object Deserialize(string value)
        {
            try
            {
                using (JsonTextReader reader = new JsonTextReader(new StringReader(value)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    if (!reader.Read())
                    {
                        return null;
                    }
                    object result = ReadValue(reader);
                    if (reader.Read())
                    {
                        throw new JsonDeserializationException("Unexpected " + reader.TokenType + " after the end of the JSON value.", null);
                    }
                    return result;
                }
            }
            catch (JsonException ex)
            {
                throw new JsonDeserializationException(ex.Message, ex);
            }
        }

        private static object ReadValue(JsonTextReader reader)
        {
            switch (reader.TokenType)
            {
                case JsonToken.StartObject:
                    Dictionary<string, object> obj = new Dictionary<string, object>();
                    while (Next(reader) != JsonToken.EndObject)
                    {
                        string name = (string)reader.Value;
                        Next(reader);
                        obj[name] = ReadValue(reader);
                    }
                    return obj;
                case JsonToken.StartArray:
                    List<object> list = new List<object>();
                    while (Next(reader) != JsonToken.EndArray)
                    {
                        list.Add(ReadValue(reader));
                    }
                    return list.ToArray();
                case JsonToken.Integer:
                    if (reader.Value is BigInteger)
                    {
                        return (double)(BigInteger)reader.Value;
                    }
                    long number = (long)reader.Value;
                    if (number >= int.MinValue && number <= int.MaxValue)
                    {
                        return (int)number;
                    }
                    return number;
                case JsonToken.Float:
                case JsonToken.String:
                case JsonToken.Boolean:
                case JsonToken.Null:
                    return reader.Value;
                default:
                    throw new JsonDeserializationException("Unexpected " + reader.TokenType + " in JSON text.", null);
            }
        }

        private static JsonToken Next(JsonTextReader reader)
        {
            if (!reader.Read())
            {
                throw new JsonDeserializationException("The JSON text ends before the value is complete.", null);
            }
            return reader.TokenType;
        }
    }
}
