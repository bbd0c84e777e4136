// The mahjong lobby's panels: each run from scene 0 through the host's commands, with the
// game-server stand-in in this process.
using System;
using System.Linq;
using ElbeTix;
using SimpleJSON;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static TestGame;
using L = TextLocalization.Language;

/// <summary>
/// Each test starts the game with StartMahjong, drives it by clicks and typing through Host.Do, and
/// checks labels, sprites and visibility. Server-side state is read or changed through the server
/// field.
/// </summary>
public class MahjongLobbyTests
{
	/// <summary>
	/// Tests read its players and install reports, and change its clock shift and the players'
	/// sign-in IDs.
	/// </summary>
	readonly GameServerStandIn.Server server = StandInServer;

	/// <summary>
	/// Counts the direct children of parent that bear the given name and are active themselves.
	/// Grandchildren and hidden pooled copies are not counted, so three clones with one shown give
	/// 1.
	/// </summary>
	static int Active(string parent, string child)
	{
		Transform t = Engine.Find(parent).transform;
		return Enumerable.Range(0, t.childCount).Count(i => t.GetChild(i).name == child && t.GetChild(i).gameObject.activeSelf);
	}
	/// <summary>
	/// Both read the save on each use, so a value taken before a click can be compared with one
	/// taken after.
	/// </summary>
	static int Gem { get { return MjSave.instance.gem; } }
	static int Coin { get { return MjSave.instance.coin; } }

	static void Buy(string item)
	{
		Host.Do("click Mall/m_ScrollView/" + item);
		Host.Do("click ConfirmationWindow/window/yes");
	}

	// The player picks a category in the mall's drop-down list (NGUI sets its value).
	static void Category(string key)
	{
		// The value must equal the localized text of one of the list's options. The short run lets
		// the mall rebuild its list before the next check.
		Engine.Find("Mall/m_OptionUI").GetComponent<UIPopupList>().value = L.text(key);
		Engine.Run(0.2f);
	}

