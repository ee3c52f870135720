/*
 * URL helpers for the arcade requests. ParseQueryString splits a query ("a=1&b=2", or a whole URL
 * whose first key then carries the address up to its "?") into a name/value collection with the
 * values decoded; the collection writes itself back as the same query with every value encoded,
 * keys left as they are, so an edited query can be sent again. HtmlAttributeEncode escapes the
 * characters that may not stand inside an HTML attribute value.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Net;
using System.Text;

public static class PPHttpUtility
{
	class QueryCollection : NameValueCollection
	{
		// Walks a copy of the keys, so a caller may set values while it loops over them.
		public override IEnumerator GetEnumerator()
		{
			return AllKeys.GetEnumerator();
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			foreach (string key in AllKeys)
			{
				if (sb.Length > 0)
				{
					sb.Append('&');
				}
				sb.Append(key).Append('=').Append(WebUtility.UrlEncode(this[key]));
			}
			return sb.ToString();
		}
	}

	public static NameValueCollection ParseQueryString(string query)
	{
		QueryCollection result = new QueryCollection();
		foreach (string pair in query.Split('&'))
		{
			if (pair.Length == 0)
			{
				continue;
			}
			int equals = pair.IndexOf('=');
			string key = equals < 0 ? pair : pair.Substring(0, equals);
			string value = equals < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(equals + 1));
			result.Add(key, value);
		}
		return result;
	}

	public static string HtmlAttributeEncode(string text)
	{
		return text.Replace("&", "&amp;").Replace("\"", "&quot;").Replace("'", "&#39;").Replace("<", "&lt;");
	}
}
