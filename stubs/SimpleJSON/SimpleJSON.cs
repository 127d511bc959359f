// Stands in for the SimpleJSON package: JSON.Parse and JSONNode as the Facebook actions read them,
// handing on to System.Text.Json. A missing key or index gives a node whose string is null.
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON) { return new JSONNode(JsonNode.Parse(aJSON)); }
	}

	public class JSONNode
	{
		readonly JsonNode node;
		internal JSONNode(JsonNode n) { node = n; }

		public JSONNode this[string aKey] { get { return new JSONNode(node is JsonObject o && o.TryGetPropertyValue(aKey, out JsonNode v) ? v : null); } }
		public JSONNode this[int aIndex] { get { return new JSONNode(node is JsonArray a && aIndex >= 0 && aIndex < a.Count ? a[aIndex] : null); } }
		public int Count { get { return node is JsonArray a ? a.Count : node is JsonObject o ? o.Count : 0; } }
		public string Value { get { return node is JsonValue v ? (v.TryGetValue(out string s) ? s : v.ToJsonString()) : ""; } }

		public static implicit operator string(JSONNode d) { return d == null || d.node == null ? null : d.Value; }
	}
}
