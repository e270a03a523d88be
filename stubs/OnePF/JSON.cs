// Replacement for the billing plugin's JSON class (OnePF.JSON), on Newtonsoft.Json. A missing key
// reads as 0, false, "", an empty object or an empty array; new JSON("") serializes to "".
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace OnePF
{
    public class JSON
    {
        readonly JObject fields;

        public JSON(string text)
        {
            fields = string.IsNullOrEmpty(text) ? null : JObject.Parse(text);
        }

        JSON(JObject fields) { this.fields = fields; }

        public string serialized { get { return fields == null ? string.Empty : fields.ToString(Formatting.None); } }

        JToken Get(string key) { return fields == null ? null : fields[key]; }

        public int ToInt(string key) { JToken value = Get(key); return value == null ? 0 : value.Value<int>(); }

        public bool ToBoolean(string key) { JToken value = Get(key); return value != null && value.Value<bool>(); }

        public string ToString(string key) { JToken value = Get(key); return value == null ? string.Empty : value.Value<string>(); }

        public JSON ToJSON(string key) { return new JSON(Get(key) as JObject ?? new JObject()); }

        public T[] ToArray<T>(string key)
        {
            JArray items = Get(key) as JArray ?? new JArray();
            if (typeof(T) == typeof(JSON)) return items.Select(item => (T)(object)new JSON((JObject)item)).ToArray();
            return items.ToObject<T[]>();
        }

        public override bool Equals(object other) { return other is JSON json && json.serialized == serialized; }

        public override int GetHashCode() { return serialized.GetHashCode(); }

        public override string ToString() { return serialized; }
    }
}
