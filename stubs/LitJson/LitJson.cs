// Stand-in for the LitJson library, written for this project: JsonMapper.ToObject hands the parsing to Newtonsoft.Json.
// Only the members the scripts call are here (JsonMapper.ToObject(string); JsonData [string], [int], Count, Keys, IsInt,
// explicit (int) and (string); JsonException), with LitJson's semantics:
//  - a JSON null (as a property value, array element or the root) is a C# null reference, so callers test `!= null`;
//  - an integer that fits in int is an int (IsInt), a larger one is a long, one with a fraction or exponent a double;
//  - a missing key throws KeyNotFoundException, [string]/Keys on a non-object and [int] on a non-array throw
//    InvalidOperationException, Count on a non-collection throws InvalidOperationException;
//  - (int) of anything but an int and (string) of anything but a string (null included) throw InvalidCastException;
//  - bad JSON, empty input or text after the value throws JsonException.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace LitJson
{
    public class JsonException : ApplicationException
    {
        public JsonException() { }
        public JsonException(string message) : base(message) { }
        public JsonException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class JsonData
    {
        enum Kind { Object, Array, String, Int, Long, Double, Boolean }

        readonly Kind kind;
        readonly Dictionary<string, JsonData> obj;
        readonly List<JsonData> list;
        readonly string str;
        readonly long num;     // Int and Long
        readonly double dbl;
        readonly bool boolean;

        JsonData(Kind kind) { this.kind = kind; }
        JsonData(Dictionary<string, JsonData> obj) : this(Kind.Object) { this.obj = obj; }
        JsonData(List<JsonData> list) : this(Kind.Array) { this.list = list; }
        JsonData(string str) : this(Kind.String) { this.str = str; }
        JsonData(long num) : this(num >= int.MinValue && num <= int.MaxValue ? Kind.Int : Kind.Long) { this.num = num; }
        JsonData(double dbl) : this(Kind.Double) { this.dbl = dbl; }
        JsonData(bool boolean) : this(Kind.Boolean) { this.boolean = boolean; }

        public bool IsInt { get { return kind == Kind.Int; } }

        public int Count
        {
            get
            {
                if (kind == Kind.Object) return obj.Count;
                if (kind == Kind.Array) return list.Count;
                throw new InvalidOperationException("Instance of JsonData is not a collection");
            }
        }

        public ICollection<string> Keys { get { return EnsureObject().Keys; } }

        public JsonData this[string prop_name]
        {
            get
            {
                Dictionary<string, JsonData> d = EnsureObject();
                JsonData value;
                if (prop_name == null) throw new ArgumentNullException("prop_name");
                if (!d.TryGetValue(prop_name, out value))
                    throw new KeyNotFoundException("The given key '" + prop_name + "' was not present in the JsonData object");
                return value;
            }
        }

        public JsonData this[int index]
        {
            get
            {
                if (kind != Kind.Array) throw new InvalidOperationException("Instance of JsonData is not a list");
                return list[index];   // ArgumentOutOfRangeException when out of range, as in LitJson
            }
        }

        public static explicit operator int(JsonData data)
        {
            if (data == null || data.kind != Kind.Int)
                throw new InvalidCastException("Instance of JsonData doesn't hold an int");
            return (int)data.num;
        }

        public static explicit operator string(JsonData data)
        {
            if (data == null || data.kind != Kind.String)
                throw new InvalidCastException("Instance of JsonData doesn't hold a string");
            return data.str;
        }

        Dictionary<string, JsonData> EnsureObject()
        {
            if (kind != Kind.Object) throw new InvalidOperationException("Instance of JsonData is not a dictionary");
            return obj;
        }

        // Builds the value at the reader's current token (already read); leaves the reader on the value's last token.
        internal static JsonData Read(JsonTextReader reader)
        {
            switch (reader.TokenType)
            {
                case JsonToken.StartObject:
                {
                    Dictionary<string, JsonData> d = new Dictionary<string, JsonData>();
                    while (Next(reader) != JsonToken.EndObject)
                    {
                        string key = (string)reader.Value;   // PropertyName: Newtonsoft throws on anything else
                        Next(reader);
                        d[key] = Read(reader);               // a repeated key keeps the last value, as in LitJson
                    }
                    return new JsonData(d);
                }
                case JsonToken.StartArray:
                {
                    List<JsonData> l = new List<JsonData>();
                    while (Next(reader) != JsonToken.EndArray)
                        l.Add(Read(reader));
                    return new JsonData(l);
                }
                case JsonToken.String: return new JsonData((string)reader.Value);
                case JsonToken.Boolean: return new JsonData((bool)reader.Value);
                case JsonToken.Float: return new JsonData((double)reader.Value);
                case JsonToken.Integer:
                    if (reader.Value is long) return new JsonData((long)reader.Value);
                    // beyond long: LitJson falls back to double
                    return new JsonData(double.Parse(reader.Value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture));
                case JsonToken.Null:
                case JsonToken.Undefined:
                    return null;
                default:
                    throw new JsonException("Invalid token '" + reader.TokenType + "' in input string");
            }
        }

        // Reads the next token that is not a comment (LitJson allows comments); end of input inside a value is an error.
        internal static JsonToken Next(JsonTextReader reader)
        {
            do
            {
                if (!reader.Read()) throw new JsonException("Input doesn't evaluate to proper JSON text");
            } while (reader.TokenType == JsonToken.Comment);
            return reader.TokenType;
        }
    }

    public class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            if (json == null) throw new ArgumentNullException("json");
            try
            {
                using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
                {
                    reader.DateParseHandling = DateParseHandling.None;     // date-like strings stay strings
                    reader.FloatParseHandling = FloatParseHandling.Double;
                    reader.MaxDepth = null;
                    JsonData.Next(reader);
                    JsonData result = JsonData.Read(reader);
                    while (reader.Read())
                        if (reader.TokenType != JsonToken.Comment)
                            throw new JsonException("Unexpected text after the JSON value");
                    return result;
                }
            }
            catch (Newtonsoft.Json.JsonException e)   // JsonReaderException: bad JSON
            {
                throw new JsonException(e.Message, e);
            }
        }
    }
}
