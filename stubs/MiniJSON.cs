// Stand-in for the MiniJSON plug-in: Json.Deserialize hands the text on to System.Text.Json and gives
// back dictionaries for objects, lists for arrays, strings, long or double numbers, bools and null.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>The value the JSON text holds, or null when it is not JSON.</summary>
		public static object Deserialize(string json)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					return value(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object value(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = value(p.Value);
					return d;
				case JsonValueKind.Array:
					List<object> l = new List<object>();
					foreach (JsonElement i in e.EnumerateArray()) l.Add(value(i));
					return l;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long n;
					return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
