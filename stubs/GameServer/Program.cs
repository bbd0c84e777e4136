// Stand-in for the studio's game server: the back end that ElbeTix.GameServer reaches through
// MibeRel.TcpNetwork (key exchange, then AES-encrypted TcpForm queries answered with JSON), plus the
// pages the scripts fetch by address (versionCheck.php, the offerwall's update.php and list2.php).
// It listens on loopback only; the game reaches it through http_proxy, so each request line holds
// the studio's absolute URL. State is kept in memory. Usage: GameServer [PORT [VERSION [SHEEPCFG]]]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServerStandIn
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Server server = new Server(args.Length > 1 ? int.Parse(args[1]) : 2, args.Length > 2 ? args[2] : null);
			server.Log = Console.Out;
			server.Start(args.Length > 0 ? int.Parse(args[0]) : 8642);
			Console.WriteLine("game server stand-in listening on loopback port " + server.Port);
			Thread.Sleep(Timeout.Infinite);
		}
	}

	/// <summary>A refusal: its text goes back to the client as the reply's error.</summary>
	public class ServerError : Exception
	{
		public ServerError(string message) : base(message) { }
	}

	public class Request
	{
		public string Path;
		public Dictionary<string, string> Query, Form;
	}

	/// <summary>One decrypted query: the request fields, the reply being built, and the caller.</summary>
	public class Ctx
	{
		public JsonObject Req, Reply = new JsonObject();
		public Player P;
		public Farm F;
		public string Kind;

		public string Str(string key)
		{
			JsonNode n = Req[key];
			return n == null ? string.Empty : n.ToString();
		}

		public int Int(string key)
		{
			int v;
			int.TryParse(Str(key), out v);
			return v;
		}
	}

	public partial class Server
	{
		public const string TimeFormat = "yyyy-MM-dd HH:mm:ss.fff";
		public int Port;
		/// <summary>The client version versionCheck.php reports; drawPet refuses older clients.</summary>
		public int Version;
		/// <summary>Added to the clock, so tests can let timers run out.</summary>
		public TimeSpan Shift;
		public TextWriter Log;
		public DateTime Now { get { return DateTime.Now + Shift; } }

		static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		static readonly HashSet<string> open = new HashSet<string> { "qlogin", "rlogin", "loginFB", "loginGoogle" };
		readonly object gate = new object();
		readonly Random rnd = new Random();
		readonly Dictionary<string, Func<Request, string>> pages = new Dictionary<string, Func<Request, string>>();
		readonly Dictionary<string, Action<Ctx>> cmds = new Dictionary<string, Action<Ctx>>();
		readonly Dictionary<string, byte[]> keys = new Dictionary<string, byte[]>();
		readonly Dictionary<string, Player> sessions = new Dictionary<string, Player>();
		TcpListener listener;

		public Server(int version = 2, string sheepCfgPath = null)
		{
			Version = version;
			LoadSheepCfg(sheepCfgPath);
			pages["/zalladex/pkey.php"] = KeyPage;
			pages["/zalladex/query.php"] = QueryPage;
			AddPages();
			AddPlayerCmds();
			AddFarmCmds();
			AddSocialCmds();
			AddRooms();
			SeedResidents();
		}

		/// <summary>Listens on loopback; port 0 picks a free one (read it back from Port).</summary>
		public void Start(int port)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			new Thread(Accept) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener.Stop();
		}

		void Accept()
		{
			while (true)
			{
				TcpClient client;
				try { client = listener.AcceptTcpClient(); }
				catch (Exception) { return; }
				ThreadPool.QueueUserWorkItem(_ => Serve(client));
			}
		}

		/// <summary>One HTTP/1.1 exchange, then the connection closes.</summary>
		void Serve(TcpClient client)
		{
			using (client)
			using (NetworkStream s = client.GetStream())
			{
				try
				{
					StringBuilder head = new StringBuilder();
					while (!head.ToString().EndsWith("\r\n\r\n"))
					{
						int b = s.ReadByte();
						if (b < 0) return;
						head.Append((char)b);
					}
					string[] lines = head.ToString().Split("\r\n");
					string[] first = lines[0].Split(' ');
					string host = "localhost";
					int length = 0;
					foreach (string line in lines)
					{
						int colon = line.IndexOf(':');
						if (colon < 0) continue;
						string name = line.Substring(0, colon).Trim().ToLowerInvariant(), value = line.Substring(colon + 1).Trim();
						if (name == "content-length") length = int.Parse(value);
						if (name == "host") host = value;
					}
					byte[] body = new byte[length];
					for (int got = 0; got < length; )
					{
						int n = s.Read(body, got, length - got);
						if (n <= 0) return;
						got += n;
					}
					Uri uri = new Uri(first[1].StartsWith("/") ? "http://" + host + first[1] : first[1]);
					Request r = new Request { Path = uri.AbsolutePath, Query = ParseForm(uri.Query.TrimStart('?')), Form = ParseForm(Encoding.UTF8.GetString(body)) };
					Func<Request, string> page;
					string reply = "Not found";
					bool found = pages.TryGetValue(r.Path, out page);
					if (found)
						lock (gate) reply = page(r);
					string type = reply.StartsWith("<") ? "text/html" : reply.StartsWith("{") ? "application/json" : "text/plain";
					byte[] data = Encoding.UTF8.GetBytes(reply);
					byte[] top = Encoding.ASCII.GetBytes((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Type: " + type
						+ "; charset=utf-8\r\nContent-Length: " + data.Length + "\r\nConnection: close\r\n\r\n");
					s.Write(top, 0, top.Length);
					s.Write(data, 0, data.Length);
				}
				catch (Exception e)
				{
					if (Log != null) Log.WriteLine("bad request: " + e.Message);
				}
			}
		}

		static Dictionary<string, string> ParseForm(string text)
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string k = eq < 0 ? pair : pair.Substring(0, eq), v = eq < 0 ? string.Empty : pair.Substring(eq + 1);
				d[Uri.UnescapeDataString(k.Replace('+', ' '))] = Uri.UnescapeDataString(v.Replace('+', ' '));
			}
			return d;
		}

		/// <summary>updatePKey: a fresh AES key and the index that names it in later queries.</summary>
		string KeyPage(Request r)
		{
			string index;
			do index = rnd.Next().ToString("x8"); while (keys.ContainsKey(index));
			byte[] key = RandomNumberGenerator.GetBytes(32);
			keys[index] = key;
			return new JsonObject { ["key"] = Convert.ToBase64String(key), ["keyIndex"] = index, ["time"] = T(Now) }.ToJsonString(json);
		}

		/// <summary>Field d = 8-character key index + base64(IV + AES-CBC(JSON query)).</summary>
		string QueryPage(Request r)
		{
			Ctx c = new Ctx();
			string cmd = "?";
			try
			{
				string d;
				r.Form.TryGetValue("d", out d);
				d = (d ?? string.Empty).Trim().Replace(' ', '+');
				byte[] key;
				if (d.Length < 8 || !keys.TryGetValue(d.Substring(0, 8), out key)) throw new ServerError("Invalid key");
				c.Req = Decrypt(key, d.Substring(8));
				cmd = c.Str("cmd");
				Action<Ctx> handler;
				if (!cmds.TryGetValue(cmd, out handler)) throw new ServerError("Unknown command " + cmd);
				c.Kind = KindOf(c.Str("game"));
				if (!open.Contains(cmd))
				{
					if (!sessions.TryGetValue(c.Str("token"), out c.P)) throw new ServerError("Not logged in");
					c.F = c.P.FarmOf(this, c.Kind);
					c.P.LastSeen = Now;
				}
				handler(c);
				if (c.Reply["message"] == null) c.Reply["message"] = string.Empty;
			}
			catch (ServerError e)
			{
				c.Reply = new JsonObject { ["error"] = e.Message };
			}
			c.Reply["time"] = T(Now);
			if (Log != null) Log.WriteLine(cmd + (c.Reply["error"] != null ? " -> " + c.Reply["error"] : " ok"));
			return c.Reply.ToJsonString(json);
		}

		/// <summary>Undoes MibeRel.NodeEncrypt; a wrong key or a damaged text is refused.</summary>
		public static JsonObject Decrypt(byte[] key, string text)
		{
			try
			{
				return (JsonObject)JsonNode.Parse(DecryptText(key, text));
			}
			catch (Exception)
			{
				throw new ServerError("Invalid key");
			}
		}

		/// <summary>base64(IV + AES-256-CBC(UTF-8 text)), as NodeEncrypt and GameSecurity.postData write it.</summary>
		public static string DecryptText(byte[] key, string text)
		{
			byte[] all = Convert.FromBase64String(text);
			using (Aes aes = Aes.Create())
			{
				aes.Key = key;
				byte[] iv = new byte[16];
				Array.Copy(all, iv, 16);
				return Encoding.UTF8.GetString(aes.DecryptCbc(new ReadOnlySpan<byte>(all, 16, all.Length - 16), iv));
			}
		}

		public static string T(DateTime d)
		{
			return d.ToString(TimeFormat, CultureInfo.InvariantCulture);
		}

		static ServerError Fail(string message)
		{
			return new ServerError(message);
		}

		/// <summary>Mahjong ids name the game ("mahjong", "mj..."); every other id is the sheep farm.</summary>
		static string KindOf(string game)
		{
			game = game.ToLowerInvariant();
			return game.StartsWith("mj") || game.Contains("mahjong") ? "mj" : "sheep";
		}
	}
}
