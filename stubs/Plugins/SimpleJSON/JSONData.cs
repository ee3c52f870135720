/*
 * Stand-in for SimpleJSON's JSONData: one value (string, number, true/false or null). Strings are
 * written quoted and escaped, the others as their JSON text.
 */
namespace SimpleJSON
{
	public class JSONData : JSONNode
	{
		private string data;
		private bool quoted;

		public JSONData(string aData)
		{
			data = aData;
			quoted = true;
		}

		// A number, true, false or null as read from JSON text.
		internal JSONData(string aLiteral, bool isString)
		{
			data = aLiteral;
			quoted = isString;
		}

		internal bool IsNullLiteral
		{
			get { return !quoted && data == "null"; }
		}

		public override string Value
		{
			get { return data; }
		}

		public override string ToJSON(int prefix)
		{
			return quoted ? "\"" + Escape(data) + "\"" : data;
		}
	}
}
