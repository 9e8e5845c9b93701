// A small stand-in for MiniJSON, which no registry serves: it hands on to System.Text.Json.
// Objects decode to Hashtable, arrays to ArrayList, numbers to double.
using System.Collections;
using System.Text.Json;

public class MiniJSON
{
	public static string jsonEncode(object json)
	{
		return JsonSerializer.Serialize(json);
	}

	public static object jsonDecode(string json)
	{
		return Read(JsonDocument.Parse(json).RootElement);
	}

	static object Read(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				var table = new Hashtable();
				foreach (var p in e.EnumerateObject()) table[p.Name] = Read(p.Value);
				return table;
			case JsonValueKind.Array:
				var list = new ArrayList();
				foreach (var x in e.EnumerateArray()) list.Add(Read(x));
				return list;
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}
}
