// Stand-in for the SimpleJSON asset (JSON.Parse, JSONNode, JSONArray): only what CrossPromoController
// calls; the parsing is handed to System.Text.Json.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    /// <summary>
    /// Parses a JSON text into a JSONNode.
    /// </summary>
    public static class JSON
    {
        public static JSONNode Parse(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return new JSONNode(doc.RootElement.Clone());
            }
        }
    }

    /// <summary>
    /// One value of a parsed document. A missing key gives an empty node: null as a string, 0 as an int.
    /// </summary>
    public class JSONNode
    {
        protected readonly JsonElement element;

        public JSONNode(JsonElement element)
        {
            this.element = element;
        }

        public JSONNode this[string key]
        {
            get
            {
                JsonElement value;
                if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out value))
                {
                    return new JSONNode(value);
                }
                return new JSONNode(default(JsonElement));
            }
        }

        /// <summary>
        /// The text of a string, the raw text of any other value, null when missing or null.
        /// </summary>
        public string Value
        {
            get
            {
                switch (element.ValueKind)
                {
                    case JsonValueKind.String: return element.GetString();
                    case JsonValueKind.Undefined:
                    case JsonValueKind.Null: return null;
                    default: return element.GetRawText();
                }
            }
        }

        /// <summary>
        /// The value read as a number (a numeric string too) and truncated; 0 when it is none.
        /// </summary>
        public int AsInt
        {
            get
            {
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
            }
        }

        /// <summary>
        /// The value as an array; an empty one when it is not an array.
        /// </summary>
        public JSONArray AsArray
        {
            get { return new JSONArray(element); }
        }

        public static implicit operator string(JSONNode node)
        {
            return node == null ? null : node.Value;
        }
    }

    /// <summary>
    /// An array node: Count and the items by index.
    /// </summary>
    public class JSONArray : JSONNode
    {
        public JSONArray(JsonElement element) : base(element)
        {
        }

        public int Count
        {
            get { return element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0; }
        }

        public JSONNode this[int index]
        {
            get { return new JSONNode(element[index]); }
        }
    }
}
