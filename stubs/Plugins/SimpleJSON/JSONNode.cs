/*
 * Stand-in for SimpleJSON's JSONNode: the base of every parsed node and of the game's records
 * (UserRecord, WorldRecord, PlayRecord), which override the indexers and ToJSON. A missing key
 * reads as a JSONLazyCreator that equals null. Only the members the game calls.
 */
using System.Globalization;
using System.Reflection;
using System.Text;

namespace SimpleJSON
{
	public class JSONNode
	{
		public virtual JSONNode this[int aIndex]
		{
			get { return new JSONLazyCreator(null, null); }
			set { }
		}

		public virtual JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(null, aKey); }
			set { }
		}

		// Text for a value; JSON text for an object or array.
		public virtual string Value
		{
			get { return ToJSON(0); }
		}

		public virtual int Count
		{
			get { return 0; }
		}

		public virtual void Add(JSONNode aItem)
		{
		}

		// The game's records keep their fields in a JSONNode field (j_data) and are written as it.
		public virtual string ToJSON(int prefix)
		{
			foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (field.FieldType == typeof(JSONNode))
				{
					JSONNode inner = (JSONNode)field.GetValue(this);
					return IsNull(inner) ? "null" : inner.ToJSON(prefix);
				}
			}
			return "null";
		}

		public string ToJSON()
		{
			return ToJSON(0);
		}

		public string stringJSONValue
		{
			get { return ToJSON(0); }
		}

		public override string ToString()
		{
			return ToJSON(0);
		}

		public virtual JSONArray AsArray
		{
			get { return this as JSONArray; }
		}

		public int AsInt
		{
			get
			{
				double v;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? (int)v : 0;
			}
		}

		public bool AsBool
		{
			get
			{
				bool v;
				return bool.TryParse(Value, out v) && v;
			}
		}

		// Null, a JSON null and a missing key all count as null.
		internal static bool IsNull(JSONNode node)
		{
			return node is null || node is JSONLazyCreator || (node is JSONData && ((JSONData)node).IsNullLiteral);
		}

		public static implicit operator JSONNode(string s)
		{
			return s == null ? null : new JSONData(s);
		}

		public static implicit operator string(JSONNode d)
		{
			return IsNull(d) ? null : d.Value;
		}

		// Equal to null when null-like; equal to a string with the same value; else only to itself.
		public static bool operator ==(JSONNode a, object b)
		{
			if (ReferenceEquals(a, b))
			{
				return true;
			}
			bool aNull = IsNull(a);
			bool bNull = b == null || (b is JSONNode && IsNull((JSONNode)b));
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return b is string && a.Value == (string)b;
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		internal static string Escape(string aText)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char c in aText)
			{
				switch (c)
				{
					case '\\': sb.Append("\\\\"); break;
					case '"': sb.Append("\\\""); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < ' ')
						{
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						}
						else
						{
							sb.Append(c);
						}
						break;
				}
			}
			return sb.ToString();
		}
	}
}
