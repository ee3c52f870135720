/*
 * Stand-in for the UnityHTTP plug-in's Response: the status code and body of an answer (status 0
 * and an empty body when the request failed).
 */
using System.Text;

namespace HTTP
{
	public class Response
	{
		public int status;
		public byte[] bytes;

		public Response(int status, byte[] bytes)
		{
			this.status = status;
			this.bytes = bytes;
		}

		public string Text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}
	}
}
