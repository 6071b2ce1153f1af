// Stand-in for the game server and the billing server: answers the game's requests that reach it as a
// proxy (http_proxy), by the ending of the URL's path. State in memory, seeded from seed.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

public class GameServer {
	public readonly JsonObject seed;
	private TcpListener listener;
	private int nextPresentId = 1;
	private readonly Dictionary<string, DateTime> lastLogin = new Dictionary<string, DateTime>();
	private readonly Dictionary<string, List<JsonObject>> pending = new Dictionary<string, List<JsonObject>>();
	private readonly Dictionary<string, List<JsonObject>> received = new Dictionary<string, List<JsonObject>>();
	private readonly Dictionary<string, string[]> codes = new Dictionary<string, string[]>();
	private readonly List<string[]> tweets = new List<string[]>();
	private readonly Random random = new Random();

	public DateTime? now;
	/// <summary>The billing server answers unpaid unless the caller (a test) sets this.</summary>
	public bool paid;
	public readonly Dictionary<string, Dictionary<string, string>> status = new Dictionary<string, Dictionary<string, string>>();
	public readonly List<Dictionary<string, string>> facebook = new List<Dictionary<string, string>>();
	public readonly List<Dictionary<string, string>> scores = new List<Dictionary<string, string>>();
	public readonly List<Dictionary<string, string>> purchases = new List<Dictionary<string, string>>();

	public GameServer(string seedFile) {
		seed = JsonNode.Parse(File.ReadAllText(seedFile)).AsObject();
		now = seed["now"] == null ? (DateTime?)null : seed["now"].GetValue<DateTime>();
	}

	public static void Main() {
		int port = int.Parse(Environment.GetEnvironmentVariable("SERVER_PORT") ?? "8080");
		new GameServer(Path.Combine(AppContext.BaseDirectory, "seed.json")).Start(port);
		Console.WriteLine("server stand-in on 127.0.0.1:" + port);
		Thread.Sleep(Timeout.Infinite);
	}

	public void Start(int port) {
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Task.Run(async () => {
			while(true) {
				TcpClient client;
				try { client = await listener.AcceptTcpClientAsync(); } catch(Exception) { return; }
				new Thread(() => { try { Serve(client); } catch(IOException) {} }) { IsBackground = true }.Start();
			}
		});
	}

	public void Stop() { listener.Stop(); }

	private DateTime Now { get { return now ?? DateTime.Now; } }

