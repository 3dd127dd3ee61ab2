// Replacement of SimpleJSON (outside code, not served by NuGet), written from SaveManager's calls
// and handing the JSON work on to System.Text.Json: Parse, keys, AsInt/AsBool/AsDouble, ToString.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		/// <summary>The parsed node, or null where nothing parses.</summary>
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrEmpty(aJSON)) return null;
			try
			{
				JsonNode node = JsonNode.Parse(aJSON);
				return node == null ? null : new JSONNode(node, null, null);
			}
			catch (JsonException)
			{
				return null;
			}
		}
	}

	public class JSONNode
	{
		JsonNode node;
		readonly JsonObject parent;
		readonly string key;

		internal JSONNode(JsonNode node, JsonObject parent, string key) { this.node = node; this.parent = parent; this.key = key; }

		/// <summary>A missing key gives a node that compares equal to null; writing through it adds the key.</summary>
		public JSONNode this[string aKey]
		{
			get
			{
				JsonObject obj = node as JsonObject;
				return new JSONNode(obj != null && obj.ContainsKey(aKey) ? obj[aKey] : null, obj, aKey);
			}
		}

		public int AsInt
		{
			get { int v; return int.TryParse(Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : (int)AsDouble; }
			set { Set(JsonValue.Create(value)); }
		}

		public double AsDouble
		{
			get { double v; return double.TryParse(Text, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0; }
			set { Set(JsonValue.Create(value)); }
		}

		public bool AsBool
		{
			get { bool v; return bool.TryParse(Text, out v) ? v : AsDouble != 0; }
			set { Set(JsonValue.Create(value)); }
		}

		string Text { get { return node is JsonValue ? node.ToString() : null; } }

		void Set(JsonNode value)
		{
			node = value;
			if (parent != null) parent[key] = value;
		}

		public override string ToString() { return node == null ? "" : node.ToJsonString(); }

		public static bool operator ==(JSONNode a, object b)
		{
			if (b == null) return a is null || a.node == null;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b) { return !(a == b); }

		public override bool Equals(object obj) { return this == obj; }

		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public class JSONClass : JSONNode
	{
		public JSONClass() : base(new JsonObject(), null, null) { }
	}
}
