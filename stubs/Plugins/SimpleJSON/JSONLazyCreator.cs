/*
 * Stand-in for SimpleJSON's JSONLazyCreator: what a missing key reads as. It equals null, counts
 * 0, reads as an empty array, and turns into a real array or object in its parent when something
 * is added or set in it.
 */
namespace SimpleJSON
{
	internal class JSONLazyCreator : JSONNode
	{
		private JSONNode parent;
		private string key;

		public JSONLazyCreator(JSONNode aParent, string aKey)
		{
			parent = aParent;
			key = aKey;
		}

		private T Set<T>(T node) where T : JSONNode
		{
			if (!(parent is null) && key != null)
			{
				parent[key] = node;
			}
			return node;
		}

		public override JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(this, aKey); }
			set { Set(new JSONClass())[aKey] = value; }
		}

		public override string Value
		{
			get { return string.Empty; }
		}

		public override void Add(JSONNode aItem)
		{
			Set(new JSONArray()).Add(aItem);
		}

		public override JSONArray AsArray
		{
			get { return new JSONArray(); }
		}

		public override string ToJSON(int prefix)
		{
			return "null";
		}
	}
}
