// Stands in for Facebook's Graph servers: one JSON file, read and written on every call so that two runs
// on one file see each other's writes (two users on one file are friends).
// Settings: FB_GRAPH_FILE = the file; FB_USER = the player's id (and name); Login without both answers
// cancelled. FB_PICK (optional, ids joined by commas) = whom the player picks in a request dialog that
// names no recipients; without it the dialog sends to every other user of the file that it does not exclude.
// File: {"users":{ID:{"id","name","installed":true once logged in,"permissions":[..],"score":N,..profile}},
//        "objects":{ID:{"id","from":{"id","name"},"created_time",..posted fields}},
//        "edges":{"OWNER/EDGE":[object ids]} (e.g. "bob/apprequests", "app/achievements"), "next":N}
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using Facebook;

namespace IFacebook
{
	public static class Graph
	{
		public const string AppId = "app";
		static string FilePath { get { return Environment.GetEnvironmentVariable("FB_GRAPH_FILE"); } }

		/// <summary>Signs FB_USER in, granting the scope; null when the dialog is cancelled.</summary>
		public static string Login(string scope, out string text)
		{
			string id = Environment.GetEnvironmentVariable("FB_USER");
			text = "{\"cancelled\":true}";
			if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(FilePath)) return null;
			// Every permission in the scope is granted at once, where Facebook's login dialog lets
			// the player decline some of them.
			text = Edit(g => {
				JsonObject u = UserOf(g, id);
				u["installed"] = true;
				JsonArray p = u["permissions"] as JsonArray ?? (JsonArray)(u["permissions"] = new JsonArray());
				foreach (string s in scope.Split(',').Select(s => s.Trim()))
					if (s != "" && !p.Any(x => (string)x == s)) p.Add(s);
				return new JsonObject { ["is_logged_in"] = true, ["user_id"] = id, ["granted_permissions"] = p.DeepClone() }.ToJsonString();
			});
			return id;
		}

		public static FBResult API(string me, string query, HttpMethod method, IDictionary<string, string> form)
		{
			string[] q = query.Trim().TrimStart('/').Split('?');
			string[] seg = q[0].Split(new[] { '/' }, 2);
			string id = seg[0] == "me" ? me : seg[0], edge = seg.Length > 1 ? seg[1] : null;
			Dictionary<string, string> args = q.Length < 2 ? new Dictionary<string, string>() : q[1].Split('&').Select(a => a.Split('=')).ToDictionary(a => a[0], a => a.Length > 1 ? Uri.UnescapeDataString(a[1]) : "");
			// Every id gets the same picture, one file written beside the Graph file, where
			// Facebook answers each user's own profile picture.
			if (edge == "picture" && method == HttpMethod.GET)
				return Ok(new JsonObject { ["data"] = new JsonObject { ["url"] = BlankUrl() } });
			return Edit(g => {
				JsonObject users = g["users"].AsObject(), objects = g["objects"].AsObject();
				JsonObject target = (users[id] ?? objects[id]) as JsonObject;
				if (method == HttpMethod.DELETE)
				{
					string oid = q[0].Split('/').Last();
					if (!objects.Remove(oid)) return Fail(oid);
					foreach (KeyValuePair<string, JsonNode> e in g["edges"].AsObject())
						foreach (JsonNode n in e.Value.AsArray().Where(n => (string)n == oid).ToList()) e.Value.AsArray().Remove(n);
					return Ok(new JsonObject { ["success"] = true });
				}
				if (method == HttpMethod.POST)
				{
					if (edge == "scores")
						UserOf(g, id)["score"] = int.Parse(form["score"], CultureInfo.InvariantCulture);
					else if (edge != null)
						return Ok(new JsonObject { ["id"] = Create(g, me, id + "/" + edge, form) });
					else if (target == null)
						return Fail(id);
					else
					{
						foreach (KeyValuePair<string, string> f in form ?? new Dictionary<string, string>()) target[f.Key] = Val(f.Value);
						target["updated_time"] = Now();
					}
					return Ok(new JsonObject { ["success"] = true });
				}
				IEnumerable<JsonObject> others = users.Select(u => u.Value.AsObject()).Where(u => (string)u["id"] != me);
				switch (edge)
				{
				case null:
					if (target == null) return Fail(id);
					JsonObject r = target.DeepClone().AsObject();
					if (args.ContainsKey("fields"))
						foreach (string k in r.Select(p => p.Key).Where(k => k != "id" && !args["fields"].Split(',').Contains(k)).ToList()) r.Remove(k);
					return Ok(r);
				case "friends":
				case "invitable_friends":
					return Ok(Data(others.Where(u => ((bool?)u["installed"] ?? false) == (edge == "friends")).Select(Who)));
				case "permissions":
					// Each stored permission is reported as granted and none as declined, where
					// Facebook can also answer a declined status.
					return Ok(Data(((users[id]?["permissions"] as JsonArray) ?? new JsonArray()).Select(p => new JsonObject { ["permission"] = (string)p, ["status"] = "granted" })));
				case "scores":
					return Ok(Data(users.Select(u => u.Value.AsObject()).Where(u => u["score"] != null && (id == AppId ? (bool?)u["installed"] == true : (string)u["id"] == id))
						.OrderByDescending(u => (int)u["score"]).Select(u => new JsonObject { ["user"] = Who(u), ["score"] = (int)u["score"], ["application"] = new JsonObject { ["id"] = AppId } })));
				}
				// Any other edge name answers its stored list, empty when nothing was posted
				// there, where Facebook answers an error for an edge it does not know.
				return Ok(Data(Listed(g, id + "/" + edge).Select(n => objects[(string)n]).Where(o => o != null).Select(o => o.DeepClone())));
			});
		}

