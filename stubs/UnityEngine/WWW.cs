// Stands in for the engine (UnityEngine): WWW and WWWForm over HttpClient (and file:// URLs), asynchronous;
// a coroutine that yields a WWW resumes once it is done. Written for this project from its callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		byte[] _bytes = new byte[0];
		string _error;
		volatile bool _done;
		Texture2D _texture;

		public WWW(string url) : this(url, null, null) {}
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) {}
		public WWW(string url, byte[] postData) : this(url, postData, null) {}
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			Task.Run(() => Fetch(url, postData, headers));
		}

		async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					string path = Uri.UnescapeDataString(url.Substring(7));
					if (File.Exists(path)) _bytes = File.ReadAllBytes(path);
					else _error = "Couldn't open file " + path;
					return;
				}
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null) request.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (KeyValuePair<string, string> h in headers)
						if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
							request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				using (HttpResponseMessage response = await client.SendAsync(request))
				{
					_bytes = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) { _error = e.GetBaseException().Message; }
			finally { _done = true; }
		}

		public string url { get; private set; }
		public bool isDone { get { return _done; } }
		/// <summary>
		/// Progress here is only 0 before the reply and 1 after it, while Unity's WWW reports the
		/// fraction downloaded in between.
		/// </summary>
		public float progress { get { return _done ? 1f : 0f; } }
		public string error { get { return _done ? _error : null; } }
		public byte[] bytes { get { return _done ? _bytes : new byte[0]; } }
		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
		// The stand-in decodes no images: a downloaded texture is a blank one.
		public Texture2D texture { get { return _texture ?? (_texture = (Texture2D)Resources.Blank(typeof(Texture2D))); } }
		public AssetBundle assetBundle { get { return _done && _error == null && _bytes.Length > 0 ? new AssetBundle(_bytes) : null; } }
		/// <summary>
		/// Disposing does nothing here, while Unity's WWW stops a running download and frees it.
		/// </summary>
		public void Dispose() {}

		public static string EscapeURL(string s) { return HttpUtility.UrlEncode(s); }
		/// <summary>
		/// The version is ignored and nothing is cached here, while Unity keeps the bundle in its
		/// cache under that version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
	}

	public class WWWForm
	{
		readonly StringBuilder body = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (body.Length > 0) body.Append('&');
			body.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value ?? ""));
		}
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(body.ToString()); } }
		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}
}
