// Stand-in for the game's server: answers getPacksList, getCDKey, getAddRank and user/updateUser from server-data.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

/// <summary>
/// A minimal HTTP/1.1 server on 127.0.0.1 (port: first argument, else 8100).
/// The game's URLs stay as written; http_proxy points them here, so request targets come as absolute
/// URIs (or plain paths). Form fields come from the query and the urlencoded body.
/// Redeemed codes are kept in memory for the server's lifetime.
/// </summary>
static class GameServer
{
	static JsonObject data;
	static readonly HashSet<string> redeemed = new HashSet<string>();

	static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8100;
		data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "server-data.json"))).AsObject();
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("Game server stand-in listening on 127.0.0.1:" + port);
		while (true)
		{
			TcpClient client = listener.AcceptTcpClient();
			Task.Run(() => Serve(client));
		}
	}

	static void Serve(TcpClient client)
	{
		using (client)
		using (NetworkStream stream = client.GetStream())
		{
			try
			{
				List<byte> head = new List<byte>();
				while (head.Count < 4 || head[^1] != '\n' || head[^2] != '\r' || head[^3] != '\n' || head[^4] != '\r')
				{
					int b = stream.ReadByte();
					if (b < 0)
						return;
					head.Add((byte)b);
				}
				string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split("\r\n");
				Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				foreach (string line in lines.Skip(1))
				{
					int colon = line.IndexOf(':');
					if (colon > 0)
						headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
				}
				byte[] body = new byte[headers.TryGetValue("Content-Length", out string len) ? int.Parse(len) : 0];
				stream.ReadExactly(body);
				Console.WriteLine(lines[0]);

				string target = lines[0].Split(' ')[1];
				if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
					target = new Uri(target).PathAndQuery;
				int q = target.IndexOf('?');
				string path = (q < 0 ? target : target.Substring(0, q)).TrimEnd('/');
				Dictionary<string, string> form = new Dictionary<string, string>();
				if (q >= 0)
					ReadUrlEncoded(target.Substring(q + 1), form);
				ReadUrlEncoded(Encoding.UTF8.GetString(body), form);

				JsonObject answer = Answer(path, form);
				byte[] text = Encoding.UTF8.GetBytes(answer == null ? "Not Found" : answer.ToJsonString());
				string status = answer == null ? "404 Not Found" : "200 OK";
				string mime = answer == null ? "text/plain" : "application/json";
				stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + mime + "; charset=utf-8\r\nContent-Length: "
					+ text.Length + "\r\nConnection: close\r\n\r\n"));
				stream.Write(text);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	/// <summary>The answer for one of the paths the game calls, or null (404).</summary>
	static JsonObject Answer(string path, Dictionary<string, string> form)
	{
		switch (path)
		{
			case "/bigbear/getPacksList":
				return new JsonObject { ["status"] = 1, ["param"] = data["params"].DeepClone() };
			case "/bigbear/getCDKey":
			{
				string code = form.GetValueOrDefault("cdkey") ?? "";
				JsonNode rewards = data["codes"][code];
				if (rewards == null)
					return new JsonObject { ["status"] = 0, ["msg"] = "unknown code" };
				lock (redeemed)
				{
					if (!redeemed.Add(code))
						return new JsonObject { ["status"] = 2, ["msg"] = "code already used" };
				}
				return new JsonObject { ["status"] = 1, ["cdkey"] = code, ["data"] = rewards.DeepClone() };
			}
			case "/bigbear/getAddRank":
			{
				JsonArray rank = new JsonArray();
				int place = 1;
				foreach (JsonNode entry in data["rank"].AsArray().OrderByDescending(e => (long)e["score"]))
				{
					JsonObject row = entry.DeepClone().AsObject();
					row["rank"] = place++;
					rank.Add(row);
				}
				return new JsonObject { ["status"] = 1, ["app_id"] = form.GetValueOrDefault("app_id") ?? "", ["rank"] = rank };
			}
			case "/bigbear/user/updateUser":
			{
				string name = form.GetValueOrDefault("nickname") ?? "";
				bool banned = name.Trim() == "" || data["bannedWords"].AsArray().Any(w => name.Contains((string)w, StringComparison.OrdinalIgnoreCase));
				if (banned)
					return new JsonObject { ["status"] = 0, ["msg"] = "nickname refused" };
				return new JsonObject { ["status"] = 1, ["nickname"] = name, ["phone"] = form.GetValueOrDefault("phone") ?? "" };
			}
		}
		return null;
	}

	static void ReadUrlEncoded(string text, Dictionary<string, string> form)
	{
		foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
			form[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
		}
	}
}
