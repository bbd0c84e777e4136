// The mahjong game's scene 0 (lobby and table in one scene) and its prefabs (tile pools, dice, effects),
// as the editor's scene would hold them: objects, components and the field values that tell them apart.
// Everything left empty is filled by the engine's auto-wiring. Widgets and tiles sit on layer 0, where
// NGUI's cameras (the UI camera and the tile camera) send them their touches.
using System;
using UnityEngine;

/// <summary>
/// Each name becomes a prefab key "Tile/" plus the name, for example "Tile/standL", and each call
/// builds a new tile with its face and back renderers.
/// </summary>
public static class MahjongScenes
{
	static readonly string[] Tiles = { "stand", "standL", "standR", "standU", "faceup", "faceupL", "faceupR", "faceupU", "facedown", "facedownU", "facedownLR" };
	/// <summary>
	/// Each name becomes a key "GFX/" plus the name, for example "GFX/pong"; the built object is a
	/// bare GFX with lifeTime 1.
	/// </summary>
	static readonly string[] Effects = { "win", "drawWin", "lose", "pong", "chow", "kong", "reach" };
	/// <summary>
	/// Each entry is used twice in Prototypes: as the object's name, and as the type name that
	/// Assembly.GetType looks up in the assembly holding MjHUD. An entry therefore has to match a
	/// type name exactly as GetType expects it.
	/// </summary>
	static readonly string[] Protos = { "P5UI_000", "P5UI_001", "P5UI_010", "P5UI_020", "P5UI_021", "P5UI_100", "P5UI_110", "P5UI_111", "P5UI_112", "P5UI_113",
		"P5UI_120Lobby", "P5UI_122", "P5UI_122_HeadTab", "P5UI_123", "P5UI_124", "P5UI_125_TitleTab", "P5UI_211_GoldBox", "P5UI_212_upgrade", "P5UI_213_vip",
		"P5UI_Act", "P5UI_MA5_TotalReport", "PlayerDetailInfo", "PlayerLobbyInfo" };

	public static void Register()
	{
		// This game registers only scene 0, which builds the lobby and the table together.
		Engine.Scenes[0] = Scene;
		foreach (string t in Tiles)
		{
			string name = t;
			// The factory builds a new object on every call, so each request for a tile key gets
			// its own tile.
			Engine.Prefabs["Tile/" + name] = () => Tile(name);
		}
		// The method group serves as the factory, building a new die on every call.
		Engine.Prefabs["GFX/dice"] = Dice;
		foreach (string e in Effects)
		{
			string name = e;
			Engine.Prefabs["GFX/" + name] = () => { GFX g = Go(name).AddComponent<GFX>(); g.lifeTime = 1f; return g.gameObject; };
		}
	}

	static GameObject Go(string name, Transform parent = null, bool active = true)
	{
		GameObject g = new GameObject(name);
		// worldPositionStays is false, so the new object keeps a zero local position under its
		// parent.
		if (parent != null) g.transform.SetParent(parent, false);
		// The object is deactivated after parenting. Children added to it later are therefore
		// hidden through the hierarchy.
		if (!active) g.SetActive(false);
		return g;
	}

