// Stand-in for JSONObject (Defective Studios, global namespace), read over System.Text.Json.
// Only what StartMain.bindServerTime and WWWNetwork.GetJsonField use: parse a string, index by key
// or position, and read a value's text through str. A missing key or index gives null.
using System.Text.Json;
using System.Text.Json.Nodes;

public class JSONObject
{
	/// <summary>The text of a string value, or of a number; null for anything else.</summary>
	public string str;

	private readonly JsonNode node;

	public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
		: this(TryParse(str))
	{
	}

	private JSONObject(JsonNode node)
	{
		this.node = node;
		if (node is JsonValue value)
		{
			if (value.GetValueKind() == JsonValueKind.String)
			{
				str = value.GetValue<string>();
			}
			else if (value.GetValueKind() == JsonValueKind.Number)
			{
				str = value.ToJsonString();
			}
		}
	}

	private static JsonNode TryParse(string text)
	{
		try
		{
			return JsonNode.Parse(text ?? string.Empty);
		}
		catch (JsonException)
		{
			return null;
		}
	}

	public JSONObject this[string index]
	{
		get { return GetField(index); }
	}

	public JSONObject this[int index]
	{
		get
		{
			if (node is JsonArray array && index >= 0 && index < array.Count)
			{
				return new JSONObject(array[index]);
			}
			return null;
		}
	}

	public JSONObject GetField(string name)
	{
		if (node is JsonObject obj && name != null && obj.TryGetPropertyValue(name, out JsonNode child))
		{
			return new JSONObject(child);
		}
		return null;
	}
}
