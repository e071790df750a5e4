// Stand-in for the game's server: answers the client's 77 API calls (each a path with the request and reply that
// src/Net declares) on 127.0.0.1 from per-user state kept in memory and the master data file master.json beside the program.
// Start: dotnet run --project stubs/server -- --port 18080 [--encrypt] [--maintenance TEXT] [--build-version V]
// The content files that the client's update downloads (file.list and what it names) are the folder content/ beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 18080;
			bool encrypt = false;
			string maintenance = null;
			Version buildVersion = null;
			for (int i = 0; i < args.Length; i++) {
				if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
				else if (args[i] == "--encrypt") encrypt = true;
				else if (args[i] == "--maintenance" && i + 1 < args.Length) maintenance = args[++i];
				else if (args[i] == "--build-version" && i + 1 < args.Length) buildVersion = Version.Parse(args[++i]);
			}
			string masterPath = Path.Combine(AppContext.BaseDirectory, "master.json");
			var server = new GameServer(File.ReadAllText(masterPath), encrypt) { maintenance = maintenance, buildVersion = buildVersion };
			server.LoadContent(Path.Combine(AppContext.BaseDirectory, "content"));
			var listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Console.WriteLine("game server stand-in listening on http://127.0.0.1:" + port + "/");
			while (true) {
				HttpListenerContext ctx = listener.GetContext();
				ThreadPool.QueueUserWorkItem(_ => server.Serve(ctx));
			}
		}
	}

	/// <summary>The server's per-user state.</summary>
	public class User
	{
		public int id, attributeTypeId, gameMoney, chargeMoney, characterBox, friendCapacity, rankId = 1, experience, friendPoint;
		public string uuId, deviceId, searchUserId, name = "", inheritId, created;
		public float action;
		public DateTime actionTime = DateTime.Now, lastLogin = DateTime.MinValue, lastSeen = DateTime.Now;
		public int areaId = 1, stageId, stageStatus, tutorialId = 1, helpSlotNum = 4, wallpaperUserItemId, lastStageGachaState;
		public int totalLogins, continueLogins, helpCount, helpFriendPoint, visitBonus; // helpCount, helpFriendPoint, visitBonus: since the last login
		public string sessionKey;
		public List<UItem> items = new List<UItem>();
		public List<UChar> chars = new List<UChar>();
		public HashSet<int> friends = new HashSet<int>(), favoriteFriends = new HashSet<int>(), pending = new HashSet<int>();
		public Dictionary<int, DateTime> likedOn = new Dictionary<int, DateTime>();
		public List<int> likedBy = new List<int>();
		public List<Mail> mail = new List<Mail>();
		public List<Seal> seals = new List<Seal>();
		public HashSet<int> bookChars = new HashSet<int>(), bookItems = new HashSet<int>(), clearedSpecial = new HashSet<int>();
		public int startStageId;
		public List<JObject> startMonsters;
		public JObject stageGachaPrize;
	}
	public class UItem { public int id, itemId; }
	public class UChar { public int id, userItemId, characterId, level = 1, levelExp, partsId = 2001, status, orderNum; public bool favorite, isNew = true; }
	public class Mail { public int id, itemId, amount, characterId; public string subject, body, date; public int status = 1; } // 1 waiting, 2 received
	public class Seal { public int id, userItemId, decosealId, itemId, x, y; }

	public class GameServer
	{
		const string SecretKey = "YOUR_SECRET_KEY"; // Common.SecretKey of the client
		static readonly string[] FlagNames = { "Login", "CreateUniqueKey", "StageStart", "StageResult", "StageContinue", "StageGiveup", "HelpList", "SpecialStageList",
			"BonusAreaStageStart", "BonusAreaStageResult", "BonusAreaStageContinue", "BonusAreaStageGiveup", "WeeklyAreaStageStart", "WeeklyAreaStageResult",
			"WeeklyAreaStageContinue", "WeeklyAreaStageGiveup", "EventAreaStageStart", "EventAreaStageResult", "EventAreaStageContinue", "EventAreaStageGiveup",
			"RankingAreaStageStart", "RankingAreaStageResult", "EvolutionResult", "CharacterFavoriteResult", "PartyResult", "SaleResult", "SynthesisResult",
			"DecosealLoad", "DecosealSave", "AgreementResult", "FriendFavoriteResult", "FriendList", "MotionResult", "PendingFriendList", "ReleaseResult",
			"NormalGachaResult", "RareGachaResult", "TicketRareGachaResult", "ActionRecover", "BoxExtensionResult", "BuyKeyItem", "FriendExtensionResult",
			"SaleItemResult", "MailItemReceived", "MailList", "Maintenance", "MasterDataList", "PaymentResult", "PreviousRankingList", "RankingList",
			"Tutorial", "TutorialFinish", "CharacterBook", "IdSearch", "InheritRegistration", "InheritResult", "AttributeResult", "UserName" };

		readonly JObject master, conf;
		readonly string masterHash, masterListReply;
		readonly bool encrypt;
		readonly object gate = new object();
		readonly Random rnd = new Random();
		readonly Dictionary<int, User> users = new Dictionary<int, User>();
		int nextUserId = 1000, nextUserItemId = 1, nextUserCharId = 1, nextMailId = 1, nextSealId = 1;
		delegate JObject Handler(User u, JObject q, HttpListenerRequest r);
		readonly Dictionary<string, (string enc, bool needUser, Handler h)> api = new Dictionary<string, (string, bool, Handler)>();

		public GameServer(string masterJson, bool encrypt)
		{
			this.encrypt = encrypt;
			master = JObject.Parse(masterJson);
			conf = (JObject)master["server"];
			master.Remove("server");
			master.Remove("about");
			masterHash = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(master.ToString(Formatting.None)))).ToLowerInvariant();
			JObject list = (JObject)master.DeepClone();
			list["masterDataHash"] = masterHash;
			list["resultCode"] = "0";
			using (var ms = new MemoryStream()) {
				using (var gz = new GZipStream(ms, CompressionLevel.Optimal, true)) {
					byte[] b = Encoding.UTF8.GetBytes(list.ToString(Formatting.None));
					gz.Write(b, 0, b.Length);
				}
				masterListReply = Convert.ToBase64String(ms.ToArray());
			}
			Register();
			// two resident players, so that helper, search and friend screens have someone to show
			NewUser("npc-mia", "Mia").rankId = 3;
			NewUser("npc-leo", "Leo").rankId = 2;
		}

		// ---------------------------------------------------------------- transport

		public void Serve(HttpListenerContext ctx)
		{
			HttpListenerRequest r = ctx.Request;
			int status = 200;
			string text, type = "application/json; charset=utf-8";
			byte[] data = null;
			try {
				string path = r.Url.AbsolutePath;
				if (r.HttpMethod == "POST" && !api.ContainsKey(path)) path = api.Keys.OrderByDescending(k => k.Length).FirstOrDefault(k => path.EndsWith(k)) ?? path; // whatever base path the client puts in front
				if (r.HttpMethod == "POST" && api.TryGetValue(path, out var e)) {
					string body;
					using (var sr = new StreamReader(r.InputStream, Encoding.UTF8)) body = sr.ReadToEnd();
					JObject q = body.Trim().StartsWith("{") ? JObject.Parse(body) : new JObject();
					JObject reply;
					bool raw = false;
					lock (gate) {
						User u = FindUser(q, r);
						if (maintenance != null) {
							reply = Code("300");
							if (path == "/maintenance/maintenance") reply["text"] = maintenance;
						} else if (buildVersion != null && Version.TryParse(S(q, "buildVersion"), out Version v) && v < buildVersion) reply = Code("8");
						else if (e.needUser && u == null) reply = Code("5");
						else reply = e.h(u, q, r);
						if (u != null) u.lastSeen = DateTime.Now;
					}
					if (path == "/master/masterDataList" && reply["resultCode"]?.ToString() == "0") { text = masterListReply; raw = true; }
					else text = reply.ToString(Formatting.None);
					bool forced = path == "/config/gameConfig" || path == "/config/versionToServer";
					if (forced || (encrypt && FlagNames.Contains(e.enc))) {
						text = Encrypt(text, Nonce(r));
						raw = true;
					}
					if (raw) type = "text/plain; charset=utf-8";
				} else if (r.HttpMethod == "GET" && path.StartsWith("/images/system/") && content.TryGetValue(Uri.UnescapeDataString(string.Join("/", path.Split('/').Skip(5))), out data)) {
					text = null; // /images/system/<language>/<version>/<name>: file.list or a file it names
					type = "application/octet-stream";
				} else if (r.HttpMethod == "GET" && path.StartsWith("/web/")) {
					string page = path == "/web/maintenance/maintenance" && maintenance != null ? maintenance : path.Substring(5);
					text = "<html><body><p>" + WebUtility.HtmlEncode(page) + "</p></body></html>";
					type = "text/html; charset=utf-8";
				} else {
					status = 404;
					text = "not found";
					type = "text/plain";
				}
			} catch (Exception ex) {
				Console.Error.WriteLine(ex);
				status = 500;
				text = "error";
				type = "text/plain";
			}
			if (text != null) data = Encoding.UTF8.GetBytes(text);
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = type;
			ctx.Response.ContentLength64 = data.Length;
			ctx.Response.OutputStream.Write(data, 0, data.Length);
			ctx.Response.Close();
		}

		/// <summary>--maintenance: every API answers "300", and /maintenance/maintenance and the maintenance page give this text.</summary>
		public string maintenance;
		/// <summary>--build-version: a request from an older build (its buildVersion) answers "8".</summary>
		public Version buildVersion;
		/// <summary>The files that /images/system/ serves: file.list and the content it names.</summary>
		readonly Dictionary<string, byte[]> content = new Dictionary<string, byte[]>();

		/// <summary>Takes the folder's files as the content to download, and lists them in file.list: first line the newest
		/// file's date (yyyyMMddHHmmss), then "name,size" a line. file.list is stored in FileStore's format, as the files are.</summary>
		public void LoadContent(string dir)
		{
			var files = Directory.Exists(dir) ? Directory.GetFiles(dir, "*", SearchOption.AllDirectories) : new string[0];
			var list = new StringBuilder(files.Select(File.GetLastWriteTimeUtc).DefaultIfEmpty().Max().ToString("yyyyMMddHHmmss") + "\n");
			foreach (string f in files.OrderBy(f => f)) {
				string name = Path.GetRelativePath(dir, f).Replace('\\', '/');
				content[name] = File.ReadAllBytes(f);
				list.Append(name + "," + content[name].Length + "\n");
			}
			content["file.list"] = Store(Encoding.UTF8.GetBytes(list.ToString()));
		}

		/// <summary>FileStore's format (src/Engine/Content.cs reads it back): DES-CBC with its key and IV, then the byte swaps
		/// that FileStore makes before decrypting, made in reverse order.</summary>
		static byte[] Store(byte[] plain)
		{
			byte[] b;
			using (DES des = DES.Create()) {
				des.Key = Encoding.UTF8.GetBytes("KEY_HERE");
				b = des.EncryptCbc(plain, Encoding.UTF8.GetBytes("IV__HERE"), PaddingMode.PKCS7);
			}
			int num = b.Length / 2, num2 = 256;
			while (num < num2) num2 /= 2;
			for (int i = num2 - 1; i >= 0; i--) (b[num - (i + 1)], b[i]) = (b[i], b[num - (i + 1)]);
			return b;
		}

		static string Nonce(HttpListenerRequest r)
		{
			Match m = Regex.Match(r.Headers["Authorization"] ?? "", "oauth_nonce=\"([^\"]*)\"");
			return m.Success ? Uri.UnescapeDataString(m.Groups[1].Value) : "";
		}

		/// <summary>Base64(AES-256-CBC-PKCS7(UTF-8 text, key = SHA-256(secret key), iv = SHA-256(nonce)[0..16])).</summary>
		public static string Encrypt(string text, string nonce)
		{
			using (Aes aes = Aes.Create()) {
				aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(SecretKey));
				aes.IV = SHA256.HashData(Encoding.UTF8.GetBytes(nonce)).Take(16).ToArray();
				return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV, PaddingMode.PKCS7));
			}
		}

		User FindUser(JObject q, HttpListenerRequest r)
		{
			if (int.TryParse((string)q["requestorId"], out int id) && users.TryGetValue(id, out User u)) return u;
			Match m = Regex.Match(r.Headers["Authorization"] ?? "", "oauth_token=\"([^\"]+)\"");
			if (m.Success) {
				string token = Uri.UnescapeDataString(m.Groups[1].Value);
				return users.Values.FirstOrDefault(x => x.sessionKey == token);
			}
			return null;
		}

		// ---------------------------------------------------------------- helpers

		static JObject Code(string code) { return new JObject { ["resultCode"] = code }; }
		static JObject Ok(object o) { JObject j = JObject.FromObject(o); j["resultCode"] = "0"; return j; }
		static JObject Ok() { return Code("0"); }
		static int I(JToken q, string k) { JToken t = q?[k]; if (t == null || t.Type == JTokenType.Null) return 0; int.TryParse(t.ToString(), out int v); return t.Type == JTokenType.Boolean ? ((bool)t ? 1 : 0) : v; }
		static string S(JToken q, string k) { JToken t = q?[k]; return t == null || t.Type == JTokenType.Null ? null : t.ToString(); }
		static IEnumerable<JToken> L(JToken q, string k) { return q?[k] is JArray a ? a : Enumerable.Empty<JToken>(); }
		static string Now() { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); }
		IEnumerable<JObject> T(string table) { return ((JArray)master[table]).Cast<JObject>(); }
		JObject Row(string table, int id, string key = "id") { return T(table).FirstOrDefault(x => I(x, key) == id); }
		int Rank(User u, string k) { return I(Row("masterRankList", u.rankId), k); }
		string SealImage(Seal s) { return S(Row("masterDecosealList", s.itemId, "itemId"), "imageName"); } // the client saves a seal by its item id
		int MaxFriends(User u) { return Rank(u, "maxFriend") + u.friendCapacity; } // friendCapacity is the bought extension only

		User NewUser(string deviceId, string name)
		{
			var u = new User { id = nextUserId++, deviceId = deviceId, name = name, uuId = Guid.NewGuid().ToString("N"), created = Now() };
			u.searchUserId = (1000000000L + u.id * 7919L % 9000000000L).ToString(); // the client searches IDs of 10 characters
			u.gameMoney = I(conf, "startGameMoney");
			u.chargeMoney = I(conf, "startChargeMoney");
			u.friendPoint = I(conf, "startFriendPoint");
			u.characterBox = I(conf, "characterBox");
			u.action = I(Row("masterRankList", 1), "maxAction");
			u.stageId = I(T("masterStageList").First(), "id");
			int order = 1;
			foreach (JToken c in conf["startCharacters"]) {
				UChar ch = AddChar(u, (int)c);
				ch.status = order == 1 ? 1 : 2;
				ch.orderNum = order++;
			}
			foreach (JToken c in conf["startBoxCharacters"]) AddChar(u, (int)c); // outside the party, for the tutorial's mix
			foreach (JToken i in conf["startItems"]) AddItem(u, (int)i);
			users[u.id] = u;
			return u;
		}

		UChar AddChar(User u, int characterId, int level = 1, int exp = 0)
		{
			var c = new UChar { id = nextUserCharId++, userItemId = nextUserItemId++, characterId = characterId, level = Math.Max(1, level), levelExp = exp };
			u.chars.Add(c);
			u.bookChars.Add(characterId);
			return c;
		}

		UItem AddItem(User u, int itemId)
		{
			var i = new UItem { id = nextUserItemId++, itemId = itemId };
			u.items.Add(i);
			u.bookItems.Add(itemId);
			return i;
		}

		int Count(User u, int itemId) { return u.items.Count(x => x.itemId == itemId); }
		bool Use(User u, int itemId) { UItem i = u.items.FirstOrDefault(x => x.itemId == itemId); return i != null && u.items.Remove(i); }

		/// <summary>Stamina comes back one point each 300 s (the client's clock) up to the rank's maximum.</summary>
		float Action(User u)
		{
			float max = Rank(u, "maxAction");
			if (u.action < max) u.action = Math.Min(max, u.action + (float)(DateTime.Now - u.actionTime).TotalSeconds / 300f);
			u.actionTime = DateTime.Now;
			return u.action;
		}

		/// <summary>A rank's experience is what it takes to leave that rank, and the user's experience counts within
		/// the rank (as the client's rank gauge and result screen read them); at the top rank it stops at the rank's.</summary>
		void AddExperience(User u, int exp)
		{
			u.experience += exp;
			JObject r = Row("masterRankList", u.rankId), next;
			while (u.experience >= I(r, "experience") && (next = T("masterRankList").FirstOrDefault(x => I(x, "rankNum") == I(r, "rankNum") + 1)) != null) {
				u.experience -= I(r, "experience");
				r = next;
				u.rankId = I(r, "id");
				u.action = Math.Max(u.action, I(r, "maxAction")); // a rank up refills stamina
			}
			u.experience = Math.Min(u.experience, I(r, "experience"));
		}

		/// <summary>A level's experience is what it takes to leave that level, and a character's experience counts within
		/// the level (as the client's mix gauge reads them); at the top level it stops at the level's.</summary>
		void Grow(UChar c, int exp)
		{
			int group = I(Row("masterCharacterList", c.characterId), "characterLevelGroupId");
			var levels = T("masterCharacterLevelList").Where(x => I(x, "characterLevelGroupId") == group).ToList();
			JObject l = levels.FirstOrDefault(x => I(x, "levelNum") == c.level), next;
			if (l == null) return;
			c.levelExp += exp;
			while (c.levelExp >= I(l, "experience") && (next = levels.FirstOrDefault(x => I(x, "levelNum") == c.level + 1)) != null) {
				c.levelExp -= I(l, "experience");
				l = next;
				c.level = I(l, "levelNum");
			}
			c.levelExp = Math.Min(c.levelExp, I(l, "experience"));
		}

		float LevelCorrection(UChar c, string field)
		{
			int group = I(Row("masterCharacterList", c.characterId), "characterLevelGroupId");
			JObject l = T("masterCharacterLevelList").FirstOrDefault(x => I(x, "characterLevelGroupId") == group && I(x, "levelNum") == c.level);
			return l == null ? 1f : (float)l[field];
		}

		/// <summary>Gives an item id as the client means it: 1 coins, 2 gems, 3 friend points, a character's item, or an item.</summary>
		void Grant(User u, int itemId, int amount, List<object> items, List<object> chars, List<object> points)
		{
			if (itemId == 1) { u.gameMoney += amount; points?.Add(new { itemId, amount, userAmount = u.gameMoney }); return; }
			if (itemId == 2) { u.chargeMoney += amount; points?.Add(new { itemId, amount, userAmount = u.chargeMoney }); return; }
			if (itemId == 3) { u.friendPoint = Math.Min(99999, u.friendPoint + amount); points?.Add(new { itemId, amount, userAmount = u.friendPoint }); return; }
			JObject chara = T("masterCharacterList").FirstOrDefault(x => I(x, "itemId") == itemId);
			for (int n = 0; n < Math.Max(1, amount); n++) {
				if (chara != null) {
					UChar c = AddChar(u, I(chara, "id"));
					chars?.Add(new { c.id, c.userItemId, c.characterId, characterLevelNum = c.level, characterLevelExperience = c.levelExp, characterPartsId = c.partsId, c.status, c.orderNum });
				} else {
					UItem i = AddItem(u, itemId);
					items?.Add(new { i.id, i.itemId });
				}
			}
		}

		void SendMail(User u, int itemId, int amount, string subject, string body)
		{
			u.mail.Add(new Mail { id = nextMailId++, itemId = itemId, amount = amount, subject = subject, body = body, date = Now() });
			int max = I(conf, "maxMail");
			while (u.mail.Count > max) u.mail.RemoveAt(0);
		}

		object UCU(UChar c) { return new { c.id, c.userItemId, c.characterId, characterLevelNum = c.level, characterLevelExperience = c.levelExp, characterPartsId = c.partsId, c.status, c.orderNum, favoriteFlag = c.favorite, newFlag = c.isNew }; }
		object UCC(UChar c) { return new { c.id, c.userItemId, c.characterId, characterLevelNum = c.level, characterLevelExperience = c.levelExp, characterPartsId = c.partsId, c.status, c.orderNum, favoriteFlag = c.favorite }; }
		object GC(UChar c) { return new { c.id, c.userItemId, userCharacterId = c.id, c.characterId, characterLevelNum = c.level, characterLevelExperience = c.levelExp, characterPartsId = c.partsId, c.status, newFlag = true }; }
		UChar Leader(User u) { return u.chars.FirstOrDefault(c => c.status == 1) ?? u.chars.FirstOrDefault() ?? new UChar(); }
		object FRL(User f) { UChar l = Leader(f); return new { id = f.id, friendUserName = f.name, friendUserId = f.id, f.rankId, lastDate = f.lastSeen.ToString("yyyy-MM-dd HH:mm:ss"), l.characterId, characterLevelNum = l.level, characterPartsId = l.partsId }; }
		object RK(User f, int rank) { return new { userId = f.id, rankNum = rank, userName = f.name, Leader(f).characterId, distance = f.experience }; }

		/// <summary>Picks a character from the master list: common ones only (rarity up to 2) or any.</summary>
		JObject DrawCharacter(bool rare)
		{
			var pool = T("masterCharacterList").Where(x => rare || I(x, "rarityId") <= 2).ToList();
			return pool[rnd.Next(pool.Count)];
		}

		JObject GachaReply(User u, bool seal, bool rare)
		{
			var items = new List<object>();
			var chars = new List<object>();
			if (seal) {
				var seals = T("masterDecosealList").ToList();
				UItem i = AddItem(u, I(seals[rnd.Next(seals.Count)], "itemId"));
				items.Add(new { i.id, i.itemId });
			} else {
				chars.Add(GC(AddChar(u, I(DrawCharacter(rare), "id"))));
			}
			return Ok(new { givingItemList = items, givingCharacterList = chars });
		}

		// ---------------------------------------------------------------- the API table

		void Reg(string path, string enc, Handler h, bool needUser = true) { api[path] = (enc, needUser, h); }

		void Register()
		{
			// config / master / user
			Reg("/config/versionToServer", "", (u, q, r) => Ok(new { server = string.IsNullOrEmpty(r.Headers["Target-Server"]) ? "wwproduct" : r.Headers["Target-Server"] }), false);
			Reg("/config/gameConfig", "", (u, q, r) => {
				JObject j = Ok(new { serverSecretKey = "", invitationExecuteFlag = true, paymentExecuteFlag = true, encryptionEnableFlag = encrypt });
				foreach (string f in FlagNames) j["encryptionEnableFlag" + f] = encrypt;
				return j;
			}, false);
			Reg("/master/masterDataCheck", "MasterDataCheck", (u, q, r) => { JObject j = Code(S(q, "masterDataHash") == masterHash ? "1" : "0"); j["masterDataHash"] = masterHash; return j; }, false);
			Reg("/master/masterDataList", "MasterDataList", (u, q, r) => Ok(), false);
			Reg("/user/createUniqueKey", "CreateUniqueKey", (u, q, r) => {
				string device = S(q, "deviceId") ?? "";
				User old = device == "" ? null : users.Values.FirstOrDefault(x => x.deviceId == device);
				if (old != null) { JObject j = Code("4"); j["uuId"] = old.uuId; return j; }
				return Ok(new { NewUser(device, "").uuId });
			}, false);
			Reg("/user/login", "Login", (u, q, r) => {
				u = users.Values.FirstOrDefault(x => x.uuId != null && x.uuId == S(q, "uuId"));
				if (u == null) return Code("5");
				u.sessionKey = Guid.NewGuid().ToString("N");
				bool bonusDay = u.lastLogin.Date != DateTime.Today;
				Func<int, JObject> dayBonus = d => bonusDay ? Bonus(d) : null; // the bonus popups come with the day's first login only
				if (bonusDay) { // the day's login bonus goes to the present box
					u.continueLogins = u.lastLogin.Date == DateTime.Today.AddDays(-1) ? u.continueLogins + 1 : 1;
					u.totalLogins++;
					JObject b = Bonus(u.totalLogins);
					SendMail(u, I(b, "itemId"), I(b, "amount"), "Login bonus", "Day " + u.totalLogins + " login bonus.");
				}
				u.lastLogin = DateTime.Now;
				Action(u);
				int areaOf = I(Row("masterStageList", u.stageId), "areaId"), visitBonus = u.visitBonus, helpCount = u.helpCount, helpFriendPoint = u.helpFriendPoint;
				u.visitBonus = u.helpCount = u.helpFriendPoint = 0; // told once
				return Ok(new {
					sessionKey = u.sessionKey,
					user = new { u.id, u.searchUserId, u.name, u.attributeTypeId, u.action, actionTime = u.actionTime.ToString("yyyy-MM-dd HH:mm:ss"), u.gameMoney, u.chargeMoney, registrationFlag = u.name != "", wallPaper = u.wallpaperUserItemId, u.characterBox, u.created, modified = Now() },
					userArea = new { areaId = areaOf, status = 1 },
					userStage = new { areaId = areaOf, u.stageId, status = u.stageStatus },
					userItemList = u.items.Select(i => new { i.id, i.itemId }),
					userCharacterList = u.chars.Select(UCU),
					userDecosealList = u.seals.Select(s => new { s.id, userId = u.id, s.userItemId, s.decosealId, name = S(Row("masterItemList", s.itemId), "name"), imageName = SealImage(s), xPosition = s.x, yPosition = s.y }),
					userFavoriteList = u.favoriteFriends.Where(users.ContainsKey).Select(f => new { friendUserId = f, Leader(users[f]).characterId }),
					userRank = new { u.rankId, u.experience, u.friendCapacity },
					userFriendPoint = new { u.friendPoint },
					userHelpCount = helpCount, u.helpSlotNum, userHelpFriendPoint = helpFriendPoint,
					userTotalLoginBonuses = dayBonus(u.totalLogins), userNextTotalLoginBonuses = dayBonus(u.totalLogins + 1),
					userContinueLoginBonuses = dayBonus(u.continueLogins),
					userMonthlyLoginBonuses = dayBonus(DateTime.Today.Day), userNextMonthlyLoginBonuses = dayBonus(DateTime.Today.Day + 1), userLastMonthlyLoginBonuses = dayBonus(DateTime.Today.Day - 1),
					userTotalLoginCount = u.totalLogins, userNextTotalLoginCount = u.totalLogins + 1, userContinueLoginCount = u.continueLogins,
					userMonthlyLoginCount = DateTime.Today.Day, userNextMonthlyLoginCount = DateTime.Today.Day + 1, userLastMonthlyLoginCount = DateTime.Today.Day - 1,
					userTutorialId = u.tutorialId, serverCurrentTime = Now(), userTotalLogins = u.totalLogins, visitBonus, u.lastStageGachaState
				});
			}, false);
			Reg("/user/inheritRegistration", "InheritRegistration", (u, q, r) => { u.inheritId = rnd.Next(10000000, 99999999).ToString(); return Ok(new { u.inheritId }); });
			Reg("/user/inheritResult", "InheritResult", (u, q, r) => {
				User f = users.Values.FirstOrDefault(x => x.inheritId != null && x.inheritId == S(q, "inheritId") && x.searchUserId == S(q, "searchUserId"));
				if (f == null) return Code("1");
				f.inheritId = null; // a password moves the account once
				f.uuId = Guid.NewGuid().ToString("N");
				return Ok(new { f.uuId });
			}, false);
			Reg("/user/userName", "UserName", (u, q, r) => {
				string name = (S(q, "name") ?? "").Trim();
				if (name.Length == 0 || name.Length > 12 || name.Contains('<') || name.Contains('>')) return Code("2");
				u.name = name;
				return Ok();
			});
			Reg("/user/setAttributeResult", "SetAttributeResult", (u, q, r) => {
				if (u.attributeTypeId != 0) return Code("26");
				u.attributeTypeId = I(q, "selectAttributeTypeId");
				JObject c = T("masterCharacterList").FirstOrDefault(x => I(x, "attributeId") == u.attributeTypeId);
				if (c != null && !u.chars.Any(x => x.characterId == I(c, "id"))) AddChar(u, I(c, "id"));
				return Ok(new { userItemList = u.items.Select(i => new { i.id, i.itemId }), userCharacterList = u.chars.Select(UCU) });
			});
			Reg("/user/characterBook", "CharacterBook", (u, q, r) => Ok(new { userCharacterBookList = u.bookChars.Select(c => new { characterId = c, status = 1 }) }));
			Reg("/user/itemBook", "ItemBook", (u, q, r) => Ok(new { userItemBookList = u.bookItems.Select(i => new { itemId = i, status = 1 }) }));
			Reg("/user/idSearch", "IdSearch", (u, q, r) => {
				User f = users.Values.FirstOrDefault(x => x.searchUserId == S(q, "searchUserId"));
				if (f == null) return Code("47");
				if (f == u) return Code("49");
				UChar l = Leader(f);
				return Ok(new { f.searchUserId, userId = f.id, userName = f.name, l.characterId, characterPartsId = l.partsId, characterLevelNum = l.level, f.rankId, lastDate = f.lastSeen.ToString("yyyy-MM-dd HH:mm:ss"), friendCount = f.friends.Count, maxFriendCount = MaxFriends(f) });
			});
			Reg("/user/changeWallpaper", "ChangeWallpaper", (u, q, r) => {
				int id = I(q, "wallpaperId");
				if (id != 0 && !u.items.Any(i => i.id == id)) return Code("16");
				u.wallpaperUserItemId = id;
				return Ok();
			});
			Reg("/user/getWallpaperList", "GetWallpaperList", (u, q, r) => Ok(new { wallpaperList = T("masterItemList").Where(x => I(x, "itemCategoryId") == 13).Select(x => new { itemId = I(x, "id"), status = Count(u, I(x, "id")) > 0 ? 1 : 0 }) }));

			// areas and stages
			Reg("/area/helpList", "HelpList", (u, q, r) => Ok(new {
				helpList = users.Values.Where(f => f != u && f.chars.Count > 0).OrderByDescending(f => u.friends.Contains(f.id)).Take(8).Select(f => {
					UChar l = Leader(f);
					// status is the helper's relation to the player: 1 a friend, 4 somebody the player can ask
					return new { userId = f.id, f.name, f.rankId, l.characterId, characterLevelNum = l.level, characterLevelExperience = l.levelExp, characterPartsId = l.partsId, status = u.friends.Contains(f.id) ? 1 : 4 };
				})
			}));
			Reg("/area/specialStageList", "SpecialStageList", (u, q, r) => Ok(new {
				specialAreaList = conf["specialAreaList"],
				specialStageList = conf["specialAreaList"].SelectMany(a => T("masterStageList").Where(s => I(s, "areaId") == I(a, "areaId")))
					.Select(s => new { userId = u.id, areaId = I(s, "areaId"), stageId = I(s, "id"), status = u.clearedSpecial.Contains(I(s, "id")) ? 2 : 1 })
			}));
			foreach (string p in new[] { "area", "weeklyArea", "rankingArea", "eventArea", "bonusArea" }) {
				string n = p == "area" ? "" : char.ToUpper(p[0]) + p.Substring(1);
				Reg("/" + p + "/stageStart", n + "StageStart", StageStart);
				Reg("/" + p + "/stageResult", n + "StageResult", StageResult);
				if (p != "rankingArea") {
					Reg("/" + p + "/stageContinue", n + "StageContinue", (u, q, r) => {
						int price = I(T("masterShopList").First(x => I(x, "categoryId") == 2), "chargeMoney");
						if (u.chargeMoney < price) return Code("12");
						u.chargeMoney -= price;
						return Ok(new { userGems = u.chargeMoney });
					});
					Reg("/" + p + "/stageGiveup", n + "StageGiveup", (u, q, r) => { u.startMonsters = null; return Ok(new { userAction = Action(u) }); });
				}
			}
			Reg("/area/ticketStageContinue", "TicketStageContinue", (u, q, r) => Use(u, 8) ? Ok(new { ticketCount = Count(u, 8) }) : Code("1"));

			// characters and items
			Reg("/character/partyResult", "PartyResult", (u, q, r) => {
				var party = L(q, "partyResultCharacterList").ToList();
				if (party.Count > 0) foreach (UChar c in u.chars) { c.status = 0; c.orderNum = 0; }
				foreach (JToken p in party) {
					UChar c = u.chars.FirstOrDefault(x => x.id == I(p, "userCharacterId"));
					if (c != null) { c.status = I(p, "status"); c.orderNum = I(p, "orderNum"); }
				}
				// the client sends the whole set of favourites: a kitty not in it is no favourite any more
				var favorites = L(q, "favoriteResultCharacterList").Where(f => I(f, "favoriteFlag") != 0).Select(f => I(f, "userCharacterId")).ToList();
				foreach (UChar c in u.chars) c.favorite = favorites.Contains(c.id);
				if (I(q, "helpSlotNum") > 0) u.helpSlotNum = I(q, "helpSlotNum");
				foreach (UChar c in u.chars) c.isNew = false;
				return Ok(new { userCharacterPartyList = u.chars.Where(c => c.status > 0).Select(UCC), userCharacterFavoriteList = u.chars.Where(c => c.favorite).Select(UCC), u.helpSlotNum });
			});
			Reg("/character/favoriteResult", "CharacterFavoriteResult", (u, q, r) => {
				foreach (JToken f in L(q, "favoriteResultCharacterList")) {
					UChar c = u.chars.FirstOrDefault(x => x.id == I(f, "userCharacterId"));
					if (c != null) c.favorite = I(f, "favoriteFlag") != 0;
				}
				return Ok();
			});
			Reg("/character/synthesisResult", "SynthesisResult", (u, q, r) => {
				UChar b = u.chars.FirstOrDefault(x => x.id == I(q, "baseUserCharacterId"));
				var mats = L(q, "synthesisResultCharacterList").Select(x => u.chars.FirstOrDefault(c => c.id == I(x, "userCharacterId"))).ToList();
				var items = L(q, "synthesisResultItemList").Select(x => u.items.FirstOrDefault(i => i.id == I(x, "userItemId"))).ToList();
				if (b == null || mats.Contains(null) || items.Contains(null) || mats.Contains(b) || mats.Count + items.Count == 0) return Code("1");
				int exp = 0, cost = 0;
				foreach (UChar m in mats) {
					JObject mc = Row("masterCharacterList", m.characterId);
					float rate = I(mc, "attributeId") == I(Row("masterCharacterList", b.characterId), "attributeId") ? 1.5f : 1f; // as the client's preview: a material of the base's attribute gives half again
					exp += (int)(I(mc, "givingSynthesisExperience") * LevelCorrection(m, "givingSynthesisExperienceCorrection") * rate);
					cost += (int)(I(mc, "synthesisGameMoney") * LevelCorrection(m, "synthesisGameMoneyCorrection"));
				}
				foreach (UItem i in items) exp += I(Row("masterKeyItemList", i.itemId, "itemId"), "givingSynthesisExperience");
				if (u.gameMoney < cost) return Code("12");
				bool great = rnd.Next(10) == 0; // now and then a great success gives half again
				u.gameMoney -= cost;
				Grow(b, great ? exp * 3 / 2 : exp);
				foreach (UChar m in mats) u.chars.Remove(m);
				foreach (UItem i in items) u.items.Remove(i);
				return Ok(new { userCharacterId = b.id, b.userItemId, b.characterId, characterLevelNum = b.level, characterLevelExperience = b.levelExp, characterPartsId = b.partsId, resultStatus = great ? 2 : 1, u.gameMoney });
			});
			Reg("/character/evolutionResult", "EvolutionResult", (u, q, r) => {
				JObject g = T("masterCharacterEvolveGroupList").FirstOrDefault(x => I(x, "nextCharacterId") == I(q, "nextCharacterId"));
				var listed = L(q, "evolutionResultCharacterList").Select(x => u.chars.FirstOrDefault(c => c.id == I(x, "userCharacterId"))).ToList();
				var items = L(q, "evolutionResultItemList").Select(x => u.items.FirstOrDefault(i => i.id == I(x, "userItemId"))).ToList();
				UChar b = g == null ? null : listed.FirstOrDefault(c => c != null && I(Row("masterCharacterList", c.characterId), "characterEvolveGroupId") == I(g, "id"));
				if (b == null || listed.Contains(null) || items.Contains(null) || b.level < I(g, "characterLevelNum")) return Code("1");
				if (u.gameMoney < I(g, "gameMoney")) return Code("12");
				u.gameMoney -= I(g, "gameMoney");
				foreach (UChar m in listed) if (m != b) u.chars.Remove(m);
				foreach (UItem i in items) u.items.Remove(i);
				b.characterId = I(g, "nextCharacterId");
				b.level = 1;
				b.levelExp = 0;
				u.bookChars.Add(b.characterId);
				return Ok(new { userCharacterId = b.id, b.userItemId, b.characterId, characterLevelNum = b.level, characterLevelExperience = b.levelExp, characterPartsId = b.partsId, b.status, u.gameMoney });
			});
			Reg("/character/saleResult", "SaleResult", (u, q, r) => {
				var sold = L(q, "saleResultCharacterList").Select(x => u.chars.FirstOrDefault(c => c.id == I(x, "userCharacterId"))).ToList();
				if (sold.Contains(null)) return Code("1");
				if (sold.Any(c => c.status > 0)) return Code("53");
				foreach (UChar c in sold) {
					u.gameMoney += (int)(I(Row("masterCharacterList", c.characterId), "saleGivingGameMoney") * LevelCorrection(c, "saleGameMoneyCorrection"));
					u.chars.Remove(c);
				}
				return Ok(new { u.gameMoney });
			});
			Reg("/item/saleItemResult", "SaleItemResult", (u, q, r) => {
				var sold = L(q, "saleItemResultList").Select(x => u.items.FirstOrDefault(i => i.id == I(x, "userItemId"))).ToList();
				if (sold.Contains(null)) return Code("1");
				if (sold.Any(i => u.seals.Any(s => s.userItemId == i.id) || u.wallpaperUserItemId == i.id)) return Code("53");
				foreach (UItem i in sold) {
					u.gameMoney += I(Row("masterKeyItemList", i.itemId, "itemId"), "saleGivingGameMoney") + I(Row("masterDecosealList", i.itemId, "itemId"), "saleGivingGameMoney");
					u.items.Remove(i);
				}
				return Ok(new { u.gameMoney });
			});
			Reg("/item/buyKeyItem", "BuyKeyItem", (u, q, r) => {
				JObject s = Row("masterShopList", I(q, "shopId"));
				if (s == null) return Code("1");
				if (u.gameMoney < I(s, "gameMoney") || u.chargeMoney < I(s, "chargeMoney")) return Code("12");
				u.gameMoney -= I(s, "gameMoney");
				u.chargeMoney -= I(s, "chargeMoney"); // shop 5, the chest gacha's ticket, costs gems
				UItem i = AddItem(u, I(s, "itemId"));
				return Ok(new { u.gameMoney, userItem = new { i.id, userId = u.id, i.itemId } });
			});
			Reg("/item/actionRecover", "ActionRecover", (u, q, r) => {
				int price = I(T("masterShopList").First(x => I(x, "categoryId") == 3), "chargeMoney");
				if (u.chargeMoney < price) return Code("12");
				u.chargeMoney -= price;
				u.action = Rank(u, "maxAction");
				return Ok(new { u.chargeMoney });
			});
			Reg("/item/ticketActionRecover", "TicketActionRecover", (u, q, r) => {
				if (!Use(u, 5)) return Code("1");
				u.action = Rank(u, "maxAction");
				return Ok(new { ticketCount = Count(u, 5) });
			});
			Reg("/item/boxExtensionResult", "BoxExtensionResult", (u, q, r) => {
				JObject s = Row("masterShopList", I(q, "shopId") == 0 ? 1 : I(q, "shopId"));
				if (s == null) return Code("1");
				if (u.chargeMoney < I(s, "chargeMoney")) return Code("12");
				u.chargeMoney -= I(s, "chargeMoney");
				u.characterBox += I(s, "amount");
				return Ok(new { u.characterBox, u.chargeMoney });
			});
			Reg("/item/friendExtensionResult", "FriendExtensionResult", (u, q, r) => {
				JObject s = Row("masterShopList", I(q, "shopId") == 0 ? 4 : I(q, "shopId"));
				if (s == null) return Code("1");
				if (u.chargeMoney < I(s, "chargeMoney")) return Code("12");
				u.chargeMoney -= I(s, "chargeMoney");
				u.friendCapacity += I(s, "amount");
				return Ok(new { u.friendCapacity, u.chargeMoney });
			});

			// gacha
			Reg("/gacha/normalGachaResult", "NormalGachaResult", (u, q, r) => {
				int type = I(q, "gachaType") == 0 ? 1 : I(q, "gachaType");
				JObject g = Row("masterGachaList", type);
				if (g == null) return Code("1");
				if (u.friendPoint < I(g, "amount")) return Code("10");
				u.friendPoint -= I(g, "amount");
				JObject j = GachaReply(u, type == 4, false);
				j["userFriendPoint"] = u.friendPoint;
				return j;
			});
			Reg("/gacha/rareGachaResult", "RareGachaResult", (u, q, r) => {
				int price = I(Row("masterGachaList", 2), "amount");
				if (u.chargeMoney < price) return Code("12");
				u.chargeMoney -= price;
				JObject j = GachaReply(u, false, true);
				j["chargeMoney"] = u.chargeMoney;
				return j;
			});
			Reg("/gacha/ticketRareGachaResult", "TicketRareGachaResult", (u, q, r) => {
				if (!Use(u, 7)) return Code("1");
				JObject j = GachaReply(u, false, true);
				j["ticketCount"] = Count(u, 7);
				return j;
			});
			Reg("/gacha/stageGachaData", "StageGachaData", (u, q, r) => {
				// the prize of the next stage gacha is chosen now and handed over by stageGachaResult
				var items = new List<object>();
				var chars = new List<object>();
				if (rnd.Next(3) == 0) {
					int cid = I(DrawCharacter(false), "id");
					chars.Add(new { id = 0, userItemId = 0, userCharacterId = 0, characterId = cid, characterLevelNum = 1, characterLevelExperience = 0, characterPartsId = 2001, status = 0, newFlag = !u.bookChars.Contains(cid) });
					u.stageGachaPrize = new JObject { ["characterId"] = cid };
				} else {
					int[] prizes = { 5, 7, 8, 202, 301, 302, 303 };
					int itemId = prizes[rnd.Next(prizes.Length)];
					items.Add(new { id = 0, itemId });
					u.stageGachaPrize = new JObject { ["itemId"] = itemId };
				}
				return Ok(new { givingItemList = items, givingCharacterList = chars });
			});
			Reg("/gacha/stageGachaResult", "StageGachaResult", (u, q, r) => {
				int open = I(q, "openType"), result;
				if (open == 2) { if (!Use(u, 7)) return Code("1"); result = 6; }
				else if (open == 3) {
					int price = I(Row("masterGachaList", 2), "amount");
					if (u.chargeMoney < price) return Code("12");
					u.chargeMoney -= price;
					result = 7;
				} else result = rnd.Next(2) == 0 ? 4 : 5;
				if (result != 5 && u.stageGachaPrize != null) {
					if (I(u.stageGachaPrize, "characterId") > 0) AddChar(u, I(u.stageGachaPrize, "characterId"));
					else AddItem(u, I(u.stageGachaPrize, "itemId"));
					u.stageGachaPrize = null;
				}
				u.lastStageGachaState = result;
				// the client stores userGameMoney as its gems (chargeMoney), so the gems are sent
				return Ok(new { result, userAction = Action(u), userGameMoney = u.chargeMoney });
			});

			// friends
			Reg("/friend/friendList", "FriendList", (u, q, r) => Ok(new { userFriendList = u.friends.Where(users.ContainsKey).Select(f => FRL(users[f])) }));
			Reg("/friend/pendingFriendList", "PendingFriendList", (u, q, r) => Ok(new {
				pendingFriendList = u.pending.Where(users.ContainsKey).Select(f => {
					User p = users[f];
					UChar l = Leader(p);
					return new { userId = u.id, friendUserName = p.name, friendUserId = p.id, status = 1, p.rankId, receiveDate = Now(), lastDate = p.lastSeen.ToString("yyyy-MM-dd HH:mm:ss"), l.characterId, characterPartsId = l.partsId, characterLevelNum = l.level };
				})
			}));
			Reg("/friend/motionResult", "MotionResult", (u, q, r) => {
				if (!users.TryGetValue(I(q, "userId"), out User f) || f == u) return Code("1");
				if (u.friends.Contains(f.id)) return Code("28");
				if (f.pending.Contains(u.id)) return Code("29"); // already asked
				if (u.friends.Count >= MaxFriends(u)) return Code("33");
				if (f.friends.Count >= MaxFriends(f)) return Code("34");
				if (u.pending.Remove(f.id) || f.deviceId.StartsWith("npc-")) { // asked back, or a resident player who always says yes
					u.friends.Add(f.id); f.friends.Add(u.id);
					return Ok();
				}
				f.pending.Add(u.id);
				return Ok();
			});
			Reg("/friend/agreementResult", "AgreementResult", (u, q, r) => {
				if (!users.TryGetValue(I(q, "userId"), out User f)) return Code("1");
				if (u.friends.Contains(f.id)) { u.pending.Remove(f.id); return Code("28"); }
				if (!u.pending.Contains(f.id)) return Code("1");
				if (u.friends.Count >= MaxFriends(u)) return Code("33");
				if (f.friends.Count >= MaxFriends(f)) return Code("34");
				u.pending.Remove(f.id);
				u.friends.Add(f.id); f.friends.Add(u.id);
				return Ok();
			});
			Reg("/friend/releaseResult", "ReleaseResult", (u, q, r) => {
				int f = I(q, "userFriendId");
				u.pending.Remove(f);
				u.friends.Remove(f);
				u.favoriteFriends.Remove(f);
				if (users.TryGetValue(f, out User o)) { o.friends.Remove(u.id); o.favoriteFriends.Remove(u.id); }
				return Ok();
			});
			Reg("/friend/favoriteResult", "FriendFavoriteResult", (u, q, r) => {
				foreach (JToken f in L(q, "favoriteResultFriendList")) {
					if (I(f, "favoriteFlag") != 0) u.favoriteFriends.Add(I(f, "friendUserId")); else u.favoriteFriends.Remove(I(f, "friendUserId"));
				}
				return Ok(new { userFrinedList = u.friends.Select(f => new { friendUserId = f, status = 1, favoriteFlag = u.favoriteFriends.Contains(f) }) });
			});
			Reg("/friend/friendCharacterTouch", "FriendCharacterTouch", (u, q, r) => {
				if (!users.TryGetValue(I(q, "friendUserId"), out User f) || f == u) return Code("1");
				if (u.likedOn.TryGetValue(f.id, out DateTime d) && d == DateTime.Today) return Code("54");
				u.likedOn[f.id] = DateTime.Today;
				f.likedBy.Add(u.id);
				u.friendPoint = Math.Min(99999, u.friendPoint + 10);
				f.friendPoint = Math.Min(99999, f.friendPoint + 10);
				f.visitBonus += 10;
				return Ok(new { u.friendPoint });
			});
			Reg("/friend/nextVisitUser", "NextVisitUser", (u, q, r) => {
				var ids = u.friends.Where(users.ContainsKey).OrderBy(x => x).ToList();
				if (ids.Count == 0) ids = users.Keys.Where(x => x != u.id).OrderBy(x => x).ToList();
				if (ids.Count == 0) return Code("16");
				int now = I(q, "nowVisitUserId");
				return Ok(new { userId = ids.FirstOrDefault(x => x > now, ids[0]) });
			});
			Reg("/friend/yesterdayLikeUserList", "YesterdayLikeUserList", (u, q, r) => Ok(new { likeUserList = u.likedBy.Distinct().Where(users.ContainsKey).Select(f => FRL(users[f])) }));

			// mail
			Reg("/mail/mailList", "MailList", (u, q, r) => Ok(new { mailList = u.mail.Select(m => new { userMailId = m.id, m.itemId, m.subject, m.body, m.status, m.date }) }));
			Reg("/mail/mailItemReceived", "MailItemReceived", (u, q, r) => {
				Mail m = u.mail.FirstOrDefault(x => x.id == I(q, "userMailId"));
				if (m == null) return Code("1");
				if (m.status != 1) return Code("22"); // received already
				var items = new List<object>();
				var chars = new List<object>();
				var points = new List<object>();
				Grant(u, m.itemId, m.amount, items, chars, points);
				m.status = 2;
				return Ok(new { mailItemList = items, mailCharacterList = chars, mailPointList = points });
			});

			// room: seals and wallpaper
			Reg("/decoseal/decosealLoad", "DecosealLoad", (u, q, r) => {
				int id = I(q, "userId");
				User o = id == 0 ? u : users.TryGetValue(id, out User x) ? x : null;
				if (o == null) return Code("1");
				return Ok(new {
					userDecosealList = o.seals.Select(s => new { s.id, userId = o.id, s.userItemId, s.decosealId, s.itemId, name = S(Row("masterItemList", s.itemId), "name"), imageName = SealImage(s), xPosition = s.x, yPosition = s.y }),
					roomCharacterList = o.chars.Where(c => c.status > 0).Select(c => new { userCharacterId = c.id, c.characterId, characterPartsId = c.partsId, c.status, c.orderNum }),
					wallpaperItemId = o.items.FirstOrDefault(i => i.id == o.wallpaperUserItemId)?.itemId ?? 0, wallpaperId = o.wallpaperUserItemId, userName = o.name, rank = I(Row("masterRankList", o.rankId), "rankNum")
				});
			});
			Reg("/decoseal/friendDecosealLoad", "FriendDecosealLoad", (u, q, r) => {
				if (!users.TryGetValue(I(q, "friendUserId"), out User o)) return Code("1");
				return Ok(new {
					friendDecosealList = o.seals.Select(s => new { s.decosealId, xPosition = s.x, yPosition = s.y }),
					roomCharacterList = o.chars.Where(c => c.status > 0).Select(c => new { userCharacterId = c.id, c.characterId, characterPartsId = c.partsId, c.status, c.orderNum }),
					friendName = o.name, o.friendPoint, wallpaperId = o.wallpaperUserItemId
				});
			});
			Reg("/decoseal/decosealSave", "DecosealSave", (u, q, r) => {
				foreach (JToken d in L(q, "userDecosealDeleteList")) u.seals.RemoveAll(s => s.userItemId == I(d, "userItemId"));
				foreach (JToken d in L(q, "userDecosealUpdateList").Concat(L(q, "userDecosealInsertList"))) {
					UItem i = u.items.FirstOrDefault(x => x.id == I(d, "userItemId"));
					if (i == null) return Code("16");
					Seal s = u.seals.FirstOrDefault(x => x.userItemId == i.id);
					if (s == null) u.seals.Add(s = new Seal { id = nextSealId++, userItemId = i.id });
					s.itemId = i.itemId;
					s.decosealId = I(d, "decosealId") != 0 ? I(d, "decosealId") : I(Row("masterDecosealList", i.itemId, "itemId"), "id");
					s.x = I(d, "xPosition");
					s.y = I(d, "yPosition");
				}
				if (u.seals.Count > Rank(u, "maxDecoseal")) return Code("16");
				return Ok();
			});

			// payment: credits what the receipt names; the billing stand-in never hands over a paid receipt
			Reg("/payment/paymentResult", "PaymentResult", (u, q, r) => Pay(u, q, p => { u.chargeMoney += I(p, "amount") * Amount(q); return new { userGems = u.chargeMoney }; }));
			Reg("/payment/paymentBoxResult", "PaymentBoxResult", (u, q, r) => Pay(u, q, p => { u.characterBox += I(p, "amount") * Amount(q); return new { u.characterBox }; }));
			Reg("/payment/paymentFriendExtensionResult", "PaymentFriendExtensionResult", (u, q, r) => Pay(u, q, p => { u.friendCapacity += I(p, "amount") * Amount(q); return new { u.friendCapacity }; }));
			Reg("/payment/paymentBuyItemResult", "PaymentBuyItemResult", (u, q, r) => Pay(u, q, p => {
				for (int n = 0; n < I(p, "amount") * Amount(q); n++) AddItem(u, I(p, "itemId"));
				return new { ticketCount = Count(u, I(p, "itemId")) };
			}));

			// invitation, maintenance, tutorial, ranking
			Reg("/invitation/invitationIssue", "InvitationIssue", (u, q, r) => Ok(new { invitationCode = "INV" + u.searchUserId }));
			Reg("/invitation/invitationRegistration", "InvitationRegistration", (u, q, r) => {
				string code = S(q, "invitationCode") ?? "";
				User f = users.Values.FirstOrDefault(x => "INV" + x.searchUserId == code);
				if (f == null || f == u) return Code("1");
				SendMail(f, 7, 1, "Invitation", u.name + " joined with your code.");
				SendMail(u, 7, 1, "Invitation", "Welcome gift.");
				return Ok();
			});
			Reg("/maintenance/maintenance", "Maintenance", (u, q, r) => Ok(new { text = "" }), false);
			// tutorial ids: 1 start, 3..9 its steps, 2 finished (as the client keeps them)
			Reg("/tutorial/tutorial", "Tutorial", (u, q, r) => {
				if (u.tutorialId == 2) return Code("27");
				u.tutorialId = I(q, "tutorialId");
				return Ok();
			});
			Reg("/tutorial/tutorialFinish", "TutorialFinish", (u, q, r) => {
				if (u.tutorialId == 2) return Code("27");
				u.tutorialId = 2;
				// the story goes on at the first stage past the tutorial's area, unless the stage results already went past it
				int first = I(T("masterStageList").First(), "areaId");
				while (I(Row("masterStageList", u.stageId), "areaId") == first && I(Row("masterStageList", u.stageId), "nextStageId") > 0) { u.stageId = I(Row("masterStageList", u.stageId), "nextStageId"); u.stageStatus = 5; }
				return Ok();
			});
			Reg("/ranking/rankingList", "RankingList", (u, q, r) => {
				var all = users.Values.OrderByDescending(x => x.experience).ThenBy(x => x.id).ToList();
				int me = all.IndexOf(u);
				return Ok(new {
					aroundRankingList = all.Select((x, i) => RK(x, i + 1)).Skip(Math.Max(0, me - 2)).Take(5),
					topRankingList = all.Take(10).Select((x, i) => RK(x, i + 1))
				});
			});
			Reg("/ranking/previousRankingList", "PreviousRankingList", (u, q, r) => {
				var all = users.Values.OrderByDescending(x => x.experience).ThenBy(x => x.id).ToList();
				return Ok(new { userRanking = RK(u, all.IndexOf(u) + 1), topRankingList = all.Take(10).Select((x, i) => RK(x, i + 1)) });
			});
		}

		JObject Bonus(int day)
		{
			var list = conf["loginBonusList"].Cast<JObject>().ToList();
			JObject b = (JObject)list[((Math.Max(1, day) - 1) % list.Count)].DeepClone();
			b["count"] = Math.Max(1, day);
			return b;
		}

		static int Amount(JObject q) { return Math.Max(1, I(q, "amount")); }

		/// <summary>A receipt is accepted once, and only when it names a product of the payment master.</summary>
		readonly HashSet<string> receipts = new HashSet<string>();
		JObject Pay(User u, JObject q, Func<JObject, object> credit)
		{
			JObject p = Row("masterPaymentList", I(q, "paymentId"));
			if (p == null) p = T("masterPaymentList").FirstOrDefault(x => S(x, "productId") == S(q, "productId"));
			string receipt = S(q, "transactionId") ?? S(q, "receipt");
			if (I(q, "isCancel") != 0) return Code("1");
			if (p == null || string.IsNullOrEmpty(receipt) || string.IsNullOrEmpty(S(q, "signature"))) return Code("50");
			if (!receipts.Add(receipt)) return Code("9"); // already credited
			JObject j = JObject.FromObject(credit(p));
			j["paymentId"] = I(p, "id");
			j["amount"] = Amount(q);
			j["resultCode"] = "0";
			return j;
		}

		JObject StageStart(User u, JObject q, HttpListenerRequest r)
		{
			JObject st = Row("masterStageList", I(q, "stageId"));
			if (st == null) return Code("1");
			int area = I(st, "areaId"), areaType = I(Row("masterAreaList", area), "areaTypeId");
			int use = areaType == 3 ? (u.lastStageGachaState == 6 || u.lastStageGachaState == 7 ? 0 : 10) : I(st, "useAction");
			if (Action(u) < use) return Code("11"); // not stamina enough for the stage
			u.action -= use;
			if (use == 0) u.lastStageGachaState = 0;
			var group = T("masterStageMonsterList").Where(m => I(m, "stageMonsterGroupId") == I(st, "stageMonsterGroupId")).ToList();
			var normal = group.Where(m => I(m, "stageMonsterTypeId") != 2).ToList();
			JObject g = Row("masterStageMonsterGroupList", I(st, "stageMonsterGroupId"));
			int count = normal.Count == 0 ? 0 : rnd.Next(Math.Max(1, I(g, "minMonsterLimit")), Math.Max(1, I(g, "maxMonsterLimit")) + 1);
			var picked = new List<JObject>();
			for (int i = 0; i < count; i++) {
				int roll = rnd.Next(Math.Max(1, normal.Sum(m => I(m, "rate"))));
				JObject m = normal.FirstOrDefault(x => (roll -= I(x, "rate")) < 0) ?? normal[0];
				picked.Add(m);
			}
			picked.AddRange(group.Where(m => I(m, "stageMonsterTypeId") == 2));
			u.startStageId = I(st, "id");
			if (u.stageId == u.startStageId && areaType == 1) u.stageStatus = 1; // the current story stage is started
			u.startMonsters = picked.Select((m, i) => new JObject {
				["key"] = i + 1, ["id"] = I(m, "id"), ["dropFlag"] = rnd.Next(100) < I(m, "dropRate"),
				["experience"] = rnd.Next(I(m, "minGivingExperience"), I(m, "maxGivingExperience") + 1)
			}).ToList();
			JObject bonus = T("masterTimeBonusList").FirstOrDefault(b => I(b, "areaId") == area && DateTime.Parse(S(b, "startTime")) <= DateTime.Now && DateTime.Parse(S(b, "endTime")) >= DateTime.Now);
			return Ok(new { limitGameMoney = I(st, "limitGameMoney"), timeBonusType = I(bonus, "bonusTypeId"), userAction = u.action, stageMonsterList = u.startMonsters });
		}

		JObject StageResult(User u, JObject q, HttpListenerRequest r)
		{
			JObject st = Row("masterStageList", I(q, "stageId"));
			if (st == null || u.startMonsters == null || u.startStageId != I(st, "id")) return Code("1");
			var items = new List<object>();
			var chars = new List<object>();
			int exp = I(st, "stageExperience");
			var keys = new HashSet<int>(L(q, "stageMonsterList").Select(x => I(x, "key")));
			foreach (JObject m in u.startMonsters.Where(m => keys.Contains(I(m, "key")))) {
				exp += I(m, "experience");
				if (!(bool)m["dropFlag"]) continue;
				JObject sm = Row("masterStageMonsterList", I(m, "id"));
				int dropType = I(sm, "dropType");
				if (I(sm, "dropCharacterId") > 0) {
					UChar c = AddChar(u, I(sm, "dropCharacterId"), I(sm, "dropCharacterLevelNum"), I(sm, "dropCharacterLevelExperience"));
					chars.Add(new { c.id, c.userItemId, c.characterId, characterLevelNum = c.level, characterLevelExperience = c.levelExp, characterPartsId = c.partsId, c.status, c.orderNum, dropType });
				} else if (I(sm, "dropItemId") > 0) {
					for (int n = 0; n < Math.Max(1, I(sm, "dropAmount")); n++) {
						UItem i = AddItem(u, I(sm, "dropItemId"));
						items.Add(new { i.id, i.itemId, dropType });
					}
				}
			}
			u.gameMoney += Math.Min(Math.Max(0, I(q, "gameMoney")), I(st, "limitGameMoney") * I(st, "giveGameMoney")); // the coins the client counted, at most the stage's limitGameMoney coins
			AddExperience(u, exp); // the player's rank: kitties grow only by mixing, and the reply's characters are the drops
			if (I(q, "helpUserId") > 0 && users.TryGetValue(I(q, "helpUserId"), out User helper)) {
				int fp = u.friends.Contains(helper.id) ? 10 : 5;
				u.friendPoint = Math.Min(99999, u.friendPoint + fp);
				helper.friendPoint = Math.Min(99999, helper.friendPoint + fp);
				helper.helpCount++;
				helper.helpFriendPoint += fp;
			}
			int areaType = I(Row("masterAreaList", I(st, "areaId")), "areaTypeId");
			if (areaType == 1 && u.stageId == I(st, "id")) {
				if (I(st, "nextStageId") > 0) { u.stageId = I(st, "nextStageId"); u.stageStatus = I(Row("masterStageList", u.stageId), "areaId") == I(st, "areaId") ? 4 : 5; } // 4 the next stage, 5 a new area
				else u.stageStatus = 1; // the last story stage is cleared
			} else if (areaType != 1) u.clearedSpecial.Add(I(st, "id"));
			u.startMonsters = null;
			return Ok(new {
				userItemList = items, userCharacterList = chars, userLastStageId = u.stageId, userLastStageStatus = u.stageStatus,
				userRank = u.rankId, userExperience = u.experience, userGameMoney = u.gameMoney, userFriendPoint = u.friendPoint, userAction = Action(u)
			});
		}
	}
}
