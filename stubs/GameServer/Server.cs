// Stand-in for the game's server: a plain HTTP server on 127.0.0.1 that answers each request by its
// endpoint name (the last path segment) with the reply a test set, or with the file of that name in
// a replies folder; unknown endpoints answer 404. It records every request and holds no game rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	public sealed class Request
	{
		public string path, endpoint, method;
		public Dictionary<string, string> query = new Dictionary<string, string>();
		public Dictionary<string, string> form = new Dictionary<string, string>();
		/// <summary>A field of the form, else of the query, else null.</summary>
		public string this[string field] => form.TryGetValue(field, out string v) || query.TryGetValue(field, out v) ? v : null;
	}

	public sealed class Server : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		readonly Dictionary<string, byte[]> replies = new Dictionary<string, byte[]>();
		readonly List<Request> requests = new List<Request>();
		readonly string folder;
		public string url { get; }

		public Server(string repliesFolder = null)
		{
			folder = repliesFolder;
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			url = "http://127.0.0.1:" + port;
			listener.Prefixes.Add(url + "/");
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		/// <summary>Sets the reply of an endpoint; null removes it.</summary>
		public void Reply(string endpoint, string text) => Reply(endpoint, text == null ? null : Encoding.UTF8.GetBytes(text));
		public void Reply(string endpoint, byte[] body)
		{
			lock (replies)
				if (body == null) replies.Remove(endpoint); else replies[endpoint] = body;
		}

		/// <summary>The requests received so far, optionally only those to one endpoint.</summary>
		public List<Request> Requests(string endpoint = null)
		{
			lock (requests) return requests.Where(r => endpoint == null || r.endpoint == endpoint).ToList();
		}
		public Request Last(string endpoint) => Requests(endpoint).LastOrDefault();

		public void Clear()
		{
			lock (requests) requests.Clear();
			lock (replies) replies.Clear();
		}

		void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				try { Answer(context); }
				catch (Exception e) { Console.Error.WriteLine("server: " + e.Message); }
			}
		}

		void Answer(HttpListenerContext context)
		{
			HttpListenerRequest http = context.Request;
			var request = new Request { path = http.Url.AbsolutePath, method = http.HttpMethod };
			request.endpoint = request.path.Split('/').Last();
			Parse(http.Url.Query.TrimStart('?'), request.query);
			if (http.HasEntityBody)
				using (var reader = new StreamReader(http.InputStream, Encoding.UTF8))
					Parse(reader.ReadToEnd(), request.form);
			lock (requests) requests.Add(request);

			byte[] body;
			lock (replies) replies.TryGetValue(request.endpoint, out body);
			string file = folder == null ? null : Path.Combine(folder, request.endpoint);
			if (body == null && file != null && File.Exists(file)) body = File.ReadAllBytes(file);
			context.Response.StatusCode = body == null ? 404 : 200;
			body = body ?? new byte[0];
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		static void Parse(string text, Dictionary<string, string> into)
		{
			foreach (string pair in text.Split('&').Where(p => p.Length > 0))
			{
				string[] kv = pair.Split(new[] { '=' }, 2);
				into[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : string.Empty;
			}
		}

		public void Dispose()
		{
			listener.Stop();
			listener.Close();
		}
	}
}
