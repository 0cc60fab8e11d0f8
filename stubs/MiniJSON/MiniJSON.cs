// Stand-in for the MiniJSON parser the plug-ins ship: hands on to System.Text.Json and gives
// Dictionary<string, object> / List<object> / long / double / bool / string / null; null for text that does not parse.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public static class MiniJSON
{
	public static object Deserialize(string _Json)
	{
		if (_Json == null) return null;
		try
		{
			using (JsonDocument _Doc = JsonDocument.Parse(_Json))
			{
				return Convert(_Doc.RootElement);
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	private static object Convert(JsonElement _E)
	{
		switch (_E.ValueKind)
		{
			case JsonValueKind.Object: return _E.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
			case JsonValueKind.Array: return _E.EnumerateArray().Select(Convert).ToList();
			case JsonValueKind.String: return _E.GetString();
			case JsonValueKind.Number: return _E.TryGetInt64(out long l) ? (object)l : _E.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}
}