		/// <summary>Stores one request per recipient, in the recipient's apprequests.</summary>
		public static string AppRequest(string me, string message, string[] to, string[] excludeIds, int? maxRecipients, string data, string title)
		{
			return Edit(g => {
				string pick = Environment.GetEnvironmentVariable("FB_PICK");
				IEnumerable<string> ids = to ?? (string.IsNullOrEmpty(pick) ? g["users"].AsObject().Select(u => u.Key) : pick.Split(','));
				List<string> sent = ids.Select(t => t.Trim()).Where(t => t != "" && t != me && (excludeIds == null || !excludeIds.Contains(t))).Distinct().Take(maxRecipients ?? int.MaxValue).ToList();
				if (sent.Count == 0) return "{\"cancelled\":true}";
				string request = null;
				foreach (string t in sent)
				{
					string rid = Create(g, me, t + "/apprequests", new Dictionary<string, string> { { "message", message }, { "data", data }, { "title", title } });
					g["objects"][rid]["to"] = Who(UserOf(g, t));
					g["objects"][rid]["application"] = new JsonObject { ["id"] = AppId };
					request = request ?? rid;
				}
				return new JsonObject { ["request"] = request, ["to"] = new JsonArray(sent.Select(t => (JsonNode)t).ToArray()) }.ToJsonString();
			});
		}

		/// <summary>The link a pending request would open the app with, or an empty one.</summary>
		public static string DeepLink(string me)
		{
			if (me == null) return "";
			List<string> ids = Edit(g => Listed(g, me + "/apprequests").Select(n => (string)n).ToList());
			return ids.Count == 0 ? "" : "fb" + AppId + "://authorize?request_ids=" + string.Join(",", ids);
		}

		static T Edit<T>(Func<JsonObject, T> f)
		{
			for (int i = 0; ; i++)
				try
				{
					using (FileStream fs = new FileStream(FilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
					{
						string text = new StreamReader(fs).ReadToEnd();
						JsonObject g = text.Trim() == "" ? new JsonObject() : JsonNode.Parse(text).AsObject();
						foreach (string k in new[] { "users", "objects", "edges" })
							if (g[k] == null) g[k] = new JsonObject();
						T r = f(g);
						byte[] b = Encoding.UTF8.GetBytes(g.ToJsonString(new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
						fs.SetLength(0);
						fs.Write(b, 0, b.Length);
						return r;
					}
				}
				catch (IOException) when (i < 500) { Thread.Sleep(10); }
		}

		static JsonObject UserOf(JsonObject g, string id)
		{
			return (g["users"][id] ?? (g["users"][id] = new JsonObject { ["id"] = id, ["name"] = id, ["installed"] = false })).AsObject();
		}

		static JsonObject Who(JsonObject u) { return new JsonObject { ["id"] = (string)u["id"], ["name"] = (string)u["name"] }; }

		static JsonArray Listed(JsonObject g, string key) { return g["edges"][key] as JsonArray ?? new JsonArray(); }

		static string Create(JsonObject g, string me, string key, IDictionary<string, string> fields)
		{
			string id = ((int?)g["next"] ?? 1).ToString(CultureInfo.InvariantCulture);
			g["next"] = int.Parse(id) + 1;
			JsonObject o = new JsonObject { ["id"] = id, ["from"] = Who(UserOf(g, me)), ["created_time"] = Now(), ["updated_time"] = Now() };
			foreach (KeyValuePair<string, string> f in fields ?? new Dictionary<string, string>()) o[f.Key] = Val(f.Value);
			g["objects"][id] = o;
			(g["edges"][key] ?? (g["edges"][key] = new JsonArray())).AsArray().Add(id);
			return id;
		}

		/// <summary>A posted value that is JSON (an object or a list) is kept as JSON, as the Graph reads it.</summary>
		static JsonNode Val(string v)
		{
			if (v != null && (v.StartsWith("{") || v.StartsWith("[")))
				try { return JsonNode.Parse(v); } catch (JsonException) { }
			return v;
		}

		static string Now() { return DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'+0000'", CultureInfo.InvariantCulture); }
		static JsonObject Data(IEnumerable<JsonNode> items) { return new JsonObject { ["data"] = new JsonArray(items.ToArray()) }; }
		static FBResult Ok(JsonNode n) { return new FBResult(n.ToJsonString()); }
		static FBResult Fail(string id) { return new FBResult(null, "(#803) Unknown object or path: " + id); }

		static string BlankUrl()
		{
			string path = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(FilePath)), "fb_blank.png");
			if (!File.Exists(path))
				File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGP4//8/AwAI/AL+p5qgoAAAAABJRU5ErkJggg=="));
			return new Uri(path).AbsoluteUri;
		}

		/// <summary>Keeps an uploaded file beside the Graph file and answers its URL.</summary>
		public static string Upload(byte[] bytes)
		{
			string path = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(FilePath)), "fb_upload_" + Guid.NewGuid().ToString("N"));
			File.WriteAllBytes(path, bytes);
			return new Uri(path).AbsoluteUri;
		}
	}
}
