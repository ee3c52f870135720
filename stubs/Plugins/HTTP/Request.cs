/*
 * Stand-in for the UnityHTTP plug-in's Request: sends one real HTTP request with System.Net.Http.
 * Send() runs it to the end before returning, so a coroutine that yields it reads response (or
 * exception) right after. Only the members the game calls.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace HTTP
{
	public class Request
	{
		private static readonly HttpClient client = new HttpClient();

		private string method;
		private string uri;
		public string Text;
		public Dictionary<string, string> headers = new Dictionary<string, string>();
		public Response response;
		public Exception exception;

		public Request(string method, string uri)
		{
			this.method = method;
			this.uri = uri;
		}

		public Request Send()
		{
			try
			{
				HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), uri);
				if (Text != null)
				{
					message.Content = new ByteArrayContent(Encoding.UTF8.GetBytes(Text));
				}
				foreach (KeyValuePair<string, string> header in headers)
				{
					if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
					{
						message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
					}
				}
				using (HttpResponseMessage answer = client.Send(message))
				{
					response = new Response((int)answer.StatusCode, answer.Content.ReadAsByteArrayAsync().Result);
				}
			}
			catch (Exception e)
			{
				exception = e;
				response = new Response(0, new byte[0]);
			}
			return this;
		}
	}
}
