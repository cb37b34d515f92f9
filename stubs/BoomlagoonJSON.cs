// Plain stand-in for Boomlagoon JSON (namespace Boomlagoon.JSON): a JSON object read with System.Text.Json.
// Parse gives null when the text is not a JSON object; GetString gives null when the key holds no string.
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public class JSONObject
    {
        private readonly JsonElement root;

        private JSONObject(JsonElement root)
        {
            this.root = root;
        }

        public static JSONObject Parse(string jsonString)
        {
            if (string.IsNullOrEmpty(jsonString))
                return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(jsonString))
                {
                    if (doc.RootElement.ValueKind != JsonValueKind.Object)
                        return null;
                    return new JSONObject(doc.RootElement.Clone());
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public string GetString(string key)
        {
            if (root.TryGetProperty(key, out JsonElement value) && value.ValueKind == JsonValueKind.String)
                return value.GetString();
            return null;
        }
    }
}
