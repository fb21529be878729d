// Stand-in for SimpleJSON (no registry serves it): the members the game calls, handing the
// parsing to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return new JSONNode(JsonDocument.Parse(aJSON).RootElement);
		}
	}

	public class JSONNode
	{
		protected readonly JsonElement element;

		internal JSONNode(JsonElement element)
		{
			this.element = element;
		}

		/// <summary>Null when the key is absent.</summary>
		public JSONNode this[string aKey]
		{
			get { return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out JsonElement value) ? new JSONNode(value) : null; }
		}

		public JSONArray AsArray
		{
			get { return element.ValueKind == JsonValueKind.Array ? new JSONArray(element) : null; }
		}

		public static implicit operator string(JSONNode d)
		{
			return d == null ? null : d.element.ValueKind == JsonValueKind.String ? d.element.GetString() : d.element.GetRawText();
		}
	}

	public class JSONArray : JSONNode, IEnumerable<JSONNode>
	{
		internal JSONArray(JsonElement array) : base(array)
		{
		}

		public IEnumerator<JSONNode> GetEnumerator()
		{
			foreach(JsonElement item in element.EnumerateArray())
			{
				yield return new JSONNode(item);
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
