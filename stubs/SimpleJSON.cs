// Stand-in for the SimpleJSON library: Parse, this[key] and AsFloat, handed on to System.Text.Json.
// A missing key reads 0, as in SimpleJSON.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		readonly JsonElement element;
		readonly bool present;

		JSONNode(JsonElement element, bool present) { this.element = element; this.present = present; }

		public static JSONNode Parse(string json)
		{
			return new JSONNode(JsonDocument.Parse(json).RootElement, true);
		}

		public JSONNode this[string key]
		{
			get
			{
				JsonElement child = default(JsonElement);
				bool found = present && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out child);
				return found ? new JSONNode(child, true) : new JSONNode(default(JsonElement), false);
			}
		}

		public float AsFloat
		{
			get
			{
				float v;
				if (!present) return 0f;
				if (element.ValueKind == JsonValueKind.Number) return element.GetSingle();
				return element.ValueKind == JsonValueKind.String && float.TryParse(element.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f;
			}
		}
	}
}
