// Stand-in for the SimpleJSON parser: JSON.Parse, node[key] and AsInt, handing on to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON {
	public class JSONNode {
		readonly JsonElement element;

		internal JSONNode (JsonElement element) {
			this.element = element;
		}

		public JSONNode this [string key] =>
			new JSONNode (element.ValueKind == JsonValueKind.Object && element.TryGetProperty (key, out JsonElement value) ? value : default);

		// Like SimpleJSON, a number written as a string reads as that number, and anything else as 0.
		public int AsInt =>
			element.ValueKind == JsonValueKind.Number ? element.GetInt32 () : int.TryParse (element.ValueKind == JsonValueKind.String ? element.GetString () : null, out int value) ? value : 0;
	}

	public static class JSON {
		public static JSONNode Parse (string text) => new JSONNode (JsonDocument.Parse (text).RootElement);
	}
}
