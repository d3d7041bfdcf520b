// Stand-in for the game's server, written for this project from the client's callers (src/csNetManager.cs
// and the reply readers in src/). It is not the real server and keeps no game rules beyond what lets the
// client run. An HttpListener on 127.0.0.1 answers every csNetManager.Url_Type, posted as form fields to
// /<Url_Type name>, with {"res_code":0,"res_message":"","res_data":{...}} (every scalar as a JSON string,
// lists as <name>_cnt plus the array) from a small in-memory state per user; a request it cannot serve
// answers a non-zero res_code and a res_message. It also serves the resource zip made from data/ at start
// (GET /res/<comment>). Start(port, dataDir, stateFile, title) runs it in-process, keeping its users in stateFile
// across runs when one is given; Program runs it alone.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

public sealed partial class GameServer
{
	public int Port { get; private set; }
	public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }
	public string DataDir { get; private set; }
	/// <summary>The title whose server this is ("Thief", "Money" or "Detect"): each title's build has a server of its own.</summary>
	public string Title { get; private set; }

	HttpListener _listener;
	readonly object _gate = new object();

	/// <summary>Starts on the given port (0: a free one), serving the data folder given or found above the current directory.</summary>
	public static GameServer Start(int port = 0, string dataDir = null, string stateFile = null, string title = "Thief")
	{
		var server = new GameServer { Title = title };
		server.DataDir = Path.GetFullPath(dataDir ?? FindDataDir());
		server.LoadData();
		server._stateFile = stateFile;
		if (stateFile != null && File.Exists(stateFile))
			server._state = JsonSerializer.Deserialize<State>(File.ReadAllText(stateFile), StateJson);
		if (port == 0)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		server.Port = port;
		server._listener = new HttpListener();
		server._listener.Prefixes.Add(server.Url);
		server._listener.Start();
		Task.Run(server.Loop);
		return server;
	}

	public void Stop()
	{
		_listener.Close();
		if (_stateFile != null)
			lock (_gate)
				File.WriteAllText(_stateFile, JsonSerializer.Serialize(_state, StateJson));
	}

	static string FindDataDir()
	{
		for (var dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
		{
			string path = Path.Combine(dir.FullName, "data");
			if (Directory.Exists(Path.Combine(path, "scenario")))
				return path;
		}
		throw new DirectoryNotFoundException("no data/ folder above " + Directory.GetCurrentDirectory());
	}

	async Task Loop()
	{
		while (_listener.IsListening)
		{
			HttpListenerContext ctx;
			try { ctx = await _listener.GetContextAsync(); }
			catch (Exception) { return; }
			try { Answer(ctx); }
			catch (Exception e) { Console.Error.WriteLine("GameServer: " + e); }
			ctx.Response.Close();
		}
	}

	void Answer(HttpListenerContext ctx)
	{
		string path = ctx.Request.Url.AbsolutePath.Trim('/');
		byte[] body;
		if (path.StartsWith("res/"))
		{
			if (!_resources.TryGetValue(path.Substring(4), out body))
			{
				ctx.Response.StatusCode = 404;
				return;
			}
			ctx.Response.ContentType = "application/zip";
		}
		else
		{
			string text;
			using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
				text = reader.ReadToEnd();
			var form = System.Web.HttpUtility.ParseQueryString(text);
			var req = new Req(this, form.AllKeys.Where(k => k != null).ToDictionary(k => k, k => form[k]));
			JsonObject reply;
			lock (_gate)
			{
				try { reply = Envelope(0, "", Handle(path, req)); }
				catch (Fail f) { reply = Envelope(f.Code, f.Message, f.Reply ?? new JsonObject()); }
			}
			body = Encoding.UTF8.GetBytes(reply.ToJsonString());
			ctx.Response.ContentType = "application/json; charset=utf-8";
		}
		ctx.Response.ContentLength64 = body.Length;
		ctx.Response.OutputStream.Write(body, 0, body.Length);
	}

	static JsonObject Envelope(int code, string message, JsonObject data)
	{
		return new JsonObject { ["res_code"] = code, ["res_message"] = message, ["res_data"] = data };
	}

	/// <summary>A request the server cannot serve: answered with a non-zero res_code, its message and (rarely) data.</summary>
	sealed class Fail : Exception
	{
		public readonly int Code;
		public readonly JsonObject Reply;
		public Fail(int code, string message, JsonObject reply = null) : base(message) { Code = code; Reply = reply; }
	}

	/// <summary>One request: its form fields and, when asked for, the user it comes from.</summary>
	sealed class Req
	{
		readonly GameServer _server;
		readonly Dictionary<string, string> _form;
		User _user;
		public Req(GameServer server, Dictionary<string, string> form) { _server = server; _form = form; }
		public string this[string key] { get { string v; return _form.TryGetValue(key, out v) && v != null ? v : ""; } }
		public User User { get { return _user ?? (_user = _server.UserOf(this["user_id"], this["uuid"])); } }
	}

	// ---- JSON helpers: every scalar is sent as a string ----

	internal const string DateFormat = "yyyy/MM/dd HH:mm:ss";

	static string Str(object v)
	{
		if (v == null) return "";
		if (v is DateTime) return ((DateTime)v).ToString(DateFormat, CultureInfo.InvariantCulture);
		if (v is IFormattable) return ((IFormattable)v).ToString(null, CultureInfo.InvariantCulture);
		return v.ToString();
	}

	/// <summary>An object from key/value pairs; JSON nodes are kept, anything else becomes its text.</summary>
	static JsonObject J(params object[] kv)
	{
		var o = new JsonObject();
		for (int i = 0; i < kv.Length; i += 2)
			o[(string)kv[i]] = kv[i + 1] is JsonNode ? (JsonNode)kv[i + 1] : JsonValue.Create(Str(kv[i + 1]));
		return o;
	}

	/// <summary>Adds a list as countKey (its length) plus arrayKey.</summary>
	static JsonObject L(JsonObject d, string countKey, string arrayKey, IEnumerable<JsonObject> items)
	{
		var array = new JsonArray(items.ToArray<JsonNode>());
		d[countKey] = Str(array.Count);
		d[arrayKey] = array;
		return d;
	}

	static JsonObject L(JsonObject d, string name, IEnumerable<JsonObject> items)
	{
		return L(d, name + "_cnt", name, items);
	}

	/// <summary>Copies the fields of each part into d.</summary>
	static JsonObject With(JsonObject d, params JsonObject[] parts)
	{
		foreach (var part in parts)
			foreach (var kv in part.ToList())
			{
				part.Remove(kv.Key);
				d[kv.Key] = kv.Value;
			}
		return d;
	}
}
