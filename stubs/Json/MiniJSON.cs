// Stand-in for MiniJSON.Json, handing on to Newtonsoft.Json: Deserialize gives Dictionary<string,object>,
// List<object>, string, long, double, bool or null (null for text that is not JSON), as MiniJSON does.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                var reader = new JsonTextReader(new System.IO.StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double };
                return Plain(JToken.ReadFrom(reader));
            }
            catch (JsonException) { return null; }
        }

        public static string Serialize(object obj) { return JsonConvert.SerializeObject(obj); }

        static object Plain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object: return ((JObject)token).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
                case JTokenType.Array: return token.Select(Plain).ToList();
                // An integer too big for a long comes back here as a double; MiniJSON's own parser
                // gives 0 for it.
                case JTokenType.Integer: return ((JValue)token).Value is long l ? l : (object)token.ToObject<double>();
                case JTokenType.Float: return token.ToObject<double>();
                case JTokenType.Boolean: return token.ToObject<bool>();
                case JTokenType.Null: case JTokenType.Undefined: return null;
                default: return token.ToString();
            }
        }
    }
}