	[Fact]
	public void Mall()
	{
		StartMahjong();
		int gem = Gem, coin = Coin;
		Host.Do("click btnMall");
		Assert.Equal("10,000", Text("Mall/m_ScrollView/item0/m_CountIcon/m_CountValue"));
		Assert.Equal("10", Text("Mall/m_ScrollView/item0/m_CostRoot/m_VirtualMoney"));
		// Gems for coins, after a confirm that shows the price.
		Host.Do("click Mall/m_ScrollView/item0");
		Assert.Equal("10", Text("ConfirmationWindow/window/priceLabel"));
		Host.Do("click ConfirmationWindow/window/yes");
		// The purchase takes 10 gems and gives 10,000 coins. The HUD shows the new total in the
		// coin format, and the server's stats agree with the saved gems.
		Assert.Equal(gem - 10, Gem);
		Assert.Equal(coin + 10000, Coin);
		Assert.Equal(StringFunction.MjCoinString(coin + 10000), Text("MjHUD/m_CoinValue"));
		Assert.Equal(GameServer.playerStats["gem"].AsInt, Gem);

		// The first wallpaper, 5 gems, further along the list; after the purchase the list starts again.
		for (int i = 0; i < 14; i++) Host.Do("click Mall/m_RightArrowButton");
		// Fourteen right-arrow clicks bring the first wallpaper to item5.
		Assert.Equal("PICITD01", Sprite("Mall/m_ScrollView/item5/m_BG"));
		Buy("item5");
		// 10 gems for the coins plus 5 for the wallpaper makes 15 spent in all.
		Assert.Equal(gem - 15, Gem);
		Assert.Equal("10,000", Text("Mall/m_ScrollView/item0/m_CountIcon/m_CountValue"));
		// Wallpapers: the one bought shown as owned; 15 gems is too dear for the 5 left.
		Category("21005");
		// An owned wallpaper shows the b frame and the sale-state sprite, and no cost.
		Assert.Equal("BTN21001b", Sprite("Mall/m_ScrollView/item0/m_Frame"));
		Assert.Equal("PICSHP03", Sprite("Mall/m_ScrollView/item0/m_SaleState"));
		Assert.False(Shown("Mall/m_ScrollView/item0/m_CostRoot"));
		Assert.Equal("PICITD03", Sprite("Mall/m_ScrollView/item2/m_BG"));
		// The refused purchase changes no gems and adds nothing to the item list; its frame stays
		// the a sprite.
		Buy("item2");
		Assert.Equal(gem - 15, Gem);
		Assert.True(GameServer.ItemList["PICITD03"] == null);
		Assert.Equal("BTN21001a", Sprite("Mall/m_ScrollView/item2/m_Frame"));

		// A coin booster for coins: only the one owned stays listed.
		Category("21009");
		// The booster costs 2000 coins, which leaves the coins 8000 above the starting count.
		Buy("item0");
		Assert.Equal("ITC00", MjSave.instance.coinUp);
		Assert.Equal(coin + 10000 - 2000, Coin);
		Assert.Equal("PICSHP03", Sprite("Mall/m_ScrollView/item0/m_SaleState"));
		Assert.False(Shown("Mall/m_ScrollView/item1"));

		// Gem packs: the store answers unpaid, nothing is granted; paid, each pack grants its gems.
		Category("21003");
		Assert.Equal("US$0.99", Text("Mall/m_ScrollView/item0/m_CostRoot/m_RealMoney"));
		Host.Do("click Mall/m_ScrollView/item0");
		// The store answers over several frames, so this waits up to a hundred runs of 0.1 s for
		// the notice.
		for (int i = 0; i < 100 && !Text("TextEffect/noticeLabel").Contains("Preparing to Purchase"); i++) Engine.Run(0.1f);
		Assert.Contains("Preparing to Purchase", Text("TextEffect/noticeLabel"));
		Assert.Equal(gem - 15, Gem);
		// The gems granted by item0 to item5, in list order.
		int[] grants = { 100, 600, 1200, 3300, 7200, 12750 };
		// Set back in the finally block, so a failed assert does not leave a paid store for the
		// next test.
		Billing.Paid = true;
		try
		{
			for (int i = 0; i < grants.Length; i++)
			{
				int before = Gem;
				Host.Do("click Mall/m_ScrollView/item" + i);
				// Each pack's gems are added by the time the click returns.
				Assert.Equal(before + grants[i], Gem);
			}
		}
		finally { Billing.Paid = false; }
		Assert.Equal(Gem.ToString(), Text("MjHUD/m_StoneValue"));
	}

	[Fact]
	public void Ranking()
	{
		StartMahjong();
		// Players with no mj farm sort as -1, below any coin count. On a tie the stable sort keeps
		// whichever comes first in the server's list.
		GameServerStandIn.Player best = server.Players.OrderByDescending(p => p.Farms.ContainsKey("mj") ? p.Farms["mj"].Get("coin") : -1).First();
		Host.Do("click btnRank");
		Assert.Equal("1", Text("Rank/item0/m_RankValue"));
		// Only the part of the nick before '|' is shown; the Title test puts the title after that
		// mark.
		Assert.Equal(best.Nick.Split('|')[0], Text("Rank/item0/m_PlayerName"));
		Assert.Equal(StringFunction.MjCoinString(best.Farms["mj"].Get("coin")), Text("Rank/item0/m_CompareValue"));
		Assert.Equal(L.text("22002"), Text("Rank/m_CompareTitle"));
		Assert.Equal(StringFunction.MjCoinString(GameServer.readMyScore("coin")), Text("Rank/m_CompareValue"));
		int myRank = GameServer.readMyRank("coin");
		// The new player ranks below sixth, and the player's own rank label shows that number.
		Assert.True(myRank > 6);
		Assert.Equal(myRank.ToString(), Text("Rank/m_RankValue"));

		// Friends by level: the player alone (Bella's request is not yet accepted).
		Host.Do("click Rank/tab4");
		Host.Do("click Rank/tab1");
		Assert.Equal(L.text("22003"), Text("Rank/m_CompareTitle"));
		Assert.Equal(MjSave.instance.playerName, Text("Rank/item0/m_PlayerName"));
		// Friends by level lists the player alone, at level 1, with no second row.
		Assert.Equal("1", Text("Rank/item0/m_CompareValue"));
		Assert.False(Shown("Rank/item1"));
		// The world by level: the resident of the highest level leads.
		Host.Do("click Rank/tab0");
		Assert.Equal("Greta", Text("Rank/item0/m_PlayerName"));
		Assert.Equal("12", Text("Rank/item0/m_CompareValue"));
	}

