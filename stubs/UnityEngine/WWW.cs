/*
 * Stand-in for UnityEngine.WWW and WWWForm: real HTTP requests (GET, or POST with a form) run in
 * the background and isDone turns true when the answer is in, so a coroutine can yield on them;
 * file:// addresses are read from disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();

		readonly Task task;
		byte[] body = new byte[0];
		string failure;
		readonly Dictionary<string, string> headers = new Dictionary<string, string>();

		public string url { get; private set; }

		public WWW(string url) : this(url, (HttpContent)null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.Content())
		{
		}

		WWW(string url, HttpContent content)
		{
			this.url = url;
			task = Task.Run(() => Fetch(content));
		}

		void Fetch(HttpContent content)
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					body = File.ReadAllBytes(new Uri(url).LocalPath);
					return;
				}
				HttpResponseMessage response = content == null ? client.GetAsync(url).Result : client.PostAsync(url, content).Result;
				body = response.Content.ReadAsByteArrayAsync().Result;
				foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers.Concat(response.Content.Headers))
					headers[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
				headers["STATUS"] = headers.ContainsKey("STATUS") ? headers["STATUS"] : "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
				if (!response.IsSuccessStatusCode)
					failure = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				failure = (e.InnerException ?? e).Message;
			}
		}

		public bool isDone
		{
			get { return task.IsCompleted; }
		}

		public float progress
		{
			get { return isDone ? 1f : 0f; }
		}

		public string error
		{
			get { task.Wait(); return failure; }
		}

		public byte[] bytes
		{
			get { task.Wait(); return body; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		public Dictionary<string, string> responseHeaders
		{
			get { task.Wait(); return headers; }
		}

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		public void Dispose()
		{
		}

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s);
		}
	}

	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		readonly List<Tuple<string, byte[], string, string>> files = new List<Tuple<string, byte[], string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			files.Add(Tuple.Create(fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
		}

		public void AddBinaryData(string fieldName, byte[] contents)
		{
			AddBinaryData(fieldName, contents, null, null);
		}

		internal HttpContent Content()
		{
			if (files.Count == 0)
				return new FormUrlEncodedContent(fields);
			MultipartFormDataContent multipart = new MultipartFormDataContent();
			foreach (KeyValuePair<string, string> field in fields)
				multipart.Add(new StringContent(field.Value), field.Key);
			foreach (Tuple<string, byte[], string, string> file in files)
			{
				ByteArrayContent part = new ByteArrayContent(file.Item2);
				part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(file.Item4);
				multipart.Add(part, file.Item1, file.Item3);
			}
			return multipart;
		}
	}
}
