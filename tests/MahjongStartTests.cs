// The mahjong game's start: start-up and lobby, stage choice, log out, prototype screens,
// each run from scene 0 through the host's commands with the game-server stand-in in this process.
using ElbeTix;
using UnityEngine;
using Xunit;
using static TestGame;

public class MahjongStartTests
{
	[Fact]
	public void StartUpAndLobby()
	{
		string device = StartMahjong();
		Assert.Equal(GameServer.playerInfo.nick, Text("MjHUD/m_PlayerName"));
		Assert.Equal("1", Text("MjHUD/m_LevelValue"));
		Assert.Equal(GameServer.playerStats["gem"].AsInt.ToString(), Text("MjHUD/m_StoneValue"));
		Assert.NotNull(Engine.Find("MjHUD/profilePic").GetComponent<UITexture>().mainTexture);
		// The first start of the day: three dice, their sum times 100 in coins, on screen and on the server.
		int reward = GameServer.playerInfo.checkinRewardO;
		Assert.True(reward >= 300 && reward <= 1800 && reward % 100 == 0);
		Assert.False(GameServer.playerInfo.canCheckin);
		Assert.Equal(GameServer.playerStats["coin"].AsInt, (int)MjSave.instance.coin);
		Assert.Equal(StringFunction.MjCoinString(MjSave.instance.coin), Text("MjHUD/m_CoinValue"));
		Assert.True(Shown("MjHUD/menu"));
		Assert.True(Shown("Mail"));
		Assert.Equal("Welcome", Text("Mail/mail0/subjectLabel"));

		// A title in the nick ("name|title"); the next start shows it, with no dice, the mail at once.
		string name = GameServer.playerInfo.nick;
		GameServer.changeNick(name + "|TLE00000", null);
		MjTextureController.instance.SetWallpaper("PICITD03");
		MjTextureController.instance.SetTile("PICITP02");
		MjSave.save();
		Engine.Run(0.5f);
		int coin = MjSave.instance.coin;
		StartMahjong(device);
		Assert.Equal(name, Text("MjHUD/m_PlayerName"));
		Assert.Equal("TLECMN00", Sprite("MjHUD/m_TitleBack"));
		Assert.Equal("TLE00000", Sprite("MjHUD/m_TitleWord"));
		Assert.Equal(coin, (int)MjSave.instance.coin);
		Assert.True(Shown("Mail"));
		// The saved table skins are applied again.
		Assert.Equal("PICITD03", Engine.Find("wallpaper").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("PICITP02up", ((SpriteSet)ObjectPool.instance.GetList("faceup")[0]).sprite[1].sprite.name);
	}

	[Fact]
	public void PickAStage()
	{
		string device = StartMahjong();
		// A match left from the bar: the main hall's stages still play against the AI.
		Host.Do("click btnP5UI_301_InTime");
		Host.Do("click P5UI_301_InTime/item1");
		Engine.Run(3f);
		Host.Do("click P5UI_MA2_PlayerInfo/m_LobbyButton");
		Host.Do("click ConfirmationWindow/window/yes");
		Engine.Run(0.5f);
		// A coin booster bought as the mall buys it: the hall shows its badge and the hand uses it up.
		GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ITC02", 1), null);
		Engine.Run(0.5f);
		MjSave.instance.FetchItem();
		MjSave.instance.coin = GameServer.playerStats["coin"].AsInt;
		int coin = MjSave.instance.coin;
		Host.Do("click btnMainHall");
		Assert.False(Shown("Mail"));
		Assert.True(Shown("MainHall/coinUp"));
		Assert.False(Shown("MainHall/xpUP"));
		Assert.Equal("BTN30002a", Sprite("MainHall/stage0"));
		Assert.Equal("BTN30002b", Sprite("MainHall/stage1"));
		Assert.Equal("0/8", Text("MainHall/stage1/m_Condition"));
		Host.Do("click MainHall/stage1");
		Assert.True(Shown("MainHall"));

		Host.Do("click MainHall/stage0");
		Assert.False(Shown("MainHall"));
		Assert.False(Shown("MjHUD"));
		Assert.True(Shown("MjTable"));
		Assert.Equal(0, MainHall.activeStage);
		Assert.Equal(GameMode.SinglePlayer, MjGameControl.GameMode);
		Assert.DoesNotContain(StandInServer.Rooms.Values, r => r.Human == PlayerOnServer);
		Assert.Equal("ITC02", MjGameControl.coinUp);
		Assert.Equal(coin - 3, (int)MjSave.instance.coin);
		Engine.Run(2.5f);
		Assert.Null(MjSave.instance.coinUp);
		Assert.Equal(coin - 3, GameServer.playerStats["coin"].AsInt);
		Assert.Equal(MjSave.instance.playerName, Text("MjTable/nameTag0/nameLabel"));

		// The special stage plays at its difficulty with the boosters of the "estage" text.
		StartMahjong(device);
		Host.Do("click btnP5UI_301_InTime");
		Assert.Equal("特別關卡", Text("P5UI_301_InTime/item0/m_StageName"));
		Host.Do("click P5UI_301_InTime/item0");
		Assert.True(Shown("MjTable"));
		Assert.Equal(19, MainHall.activeStage);
		Assert.Equal("ITC01", MjGameControl.coinUp);
		string stake = StringFunction.MjCoinString(3 * MjConfig.PointValue(MainHall.extraStage));

		// A normal game next is staked as the special stage was, not at its difficulty: the dealer's win shows that base.
		StartMahjong(device);
		Host.Do("click btnP5UI_300_NormalGame");
		Host.Do("click P5UI_300_NormalGame/item0");
		Assert.False(Shown("P5UI_300_NormalGame"));
		Assert.True(Shown("MjTable"));
		MahjongHandTests.Dealt(0);
		MahjongHandTests.SelfWin();
		Assert.Equal(stake, Text("MjScoring/scoreLabel").Split('\n')[1]);
	}

	[Fact]
	public void LogOutAndRestart()
	{
		StartMahjong();
		string pid = GameServer.playerInfo.pid;
		Host.Do("click btnLogout");
		Assert.Equal(TextLocalization.Language.text("confirmLogout2"), Text("ConfirmationWindow/window/description"));
		Host.Do("click no");
		Assert.False(Shown("ConfirmationWindow/window"));
		Assert.True(PlayerPrefs.HasKey("log"));

		Host.Do("click btnLogout");
		GameObject hud = Engine.Find("MjHUD");
		UICamera.Press(Engine.Find("ConfirmationWindow/window/yes"), true);
		UICamera.Press(Engine.Find("ConfirmationWindow/window/yes"), false);
		Assert.False(PlayerPrefs.HasKey("log"));
		Engine.Run(3f);
		Assert.True(hud == null);
		Assert.True(Shown("MjHUD"));
		Assert.True(PlayerPrefs.HasKey("log"));
		Assert.NotEqual(pid, GameServer.playerInfo.pid);
	}

	[Fact]
	public void PrototypeScreens()
	{
		StartMahjong();
		// Opened by code before its first frame, the popup keeps what it was opened with.
		Engine.Find("P5UI_212_upgrade").GetComponent<P5UI_212_upgrade>().OpenWindow("coin", 300);
		// screen, a button on it, what it logs
		string[,] screens = {
			{ "P5UI_000", "m_GPButton", "P5UI_000 OnGPClick" }, { "P5UI_001", "m_PrintButton", "P5UI_001 OnPrintClick" },
			{ "P5UI_010", "m_LoginButton", "UID =  , PassWord = ***" }, { "P5UI_020", "m_StartButton", "P5UI_020 Start Button Click" },
			{ "P5UI_100", "m_ActBanner2Button", "OnActBanner 2 Click" }, { "P5UI_110", "m_CreditButton", "OnCreditClick" },
			{ "P5UI_111", "day2", "OnItemClick key = DailyItem 2" }, { "P5UI_112", "m_SendButton", "Input Text = " },
			{ "P5UI_120Lobby", "m_HeadButton", "P5UI_120Lobby OnHeadClick" }, { "P5UI_122", "m_ApplyButton", "Now HeadItem Key = HeadItemKey0" },
			{ "P5UI_122_HeadTab", "m_ApplyButton", "Now HeadItem Key = HeadItemKey0" }, { "P5UI_123", "m_CancelButton", "P5UI_123 OnCancelClick" },
			{ "P5UI_125_TitleTab", "m_ApplyButton", "Now TitleItem Key = TLE00000" }, { "P5UI_211_GoldBox", "m_UpgradeButton", "P5UI_211 OnUpgradeClick" },
			{ "P5UI_212_upgrade", "m_UpgradeButton", "P5UI_212 OnUpgradeClick , type = coin , 300" },
			{ "P5UI_213_vip", "m_ConfirmButton", "P5UI_213 OnConfirmClick , type = stone , 10" },
			{ "P5UI_Act", "m_BannerButton", "P5UI_Act OnBannerClick , key = http://www.northwind.example/" },
			{ "P5UI_MA5_TotalReport", "m_LobbyButton", "P5UI_MA5_TotalReport OnLobbyClick" },
			{ "PlayerDetailInfo", "m_PassButton", "PlayerDetailInfo OnPassClick" }, { "PlayerLobbyInfo", "m_HeadButton", "P5UI_120Lobby OnHeadClick" },
		};
		for (int i = 0; i < screens.GetLength(0); i++)
		{
			Host.Do("click btn" + screens[i, 0]);
			Assert.True(Shown(screens[i, 0]));
			Engine.Run(0.5f);
			Host.Do("click " + screens[i, 0] + "/" + screens[i, 1]);
			Assert.Contains(screens[i, 2], Debug.History);
		}
		// The lobby panel's toggles switch their look.
		Host.Do("click btnP5UI_100");
		Host.Do("click P5UI_100/m_SocialButton");
		Assert.Equal("BTNCmn04b", Sprite("P5UI_100/m_SocialButton"));
		Host.Do("click btnP5UI_124");
		Assert.False(Shown("PlayerLobbyInfo"));
		Assert.True(Shown("P5UI_124"));

		// What Start and the setters show.
		Host.Do("click btnP5UI_111");
		Assert.Equal("X 10", Text("P5UI_111/day1/m_Count"));
		Assert.Equal("ICNIT001", Sprite("P5UI_111/day1/m_Icon"));
		Host.Do("click btnP5UI_212_upgrade");
		Assert.Equal(TextLocalization.Language.text("21200") + "300", Text("P5UI_212_upgrade/m_message"));
		Assert.Equal("ICNIT000", Sprite("P5UI_212_upgrade/m_Icon"));
		Host.Do("click btnP5UI_122_HeadTab");
		Engine.Run(0.5f);
		Host.Do("click P5UI_122_HeadTab/m_LeftButton");
		Host.Do("click P5UI_122_HeadTab/m_ApplyButton");
		Assert.Contains("Now HeadItem Key = HeadItemKey1", Debug.History);
		Host.Do("click btnP5UI_110");
		Host.Do("click P5UI_110/m_SettingButton");
		Engine.Run(0.5f);
		Assert.Equal(new Vector3(0, -200, 0), Engine.Find("P5UI_110/m_MovePanel").transform.localPosition);
		P5UI_MA5_TotalReport report = Engine.Find("P5UI_MA5_TotalReport").GetComponent<P5UI_MA5_TotalReport>();
		report.SetPlayerInfo(3, 250, 1000, "Emi");
		Assert.Equal("+250", report.m_deltaMoney[3].text);
		Engine.Find("P5UI_124").GetComponent<P5UI_124>().Open("hello");
		Assert.Equal("hello", Text("P5UI_124/m_message"));
	}
}