	[Fact]
	public void Missions()
	{
		StartMahjong();
		Host.Do("click btnMission");
		// Before any hand the first mission shows none of one won, a reward of 1,000 coins and 20
		// experience, and no receive button.
		Assert.Equal("贏得牌局\n(0/1)", Text("Mission/m_MissionInfo"));
		Assert.Equal("1,000", Text("Mission/CoinValue"));
		Assert.Equal("20", Text("Mission/ExpValue"));
		Assert.False(Shown("Mission/m_ReceiveButton"));

		// A hand won, reported as the scoring reports it; back in the lobby the mission is complete.
		JSONClass hand = new JSONClass();
		// A won hand with these winner, point and coin values, sent with no callback.
		hand["winner"].AsInt = 1;
		hand["point"].AsInt = 3;
		hand["coin"].AsInt = 300;
		GameServer.reportBattle(hand, null);
		Engine.Run(0.2f);
		// The mission panel is reopened from the menu so that it shows the reported hand.
		MjHUD.instance.ReturnToMenu();
		Engine.Run(0.2f);
		Host.Do("click btnMission");
		Assert.Equal("贏得牌局\n(1/1)", Text("Mission/m_MissionInfo"));
		int coin = Coin;
		Host.Do("click Mission/m_ReceiveButton");
		// The reward is the 1,000 coins shown earlier; the next mission then starts at none of
		// three.
		Assert.Equal(coin + 1000, Coin);
		Assert.Equal("完成牌局\n(0/3)", Text("Mission/m_MissionInfo"));
		Assert.False(Shown("Mission/m_ReceiveButton"));
	}

	[Fact]
	public void CoinBank()
	{
		StartMahjong();
		// Runs the server's clock three hours ahead so the bank fills; it is reset in the finally
		// block for later tests.
		server.Shift = TimeSpan.FromHours(3);
		try
		{
			Host.Do("click btnBank");
			Assert.Equal("Lv1", Text("Bank/lvLabel"));
			int coin = Coin;
			Host.Do("click Bank/upgradeButton");
			Assert.Equal("400", Text("ConfirmationWindow/window/priceLabel"));
			Host.Do("click ConfirmationWindow/window/yes");
			// The upgrade to Lv2 costs the 400 shown in the confirm. The description then holds
			// 40, the coins per filled slot.
			Assert.Equal(coin - 400, Coin);
			Assert.Equal("Lv2", Text("Bank/lvLabel"));
			Assert.Contains("\n40\n", Text("Bank/des"));
			// Three hours filled half of the ten coins.
			Assert.Equal("PIC21104", Sprite("Bank/coinSprites[4]"));
			// Slots 0 to 4 show one sprite and slot 5 the other, so five of the ten slots are
			// filled.
			Assert.Equal("PIC21103", Sprite("Bank/coinSprites[5]"));
			Host.Do("click Bank/collectButton");
			// Collecting five slots at 40 each adds 200 to the count left after the 400 upgrade,
			// and empties slot 0.
			Assert.Equal(coin - 400 + 5 * 40, Coin);
			Assert.Equal("PIC21103", Sprite("Bank/coinSprites[0]"));
			Assert.Equal(GameServer.playerStats["coin"].AsInt, Coin);
		}
		finally { server.Shift = TimeSpan.Zero; }
	}

