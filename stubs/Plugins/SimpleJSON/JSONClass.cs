/*
 * Stand-in for SimpleJSON's JSONClass: a JSON object whose keys keep their order. Setting a key to
 * null stores a JSON null; reading a missing key gives a JSONLazyCreator.
 */
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
	public class JSONClass : JSONNode
	{
		private OrderedDictionary<string, JSONNode> dict = new OrderedDictionary<string, JSONNode>();

		public override JSONNode this[string aKey]
		{
			get
			{
				JSONNode node;
				return dict.TryGetValue(aKey, out node) ? node : new JSONLazyCreator(this, aKey);
			}
			set { dict[aKey] = value is null ? new JSONData("null", false) : value; }
		}

		public override int Count
		{
			get { return dict.Count; }
		}

		public override string ToJSON(int prefix)
		{
			StringBuilder sb = new StringBuilder("{");
			foreach (KeyValuePair<string, JSONNode> pair in dict)
			{
				if (sb.Length > 1)
				{
					sb.Append(',');
				}
				sb.Append('"').Append(Escape(pair.Key)).Append("\":");
				sb.Append(IsNull(pair.Value) ? "null" : pair.Value.ToJSON(prefix));
			}
			return sb.Append('}').ToString();
		}
	}
}
