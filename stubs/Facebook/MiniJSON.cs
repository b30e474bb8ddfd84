// Replacement for Facebook.MiniJSON: real JSON through System.Text.Json. Objects become
// Dictionary<string, object>, arrays List<object>, numbers long or double.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		/// <summary>
		/// A null argument throws ArgumentNullException here, since only JsonException is caught,
		/// whereas MiniJSON returns null for null.
		/// </summary>
		public static object Deserialize(string json)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
			}
			catch (JsonException) { return null; }
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object value) => JsonSerializer.Serialize(Plain(value));

		static object Plain(object value)
		{
			if (value is IDictionary d) return d.Keys.Cast<object>().ToDictionary(k => k.ToString(), k => Plain(d[k]));
			if (value is IEnumerable list && !(value is string)) return list.Cast<object>().Select(Plain).ToList();
			return value;
		}
	}
}