	static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		return Go(name, parent, active).AddComponent<T>();
	}

	static T[] Many<T>(string name, int n, Transform parent, bool active = true) where T : Component
	{
		T[] a = new T[n];
		// The index is appended to the name, so Many<MjHand>("seat", 4, ...) gives seat0 to seat3
		// in array order.
		for (int i = 0; i < n; i++) a[i] = Add<T>(name + i, parent, active);
		return a;
	}

	static Sprite Art(string name)
	{
		// The sprite carries only a name; the host's show prints that name after "sprite=".
		return new Sprite { name = name };
	}

	// A button the player presses: a sprite with the script (OpenPanelButton, MeldButton, ...) beside it.
	static T Button<T>(string name, Transform parent, bool active = true) where T : Component
	{
		T b = Add<T>(name, parent, active);
		// When T is UISprite, GetComponent finds the component just added and no second sprite is
		// made. Button<UISprite>("nextButton", ...) is one example.
		if (b.GetComponent<UISprite>() == null) b.gameObject.AddComponent<UISprite>();
		return b;
	}

	static UISprite Opens(string name, Transform parent, GameObject panel)
	{
		OpenPanelButton b = Button<OpenPanelButton>(name, parent);
		// The button gets a new child named targetTab as its tab, with an empty siblings array.
		// Lobby later points the rank and friend buttons at real tabs instead.
		b.targetPanel = panel;
		(b.targetTab = Add<ButtonRadioSwitchPanel>("targetTab", b.transform)).siblings = new ButtonRadioSwitchPanel[0];
		// The sprite is returned rather than the script, so Lobby can store it in the panels'
		// myButton fields.
		return b.GetComponent<UISprite>();
	}

	// A UIButton whose On Click list calls target.method, as set in the inspector.
	static void Calls(GameObject g, MonoBehaviour target, string method)
	{
		(g.GetComponent<UIButton>() ?? g.AddComponent<UIButton>()).onClick.Add(new EventDelegate(target, method));
	}

	// A scroll view (a panel) with one item, the template the script copies.
	static T Scroller<T>(Transform parent, out UIScrollView view, out UICenterOnChild center) where T : Component
	{
		view = Add<UIScrollView>("m_ScrollView", parent);
		// The scroll view and its UICenterOnChild share one object.
		center = view.gameObject.AddComponent<UICenterOnChild>();
		// The single item is a child of the view named item0.
		return Add<T>("item0", view.transform);
	}

	static GameObject Tile(string name)
	{
		SpriteSet s = Go(name).AddComponent<SpriteSet>();
		// The renderer order is fixed: index 0 is the child "face" and index 1 is "back".
		s.sprite = new[] { Add<SpriteRenderer>("face", s.transform), Add<SpriteRenderer>("back", s.transform) };
		// The collider sits on the tile's root object, next to the SpriteSet.
		s.gameObject.AddComponent<BoxCollider>();
		return s.gameObject;
	}

	static GameObject Dice()
	{
		DiceRoll d = Go("dice").AddComponent<DiceRoll>();
		// The Rigidbody sits on the same object and is stored as the die's body.
		d.body = d.gameObject.AddComponent<Rigidbody>();
		d.gameObject.AddComponent<BoxCollider>();
		return d.gameObject;
	}

	static void Scene()
	{
		Add<Camera>("MainCamera");
		// The UI camera object carries both a Camera and a UICamera.
		Camera uiCam = Add<Camera>("UI Camera");
		uiCam.gameObject.AddComponent<UICamera>();
		Add<P5DemoInit>("P5DemoInit");
		Add<MjStart>("MjStart");

		// Pop-ups any screen uses.
		TextEffect te = Add<TextEffect>("TextEffect");
		// TextEffect gets the UI camera, not the main one.
		te.Cam = uiCam;
		te.labelTemplate = Add<UILabel>("label", te.transform).gameObject;
		// The label is a separate inactive root object, not a child of Loading.
		Add<Loading>("Loading").loadingLabel = Add<UILabel>("loadingLabel", null, false).gameObject;
		ConfirmationWindow cw = Add<ConfirmationWindow>("ConfirmationWindow");
		// The window starts inactive, so every field set below points into a hidden subtree.
		Transform win = Go("window", cw.transform, false).transform;
		cw.window = win.gameObject;
		cw.description = Add<UILabel>("description", win);
		cw.halfDes = Add<UILabel>("halfDes", win);
		cw.priceLabel = Add<UILabel>("priceLabel", win);
		cw.gem = Add<UISprite>("gem", win);
		cw.coin = Add<UISprite>("coin", win);
		// Only "yes" sets confirm; "no" keeps the field's default.
		Button<ConfirmationButton>("yes", win).confirm = true;
		Button<ConfirmationButton>("no", win);

		// Table art: tile faces by face index, wallpapers and tile backs by item key.
		TileSprite ts = Add<TileSprite>("TileSprite");
		// There are 42 slots, named tile0 to tile41, and a sprite's index is its face index.
		ts.sprites = new Sprite[42];
		for (int i = 0; i < 42; i++) ts.sprites[i] = Art("tile" + i);
		MjTextureController tex = Add<MjTextureController>("MjTextureController");
		for (int i = 0; i < 5; i++)
		{
			// The key is "01" to "05". For i = 2 it is "03", which gives "PICITD03" as the
			// wallpaper and "PICITP03up" and so on as the tile backs.
			string k = "0" + (i + 1);
			// The five arrays on MjTextureController are filled by index here, not created here.
			tex.wallpapers[i] = Art("PICITD" + k);
			tex.up[i] = Art("PICITP" + k + "up");
			tex.down[i] = Art("PICITP" + k + "down");
			tex.side[i] = Art("PICITP" + k + "side");
			tex.upH[i] = Art("PICITP" + k + "upH");
			tex.downH[i] = Art("PICITP" + k + "downH");
		}
		tex.wallrenderer = Add<SpriteRenderer>("wallpaper");
		// The wallpaper renderer is a root object and starts on wallpaper 0.
		tex.wallrenderer.sprite = tex.wallpapers[0];

		// The table, the lobby and the prototype screens are built in this order into the same
		// scene.
		Table();
		Lobby();
		Prototypes();
	}

	// The table: MjGameControl with its seats, name tags, buttons, the bar and the result screen.
	static void Table()
	{
		MjGameControl gc = Add<MjGameControl>("MjTable");
		Transform t = gc.transform;
		// Seat positions by index: seat 0 sits below the centre, then right, top and left, going
		// counter-clockwise.
		Vector3[] seatPos = { new Vector3(0, -4, 0), new Vector3(7, 0, 0), new Vector3(0, 4, 0), new Vector3(-7, 0, 0) };
		// All four seats start inactive.
		gc.players = Many<MjHand>("seat", 4, t, false);
		foreach (MjHand h in gc.players)
		{
			// IndexOf gives each hand its index 0 to 3, which also picks its position from
			// seatPos.
			h.seat = Array.IndexOf(gc.players, h);
			h.transform.localPosition = seatPos[h.seat];
			h.eastSprite = Go("eastSprite", h.transform, false);
			h.chainSprite = Go("chainSprite", h.transform, false);
			h.reachSprite = Go("reachSprite", h.transform, false);
			h.winThunder = Go("winThunder", h.transform, false);
		}
		// Only seat 0 gets aimode 1; seats 1 to 3 keep the field's default.
		gc.players[0].aimode = 1;
		Add<MjDiscard>("MjDiscard", t);
		gc.nameTags = Many<MjNameTag>("nameTag", 4, t, false);
		gc.roundSprite = new GameObject[4];
		gc.gameSprite = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			gc.roundSprite[i] = Go("round" + i, t, false);
			gc.gameSprite[i] = Go("game" + i, t, false);
		}
		// Many adds no sprite, so the four Kong buttons and three Chow buttons get their UISprite
		// just below.
		gc.Kong = Many<MeldButton>("Kong", 4, t, false);
		gc.Chow = Many<MeldButton>("Chow", 3, t, false);
		foreach (MeldButton b in gc.Kong) b.gameObject.AddComponent<UISprite>();
		foreach (MeldButton b in gc.Chow) b.gameObject.AddComponent<UISprite>();
		// These single meld buttons go through Button, which adds the sprite itself; they also
		// start inactive.
		gc.Pong = Button<MeldButton>("Pong", t, false);
		gc.CancelMeld = Button<MeldButton>("CancelMeld", t, false);
		gc.ReachButton = Button<MeldButton>("ReachButton", t, false);
		gc.WinButton = Button<MeldButton>("WinButton", t, false);
		gc.SelfWinButton = Button<MeldButton>("SelfWinButton", t, false);
		gc.tileLeftLabel = Add<UILabel>("tileLeftLabel", t, false);
		gc.waitPlayers = Add<CountDownLabel>("waitPlayers", t, false);
		gc.waitAction = Add<CountDownLabel>("waitAction", t, false);
		// Each CountDownLabel shares its object with a UILabel.
		gc.waitPlayers.gameObject.AddComponent<UILabel>();
		gc.waitAction.gameObject.AddComponent<UILabel>();

		// The player-info bar is an inactive root object, with a 0.3 timing value and an open
		// position 100 units down.
		P5UI_MA2_PlayerInfo bar = Add<P5UI_MA2_PlayerInfo>("P5UI_MA2_PlayerInfo", null, false);
		bar.m_MaxTime = 0.3f;
		bar.m_OpenPos = new Vector3(0, -100, 0);

		MjScoring sc = Add<MjScoring>("MjScoring", null, false);
		// The four result name tags are active children of the inactive MjScoring object.
		sc.nametags = Many<MjNameTag>("nametag", 4, sc.transform);
		foreach (MjNameTag n in sc.nametags)
		{
			// Each tag gets one-slot arrays whose only element is left empty.
			n.otherLabels = new UILabel[1];
			n.otherSprites = new UISprite[1];
		}
		sc.nextButton = Button<UISprite>("nextButton", sc.transform).gameObject;
		sc.quitButton = Button<UISprite>("quitButton", sc.transform).gameObject;
		// Clicking the result buttons calls MjGameControl's NextMatch or ReturnToMenu, resolved by
		// method name through EventDelegate.
		Calls(sc.nextButton, gc, "NextMatch");
		Calls(sc.quitButton, gc, "ReturnToMenu");
	}

	// The lobby: MjHUD with its menu, the stage choice and the panels the menu opens.
	static void Lobby()
	{
		MjHUD hud = Add<MjHUD>("MjHUD");
		// Both title sprites are reused later as the title screen's hudTitle.
		hud.m_TitleBack = Add<UISprite>("m_TitleBack", hud.transform);
		hud.m_TitleWord = Add<UISprite>("m_TitleWord", hud.transform);
		SysSettingBar bar = Add<SysSettingBar>("SysSettingBar", hud.transform);
		bar.m_MaxTime = 0.3f;
		bar.m_OpenPos = new Vector3(0, -200, 0);
		// The group object is stored on the bar and is also the parent of the music, sound and
		// speed buttons.
		Transform group = (bar.m_fuctionGroup = Go("m_fuctionGroup", bar.transform)).transform;
		bar.m_MusicButton = Button<UISprite>("m_MusicButton", group).gameObject;
		bar.m_SoundButton = Button<UISprite>("m_SoundButton", group).gameObject;
		bar.m_SpeedButton = Button<UISprite>("m_SpeedButton", group).gameObject;
		Transform menu = Go("menu", hud.transform).transform;
		// The menu object collects the panel-opening buttons made at the end of Lobby.
		hud.menu = menu.gameObject;

		// From here on every panel is an inactive root object; the menu buttons made at the end
		// open them.
		MainHall hall = Add<MainHall>("MainHall", null, false);
		hall.m_ItemList = Many<MainHallButton>("stage", 3, hall.transform);
		// buttonSprite is the same UISprite the host's show prints for each stage.
		foreach (MainHallButton b in hall.m_ItemList) b.buttonSprite = b.gameObject.AddComponent<UISprite>();
		P5UI_301_InTime inTime = Add<P5UI_301_InTime>("P5UI_301_InTime", null, false);
		inTime.m_ItemList = Many<InTimeItem>("item", 3, inTime.transform);
		P5UI_300_NormalGame normal = Add<P5UI_300_NormalGame>("P5UI_300_NormalGame", null, false);
		normal.m_ItemList = Many<NormalGameItem>("item", 3, normal.transform);

		P5UI_125 title = Add<P5UI_125>("P5UI_125", null, false);
		// The out arguments write the title screen's m_ScrollView and m_ScrollCenter directly; the
		// item array holds only the template.
		title.m_ItemList = new[] { Scroller<TitleItem>(title.transform, out title.m_ScrollView, out title.m_ScrollCenter) };
		P5UI_DeskTab desk = Add<P5UI_DeskTab>("P5UI_DeskTab", null, false);
		desk.m_ItemList = new[] { Scroller<DeskItem>(desk.transform, out desk.m_ScrollView, out desk.m_ScrollCenter) };
		P5UI_FlowerTab flower = Add<P5UI_FlowerTab>("P5UI_FlowerTab", null, false);
		flower.m_ItemList = new[] { Scroller<FlowerItem>(flower.transform, out flower.m_ScrollView, out flower.m_ScrollCenter) };

		MailController mail = Add<MailController>("Mail", null, false);
		// MailPanel shares the MailController's object, so both are hidden and shown together.
		MailPanel letter = mail.gameObject.AddComponent<MailPanel>();
		letter.attachment = Go("attachment", mail.transform);
		(letter.collectButton = Add<UIButton>("collectButton", letter.attachment.transform)).gameObject.AddComponent<BoxCollider>();
		Calls(letter.collectButton.gameObject, letter, "collectReward");
		// delButton is assigned inline; Calls then gives it a UIButton that calls deleteMail.
		Calls(letter.delButton = Go("delButton", mail.transform), letter, "deleteMail");
		letter.urlButton = Button<ButtonURL>("urlButton", mail.transform);
		mail.buttonTemplate = Button<MailButton>("mail0", mail.transform).gameObject;
		hud.mailPanel = mail.gameObject;

		P5UI_210_Mall mall = Add<P5UI_210_Mall>("Mall", null, false);
		// m_ScrollPanel is read from the scroll view's panel property right after the view is
		// added.
		mall.m_ScrollPanel = (mall.m_ScrollView = Add<UIScrollView>("m_ScrollView", mall.transform)).panel;
		// Eight items sit under the scroll view.
		mall.m_ItemList = Many<MallItem>("item", 8, mall.m_ScrollView.transform);
		foreach (MallItem m in mall.m_ItemList)
		{
			Transform price = (m.m_CostRoot = Go("m_CostRoot", m.transform)).transform;
			m.m_RealMoney = Add<UILabel>("m_RealMoney", price);
			m.m_VirtualMoney = Add<UILabel>("m_VirtualMoney", price);
			m.m_VirtualIcon = Add<UISprite>("m_VirtualIcon", price);
			// m_CountValue is a child of m_CountIcon, which sits directly under the item.
			m.m_CountValue = Add<UILabel>("m_CountValue", (m.m_CountIcon = Add<UISprite>("m_CountIcon", m.transform)).transform);
		}
		(mall.m_OptionUI = Add<UIPopupList>("m_OptionUI", mall.transform)).onChange.Add(new EventDelegate(mall, "OnOptionSelect"));
		Button<OfferwallButton>("offerwall", mall.transform);
		string[] packs = { "10", "60", "120", "300", "600", "850" }, prices = { "US$0.99", "US$4.99", "US$9.99", "US$24.99", "US$49.99", "US$69.99" };
		// The two arrays pair by index: for i = 1 the key is "mj.gem.60" and its price is
		// "US$4.99".
		for (int i = 0; i < packs.Length; i++) Billing.Prices["mj.gem." + packs[i]] = prices[i]; // the store's listing of the packs
		P5UI_220_Rank rank = Add<P5UI_220_Rank>("Rank", null, false);
		rank.m_ItemList = Many<RankItem>("item", 8, rank.transform);
		// The five rank tabs are children of the rank panel, and each one targets the whole panel
		// as a controller.
		ButtonRadioSwitchPanel[] rankTabs = Many<ButtonRadioSwitchPanel>("tab", 5, rank.transform);
		foreach (ButtonRadioSwitchPanel b in rankTabs)
		{
			b.type = ButtonRadioSwitchPanel.RadioSwitchType.Controller;
			b.myTab = rank.gameObject;
			b.ctrlrIdx = Array.IndexOf(rankTabs, b);
			// Siblings are grouped by index / 3, so tabs 0 to 2 form one group and tabs 3 and 4
			// another. Tab 1 gets tabs 0 and 2 as siblings; tab 4 gets only tab 3.
			b.siblings = Array.FindAll(rankTabs, o => o != b && Array.IndexOf(rankTabs, o) / 3 == b.ctrlrIdx / 3);
		}
		P5UI_310_Mission mission = Add<P5UI_310_Mission>("Mission", null, false);
		Calls(mission.m_ReceiveButton = Go("m_ReceiveButton", mission.transform), mission, "Collect");
		MjBank bank = Add<MjBank>("Bank", null, false);
		// The upgrade button is stored on the bank. The collect button on the next line is wired
		// but not stored.
		Calls(bank.upgradeButton = Go("upgradeButton", bank.transform), bank, "Upgrade");
		Calls(Go("collectButton", bank.transform), bank, "Collect");
		P5UI_200 profile = Add<P5UI_200>("Profile", null, false);
		// MjProfile shares the profile panel's object, and its bind buttons call bindFB and bindG
		// on it.
		MjProfile me = profile.gameObject.AddComponent<MjProfile>();
		Calls(me.fbBindButton = Go("fbBindButton", profile.transform), me, "bindFB");
		Calls(me.gBindButton = Go("gBindButton", profile.transform), me, "bindG");
		title.hudTitle = new[] { hud.m_TitleBack, hud.m_TitleWord };
		// The profile's title sprites are created inside the array initializer and are also stored
		// on the profile panel.
		title.profileTitle = new[] { profile.m_TitleBack = Add<UISprite>("m_TitleBack", profile.transform), profile.m_TitleWord1 = Add<UISprite>("m_TitleWord1", profile.transform) };
		MjFriend friend = Add<MjFriend>("Friend", null, false);
		// Only the existing-friends page starts active; the invite and search pages start hidden.
		ExistFriendPanel friends = Add<ExistFriendPanel>("ExistFriendPanel", friend.transform);
		InviteFriendPanel invites = Add<InviteFriendPanel>("InviteFriendPanel", friend.transform, false);
		SearchFriendPanel search = Add<SearchFriendPanel>("SearchFriendPanel", friend.transform, false);
		// The pages get 8, 6 and 6 rows, each under a new m_DataScrollView object stored on its
		// page.
		friends.buttons = FriendRows(friends.m_DataScrollView = Go("m_DataScrollView", friends.transform), friends, 8);
		invites.buttons = FriendRows(invites.m_DataScrollView = Go("m_DataScrollView", invites.transform), invites, 6);
		search.buttons = FriendRows(search.m_DataScrollView = Go("m_DataScrollView", search.transform), search, 6);
		Calls(Button<UISprite>("searchButton", search.transform).gameObject, search, "OnSearchButtonClick");
		// The page order must match the tab order, because pageTabs[i] shows pages[i].
		GameObject[] pages = { friends.gameObject, invites.gameObject, search.gameObject };
		ButtonRadioSwitchPanel[] pageTabs = Many<ButtonRadioSwitchPanel>("tab", 3, friend.transform);
		foreach (ButtonRadioSwitchPanel b in pageTabs)
		{
			b.myTab = pages[Array.IndexOf(pageTabs, b)];
			b.siblings = Array.FindAll(pageTabs, o => o != b);
		}
		// Index 2 is the search page's tab.
		friends.m_CahngePageButton = pageTabs[2];
		LeaderBoardController board = Add<LeaderBoardController>("LeaderBoard", null, false);
		board.rowTemplate = Add<LeaderBoardRow>("row", board.transform).gameObject;
		LeaderBoardBoardButton[] boardTabs = Many<LeaderBoardBoardButton>("type", 3, board.transform);
		foreach (LeaderBoardBoardButton b in boardTabs)
		{
			// The index 0 to 2 is cast to leaderboardType.
			b.type = (leaderboardType)Array.IndexOf(boardTabs, b);
			b.neigbor = Array.FindAll(boardTabs, o => o != b);
		}
		LeaderBoardKeyButton[] keyTabs = Many<LeaderBoardKeyButton>("key", 2, board.transform);
		foreach (LeaderBoardKeyButton k in keyTabs)
		{
			// The first key button uses "playerLvl", the second "coin", and each lists the other
			// as its neighbour.
			k.key = k == keyTabs[0] ? "playerLvl" : "coin";
			k.neigbor = Array.FindAll(keyTabs, o => o != k);
		}
		BugReportController service = Add<BugReportController>("CustomerService", null, false);
		service.myInput = Add<BugReportInput>("input", service.transform);
		// The host's type command finds this UIInput through GetComponentInChildren and submits
		// its text there.
		service.myInput.gameObject.AddComponent<UIInput>();
		service.myInput.gameObject.AddComponent<BoxCollider>();
		// The input and the controller share one UITextList.
		service.myInput.textList = service.textList = Add<UITextList>("textList", service.transform);

		// The order matters: the indices 3, 4, 5, 7 and 8 used below name the mall, rank, mission,
		// profile and friend panels.
		GameObject[] panels = { hall.gameObject, inTime.gameObject, normal.gameObject, mall.gameObject, rank.gameObject, mission.gameObject, bank.gameObject,
			profile.gameObject, friend.gameObject, mail.gameObject, service.gameObject, title.gameObject, desk.gameObject, flower.gameObject, board.gameObject };
		UISprite[] buttons = new UISprite[panels.Length];
		// Each button is named "btn" plus the panel name, for example btnMall.
		for (int i = 0; i < panels.Length; i++) buttons[i] = Opens("btn" + panels[i].name, menu, panels[i]);
		mall.myButton = buttons[3];
		rank.myButton = buttons[4];
		// This replaces the placeholder child tab that Opens gave the rank button.
		rank.myButton.GetComponent<OpenPanelButton>().targetTab = rankTabs[0];
		buttons[8].GetComponent<OpenPanelButton>().targetTab = pageTabs[0];
		mission.myButton = buttons[5];
		profile.myButton = buttons[7];
		friend.myButton = buttons[8];
		// The logout button sits in the same menu but opens no panel; it calls the HUD's Logout.
		Calls(Button<UISprite>("btnLogout", menu).gameObject, hud, "Logout");
	}

	// Friend list rows, each with its five buttons calling the row, reporting back to the list's panel.
	static FriendButt[] FriendRows(GameObject list, MonoBehaviour panel, int n)
	{
		// Rows start inactive under the list object.
		FriendButt[] rows = Many<FriendButt>("row", n, list.transform, false);
		foreach (FriendButt r in rows)
		{
			r.m_ManagerPanel = panel.gameObject;
			// Each row's five buttons call methods on the row itself, while m_ManagerPanel points
			// at the panel that owns the list.
			Calls(r.m_deleteButton = Go("m_deleteButton", r.transform), r, "OnDelButtonClick");
			Calls(r.m_inviteButton = Go("m_inviteButton", r.transform), r, "OnInviteButtonClick");
			Calls(r.m_acceptButton = Go("m_acceptButton", r.transform), r, "OnAcceptButtonClick");
			Calls(r.m_refuseButton = Go("m_refuseButton", r.transform), r, "OnRefuseButtonClick");
			Calls(r.m_cancelButton = Go("m_cancelButton", r.transform), r, "OnCancelButtonClick");
		}
		return rows;
	}

	// The prototype screens, each with a button in the "Prototypes" menu that opens it.
	static void Prototypes()
	{
		// The prototype menu is its own root object, apart from the lobby menu.
		Transform menu = Go("Prototypes").transform;
		foreach (string name in Protos)
		{
			// The object is inactive, and the component type is looked up by the same name.
			Component c = Go(name, null, false).AddComponent(typeof(MjHUD).Assembly.GetType(name));
			Opens("btn" + name, menu, c.gameObject);
			Transform t = c.transform;
			// The switch fills fields by the component's runtime type; screens with no case keep
			// their defaults.
			switch (c)
			{
				case P5UI_100 p: p.m_SocialButton = Add<UISprite>("m_SocialButton", t).gameObject; p.m_MallButton = Add<UISprite>("m_MallButton", t).gameObject; p.m_RankButton = Add<UISprite>("m_RankButton", t).gameObject; break;
				case P5UI_110 p: p.m_MaxTime = 0.3f; p.m_OpenPos = new Vector3(0, -200, 0); break;
				case P5UI_111 p: p.m_itemList = Many<DailyItem>("day", 3, t); break;
				// The center is discarded with "_" for P5UI_122, but Scroller still adds a
				// UICenterOnChild to the view.
				case P5UI_122 p: p.m_ItemList = new[] { Scroller<HeadItem>(t, out p.m_ScrollView, out _) }; break;
				case P5UI_122_HeadTab p: p.m_ItemList = new[] { Scroller<HeadItem>(t, out p.m_ScrollView, out p.m_ScrollCenter) }; break;
				case P5UI_125_TitleTab p: p.m_ItemList = new[] { Scroller<TitleItem>(t, out p.m_ScrollView, out p.m_ScrollCenter) }; break;
				// The coin list has ten slots, all left empty.
				case P5UI_211_GoldBox p: p.m_CoinList = new UISprite[10]; p.m_VipButton = Add<UILabel>("m_VipButton", t).gameObject; break;
				// Each of the three arrays has four slots, left empty.
				case P5UI_MA5_TotalReport p: p.m_deltaMoney = new UILabel[4]; p.m_lastMoney = new UILabel[4]; p.m_PlayerName = new UILabel[4]; break;
				case P5UI_120Lobby p: p.m_HeadButton = Add<UITexture>("m_HeadButton", t).gameObject; break;
				case PlayerDetailInfo p: p.m_HeadButton = Add<UITexture>("m_HeadButton", t).gameObject; break;
				case PlayerLobbyInfo p: p.m_HeadButton = Add<UITexture>("m_HeadButton", t).gameObject; break;
			}
		}
	}
}
