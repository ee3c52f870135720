/*
 * Stand-in for SimpleJSON's JSONArray: an ordered list of nodes, written as a JSON array.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
	public class JSONArray : JSONNode, IEnumerable
	{
		private List<JSONNode> list = new List<JSONNode>();

		/// <summary>
		/// Setting an index does nothing in this stub; SimpleJSON replaces the item there or, out
		/// of range, appends.
		/// </summary>
		public override JSONNode this[int aIndex]
		{
			get
			{
				if (aIndex < 0 || aIndex >= list.Count)
				{
					return new JSONLazyCreator(null, null);
				}
				return list[aIndex];
			}
		}

		public override int Count
		{
			get { return list.Count; }
		}

		public override void Add(JSONNode aItem)
		{
			list.Add(aItem);
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}

		public override string ToJSON(int prefix)
		{
			StringBuilder sb = new StringBuilder("[");
			for (int i = 0; i < list.Count; i++)
			{
				if (i > 0)
				{
					sb.Append(',');
				}
				sb.Append(IsNull(list[i]) ? "null" : list[i].ToJSON(prefix));
			}
			return sb.Append(']').ToString();
		}
	}
}
