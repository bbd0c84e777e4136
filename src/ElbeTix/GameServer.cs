/*
 * The client of the studio's game server. Each request is a TcpForm (a command name, the game id,
 * the session token and the request's fields) that TcpNetwork sends encrypted; each reply is JSON
 * with an "error" text, or a "message" and the state the request changed (stats, pets, buildings,
 * items, ...). The lists below are updated from a reply before its callback runs, so callers read
 * them at once. Facebook and Google sign-in come first (their stand-ins in stubs/Plugins), then the
 * account is found by the id they give. ServerTime follows the server's clock sent with every reply.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GameSecurity;
using MibeRel;
using SimpleJSON;
using UnityEngine;

namespace ElbeTix
{
	public static class GameServer
	{
		const string timeFormat = "yyyy-MM-dd HH:mm:ss.fff";

		public static string GameID = string.Empty;
		/// <summary>
		/// A device number made from the device key at login; empty before.
		/// </summary>
		public static string IMEI = string.Empty;
		/// <summary>
		/// The session token; null while logged out.
		/// </summary>
		public static string AccessToken;
		public static PlayerInfo playerInfo;
		/// <summary>
		/// The Google id while the account is signed in to Google, else null.
		/// </summary>
		public static object playerGoogleInfo;
		public static JSONClass playerStats;
		public static Texture2D ProfilePic;
		public static Build[] BuildList;
		public static JSONClass BuildReq;
		public static JSONNode AlchemyRecipes;
		public static JSONClass ItemList;
		public static JSONClass PriceList;
		public static JSONClass GalleryList;
		public static Pet[] PetList;
		/// <summary>
		/// The pet of the last draw or breeding.
		/// </summary>
		public static Pet LastPet;
		public static Friend[] FriendList;
		public static Friend[] InviteList;
		public static Friend[] FriendSearched;
		public static Mail[] Mail;
		public static QnA[] QnA;
		public static Mission LastMission;
		public static Trophy[] Trophy;
		public static ExchangeRate[] ExchangeRate;

		static TimeSpan clockOffset;
		static string language = "en";
		static Dictionary<string, JSONNode> boards = new Dictionary<string, JSONNode>();

		public static DateTime ServerTime
		{
			get { return DateTime.Now + clockOffset; }
		}

		static GameServer()
		{
			Release();
		}

		public static void setGame(string gameID)
		{
			GameID = gameID ?? string.Empty;
		}

		/// <summary>
		/// Fetches a key (a plain request); TcpNetwork.setkey() installs it.
		/// </summary>
		public static void updatePKey(ZallaDexProfileCallback callback)
		{
			TcpNetwork.instance.Send(null, delegate(JSONClass reply)
			{
				if (reply["error"] == null)
				{
					TcpNetwork.instance.fetchedKey = reply["key"];
					TcpNetwork.instance.fetchedIndex = reply["keyIndex"];
				}
				Done(reply, callback);
			});
		}

		/// <summary>
		/// Logs out: every list is emptied (never null) and the session dropped.
		/// </summary>
		public static void Release()
		{
			AccessToken = null;
			playerInfo = new PlayerInfo();
			playerInfo.pid = playerInfo.nick = playerInfo.pass = playerInfo.googleID = playerInfo.fbID = playerInfo.checkinReward = string.Empty;
			playerGoogleInfo = null;
			playerStats = new JSONClass();
			ProfilePic = null;
			BuildList = new Build[0];
			BuildReq = new JSONClass();
			BuildReq["array"] = new JSONArray();
			AlchemyRecipes = new JSONArray();
			ItemList = new JSONClass();
			PriceList = new JSONClass();
			GalleryList = new JSONClass();
			PetList = new Pet[0];
			LastPet = new Pet();
			FriendList = new Friend[0];
			InviteList = new Friend[0];
			FriendSearched = new Friend[0];
			Mail = new Mail[0];
			QnA = new QnA[0];
			LastMission = new Mission();
			Trophy = new Trophy[0];
			ExchangeRate = new ExchangeRate[0];
			boards.Clear();
		}

		public static void SetLang(string language)
		{
			GameServer.language = language;
			TcpForm form = Form("setLang");
			form.AddField("lang", language);
			Query(form, null);
		}

		/// <summary>
		/// The message is the server's extra language text (may be empty).
		/// </summary>
		public static void getLanguage(ZallaDexProfileCallback callback)
		{
			TcpForm form = Form("getLang");
			form.AddField("lang", language);
			Query(form, callback);
		}

		// Logins. The device key is kept in PlayerPrefs "log" (encrypted as SaveData keeps it); a
		// device without one gets a new key, sent as new and stored once the login succeeds.
		public static void qlogin(string nick, string language, ZallaDexProfileCallback callback)
		{
			TcpForm form = Form("qlogin");
			form.AddField("nick", nick ?? string.Empty);
			Login(form, language, callback);
		}

		/// <summary>
		/// idAndPass is the player's ID (with or without its dots) followed by the password.
		/// </summary>
		public static void rlogin(string idAndPass, string language, ZallaDexProfileCallback callback)
		{
			TcpForm form = Form("rlogin");
			form.AddField("idpass", idAndPass ?? string.Empty);
			Login(form, language, callback);
		}

		public static void loginFB(string language, ZallaDexProfileCallback callback)
		{
			TcpForm form = Form("loginFB");
			form.AddField("fbid", FacebookSignIn.LogIn());
			Login(form, language, callback);
		}

		public static void loginGoogle(string language, ZallaDexProfileCallback callback)
		{
			// Google sign-in comes first; the account is then found by its Google id.
			GooglePlayManager.instance.Connect();
			TcpForm form = Form("loginGoogle");
			form.AddField("gid", GooglePlayManager.instance.player.playerId);
			Login(form, language, callback);
		}

		static void Login(TcpForm form, string language, ZallaDexProfileCallback callback)
		{
			bool isNew = !PlayerPrefs.HasKey("log");
			string device = isNew ? postData.Encrypt(EncryptionHash.Md5Sum(UnityEngine.Random.Range(1, 999999999).ToString() + DateTime.Now.Ticks)) : PlayerPrefs.GetString("log");
			GameServer.language = language ?? "en";
			form.AddField("device", device);
			form.AddField("isNew", isNew ? 1 : 0);
			form.AddField("lang", GameServer.language);
			Query(form, delegate(string error, string message)
			{
				if (error == null)
				{
					PlayerPrefs.SetString("log", device);
					string hash = EncryptionHash.Md5Sum(device);
					char[] digits = new char[15];
					for (int i = 0; i < digits.Length; i++)
						digits[i] = (char)('0' + hash[i] % 10);
					IMEI = new string(digits);
				}
				if (callback != null)
					callback(error, message);
			});
		}

		public static void bindFB(ZallaDexProfileCallback callback)
		{
			TcpForm form = Form("bindFB");
			form.AddField("fbid", FacebookSignIn.LogIn());
			Query(form, callback);
		}

		public static void bindG(ZallaDexProfileCallback callback)
		{
			GooglePlayManager.instance.Connect();
			TcpForm form = Form("bindG");
			form.AddField("gid", GooglePlayManager.instance.player.playerId);
			Query(form, callback);
		}

		public static void changeNick(string nick, ZallaDexProfileCallback callback)
		{
			TcpForm form = Form("changeNick");
			form.AddField("nick", nick);
			Query(form, callback);
		}

		public static void uploadSave(string json, ZallaDexProfileCallback callback)
		{
			TcpForm form = Form("uploadSave");
			form.AddField("save", json);
			Query(form, callback);
		}

		/// <summary>
		/// The message is the saved JSON, or empty when there is none.
		/// </summary>
		public static void downloadSave(ZallaDexProfileCallback callback)
		{
			Query(Form("downloadSave"), callback);
		}

		public static void LoadFbProfilePic(string fbID, ZallaDexPictureCallback callback)
		{
			callback(null, FacebookSignIn.Picture(fbID));
		}

		public static void shareToFB(string link, string title, string caption, string description, string pictureUrl)
		{
			TcpForm form = Form("share");
			form.AddField("to", "fb");
			form.AddField("link", link ?? string.Empty);
			form.AddField("title", title ?? string.Empty);
			Query(form, null);
		}

		public static void shareToGoogle(string title, string text, string pictureUrl)
		{
			TcpForm form = Form("share");
			form.AddField("to", "google");
			form.AddField("title", title ?? string.Empty);
			Query(form, null);
		}

		/// <summary>
		/// The callback gets the ids of the friends invited.
		/// </summary>
		public static void inviteFB(string message, ZallaDexFbInviteCallback callback)
		{
			TcpForm form = Form("inviteFB");
			form.AddField("message", message ?? string.Empty);
			Query(form, delegate(string error, string ids)
			{
				callback(error, error != null ? null : ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
			});
		}

		public static void statsQuery(StatsQuery query, ZallaDexProfileCallback callback)
		{
			TcpForm form = Form("statsQuery");
			form.AddField("action", query.action.ToString());
			form.AddField("stat", query.stat ?? string.Empty);
			form.AddField("value", query.value);
			Query(form, callback);
		}

		public static void addXP(int xp, ZallaDexProfileCallback callback)
		{
			TcpForm form = Form("addXP");
			form.AddField("xp", xp);
			Query(form, callback);
		}

		/// <summary>
		/// The message is the amount received.
		/// </summary>
		public static void currencyExchange(string from, string to, int pay, ZallaDexProfileCallback callback)
		{
			TcpForm form = Form("currencyExchange");
			form.AddField("from", from);
			form.AddField("to", to);
			form.AddField("pay", pay);
			Query(form, callback);
		}

		/// <summary>
		/// Daily check-in with the dice sum; the reward is in playerInfo.checkinRewardO.
		/// </summary>
		public static void checkInMJ(int sum, ZallaDexProfileCallback callback)
		{
			TcpForm form = Form("checkInMJ");
			form.AddField("sum", sum);
			Query(form, callback);
		}

		/// <summary>
		/// Messages: cancel = coins refunded; comtask = {"count", "item"}; collect = {"reward"}.
		/// </summary>
		public static void buildQuery(BuildQuery query, ZallaDexProfileCallback callback)
		{
			Query(BuildForm("buildQuery", query), callback);
		}

		/// <summary>
		/// Breeding room (task, comtask = {"petID"}, -1 when no lamb came) and altar (destroy = {"item"}).
		/// </summary>
		public static void breedQuery(BuildQuery query, ZallaDexProfileCallback callback)
		{
			Query(BuildForm("breedQuery", query), callback);
		}

		static TcpForm BuildForm(string cmd, BuildQuery query)
		{
			TcpForm form = Form(cmd);
			form.AddField("action", query.action.ToString());
			form.AddField("id", query.id);
			form.AddField("target", query.target ?? string.Empty);
			form.AddField("arg", query.arg);
			return form;
		}

		/// <summary>
		/// A sale's message is the coins earned.
		/// </summary>
		public static void itemQuery(ItemQuery query, ZallaDexProfileCallback callback)
		{
			TcpForm form = Form("itemQuery");
			form.AddField("action", query.action.ToString());
			form.AddField("item", query.item ?? string.Empty);
			form.AddField("qty", query.qty);
			Query(form, callback);
		}

		/// <summary>
		/// A harvest's message is {"cooldown" (seconds), "count", "item"}.
		/// </summary>
		public static void petQuery(PetQuery query, ZallaDexProfileCallback callback)
		{
			TcpForm form = Form("petQuery");
			form.AddField("action", query.action.ToString());
			form.AddField("id", query.petID);
			form.AddField("value", query.value);
			form.AddField("type", query.type ?? string.Empty);
			Query(form, callback);
		}

		/// <summary>
		/// Draws count pets for the offer currency/price; LastPet is the last one drawn.
		/// </summary>
		public static void drawPet(int versionCode, string currency, int price, int count, ZallaDexProfileCallback callback)
		{
			TcpForm form = Form("drawPet");
			form.AddField("version", versionCode);
			form.AddField("currency", currency);
			form.AddField("price", price);
			form.AddField("count", count);
			Query(form, callback);
		}

		public static void galleryQuery(string breed, ZallaDexProfileCallback callback)
		{
			TcpForm form = Form("galleryQuery");
			form.AddField("breed", breed ?? string.Empty);
			Query(form, callback);
		}

		public static void friendQuery(FriendAction action, string target, ZallaDexProfileCallback callback)
		{
			TcpForm form = Form("friendQuery");
			form.AddField("action", action.ToString());
			form.AddField("target", target ?? string.Empty);
			Query(form, callback);
		}

		public static void getMail(ZallaDexProfileCallback callback)
		{
			Query(Form("getMail"), callback);
		}

		public static void updateMail(int mailID, MailAction action, ZallaDexProfileCallback callback)
		{
			TcpForm form = Form("updateMail");
			form.AddField("mid", mailID);
			form.AddField("action", action.ToString());
			Query(form, callback);
		}

		public static void getQnA(ZallaDexProfileCallback callback)
		{
			Query(Form("getQnA"), callback);
		}

		public static void sendQnA(string message, ZallaDexProfileCallback callback)
		{
			TcpForm form = Form("sendQnA");
			form.AddField("message", message ?? string.Empty);
			Query(form, callback);
		}

		/// <summary>
		/// 0 loads the current mission into LastMission; an id claims that mission (LastMission
		/// stays the claimed one until the next load).
		/// </summary>
		public static void missionQuery(int missionID, ZallaDexProfileCallback callback)
		{
			TcpForm form = Form("missionQuery");
			form.AddField("id", missionID);
			Query(form, callback);
		}

		/// <summary>
		/// Collects a trophy's reward; the message names the reward.
		/// </summary>
		public static void trophyQuery(string trophyName, ZallaDexProfileCallback callback)
		{
			TcpForm form = Form("trophyQuery");
			form.AddField("name", trophyName ?? string.Empty);
			Query(form, callback);
		}

		public static void achieveQuery(ZallaDexProfileCallback callback)
		{
			Query(Form("achieveQuery"), callback);
		}

		public static void reportBattle(JSONClass result, ZallaDexProfileCallback callback)
		{
			TcpForm form = Form("reportBattle");
			form.AddField("result", result.ToString());
			Query(form, callback);
		}

		public static void retreiveLeaderboard(string key, ZallaDexProfileCallback callback)
		{
			TcpForm form = Form("retreiveLeaderboard");
			form.AddField("key", key);
			Query(form, callback);
		}

		public static Ranking[] readLeaderboard(string key)
		{
			return Board(key, "all");
		}

		public static Ranking[] readLeaderboardTop(string key)
		{
			return Board(key, "top");
		}

		public static Ranking[] readLeaderboardFriends(string key)
		{
			return Board(key, "friends");
		}

		public static int readMyScore(string key)
		{
			return boards.ContainsKey(key) ? boards[key]["myScore"].AsInt : 0;
		}

		public static int readMyRank(string key)
		{
			return boards.ContainsKey(key) ? boards[key]["myRank"].AsInt : 0;
		}

		static Ranking[] Board(string key, string part)
		{
			if (!boards.ContainsKey(key))
				return new Ranking[0];
			return ListOf(boards[key][part], delegate(JSONNode n)
			{
				Ranking r = new Ranking();
				r.rank = n["rank"].AsInt;
				r.nick = n["nick"];
				r.score = n["score"].AsInt;
				r.isMe = n["isMe"].AsInt == 1;
				return r;
			});
		}

		static TcpForm Form(string cmd)
		{
			TcpForm form = new TcpForm();
			form.AddField("cmd", cmd);
			return form;
		}

		static void Query(TcpForm form, ZallaDexProfileCallback callback)
		{
			form.AddField("game", GameID);
			form.AddField("token", AccessToken ?? string.Empty);
			TcpNetwork.instance.Send(form.FinalizeD(), delegate(JSONClass reply) { Done(reply, callback); });
		}

		/// <summary>
		/// Keeps the clock in step, then reports the error, or takes in the reply and reports
		/// its message.
		/// </summary>
		static void Done(JSONClass reply, ZallaDexProfileCallback callback)
		{
			if (reply["time"] != null)
				clockOffset = Date(reply["time"]) - DateTime.Now;
			if (reply["error"] != null)
			{
				if (callback != null)
					callback((string)reply["error"], null);
				return;
			}
			Apply(reply);
			if (callback != null)
				callback(null, reply["message"] != null ? (string)reply["message"] : string.Empty);
		}

		static void Apply(JSONClass r)
		{
			if (r["token"] != null)
				AccessToken = r["token"];
			if (r["player"] != null)
			{
				JSONNode n = r["player"];
				playerInfo.pid = n["pid"];
				playerInfo.nick = n["nick"];
				playerInfo.pass = n["pass"];
				playerInfo.googleID = n["googleID"];
				playerInfo.fbID = n["fbID"];
				playerInfo.checkinRow = n["checkinRow"].AsInt;
				playerInfo.checkinTotal = n["checkinTotal"].AsInt;
				playerInfo.checkinRewardO = n["checkinRewardO"].AsInt;
				playerInfo.checkinReward = n["checkinReward"];
				playerInfo.canCheckin = n["canCheckin"].AsInt == 1;
				playerInfo.nextCheckin = n["nextCheckin"].AsInt;
				playerInfo.friendCount = n["friendCount"].AsInt;
				playerGoogleInfo = playerInfo.googleID.Length > 0 ? playerInfo.googleID : null;
				ProfilePic = FacebookSignIn.Picture(playerInfo.fbID);
			}
			if (r["stats"] != null)
				playerStats = r["stats"].AsObject;
			if (r["pets"] != null)
				PetList = ListOf(r["pets"], ToPet);
			if (r["pet"] != null)
				LastPet = ToPet(r["pet"]);
			if (r["builds"] != null)
				BuildList = ListOf(r["builds"], ToBuild);
			if (r["buildReq"] != null)
				BuildReq = r["buildReq"].AsObject;
			if (r["recipes"] != null)
				AlchemyRecipes = r["recipes"];
			if (r["items"] != null)
				ItemList = r["items"].AsObject;
			if (r["prices"] != null)
				PriceList = r["prices"].AsObject;
			if (r["gallery"] != null)
				GalleryList = r["gallery"].AsObject;
			if (r["rates"] != null)
				ExchangeRate = ListOf(r["rates"], ToRate);
			if (r["friends"] != null)
				FriendList = ListOf(r["friends"], ToFriend);
			if (r["invites"] != null)
				InviteList = ListOf(r["invites"], ToFriend);
			if (r["searched"] != null)
				FriendSearched = ListOf(r["searched"], ToFriend);
			if (r["mail"] != null)
				Mail = ListOf(r["mail"], ToMail);
			if (r["qna"] != null)
				QnA = ListOf(r["qna"], ToQnA);
			if (r["mission"] != null)
				LastMission = ToMission(r["mission"]);
			if (r["trophies"] != null)
				Trophy = ListOf(r["trophies"], ToTrophy);
			if (r["board"] != null)
				boards[r["board"]["key"]] = r["board"];
		}

		static T[] ListOf<T>(JSONNode list, Func<JSONNode, T> make)
		{
			T[] result = new T[list.Count];
			for (int i = 0; i < result.Length; i++)
				result[i] = make(list[i]);
			return result;
		}

		static DateTime Date(JSONNode n)
		{
			DateTime d;
			DateTime.TryParseExact((string)n, timeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out d);
			return d;
		}

		static Pet ToPet(JSONNode n)
		{
			Pet p = new Pet();
			p.id = n["id"].AsInt;
			p.type = n["type"];
			p.gender = n["gender"].AsInt;
			p.status = n["status"].AsInt;
			p.cooldown1 = Date(n["cooldown1"]);
			p.cooldown2 = Date(n["cooldown2"]);
			return p;
		}

		static Build ToBuild(JSONNode n)
		{
			Build b = new Build();
			b.id = n["id"].AsInt;
			b.type = n["type"];
			b.rank = n["rank"].AsInt;
			b.status = n["status"].AsInt;
			b.upgrade = n["upgrade"].AsInt;
			b.upgradeFinish = Date(n["upgradeFinish"]);
			b.task = n["task"].AsInt;
			b.taskFinish = Date(n["taskFinish"]);
			b.rID = n["rID"].AsInt;
			b.cooldown = Date(n["cooldown"]);
			return b;
		}

		static ExchangeRate ToRate(JSONNode n)
		{
			ExchangeRate e = new ExchangeRate();
			e.from = n["from"];
			e.to = n["to"];
			e.pay = n["pay"].AsInt;
			e.receive = n["receive"].AsInt;
			e.remarks = n["remarks"];
			return e;
		}

		static Friend ToFriend(JSONNode n)
		{
			Friend f = new Friend();
			f.id = n["id"].AsInt;
			f.nick = n["nick"];
			f.fbid = n["fbid"];
			f.level = n["level"].AsInt;
			f.hero.type = n["hero"];
			f.friendship = n["friendship"].AsInt;
			f.lastSeen = Date(n["lastSeen"]);
			return f;
		}

		static Reward ToReward(JSONNode n)
		{
			Reward w = new Reward();
			w.rewardType = n["rewardType"].AsInt;
			w.rewardEnum = n["rewardEnum"].AsInt;
			w.item = n["item"];
			w.amount = n["amount"].AsInt;
			return w;
		}

		static Mail ToMail(JSONNode n)
		{
			Mail m = new Mail();
			m.mid = n["mid"].AsInt;
			m.sender = n["sender"];
			m.subject = n["subject"];
			m.date = n["date"];
			m.message = n["message"];
			m.url = n["url"];
			m.isRead = n["isRead"].AsInt == 1;
			m.isCollected = n["isCollected"].AsInt == 1;
			m.reward = ToReward(n["reward"]);
			return m;
		}

		static QnA ToQnA(JSONNode n)
		{
			QnA q = new QnA();
			q.message = n["message"];
			q.isQuery = n["isQuery"].AsInt == 1;
			return q;
		}

		static Mission ToMission(JSONNode n)
		{
			Mission m = new Mission();
			m.missionID = n["missionID"].AsInt;
			m.mName = n["mName"];
			m.objective = n["objective"];
			m.count = n["count"].AsInt;
			m.complete = n["complete"].AsInt;
			m.xp = n["xp"].AsInt;
			m.coin = n["coin"].AsInt;
			return m;
		}

		static Trophy ToTrophy(JSONNode n)
		{
			Trophy t = new Trophy();
			t.TrophyName = n["TrophyName"];
			t.achieved = n["achieved"].AsInt == 1;
			t.collected = n["collected"].AsInt == 1;
			t.reward = ToReward(n["reward"]);
			return t;
		}
	}
}