	private void Serve(TcpClient client) {
		using(client) {
			NetworkStream stream = client.GetStream();
			var reader = new StreamReader(stream, Encoding.ASCII);
			string[] request = (reader.ReadLine() ?? "").Split(' ');
			int length = 0;
			for(string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine()) {
				if(line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15).Trim());
			}
			var body = new char[length];
			reader.ReadBlock(body, 0, length);
			var fields = new Dictionary<string, string>();
			foreach(string pair in new string(body).Split('&', StringSplitOptions.RemoveEmptyEntries)) {
				string[] nv = pair.Split('=');
				fields[Unescape(nv[0])] = nv.Length > 1 ? Unescape(nv[1]) : "";
			}
			string path = request.Length > 1 ? request[1].Split('?')[0] : "";
			int code = 200;
			JsonNode answer;
			lock(this) answer = Answer(string.Join("/", path.Split('/').Reverse().Take(2).Reverse()), fields, ref code);
			byte[] json = Encoding.UTF8.GetBytes(answer.ToJsonString());
			byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + code + " " + (code == 200 ? "OK" : "Refused") +
				"\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + json.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(head);
			stream.Write(json);
		}
	}

	private static string Unescape(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

	private JsonNode Answer(string api, Dictionary<string, string> f, ref int code) {
		string device = f.GetValueOrDefault("device_id", "");
		JsonObject ok = new JsonObject { ["status"] = true };
		switch(api) {
		case "ad/loadAdTable2":
			return new JsonObject { ["list"] = seed["ads"].DeepClone(), ["status"] = true, ["eof"] = true };
		case "user/checkUtil": {
			DateTime last;
			bool known = lastLogin.TryGetValue(device, out last);
			lastLogin[device] = Now.Date;
			return new JsonObject {
				["bonus_flg"] = known && last == Now.Date ? 0 : 1,
				["is_renzoku"] = known && last == Now.Date.AddDays(-1) ? 1 : 0,
				["eof"] = true };
		}
		case "user/requestPresentList":
			return new JsonObject { ["present_list"] = new JsonArray(Presents(device).Select(p => p.DeepClone()).ToArray()) };
		case "user/requestPresentHistory":
			return new JsonObject { ["present_list"] = new JsonArray(List(received, device).Select(p => p.DeepClone()).ToArray()) };
		case "user/requestPresentItem": {
			JsonObject present = Presents(device).FirstOrDefault(p => p["id"].ToString() == f.GetValueOrDefault("present_id"));
			if(present == null) break;
			Presents(device).Remove(present);
			present["presentGetTime"] = Now.ToString("yyyy-MM-dd HH:mm:ss");
			List(received, device).Add(present);
			return ok;
		}
		case "user/updateUserStatus":
			if(!status.ContainsKey(device)) status[device] = new Dictionary<string, string>();
			foreach(var field in f) status[device][field.Key] = field.Value;
			return ok;
		case "user/loadUserStatusJewel12":
			return JsonSerializer.SerializeToNode(status.GetValueOrDefault(device, new Dictionary<string, string>()));
		case "facebook/insertFacebook":
		case "facebook/updateFacebookUser":
			facebook.Add(new Dictionary<string, string>(f) { ["api"] = api });
			return ok;
		case "device/loadChangeCode":
			if(!codes.ContainsKey(device)) codes[device] = new[] { random.Next(10000000, 99999999).ToString(), random.Next(10000000, 99999999).ToString() };
			return new JsonObject { ["invitation_code"] = codes[device][0], ["change_code"] = codes[device][1] };
		case "device/executeDeviceChange": {
			string from = codes.Where(c => c.Value[0] == f.GetValueOrDefault("invitation_code") && c.Value[1] == f.GetValueOrDefault("change_code")).Select(c => c.Key).FirstOrDefault();
			if(from == null || !status.ContainsKey(from)) {
				code = 403;
				return new JsonObject { ["status"] = false };
			}
			status[device] = new Dictionary<string, string>(status[from]) { ["device_id"] = device };
			status.Remove(from);
			codes.Remove(from);
			return ok;
		}
		case "battle/loadDateTime": {
			DateTime t = Now;
			return new JsonObject { ["dt_y"] = t.Year.ToString(), ["dt_M"] = t.Month.ToString(), ["dt_d"] = t.Day.ToString(),
				["dt_h"] = t.Hour.ToString(), ["dt_m"] = t.Minute.ToString(), ["dt_s"] = t.Second.ToString() };
		}
		case "battle/LoadCurrentEvent":
			return new JsonObject { ["EventInfoBean"] = seed["event"].DeepClone() };
		case "battle/insertEventUserScore":
			scores.Add(f);
			return ok;
		case "twitter/tweet": {
			string[] tweet = { device, f.GetValueOrDefault("type", ""), Now.ToString("yyyy-MM-dd") };
			tweets.Add(tweet);
			return new JsonObject { ["count"] = tweets.Count(t => t.SequenceEqual(tweet)) };
		}
		case "billing/reflectPurchase":
			purchases.Add(f);
			if(paid) return ok;
			code = 402;
			return new JsonObject { ["status"] = false };
		}
		code = 404;
		return new JsonObject { ["status"] = false };
	}

	private static List<JsonObject> List(Dictionary<string, List<JsonObject>> lists, string device) {
		if(!lists.ContainsKey(device)) lists[device] = new List<JsonObject>();
		return lists[device];
	}

	// 新しい端末には最初のプレゼントが届く
	private List<JsonObject> Presents(string device) {
		if(!pending.ContainsKey(device)) {
			pending[device] = seed["presents"].AsArray().Select(p => {
				JsonObject present = p.DeepClone().AsObject();
				present["id"] = nextPresentId++;
				present["insertDatetime"] = Now.ToString("yyyy-MM-dd HH:mm:ss");
				return present;
			}).ToList();
		}
		return pending[device];
	}
}
