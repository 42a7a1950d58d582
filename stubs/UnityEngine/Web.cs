// Stands in for the Unity engine's web requests (WWW, WWWForm): a real HTTP request made with HttpClient,
// finished within the constructor (10 s timeout), through the proxy named by http_proxy at that moment.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(CultureInfo.InvariantCulture)); }

		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value)))); }
		}

		public Hashtable headers { get { return new Hashtable { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
	}

	public sealed class WWW
	{
		static readonly Dictionary<string, HttpClient> clients = new Dictionary<string, HttpClient>();
		readonly byte[] body = new byte[0];
		readonly string err;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		// A POST when there is post data, else a GET.
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			try
			{
				var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
				if (postData != null) req.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (DictionaryEntry h in headers)
					{
						string key = h.Key.ToString(), value = h.Value?.ToString() ?? "";
						if (!key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) req.Headers.TryAddWithoutValidation(key, value);
						else if (req.Content != null) req.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(value);
					}
				using (HttpResponseMessage resp = Client().Send(req))
				{
					body = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				err = (e.InnerException ?? e).Message;
			}
		}

		static HttpClient Client()
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? "";
			lock (clients)
			{
				if (!clients.TryGetValue(proxy, out HttpClient c))
				{
					var handler = new HttpClientHandler { UseProxy = proxy != "", Proxy = proxy != "" ? new WebProxy(proxy) : null };
					clients[proxy] = c = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
				}
				return c;
			}
		}

		/// <summary>
		/// Always true and 1 here, because the request has already finished inside the constructor;
		/// in Unity a WWW downloads in the background, and these report how far it has got.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public string error { get { return err; } }
		public string data { get { return Encoding.UTF8.GetString(body); } }

		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
	}
}