	[Fact]
	public void Profile()
	{
		StartMahjong();
		foreach (GameServerStandIn.Player p in server.Players) p.FbId = p.GoogleId = string.Empty;
		Host.Do("click btnProfile");
		string stats = Text("Profile/playerStats");
		Assert.Contains(MjSave.instance.playerName, stats);
		Assert.Contains("0/100", stats);
		Assert.Equal(StringFunction.MjCoinString(MjSave.instance.topCoin), Text("Profile/m_HighestGold"));
		Host.Do("click Profile/fbBindButton");
		Host.Do("click Profile/gBindButton");
		Assert.False(Shown("Profile/fbBindButton"));
		Assert.False(Shown("Profile/gBindButton"));
		// Both bind buttons are gone, and the IDs the sign-ins report are stored in the player
		// info.
		Assert.Equal(FacebookSignIn.userId, GameServer.playerInfo.fbID);
		Assert.Equal(GooglePlayManager.instance.player.playerId, GameServer.playerInfo.googleID);
		Host.Do("click Profile/m_InviteButton");
		Host.Do("click Profile/m_ShareButton");
		GameServerStandIn.Player me = PlayerOnServer;
		// The one invite click counts as three invites on the server; the share counts as one.
		Assert.Equal(3, me.Invites);
		Assert.Equal(1, me.Shares);
	}

