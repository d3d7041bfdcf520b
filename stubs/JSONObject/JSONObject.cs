// Stands in for the JSONObject library (a JSON reader). Written for this project from its callers:
// the game only builds one from a server reply (new JSONObject(string)) and reads it through its own
// jsoUtil, so only the reads jsoUtil needs are here. The parsing is handed on to System.Text.Json.
using System.Text.Json;

public class JSONObject
{
	private readonly JsonElement _element;

	/// <summary>Parses the text; text that is not JSON gives an empty object whose reads find nothing.</summary>
	public JSONObject(string json)
	{
		try {
			using (JsonDocument doc = JsonDocument.Parse(json ?? string.Empty)) {
				_element = doc.RootElement.Clone();
			}
		} catch (JsonException) {
		}
	}

	private JSONObject(JsonElement element)
	{
		_element = element;
	}

	/// <summary>The field of that name, or null when this is not an object or has no such field.</summary>
	public JSONObject this[string key]
	{
		get {
			JsonElement value;
			if (_element.ValueKind == JsonValueKind.Object && _element.TryGetProperty(key, out value)) {
				return new JSONObject(value);
			}
			return null;
		}
	}

	/// <summary>The element at that index, or null when this is not an array or the index is outside it.</summary>
	public JSONObject this[int index]
	{
		get {
			if (_element.ValueKind == JsonValueKind.Array && index >= 0 && index < _element.GetArrayLength()) {
				return new JSONObject(_element[index]);
			}
			return null;
		}
	}

	/// <summary>
	/// The value as text: a string without its quotes, a number or true/false as written, "" for null,
	/// and an object or array as its JSON text.
	/// </summary>
	public string str
	{
		get {
			switch (_element.ValueKind) {
			case JsonValueKind.String:
				return _element.GetString();
			case JsonValueKind.Undefined:
			case JsonValueKind.Null:
				return string.Empty;
			default:
				return _element.GetRawText();
			}
		}
	}
}
