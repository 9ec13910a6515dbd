// Stand-in for the SimpleJSON library: read-only JSON nodes backed by System.Text.Json.
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        // Null, empty or invalid text gives the missing node, so callers may index it freely.
        public static JSONNode Parse(string text)
        {
            if (string.IsNullOrEmpty(text)) return JSONNode.Missing;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(text))
                {
                    return new JSONNode(doc.RootElement.Clone());
                }
            }
            catch (JsonException)
            {
                return JSONNode.Missing;
            }
        }
    }

    public class JSONNode
    {
        // A default JsonElement has ValueKind Undefined and stands for a missing node.
        internal static readonly JSONNode Missing = new JSONNode(default(JsonElement));
        private readonly JsonElement e;

        internal JSONNode(JsonElement e)
        {
            this.e = e;
        }

        public int Count
        {
            get
            {
                if (e.ValueKind == JsonValueKind.Array) return e.GetArrayLength();
                return e.ValueKind == JsonValueKind.Object ? e.EnumerateObject().Count() : 0;
            }
        }

        public JSONNode this[int i]
        {
            get
            {
                if (e.ValueKind != JsonValueKind.Array || i < 0 || i >= e.GetArrayLength()) return Missing;
                return new JSONNode(e[i]);
            }
        }

        public JSONNode this[string key]
        {
            get
            {
                JsonElement v;
                if (e.ValueKind != JsonValueKind.Object || key == null || !e.TryGetProperty(key, out v)) return Missing;
                return new JSONNode(v);
            }
        }

        /// <summary>
        /// The cast to string is explicit here, so callers must write (string)node; SimpleJSON
        /// itself converts a node to string implicitly.
        /// </summary>
        public static explicit operator string(JSONNode n)
        {
            if (n == null) return null;
            switch (n.e.ValueKind)
            {
                case JsonValueKind.String: return n.e.GetString();
                case JsonValueKind.Null:
                case JsonValueKind.Undefined: return null;
                default: return n.e.GetRawText();
            }
        }
    }
}
