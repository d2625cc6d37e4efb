// Stand-in for the game's online server (not the real one): in-memory users, challenges and levels.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;

namespace GameServer
{
	public class Server
	{
		class User { public string password, email, id; }
		class Level { public int id; public string name, creator, info, data; }

		readonly int port;
		readonly object gate = new object();
		readonly Dictionary<string, User> users = new Dictionary<string, User>();
		readonly Dictionary<string, bool> challenges = new Dictionary<string, bool>();
		readonly List<Level> levels = new List<Level>();
		HttpListener listener;

		public Server(int port) { this.port = port; }

		public void Start()
		{
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			new Thread(Loop) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			if (listener != null)
				listener.Close();
		}

		void Loop()
		{
			HttpListener l = listener;
			while (l.IsListening)
			{
				HttpListenerContext context;
				try { context = l.GetContext(); }
				catch (Exception) { return; }
				try
				{
					string answer = Answer(context.Request.Url.AbsolutePath.Trim('/'), ReadForm(context.Request));
					byte[] bytes = Encoding.UTF8.GetBytes(answer);
					context.Response.StatusCode = 200;
					context.Response.ContentType = "application/json; charset=utf-8";
					context.Response.ContentLength64 = bytes.Length;
					context.Response.OutputStream.Write(bytes, 0, bytes.Length);
					context.Response.Close();
				}
				catch (Exception) { context.Response.Abort(); }
			}
		}

		static Dictionary<string, string> ReadForm(HttpListenerRequest request)
		{
			using (StreamReader reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8))
			{
				NameValueCollection fields = HttpUtility.ParseQueryString(reader.ReadToEnd());
				return fields.AllKeys.Where(k => k != null).ToDictionary(k => k, k => fields[k]);
			}
		}

		string Answer(string name, Dictionary<string, string> form)
		{
			lock (gate)
			{
				switch (name)
				{
				case "login":
				{
					string username = Field(form, "username"), password = Field(form, "password");
					if (username == "" || password == "")
						return Code(333);
					User user;
					if (!users.TryGetValue(username, out user))
						return Code(404);
					return user.password == password ? Json("q-id", user.id) : Code(403);
				}
				case "register":
				{
					string username = Field(form, "username"), password = Field(form, "password"), email = Field(form, "email");
					if (username == "" || password == "" || email == "")
						return Code(333);
					if (users.ContainsKey(username))
						return Code(403);
					users[username] = new User { password = password, email = email, id = NewUserId() };
					return Json("success", "1");
				}
				case "challenge":
				{
					string qa = RandomString("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789", 128);
					challenges[qa] = false;
					return Json("q-a", qa);
				}
				case "response":
					return UseChallenge(Field(form, "q-a")) ? Json("success", "1") : Code(403);
				case "upload":
				{
					string creator = users.Where(u => u.Value.id == Field(form, "q-id")).Select(u => u.Key).FirstOrDefault();
					if (creator == null || !UseChallenge(Field(form, "q-a")))
						return Code(403);
					Level level = new Level { id = levels.Count + 1, name = Field(form, "level-name"), creator = creator, info = Field(form, "level-info"), data = Field(form, "level-data") };
					levels.Add(level);
					return Json("success", level.id.ToString());
				}
				case "levels":
				{
					string[] range = Field(form, "range").Split('-');
					int from, to;
					if (range.Length != 2 || !int.TryParse(range[0], out from) || !int.TryParse(range[1], out to))
						return Code(333);
					List<string> pairs = new List<string>();
					int i = 0;
					foreach (Level level in levels)
					{
						if (level.id < from || level.id > to)
							continue;
						i++;
						pairs.AddRange(new string[] { i + "-level-id", level.id.ToString(), i + "-level-name", level.name, i + "-level-creator-name", level.creator, i + "-level-info", level.info });
					}
					pairs.InsertRange(0, new string[] { "count", i.ToString() });
					return Json(pairs.ToArray());
				}
				case "download":
				{
					int id;
					if (!int.TryParse(Field(form, "level-id"), out id) || id < 1 || id > levels.Count)
						return Code(404);
					Level level = levels[id - 1];
					string data = level.data.Replace("\r\n", "\\r\\n").Replace("\n", "\\r\\n");
					return Json("level-id", level.id.ToString(), "level-name", level.name, "level-creator-name", level.creator, "level-info", level.info, "level-data", data);
				}
				default:
					return Code(404);
				}
			}
		}

		bool UseChallenge(string qa)
		{
			bool used;
			if (!challenges.TryGetValue(qa, out used) || used)
				return false;
			challenges[qa] = true;
			return true;
		}

		string NewUserId()
		{
			string id;
			do
				id = RandomString("123456789", 1) + RandomString("0123456789", 8);
			while (users.Values.Any(u => u.id == id));
			return id;
		}

		static string RandomString(string alphabet, int length)
		{
			StringBuilder s = new StringBuilder();
			for (int i = 0; i < length; i++)
				s.Append(alphabet[RandomNumberGenerator.GetInt32(alphabet.Length)]);
			return s.ToString();
		}

		static string Field(Dictionary<string, string> form, string key) { string value; return form.TryGetValue(key, out value) ? value : ""; }

		static string Clean(string s) { return s.Replace("\"", "").Replace(",", "").Replace(":", ""); }

		static string Code(int code) { return Json("code", code.ToString()); }

		static string Json(params string[] pairs)
		{
			StringBuilder s = new StringBuilder("{");
			for (int i = 0; i < pairs.Length; i += 2)
				s.Append(i == 0 ? "" : ",").Append('"').Append(Clean(pairs[i])).Append("\":\"").Append(Clean(pairs[i + 1])).Append('"');
			return s.Append('}').ToString();
		}

		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
			Server server = new Server(port);
			server.Start();
			Console.WriteLine("game server on http://127.0.0.1:" + port + "/");
			ManualResetEvent done = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; done.Set(); };
			done.WaitOne();
			server.Stop();
		}
	}
}
