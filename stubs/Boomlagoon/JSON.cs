// Replacement for Boomlagoon.JSON: real JSON parsing through System.Text.Json. Parse answers null
// for text that isn't an object (or array); GetString answers a string value, or the raw text of
// any other value, or null for a missing key.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Boomlagoon.JSON
{
	public class JSONValue
	{
		readonly JsonElement element;
		internal JSONValue(JsonElement element) { this.element = element; }
		public override string ToString() => element.GetRawText();
	}

	public class JSONObject
	{
		readonly JsonElement element;
		JSONObject(JsonElement element) { this.element = element; }

		public static JSONObject Parse(string jsonString)
		{
			JsonElement? e = Read(jsonString);
			return e?.ValueKind == JsonValueKind.Object ? new JSONObject(e.Value) : null;
		}

		internal static JsonElement? Read(string text)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(text ?? string.Empty)) return doc.RootElement.Clone();
			}
			catch (JsonException) { return null; }
		}

		public string GetString(string key)
		{
			if (!element.TryGetProperty(key, out JsonElement v) || v.ValueKind == JsonValueKind.Null) return null;
			return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
		}

		public override string ToString() => element.GetRawText();
	}

	public class JSONArray
	{
		readonly List<JSONValue> values;
		JSONArray(List<JSONValue> values) { this.values = values; }

		public static JSONArray Parse(string jsonString)
		{
			JsonElement? e = JSONObject.Read(jsonString);
			return e?.ValueKind == JsonValueKind.Array ? new JSONArray(e.Value.EnumerateArray().Select(v => new JSONValue(v)).ToList()) : null;
		}

		public int Length => values.Count;
		public JSONValue this[int index] => values[index];
	}
}
