/*
 * Stand-in for SimpleJSON's JSON: Parse reads JSON text into nodes (objects, arrays, strings,
 * numbers, true/false/null). Like the original it is lenient: empty entries (",,") are skipped, a
 * value without a key inside an object is dropped, and an unquoted word reads as a string.
 */
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			int pos = 0;
			// Parsing stops after the first value, so any text after it, extra closing brackets
			// included, is ignored; SimpleJSON throws on too many closing brackets.
			return ParseValue(aJSON, ref pos);
		}

		private static void SkipSpace(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i]))
			{
				i++;
			}
		}

		// Returns null (nothing read) at the end of the text or before , : ] }
		private static JSONNode ParseValue(string s, ref int i)
		{
			SkipSpace(s, ref i);
			if (i >= s.Length)
			{
				return null;
			}
			switch (s[i])
			{
				case '{': return ParseObject(s, ref i);
				case '[': return ParseArray(s, ref i);
				case '"': return new JSONData(ParseString(s, ref i));
			}
			int start = i;
			while (i < s.Length && ",:]}".IndexOf(s[i]) < 0 && !char.IsWhiteSpace(s[i]))
			{
				i++;
			}
			if (i == start)
			{
				return null;
			}
			string word = s.Substring(start, i - start);
			double number;
			bool isNumber = (char.IsDigit(word[0]) || word[0] == '-')
				&& double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
			bool isLiteral = isNumber || word == "true" || word == "false" || word == "null";
			return new JSONData(word, !isLiteral);
		}

		private static JSONClass ParseObject(string s, ref int i)
		{
			JSONClass obj = new JSONClass();
			i++;
			while (true)
			{
				SkipSpace(s, ref i);
				if (i >= s.Length)
				{
					break;
				}
				char c = s[i];
				if (c == '}' || c == ']')
				{
					i++;
					break;
				}
				if (c == ',')
				{
					i++;
					continue;
				}
				JSONNode key = ParseValue(s, ref i);
				SkipSpace(s, ref i);
				if (i < s.Length && s[i] == ':')
				{
					i++;
					JSONNode value = ParseValue(s, ref i);
					if (!(key is null) && !(value is null))
					{
						obj[key.Value] = value;
					}
				}
			}
			return obj;
		}

		private static JSONArray ParseArray(string s, ref int i)
		{
			JSONArray array = new JSONArray();
			i++;
			while (true)
			{
				SkipSpace(s, ref i);
				if (i >= s.Length)
				{
					break;
				}
				char c = s[i];
				if (c == ']' || c == '}')
				{
					i++;
					break;
				}
				if (c == ',' || c == ':')
				{
					i++;
					continue;
				}
				array.Add(ParseValue(s, ref i));
			}
			return array;
		}

		private static string ParseString(string s, ref int i)
		{
			StringBuilder sb = new StringBuilder();
			i++;
			while (i < s.Length && s[i] != '"')
			{
				char c = s[i++];
				if (c != '\\' || i >= s.Length)
				{
					sb.Append(c);
					continue;
				}
				char e = s[i++];
				switch (e)
				{
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u':
						if (i + 4 <= s.Length)
						{
							sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber));
							i += 4;
						}
						break;
					default: sb.Append(e); break;
				}
			}
			// A string with no closing quote runs to the end of the text here; SimpleJSON throws
			// when a quote is left open.
			i++;
			return sb.ToString();
		}
	}
}