	[Fact]
	public void Title()
	{
		StartMahjong();
		// The title that came by mail.
		Host.Do("click Mail/scrollView/mail0(Clone)#1");
		Host.Do("click Mail/attachment/collectButton");
		Host.Do("click btnP5UI_125");
		Assert.Equal("TLE00000", Sprite("P5UI_125/m_ScrollView/item0/m_TitleWord1"));
		Assert.Equal("TLE00006", Sprite("P5UI_125/m_ScrollView/item0(Clone)/m_TitleWord1"));
		Host.Do("click P5UI_125/m_RightButton");
		Host.Do("click P5UI_125/m_ApplyButton");
		// Applying the mailed title appends it to the nick after '|', saves it, and updates the
		// HUD and profile sprites.
		Assert.Equal(MjSave.instance.playerName + "|TLE00006", GameServer.playerInfo.nick);
		Assert.Equal("TLE00006", MjSave.instance.playerTitle);
		Assert.Equal("TLECMN01", Sprite("MjHUD/m_TitleBack"));
		Assert.Equal("TLE00006", Sprite("MjHUD/m_TitleWord"));
		Assert.Equal("TLE00006", Engine.Find("Profile/m_TitleWord1").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void TableSkins()
	{
		StartMahjong();
		// Owned: the default wallpaper and tile back too, each listed once.
		foreach (string item in new[] { "PICITD01", "PICITD02", "PICITP04", "PICITP01" })
			GameServer.itemQuery(new ItemQuery(ItemAction.buy, item, 1), null);
		// The buys go out with no callback; the short run lets them finish before the panel opens.
		Engine.Run(0.2f);
		Host.Do("click btnP5UI_DeskTab");
		Engine.Run(0.5f);
		Assert.Equal(1, Active("P5UI_DeskTab/m_ScrollView", "item0(Clone)"));
		Assert.Equal("PICITD02", Sprite("P5UI_DeskTab/m_ScrollView/item0(Clone)/m_DeskIcon"));
		// The left button moves to the other wallpaper, which apply then shows on the table.
		Host.Do("click P5UI_DeskTab/m_LeftButton");
		Host.Do("click P5UI_DeskTab/m_ApplyButton");
		Assert.Equal("PICITD02", Engine.Find("wallpaper").GetComponent<SpriteRenderer>().sprite.name);
		Host.Do("click btnP5UI_FlowerTab");
		Engine.Run(0.5f);
		Assert.Equal(1, Active("P5UI_FlowerTab/m_ScrollView", "item0(Clone)"));
		Assert.Equal("PICITP01", Sprite("P5UI_FlowerTab/m_ScrollView/item0(Clone)/m_FlowerIcon"));
		Host.Do("click P5UI_FlowerTab/m_LeftButton");
		Host.Do("click P5UI_FlowerTab/m_ApplyButton");
		// Applying a tile back renames the pooled tile sprites, using "up" for face-up tiles and
		// "side" for tiles standing left.
		Assert.Equal("PICITP01up", ((SpriteSet)ObjectPool.instance.GetList("faceup")[0]).sprite[1].sprite.name);
		Assert.Equal("PICITP01side", ((SpriteSet)ObjectPool.instance.GetList("standL")[0]).sprite[1].sprite.name);
		// Resetting and loading reads the save back, which proves the applied skins were stored.
		MjSave.Reset();
		MjSave.load();
		Assert.Equal("PICITD02", MjSave.instance.wallpaper);
		Assert.Equal("PICITP01", MjSave.instance.tileback);
	}

	[Fact]
	public void SettingsBar()
	{
		// StartMahjong returns the device, so the second start below reuses its prefs.
		string device = StartMahjong();
		Host.Do("click MjHUD/SysSettingBar/m_SettingButton");
		Engine.Run(0.5f);
		Assert.Equal(new Vector3(0, -200, 0), Engine.Find("MjHUD/SysSettingBar/m_MovePanel").transform.localPosition);
		Assert.Equal("ON", Text("MjHUD/SysSettingBar/m_musicSwitch"));
		Host.Do("click m_MusicButton");
		Host.Do("click m_SoundButton");
		Assert.Equal("OFF", Text("MjHUD/SysSettingBar/m_musicSwitch"));
		Assert.Equal("OFF", Text("MjHUD/SysSettingBar/m_soundSwitch"));
		Host.Do("click m_SpeedButton");
		Assert.Equal("2", Text("MjHUD/SysSettingBar/m_speedValue"));
		Assert.Equal(2f, Time.timeScale);
		// Three speed clicks in all bring the speed back to 1.
		Host.Do("click m_SpeedButton");
		Host.Do("click m_SpeedButton");
		Assert.Equal("1", Text("MjHUD/SysSettingBar/m_speedValue"));
		Host.Do("click MjHUD/SysSettingBar/m_BackWallButton");
		Engine.Run(0.5f);
		Assert.False(Shown("MjHUD/SysSettingBar/m_fuctionGroup"));
		// Saved: the next start has them, Master Audio at full volume as a new process starts it.
		DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel = DarkTonic.MasterAudio.MasterAudio.PlaylistMasterVolume = 1f;
		StartMahjong(device);
		Host.Do("click MjHUD/SysSettingBar/m_SettingButton");
		Assert.Equal("OFF", Text("MjHUD/SysSettingBar/m_musicSwitch"));
		Assert.Equal("OFF", Text("MjHUD/SysSettingBar/m_soundSwitch"));
		Assert.Equal(0f, SystemSettings.SettingData.instance.musicVolume);
		Assert.Equal(0f, DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel);
		Assert.Equal(0f, DarkTonic.MasterAudio.MasterAudio.PlaylistMasterVolume);
	}

	// Finds a player by the text (a name or an ID) and asks them to be friends.
	static void Search(string text, string nick)
	{
		// The first result row must bear the expected nick. The invite goes to that row alone, so
		// a search must put the wanted player first.
		Host.Do("click Friend/tab2");
		Host.Do("type Friend/SearchFriendPanel/m_SearchInput " + text);
		Host.Do("click Friend/SearchFriendPanel/searchButton");
		Assert.Equal(nick, Text("Friend/SearchFriendPanel/m_DataScrollView/row0/m_nickName"));
		Host.Do("click Friend/SearchFriendPanel/m_DataScrollView/row0/m_inviteButton");
	}

	[Fact]
	public void Friends()
	{
		// Two starts make two players on two devices. The first player's nick and ID are kept so
		// the second can find them and they can ask back later; the second player stays signed in.
		string other = StartMahjong();
		string otherNick = GameServer.playerInfo.nick, otherID = GameServer.playerInfo.pid;
		string device = StartMahjong();
		string nick = GameServer.playerInfo.nick, id = GameServer.playerInfo.pid;
		const string list = "Friend/ExistFriendPanel/m_DataScrollView/";
		// Bella asked at sign-up: accept.
		Host.Do("click btnFriend");
		Assert.Equal("Bella", Text(list + "row0/m_nickName"));
		Assert.True(Shown(list + "row0/m_refuseButton"));
		Host.Do("click " + list + "row0/m_acceptButton");
		Assert.True(Shown(list + "row0/m_deleteButton"));
		// Another player, found by name and asked: listed as invited until cancelled.
		Search(otherID, otherNick);
		Host.Do("click Friend/tab1");
		Assert.Equal(otherNick, Text("Friend/InviteFriendPanel/m_DataScrollView/row0/m_nickName"));
		Host.Do("click Friend/InviteFriendPanel/m_DataScrollView/row0/m_cancelButton");
		// Cancelling the only invite hides the panel's list and empties the invite list.
		Assert.False(Shown("Friend/InviteFriendPanel/m_DataScrollView"));
		Assert.Empty(GameServer.InviteList);
		// Emi accepts at once; deleted after the confirm.
		Search("Emi", "Emi");
		Host.Do("click Friend/tab0");
		Assert.Equal("Emi", Text(list + "row1/m_nickName"));
		Host.Do("click " + list + "row1/m_deleteButton");
		Assert.Equal(L.text("askDeleteFriend"), Text("ConfirmationWindow/window/description"));
		Host.Do("click ConfirmationWindow/window/yes");
		Assert.False(Shown(list + "row1"));
		Assert.Single(GameServer.FriendList);

		// The other player asks back; refused after the confirm.
		StartMahjong(other);
		// Signed in as the first player, who asks the second by ID; back on the second device,
		// that request shows as row1.
		Host.Do("click btnFriend");
		Search(id, nick);
		StartMahjong(device);
		Host.Do("click btnFriend");
		Assert.Equal(otherNick, Text(list + "row1/m_nickName"));
		Host.Do("click " + list + "row1/m_refuseButton");
		Host.Do("click ConfirmationWindow/window/yes");
		Assert.False(Shown(list + "row1"));
		// Refused after the confirm, it leaves only the friend accepted first.
		Assert.Equal(new[] { "Bella" }, GameServer.FriendList.Select(f => f.nick));
	}

	[Fact]
	public void Mail()
	{
		StartMahjong();
		int coin = Coin;
		// The first unread mail is open at start; read it and collect its coins.
		Host.Do("click Mail/mail0");
		Assert.Contains("Welcome! Here are some coins", Text("Mail/mailbodyLabel"));
		Assert.False(Engine.Find("Mail/mail0/readLabel").GetComponent<UILabel>().enabled);
		Assert.True(GameServer.Mail[0].isRead);
		Assert.Equal(L.text("attach") + ":\n" + L.text("coin") + " 500", Text("Mail/attachmentLabel"));
		Host.Do("click Mail/attachment/collectButton");
		// Collecting adds 500 coins to both the save and the HUD, then disables the button's
		// collider.
		Assert.Equal(coin + 500, Coin);
		Assert.Equal(StringFunction.MjCoinString(coin + 500), Text("MjHUD/m_CoinValue"));
		Assert.Equal(L.text("collected"), Text("Mail/collectLabel"));
		Assert.False(Engine.Find("Mail/attachment/collectButton").GetComponent<Collider>().enabled);
		// The news opens its link; then it is deleted after the confirm and leaves the list.
		Host.Do("click Mail/scrollView/mail0(Clone)");
		Assert.False(Shown("Mail/attachment"));
		Host.Do("click Mail/urlButton");
		Assert.Equal("http://www.gamestudio.example/news", Application.LastURL);
		Host.Do("click Mail/delButton");
		Assert.Equal(L.text("confirmDel"), Text("ConfirmationWindow/window/description"));
		Host.Do("click ConfirmationWindow/window/yes");
		// The delete leaves two mails in the client's list and a single clone row.
		Assert.Equal(new[] { "Welcome", "A title" }, GameServer.Mail.Select(m => m.subject));
		Assert.Equal("A title", Text("Mail/scrollView/mail0(Clone)/subjectLabel"));
		Assert.Equal(1, Active("Mail/scrollView", "mail0(Clone)"));
		// The mail gone on the server: reopened, the list shows no row.
		PlayerOnServer.Mail.Clear();
		GameServer.getMail(null);
		Engine.Run(0.5f);
		Host.Do("click btnCustomerService");
		Host.Do("click btnMail");
		Assert.Equal(0, Active("Mail/scrollView", "mail0(Clone)"));
		Assert.False(Shown("Mail/mail0"));
	}

	[Fact]
	public void CustomerService()
	{
		StartMahjong();
		string me = MjSave.instance.playerName;
		// The greeting is shown in red using NGUI's color markup; the auto-reply uses the same
		// markup.
		string greet = "[FF0000]" + L.text("bugreportGreet") + "[-]";
		Host.Do("click btnCustomerService");
		UITextList list = Engine.Find("CustomerService/textList").GetComponent<UITextList>();
		Assert.Equal(new[] { greet }, list.paragraphs);
		Host.Do("type CustomerService/input Where is my bonus?");
		Host.Do("type CustomerService/input Thanks");
		// Typing sends the question and clears the input; only the first question gets the
		// auto-reply.
		Assert.Equal(new[] { greet, me + ": Where is my bonus?", "[FF0000]" + L.text("bugreportAutoReply") + "[-]", me + ": Thanks" }, list.paragraphs);
		Assert.Equal(string.Empty, Engine.Find("CustomerService/input").GetComponent<UIInput>().value);
		// Reopened: the questions sent come back from the server.
		Host.Do("click btnMail");
		Host.Do("click btnCustomerService");
		// Reopened, the list holds the greeting and the questions the server returns, without the
		// auto-reply.
		Assert.Equal(new[] { greet, me + ": Where is my bonus?", me + ": Thanks" }, list.paragraphs);
		// A question the server refuses (the session was lost) gets no auto-reply; the error shows.
		string token = GameServer.AccessToken;
		// With a token the server does not know, the question is refused with "Not logged in". The
		// token is put back before the checks so later requests still work.
		GameServer.AccessToken = "lost";
		Host.Do("type CustomerService/input Hello?");
		Engine.Run(0.5f);
		GameServer.AccessToken = token;
		Assert.DoesNotContain("[FF0000]" + L.text("bugreportAutoReply") + "[-]", list.paragraphs);
		Assert.Contains("Not logged in", Text("TextEffect/noticeLabel"));
	}

	static UniWebView OpenOfferwall()
	{
		// Each click opens a new web view on the offerwall object; after a collect the old
		// component is gone.
		Host.Do("click Mall/offerwall");
		return Engine.Find("Mall/offerwall").GetComponent<UniWebView>();
	}

	[Fact]
	public void OfferwallAndRewardedVideo()
	{
		StartMahjong();
		TelroTro.AdsController.init("YOUR_AD_APP_ID_2"); // as the sheep start does; the mahjong start does not
		// No package counts as installed yet, so the first visit reports no install.
		AndroidNativeUtility.InstalledPackages.Clear();
		Host.Do("click btnMall");
		UniWebView view = OpenOfferwall();
		Assert.True(view.visible);
		// The page URL carries the game ID, the device IMEI and then the language.
		Assert.StartsWith("https://www.offerportal.example/offerwall/list2.php?game=" + GameServer.GameID + "&imei=" + GameServer.IMEI + "&lang=", view.url);
		Assert.True(Loading.isShowing);
		// An offer opened: its store page, the package kept to check.
		view.SendMessageFromPage("uniwebview://open?url=http://www.offerportal.example/app/farmpuzzle&bundle=com.example.farmpuzzle");
		Assert.Equal("http://www.offerportal.example/app/farmpuzzle", Application.LastURL);
		Assert.Equal("com.example.farmpuzzle", PlayerPrefs.GetString("zalladexOfferBundle"));
		Assert.False(Loading.isShowing);
		// Installed: the next visit reports it and forgets it; the page's gems reach the HUD.
		AndroidNativeUtility.InstalledPackages.Add("com.example.farmpuzzle");
		int reports = server.Installs.Count;
		view = OpenOfferwall();
		// On the next visit the stored bundle is installed, so one report carries the bundle and
		// the IMEI, and the pref is removed.
		Assert.Equal(reports + 1, server.Installs.Count);
		Assert.Contains("'com.example.farmpuzzle'", server.Installs[reports]);
		Assert.Contains(GameServer.IMEI, server.Installs[reports]);
		Assert.False(PlayerPrefs.HasKey("zalladexOfferBundle"));
		int gem = Gem;
		view.SendMessageFromPage("uniwebview://collect?gem=5");
		Engine.Run(0.2f);
		Assert.Equal(gem + 5, Gem);
		Assert.Equal((gem + 5).ToString(), Text("MjHUD/m_StoneValue"));
		Assert.Null(Engine.Find("Mall/offerwall").GetComponent<UniWebView>());
		// A rewarded video for this game and device; a close; Tapjoy's wall, after which the mail is polled.
		OpenOfferwall().SendMessageFromPage("uniwebview://video?gem=1");
		// The rewarded-video zone is named with the game ID and the IMEI joined by a dot.
		Assert.Equal("rewardedVideoZone " + GameServer.GameID + "." + GameServer.IMEI, Advertisement.Shown.Last());
		OpenOfferwall().SendMessageFromPage("uniwebview://close");
		Assert.False(Loading.isShowing);
		OpenOfferwall().SendMessageFromPage("uniwebview://tapjoy");
		Assert.Equal("offerwall", TJPlacement.Shown.Last());
		// After the Tapjoy wall the mail is polled; 6.5 seconds let one poll run and show the
		// new-mail notice.
		Engine.Run(6.5f);
		Assert.Contains("New Mail!", Text("TextEffect/noticeLabel"));
	}

	[Fact]
	public void Leaderboards()
	{
		string device = StartMahjong();
		// A title taken: the boards of the next start show the name alone.
		Host.Do("click Mail/scrollView/mail0(Clone)#1");
		Host.Do("click Mail/attachment/collectButton");
		Host.Do("click btnP5UI_125");
		Host.Do("click P5UI_125/m_RightButton");
		Host.Do("click P5UI_125/m_ApplyButton");
		// Restarted on the same device so the boards are fetched with the titled nick.
		StartMahjong(device);
		Host.Do("click btnLeaderBoard");
		Assert.Equal(L.text("playerLvl") + L.text("ldrboard"), Text("LeaderBoard/boardName"));
		int myRank = GameServer.readMyRank("playerLvl");
		Assert.Equal("No." + myRank, Text("LeaderBoard/myRank"));
		Assert.Equal("Lv1", Text("LeaderBoard/myScore"));
		// The player's row, marked red.
		GameObject row = Engine.Find("LeaderBoard/row(Clone)#" + (myRank - 2));
		Assert.Equal("No." + myRank, row.GetComponent<LeaderBoardRow>().rank.text);
		Assert.Equal(MjSave.instance.playerName, row.GetComponent<LeaderBoardRow>().playerName.text);
		Assert.Equal(Color.red, row.GetComponent<LeaderBoardRow>().playerName.color);
		Assert.Equal(Color.black, Engine.Find("LeaderBoard/row").GetComponent<LeaderBoardRow>().playerName.color);
		// Coins, the top ten: no mark.
		Host.Do("click LeaderBoard/key1");
		Host.Do("click LeaderBoard/type2");
		Assert.Equal(L.text("coin") + L.text("ldrboard"), Text("LeaderBoard/boardName"));
		Assert.Equal(GameServer.readMyScore("coin").ToString(), Text("LeaderBoard/myScore"));
		int top = GameServer.readLeaderboardTop("coin").Length;
		Assert.True(top > 6 && top <= 10);
		// Since the first entry fills the template row, a top ten of n entries needs n minus one
		// clones.
		Assert.Equal(top - 1, Active("LeaderBoard", "row(Clone)"));
		// No shown row is red, because the player is not among the top ten.
		Assert.DoesNotContain(Engine.Roots.SelectMany(g => g.GetComponentsInChildren<LeaderBoardRow>()), r => r.gameObject.activeSelf && r.playerName.color.Equals(Color.red));
		// Coins among friends: the player alone.
		Host.Do("click LeaderBoard/type0");
		Assert.Equal(MjSave.instance.playerName, Text("LeaderBoard/row/playerName"));
		// Among friends the player alone fills the template row, marked red, with no clones.
		Assert.Equal(Color.red, Engine.Find("LeaderBoard/row/playerName").GetComponent<UILabel>().color);
		Assert.Equal(0, Active("LeaderBoard", "row(Clone)"));
	}
}
