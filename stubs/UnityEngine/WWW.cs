// Stand-in for the Unity engine's WWW and WWWForm: real HTTP requests through HttpClient.
// The setting GAME_SERVER_URL (an environment variable) replaces the scheme, host and port of
// every URL, so that no request leaves this machine; the path and query stay.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		public string url { get; }
		public byte[] bytes { get; private set; } = new byte[0];
		public string error { get; private set; }
		/// <summary>
		/// The request completes inside the constructor, so isDone and progress are fixed at their
		/// finished values; Unity's WWW runs in the background and reports progress until it is
		/// done.
		/// </summary>
		public bool isDone => true;
		public float progress => 1f;
		public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			try
			{
				if (url.StartsWith("file://"))
				{
					bytes = File.ReadAllBytes("/" + url.Substring(7).TrimStart('/'));
					return;
				}
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, Route(url));
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", headers != null && headers.TryGetValue("Content-Type", out string type) ? type : "application/x-www-form-urlencoded");
					foreach (var h in headers ?? new Dictionary<string, string>()) if (h.Key != "Content-Type") request.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
				using (HttpResponseMessage response = client.Send(request))
				{
					using (var s = new MemoryStream())
					{
						response.Content.ReadAsStream().CopyTo(s);
						bytes = s.ToArray();
					}
					foreach (var h in response.Headers.Concat(response.Content.Headers)) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.InnerException?.Message ?? e.Message;
			}
		}

		/// <summary>Points a URL at GAME_SERVER_URL, keeping its path and query.</summary>
		internal static string Route(string url)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out Uri u)) return url;
			return server.TrimEnd('/') + u.PathAndQuery;
		}

		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}
		public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(bytes);
		public static string UnEscapeURL(string s) => Uri.UnescapeDataString((s ?? string.Empty).Replace("+", " "));
		public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? string.Empty).Replace("%20", "+");
		/// <summary>
		/// Dispose does nothing here; in Unity it aborts a request that is still running.
		/// </summary>
		public void Dispose() { }
	}

	/// <summary>Form fields sent urlencoded, or as multipart/form-data once binary data is added.</summary>
	public class WWWForm
	{
		const string boundary = "----WWWFormBoundary";
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		readonly List<KeyValuePair<string, byte[]>> files = new List<KeyValuePair<string, byte[]>>();
		public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=" + boundary } };
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
		/// <summary>
		/// mimeType is dropped and each file part is sent as application/octet-stream; Unity uses
		/// the given mime type for the part.
		/// </summary>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) => files.Add(new KeyValuePair<string, byte[]>(fieldName + "\0" + (fileName ?? fieldName), contents));
		public byte[] data
		{
			get
			{
				if (files.Count == 0) return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
				var body = new MemoryStream();
				void Write(string s) { byte[] b = Encoding.UTF8.GetBytes(s); body.Write(b, 0, b.Length); }
				foreach (var f in fields) Write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
				foreach (var f in files)
				{
					string[] names = f.Key.Split('\0');
					Write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + names[0] + "\"; filename=\"" + names[1] + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
					body.Write(f.Value, 0, f.Value.Length);
					Write("\r\n");
				}
				Write("--" + boundary + "--\r\n");
				return body.ToArray();
			}
		}
	}
}
