// The sheep-farm game's scenes (0 start-up and login, 2 farm, 3 intro) and its prefabs (sheep, feed,
// farm items, sheep pictures, building markers), as the editor's scenes would hold them: objects,
// components and the field values that tell them apart. Everything left empty is filled by the
// engine's auto-wiring. Widgets sit on layers 0-7; world objects on 8 and up (9 sheep, 10 feed,
// 11 buildings, 12 the walkable areas).
using System;
using System.Collections.Generic;
using System.Reflection;
using SimpleJSON;
using UnityEngine;

public static class SheepScenes
{
	/// <summary>
	/// Layer numbers for world objects. Farm builds its touch mask from the first three; the
	/// walkable areas and stoppers use AreaLayer.
	/// </summary>
	const int SheepLayer = 9, FeedLayer = 10, BuildingLayer = 11, AreaLayer = 12;

	public static void Register()
	{
		// Scenes 0, 2 and 3 are registered; Intro hands over to scene 2 through its nextScene
		// field.
		Engine.Scenes[0] = Login;
		Engine.Scenes[2] = Farm;
		Engine.Scenes[3] = Intro;
		// The config is read as a TextAsset through Resources.Load and parsed as JSON; each entry
		// describes one breed.
		JSONNode cfg = JSON.Parse(((TextAsset)Resources.Load("Config/sheepCfg")).text);
		List<string> models = new List<string>();
		// There are three passes over the config. The empty key uses each entry's own key as the
		// model; "child" and "nake" read that field of each entry.
		foreach (string key in new[] { "", "child", "nake" })
			for (int i = 0; i < cfg.Count; i++)
			{
				string model = key == "" ? cfg.AsObject.getKeyAt(i) : (string)cfg[i][key];
				// A model met in an earlier pass is skipped, so it keeps the alive flag of its
				// first registration. A model named both as a breed and under "nake" stays alive.
				if (models.Contains(model)) continue;
				models.Add(model);
				// Only the "nake" pass builds dead models: no Sheep component and a disabled
				// collider.
				bool alive = key != "nake";
				// model and alive are declared inside the loop body, so each factory keeps its own
				// values.
				Engine.Prefabs["Sheep/" + model] = () => SheepModel(model, alive);
				Engine.Prefabs["SheepSprite/" + model] = () => SheepPicture(model);
			}
		// the old and ghost models, which are no breeds
		foreach (string model in new[] { "ZZ00999", "ZZ00994" })
		{
			string m = model;
			// These two keys are registered after the config passes and always alive, overwriting
			// any entry the config made under the same name.
			Engine.Prefabs["Sheep/" + m] = () => SheepModel(m, true);
			Engine.Prefabs["SheepSprite/" + m] = () => SheepPicture(m);
		}
		JSONNode feeds = JSON.Parse(((TextAsset)Resources.Load("Config/feedCfg")).text);
		for (int i = 0; i < feeds.Count; i++)
		{
			// The key is the feed's string id, and its "id" field gives the number stored as
			// Feed.id.
			string id = feeds.AsObject.getKeyAt(i);
			int n = feeds[i]["id"].AsInt;
			Engine.Prefabs["Feed/" + id] = () => FeedModel(id, n);
		}
		foreach (string item in new[] { "devil", "food", "doll", "dog", "cleaner" })
		{
			string name = item;
			// Items are plain world sprites at the origin on layer 0, with no parent.
			Engine.Prefabs["Item/" + name] = () => World(name, null, 0, Vector3.zero);
		}
		// The key matches the path Farm passes to Resources.Load for the spawner's sheepEmo.
		Engine.Prefabs["Farm/SheepEmo"] = SheepEmoModel;
		foreach (string post in new[] { "hammer", "coinPost", "gemPost", "donePost" })
		{
			string name = post;
			// These four keys match the paths Farm loads for BuildController's hammer and posts.
			Engine.Prefabs["Farm/" + name] = () => World(name, null, 0, Vector3.zero);
		}
	}

	// ---- building blocks ----
	static GameObject Go(string name, Transform parent = null, bool active = true, int layer = 0)
	{
		// The layer is set in the initializer, before any parenting or deactivation.
		GameObject g = new GameObject(name) { layer = layer };
		if (parent != null) g.transform.SetParent(parent, false);
		if (!active) g.SetActive(false);
		return g;
	}

	static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		return Go(name, parent, active).AddComponent<T>();
	}

	static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel l = Add<UILabel>(name, parent);
		l.text = text;
		return l;
	}

	// A button the player presses: a sprite with the script beside it.
	static T Button<T>(string name, Transform parent, bool active = true) where T : Component
	{
		T b = Add<T>(name, parent, active);
		// The added sprite is named after the object, so the host's show prints, for example,
		// "CloseButton sprite=CloseButton".
		if (b.GetComponent<UISprite>() == null) b.gameObject.AddComponent<UISprite>().spriteName = name;
		return b;
	}

	// A button whose UIButton.onClick calls target.method.
	static GameObject Calls(string name, Transform parent, MonoBehaviour target, string method, bool active = true)
	{
		// Unlike a plain Button, this always makes a new object with a UIButton whose onClick
		// calls target.method by name.
		UIButton b = Button<UIButton>(name, parent, active);
		b.onClick.Add(new EventDelegate(target, method));
		return b.gameObject;
	}

	static OpenPanelButton Opens(string name, Transform parent, GameObject panel, ButtonRadioSwitchPanel tab = null)
	{
		OpenPanelButton b = Button<OpenPanelButton>(name, parent);
		b.targetPanel = panel;
		// With no tab given, targetTab is queued on KeepEmpty so it is cleared again before the
		// scene runs. KeepEmpty.Begin must already have run for this scene, as Login and Farm
		// ensure.
		if (tab == null) KeepEmpty.Field(b, "targetTab");
		else b.targetTab = tab;
		return b;
	}

	static void Closes(Transform panel)
	{
		// Every panel's close button is named CloseButton and carries a CloseParentObject.
		Button<CloseParentObject>("CloseButton", panel);
	}

	static T[] Many<T>(string name, int n, Transform parent) where T : Component
	{
		T[] a = new T[n];
		for (int i = 0; i < n; i++) a[i] = Button<T>(name + i, parent);
		return a;
	}

	static Sprite Art(string name)
	{
		return new Sprite { name = name };
	}

	/// <summary>
	/// The object's sprite is named after the object, for example World("milk", ...) shows
	/// "sprite=milk", and the object sits on the given layer at a local position.
	/// </summary>
	static GameObject World(string name, Transform parent, int layer, Vector3 position, bool active = true)
	{
		GameObject g = Go(name, parent, active, layer);
		g.transform.localPosition = position;
		g.AddComponent<SpriteRenderer>().sprite = Art(name);
		return g;
	}

	static BoxCollider Box(GameObject g, Vector3 size)
	{
		BoxCollider c = g.AddComponent<BoxCollider>();
		c.size = size;
		return c;
	}

	/// <summary>
	/// The camera is a child of the UI root, with an orthographic size of 1.
	/// </summary>
	static Camera UiCamera(Transform root)
	{
		GameObject g = Go("UICamera", root);
		g.AddComponent<UICamera>();
		Camera c = g.AddComponent<Camera>();
		c.orthographicSize = 1f;
		return c;
	}

	static void LoadingOf(Transform ui)
	{
		// The loading label sits under the UI root and starts hidden, while the Loading script is
		// a separate root object.
		GameObject label = Label("loadingLabel", ui, "Loading...").gameObject;
		label.SetActive(false);
		Add<Loading>("Loading").loadingLabel = label;
	}

	static void Confirmation(Transform ui)
	{
		ConfirmationWindow w = Add<ConfirmationWindow>("ConfirmationWindow");
		// The window object is a hidden child of the UI root. Its labels, sprites and the Yes and
		// No buttons hang under it, and only YesButton sets confirm.
		w.window = Go("confirmWindow", ui, false);
		Transform t = w.window.transform;
		w.description = Label("description", t);
		w.halfDes = Label("halfDes", t);
		w.priceLabel = Label("priceLabel", t);
		w.gem = Add<UISprite>("gem", t);
		w.coin = Add<UISprite>("coin", t);
		Button<ConfirmationButton>("YesButton", w.window.transform).confirm = true;
		Button<ConfirmationButton>("NoButton", w.window.transform);
	}

	// ---- scene 0: start-up and login ----
	static void Login()
	{
		// Begin comes first so the KeepEmpty object is the scene's first object, as its Awake must
		// run before the others.
		KeepEmpty.Begin();
		Transform ui = Go("UIRoot").transform;
		Camera cam = UiCamera(ui);
		ShephardInit init = Add<ShephardInit>("ShephardInit");
		LoadingOf(ui);
		TextEffect fx = Add<TextEffect>("TextEffect");
		fx.Cam = cam;
		fx.labelTemplate = Label("labelTemplate", fx.transform).gameObject;
		Confirmation(ui);

		SpriteRenderer logo = Go("logo", ui).AddComponent<SpriteRenderer>();
		logo.sprite = Art("logo_en");
		init.logo = logo;
		// The logo starts on "logo_en", which is also the last of the three sprites in logoMat.
		init.logoMat = new[] { Art("logo_jp"), Art("logo_zh-tw"), Art("logo_en") };

		Transform panels = Go("loginPanels", ui).transform;
		// The register panel starts hidden, and every login button below gets it as its
		// registerPanel.
		GameObject register = Go("registerPanel", panels, false);
		init.normalLogin = Go("normalLogin", panels, false);
		init.idLabel = Label("idLabel", init.normalLogin.transform);
		LoginButton("LoginButton", init.normalLogin.transform, ShephardLogin.LoginType.Normal, panels, register);
		init.newAccount = Go("newAccount", panels, false);
		Transform na = init.newAccount.transform;
		LoginButton("StartButton", na, ShephardLogin.LoginType.Register, panels, register);
		// Only the FB button is stored on the init script.
		init.fblogin = LoginButton("FBButton", na, ShephardLogin.LoginType.FB, panels, register);
		LoginButton("GoogleButton", na, ShephardLogin.LoginType.Google, panels, register);
		// The name button opens the register panel with no tab, so its targetTab is cleared by
		// KeepEmpty.
		Opens("NameButton", na, register);
		RecoverPanel recover = Add<RecoverPanel>("recoverPanel", panels, false);
		Opens("RecoverButton", na, recover.gameObject);

		ShephardRegister reg = Button<ShephardRegister>("SubmitButton", register.transform);
		reg.mySprite = reg.GetComponent<UISprite>();
		reg.nameInput = Add<UIInput>("nameInput", register.transform);
		// The name input's onSubmit calls the register button's submit by name.
		reg.nameInput.onSubmit.Add(new EventDelegate(reg, "submit"));
		reg.parentPanel = panels.gameObject;
		Closes(register.transform);

		recover.id = Add<UIInput>("id", recover.transform);
		recover.pass = Add<UIInput>("pass", recover.transform);
		// The recover panel has its own login button of type Recover; its inputs id and pass are
		// fields on RecoverPanel.
		LoginButton("RecoverLoginButton", recover.transform, ShephardLogin.LoginType.Recover, panels, register);
		Closes(recover.transform);

		PassPanel pass = Add<PassPanel>("passPanel", ui, false);
		// The pass panel is hidden under the UI root, with a save button calling SaveToGallery and
		// a plain close button named OKButton.
		init.passPanel = pass.gameObject;
		Calls("SaveButton", pass.transform, pass, "SaveToGallery");
		Button<CloseParentObject>("OKButton", pass.transform);

		init.offlineAlert = Go("offlineAlert", ui, false);
		Label("message", init.offlineAlert.transform, "The server cannot be reached.");
		// The retry button calls Restart on the init script; the download button on the next alert
		// calls DownloadNewVersion.
		Calls("RetryButton", init.offlineAlert.transform, init, "Restart");
		init.oldVerAlert = Go("oldVerAlert", ui, false);
		Label("message", init.oldVerAlert.transform, "A new version is available.");
		Calls("DownloadButton", init.oldVerAlert.transform, init, "DownloadNewVersion");
		// The error label is active and holds an empty string.
		init.errorLabel = Label("errorLabel", ui);
	}

	static ShephardLogin LoginButton(string name, Transform parent, ShephardLogin.LoginType type, Transform panels, GameObject register)
	{
		// Each login button gets the sprite from Button, its login type and both panels it works
		// with.
		ShephardLogin b = Button<ShephardLogin>(name, parent);
		b.type = type;
		b.parentPanel = panels.gameObject;
		b.registerPanel = register;
		return b;
	}

	// ---- scene 3: intro text ----
	static void Intro()
	{
		// Intro calls no Opens or KeepEmpty.Field, so it needs no KeepEmpty.Begin.
		Transform ui = Go("UIRoot").transform;
		UiCamera(ui);
		IntroTextScroll intro = Add<IntroTextScroll>("IntroText", ui);
		// The label's text comes from the localization key "intro".
		intro.gameObject.AddComponent<UILabel>().text = TextLocalization.Language.text("intro");
		intro.speed = 0.1f;
		intro.pressedSpeed = 1f;
		intro.fadeSpeed = 1f;
		intro.finishWaitTime = 2f;
		// The text scrolls up to a height of 600, then moves to scene 2, the farm.
		intro.targetPos = new Vector3(0f, 600f, 0f);
		intro.nextScene = 2;
	}

	// ---- scene 2: the farm ----
	static void Farm()
	{
		// The farm also clears fields through KeepEmpty, so Begin comes first here too.
		KeepEmpty.Begin();
		// world: the camera rig, the ranch and barn areas with the pan stoppers, sheep, buildings
		Transform rig = Go("CamRig").transform;
		Camera cam = Go("MainCamera", rig).AddComponent<Camera>();
		cam.orthographicSize = 6f;
		// Three camera positions, all at z -10. Zone 0 is the start. Zone 2's x of -36 lines up
		// with the barn area below.
		Vector3[] zones = { new Vector3(0f, -7f, -10f), new Vector3(0f, 7f, -10f), new Vector3(-36f, -8f, -10f) };
		cam.transform.localPosition = zones[0];

		TouchBackground bg = Add<TouchBackground>("Background");
		bg.worldCam = cam;
		bg.directionEnable = TouchBackground.DirectionEnum.Horizontal;
		bg.CamSpeed = 0.02f;
		bg.MaxSpeed = 20f;
		// The mask has bits 9, 10 and 11, which is 512 + 1024 + 2048 = 3584, so it covers sheep,
		// feed and buildings but not the areas on layer 12.
		bg.layerMask = (1 << SheepLayer) | (1 << FeedLayer) | (1 << BuildingLayer);
		bg.draggableMinLayer = 1;
		bg.draggableMaxLayer = 20;
		bg.topLayer = 21;
		// The four stoppers are world sprites on the area layer at x ±16 and y ±40.
		bg.left = Stopper("leftStopper", bg.transform, new Vector3(-16f, -7f, 0f));
		bg.right = Stopper("rightStopper", bg.transform, new Vector3(16f, -7f, 0f));
		bg.top = Stopper("topStopper", bg.transform, new Vector3(0f, 40f, 0f));
		bg.bottom = Stopper("bottomStopper", bg.transform, new Vector3(0f, -40f, 0f));
		GameObject ranch = Go("ranch", bg.transform, true, AreaLayer);
		ranch.transform.localPosition = new Vector3(1f, -9.5f, 0f);
		GameObject barn = Go("barn", bg.transform, true, AreaLayer);
		barn.transform.localPosition = new Vector3(-36f, -10f, 0f);
		// The walkable boxes are 26 by 6 for the ranch and 10 by 5 for the barn, each on the area
		// layer.
		bg.MovableArea = new Collider[] { Box(ranch, new Vector3(26f, 6f, 20f)), Box(barn, new Vector3(10f, 5f, 20f)) };

		Transform tools = Go("Tools").transform;
		Transform ui = Go("UIRoot").transform;
		Camera uiCam = UiCamera(ui);
		FarmController farm = Add<FarmController>("FarmController");
		farm.UiCamera = uiCam;
		Transform tags = Go("nameTags", ui).transform;
		farm.nameTagTemplate = Label("nameTagTemplate", tags).gameObject;
		// Both tag templates are hidden labels under nameTags; the second is hidden the same way
		// below.
		farm.nameTagTemplate.SetActive(false);
		farm.timerTagTemplate = Label("timerTagTemplate", tags).gameObject;
		farm.timerTagTemplate.SetActive(false);
		// The four tools start as hidden world sprites on layer 0 under the Tools root.
		farm.milk = World("milk", tools, 0, Vector3.zero, false);
		farm.woolShear = World("woolShear", tools, 0, Vector3.zero, false);
		farm.petComb = World("petComb", tools, 0, Vector3.zero, false);
		farm.petHand = World("petHand", tools, 0, Vector3.zero, false);
		LoadingOf(ui);
		Confirmation(ui);

		// HUD
		GameObject hud = Go("HUD", ui);
		Transform h = hud.transform;
		farm.levelLabel = Label("levelLabel", h);
		farm.xpLabel = Label("xpLabel", h);
		farm.coinLabel = Label("coinLabel", h);
		farm.gemLabel = Label("gemLabel", h);
		// The feed bar sits under the UI root, not the HUD, and carries a sprite the feed buttons
		// are parented to.
		FadeInOut feedBar = Add<FadeInOut>("feedBar", ui);
		feedBar.gameObject.AddComponent<UISprite>();
		feedBar.fadeInSpeed = 4f;
		feedBar.flyInSpeed = 4f;
		// The feed button's object is kept for the tutorial's feedSprite.
		GameObject feedButton = Calls("FeedButton", h, feedBar, "Toggle");

		ZoneSwitcher zs = Add<ZoneSwitcher>("ZoneSwitcher");
		zs.background = bg;
		zs.Cam = new[] { cam };
		zs.ZonePosition = zones;
		// There is one scale per zone, in the same order as ZonePosition.
		zs.ZoneScale = new[] { 6f, 6f, 5f };
		ZoneSwitchButton up = Button<ZoneSwitchButton>("UpButton", h);
		// Only the up button starts active. Each button names the other as its neighbour, and only
		// up has up set.
		ZoneSwitchButton down = Button<ZoneSwitchButton>("DownButton", h, false);
		foreach (ZoneSwitchButton b in new[] { up, down })
		{
			b.switcher = zs;
			b.mySprite = b.GetComponent<UISprite>();
			b.feedBar = feedBar;
			b.neigbor = b == up ? down : up;
		}
		up.up = true;
		zs.buttons = new[] { up, down };

		SheepSpawner spawner = Add<SheepSpawner>("SheepSpawner");
		spawner.transform.position = new Vector3(2f, -9f, 0f);
		spawner.spawnRadius = 3f;
		spawner.CamTrans = cam.transform;
		spawner.feedSpawnRad = 2f;
		// The load uses the key that Register filled with SheepEmoModel.
		spawner.sheepEmo = (GameObject)Resources.Load("Farm/SheepEmo");
		spawner.cross = Add<UISprite>("cross", feedBar.transform);
		// The cross starts disabled, so the host's On helper skips it and show prints its name
		// without a sprite.
		spawner.cross.enabled = false;
		foreach (string prop in new[] { "sunnyDoll", "vaccine", "savingplan", "famine", "snow", "rain" })
			typeof(SheepSpawner).GetField(prop).SetValue(spawner, World(prop, spawner.transform, 0, Vector3.zero, false));
		JSONNode feeds = JSON.Parse(((TextAsset)Resources.Load("Config/feedCfg")).text);
		spawner.feeds = new BuyFeedButton[feeds.Count];
		// There is one buy button per feed entry, in the config's key order, named Feed1, Feed2
		// and so on, each with a 60 by 60 box.
		for (int i = 0; i < feeds.Count; i++)
		{
			BuyFeedButton f = Button<BuyFeedButton>("Feed" + (i + 1), feedBar.transform);
			f.feedID = feeds.AsObject.getKeyAt(i);
			Box(f.gameObject, new Vector3(60f, 60f, 1f));
			spawner.feeds[i] = f;
		}

		// panels the HUD and the farm open
		GameObject observe = ObservePanelOf(ui, out SellSheepButton sell);
		farm.observePanel = observe;
		GameObject sold = SoldPanelOf(ui);
		sell.soldPanel = sold;
		ButtonRadioSwitchPanel sheepTab;
		GameObject shop = ShopPanel(ui, observe, out sheepTab, out BuySheepButton buySheep, out GameObject itemShop);
		// The shop opens on the sheep tab. The other HUD buttons pass no tab, so KeepEmpty clears
		// their targetTab.
		OpenPanelButton shopButton = Opens("ShopButton", h, shop, sheepTab);
		Opens("LogButton", h, LogPanel(ui));
		Opens("MissionButton", h, MissionPanel(ui));
		Opens("GalleryButton", h, GalleryPanelOf(ui));
		Opens("SettingsButton", h, SettingsPanel(ui));
		Opens("TrophyPanelButton", h, TrophyPanelOf(ui));
		Button<TrophyButton>("TrophyButton", h);

		BuildController bc = Add<BuildController>("BuildController");
		// These loads use keys that Register filled with plain world sprites.
		bc.hammerPrefab = (GameObject)Resources.Load("Farm/hammer");
		bc.coinPost = (GameObject)Resources.Load("Farm/coinPost");
		bc.gemPost = (GameObject)Resources.Load("Farm/gemPost");
		bc.donePost = (GameObject)Resources.Load("Farm/donePost");
		bc.buildSprites = new BuildController.SpriteSet[11];
		for (int i = 0; i < 11; i++)
			bc.buildSprites[i].Set = new[] { Art("BD" + (i + 1).ToString("00") + "_0"), Art("BD" + (i + 1).ToString("00") + "_1"), Art("BD" + (i + 1).ToString("00") + "_2") };
		bc.buildings = new Building[15];
		for (int i = 0; i < 15; i++)
		{
			GameObject g = Go("Building" + i, bc.transform, true, BuildingLayer);
			// The buildings form a grid of five columns and three rows: i % 5 picks x and i / 5
			// picks y. For i = 7, x = -10 + 2·5 = 0 and y = 3 + 1·4 = 7.
			g.transform.localPosition = new Vector3(-10f + (i % 5) * 5f, 3f + (i / 5) * 4f, 0f);
			Box(g, new Vector3(3f, 3f, 1f));
			Building b = g.AddComponent<Building>();
			b.ground = World("ground", g.transform, BuildingLayer, Vector3.zero).GetComponent<SpriteRenderer>();
			b.building = World("building", g.transform, BuildingLayer, Vector3.zero).GetComponent<SpriteRenderer>();
			// effect is queued on KeepEmpty, so each building's effect field is cleared before the
			// scene runs.
			KeepEmpty.Field(b, "effect");
			bc.buildings[i] = b;
		}
		bc.homePanel = ProfilePanel(ui);
		GameObject buildPanel = BuildPanel(ui, out UISprite buyBuild);
		bc.buildPanel = buildPanel;
		bc.genericBuilding = GenericPanel(ui);
		bc.warehouse = WarehousePanel(ui);
		bc.workshop = WorkshopPanel(ui);
		// The breeding room and the altar share the observe panel with the farm and the shop.
		bc.breedRoom = BreedPanel(ui, observe);
		bc.altar = AltarPanel(ui, observe);

		ShepherdTutorial tut = Add<ShepherdTutorial>("ShepherdTutorial");
		tut.HUD = hud;
		tut.background = bg;
		tut.shopSprite = shopButton.GetComponent<UISprite>();
		tut.shopPanel = shop;
		tut.buySheepSprite = buySheep.GetComponent<UISprite>();
		tut.observePanel = observe;
		tut.feedSprite = feedButton.GetComponent<UISprite>();
		tut.itemPanel = itemShop;
		tut.sellSprite = sell.GetComponent<UISprite>();
		// The tutorial's build sprite is the zone switcher's up button sprite.
		tut.buildSprite = up.GetComponent<UISprite>();
		tut.buyBuildSprite = buyBuild;

		DialogWindow dialog = Button<DialogWindow>("DialogWindow", ui);
		// The dialog window is itself a button, with a content label under it.
		dialog.content = Label("content", dialog.transform);
	}

	static DoorStopper Stopper(string name, Transform parent, Vector3 position)
	{
		return World(name, parent, AreaLayer, position).AddComponent<DoorStopper>();
	}

	static GameObject ObservePanelOf(Transform ui, out SellSheepButton sell)
	{
		ObservePanel p = Add<ObservePanel>("observePanel", ui, false);
		// The three bars are UIProgressBars, which the host's show prints as value= with up to two
		// decimals.
		p.hungerBar = Add<UIProgressBar>("hungerBar", p.transform);
		p.happinessBar = Add<UIProgressBar>("happinessBar", p.transform);
		p.healthBar = Add<UIProgressBar>("healthBar", p.transform);
		p.sheepSprite = Add<SheepSprite>("sheepSprite", p.transform);
		sell = Button<SellSheepButton>("SellButton", p.transform);
		Closes(p.transform);
		return p.gameObject;
	}

	static GameObject SoldPanelOf(Transform ui)
	{
		SoldPanel p = Add<SoldPanel>("soldPanel", ui, false);
		p.sheepSprite = Add<SheepSprite>("sheepSprite", p.transform);
		Closes(p.transform);
		return p.gameObject;
	}

	static GameObject ShopPanel(Transform ui, GameObject observe, out ButtonRadioSwitchPanel sheepTab, out BuySheepButton buySheep, out GameObject itemShop)
	{
		GameObject shop = Go("shopPanel", ui, false);
		Transform s = shop.transform;
		string[] names = { "sheep", "item", "coin", "gem" };
		ButtonRadioSwitchPanel[] tabs = new ButtonRadioSwitchPanel[names.Length];
		GameObject[] pages = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			// Only page 0, the sheep shop, starts active.
			pages[i] = Go(names[i] + "Shop", s, i == 0);
			tabs[i] = Button<ButtonRadioSwitchPanel>(names[i] + "Tab", s);
			tabs[i].myTab = pages[i];
			tabs[i].mySprite = tabs[i].GetComponent<UISprite>();
			tabs[i].m_SubList = new SubRadioSprite[0];
		}
		for (int i = 0; i < tabs.Length; i++)
			tabs[i].siblings = Array.FindAll(tabs, t => t != tabs[i]);
		sheepTab = tabs[0];
		itemShop = pages[1];

		buySheep = null;
		foreach (BuySheepButton.BuySheepEnum type in Enum.GetValues(typeof(BuySheepButton.BuySheepEnum)))
		{
			BuySheepButton b = Button<BuySheepButton>("BuySheep_" + type, pages[0].transform);
			b.type = type;
			b.observePanel = observe;
			b.mySprite = b.GetComponent<UISprite>();
			// The first buy-sheep button is kept for the tutorial. If the enum has no members it
			// stays null.
			buySheep = buySheep ?? b;
		}

		BuyItemTab items = Add<BuyItemTab>("BuyItemTab", pages[1].transform);
		GameObject buy = Calls("BuyButton", items.transform, items, "confirmBuy");
		// The item tab's buy button is the UIButton's object, with a 100 by 40 box stored as
		// buyButton.
		items.buyButton = Box(buy, new Vector3(100f, 40f, 1f));
		foreach (FarmItem item in Enum.GetValues(typeof(FarmItem)))
			Button<BuyItemBut>("Item_" + item, pages[1].transform).item = item;

		BuyCoinTab coins = Add<BuyCoinTab>("BuyCoinTab", pages[2].transform);
		Calls("BuyButton", coins.transform, coins, "confirmBuy");
		int[] gemCosts = { 10, 50, 100 };
		foreach (int cost in gemCosts)
			Button<BuyCoinBut>("Coins_" + cost, pages[2].transform).gemCost = cost;
		// The coin tab starts on the first cost, 10, matching the first coin button.
		coins.gemCost = gemCosts[0];

		BuyGemTab gems = Add<BuyGemTab>("BuyGemTab", pages[3].transform);
		Calls("BuyButton", gems.transform, gems, "confirmBuy");
		string[] skus = { "com.shepherd.10", "com.shepherd.60", "com.shepherd.120", "com.shepherd.300", "com.shepherd.600", "com.shepherd.850" };
		string[] prices = { "US$0.99", "US$4.99", "US$9.99", "US$24.99", "US$49.99", "US$69.99" };
		for (int i = 0; i < skus.Length; i++)
		{
			Billing.Prices[skus[i]] = prices[i]; // the store's listing of the packs
			// The button is named after the part after the last dot, so "com.shepherd.60" gives
			// Gems_60.
			Button<BuyGemBut>("Gems_" + skus[i].Substring(skus[i].LastIndexOf('.') + 1), pages[3].transform).sku = skus[i];
		}
		// The gem tab starts on the first sku, matching the first gem button.
		gems.sku = skus[0];
		Closes(s);
		return shop;
	}

	static GameObject LogPanel(Transform ui)
	{
		LogTab p = Add<LogTab>("logPanel", ui, false);
		p.textlist = Add<UITextList>("textList", p.transform);
		// The list's text label is a child of the UITextList object.
		p.textlist.textLabel = Label("text", p.textlist.transform);
		Closes(p.transform);
		return p.gameObject;
	}

	static GameObject MissionPanel(Transform ui)
	{
		MissionTab p = Add<MissionTab>("missionPanel", ui, false);
		p.replayButtons = new GameObject[7];
		for (int i = 0; i < 7; i++)
		{
			ReplayButton r = Button<ReplayButton>("Replay" + i, p.transform);
			// The index is capped at the enum's member count minus one. If ReplayEnum had four
			// members, buttons 3 to 6 would all get the value 3.
			r.type = (ReplayEnum)Math.Min(i, Enum.GetValues(typeof(ReplayEnum)).Length - 1);
			p.replayButtons[i] = r.gameObject;
		}
		Closes(p.transform);
		return p.gameObject;
	}

	static GameObject GalleryPanelOf(Transform ui)
	{
		GalleryPanel p = Add<GalleryPanel>("galleryPanel", ui, false);
		p.myPanel = Add<UIPanel>("scroll", p.transform);
		p.sheeps = new GallerySheep[16];
		for (int i = 0; i < 16; i++)
		{
			p.sheeps[i] = Button<GallerySheep>("sheep" + i, p.myPanel.transform);
			// Each gallery sheep carries a SheepSprite as well as its button sprite.
			p.sheeps[i].gameObject.AddComponent<SheepSprite>();
		}
		ButtonRadioSwitchPanel[] tabs = new ButtonRadioSwitchPanel[5];
		for (int i = 0; i < 5; i++)
		{
			tabs[i] = Button<ButtonRadioSwitchPanel>("star" + (i + 1), p.transform);
			tabs[i].type = ButtonRadioSwitchPanel.RadioSwitchType.Controller;
			tabs[i].myTab = p.gameObject;
			tabs[i].ctrlrIdx = i;
			tabs[i].mySprite = tabs[i].GetComponent<UISprite>();
			tabs[i].activeSprite = "tabOn";
			tabs[i].inactiveSprite = "tabOff";
			tabs[i].m_SubList = new SubRadioSprite[0];
		}
		for (int i = 0; i < tabs.Length; i++)
			tabs[i].siblings = Array.FindAll(tabs, t => t != tabs[i]);
		Closes(p.transform);
		return p.gameObject;
	}

	static GameObject SettingsPanel(Transform ui)
	{
		SysSettingPanel p = Add<SysSettingPanel>("settingsPanel", ui, false);
		p.soundBar = Add<UISlider>("soundBar", p.transform);
		p.musicBar = Add<UISlider>("musicBar", p.transform);
		string[] langs = { "zh-tw", "jp", "en" };
		p.langButtons = new UISprite[langs.Length];
		for (int i = 0; i < langs.Length; i++)
		{
			LanguageButton b = Button<LanguageButton>("Lang_" + langs[i], p.transform);
			b.lang = langs[i];
			p.langButtons[i] = b.GetComponent<UISprite>();
		}
		p.nametagButtons = new UISprite[2];
		for (int i = 0; i < 2; i++)
		{
			// Index 0 gives NametagOff with on = 0, and index 1 gives NametagOn with on = 1.
			NametagOptionButt b = Button<NametagOptionButt>(i == 1 ? "NametagOn" : "NametagOff", p.transform);
			b.on = i;
			p.nametagButtons[i] = b.GetComponent<UISprite>();
		}
		Button<CloudButton>("CloudButton", p.transform);
		Calls("ApplyButton", p.transform, p, "applySettings");
		Calls("TryMusicButton", p.transform, p, "applyMusic");
		Closes(p.transform);
		return p.gameObject;
	}

	static GameObject TrophyPanelOf(Transform ui)
	{
		TrophyPanel p = Add<TrophyPanel>("trophyPanel", ui, false);
		p.myPanel = Add<UIPanel>("scroll", p.transform);
		p.panelTrans = p.myPanel.transform;
		// The vertical scroll view shares the UIPanel's object, and each trophy's UIDragScrollView
		// points at it.
		UIScrollView list = p.myPanel.gameObject.AddComponent<UIScrollView>();
		list.movement = UIScrollView.Movement.Vertical;
		p.buttons = new TrophyButt[7];
		for (int i = 0; i < 7; i++)
		{
			TrophyButt b = p.buttons[i] = Add<TrophyButt>("trophy" + i, p.myPanel.transform);
			b.gameObject.AddComponent<UIDragScrollView>().scrollView = list;
			// Each trophy's collect button calls Collect on its own trophy, and its sprite is
			// stored on the trophy.
			b.collectButton = Calls("collectButton", b.transform, b, "Collect").GetComponent<UISprite>();
			Box(b.collectButton.gameObject, new Vector3(100f, 40f, 1f));
		}
		Closes(p.transform);
		return p.gameObject;
	}

	static GameObject ProfilePanel(Transform ui)
	{
		ShepherdProfile p = Add<ShepherdProfile>("homePanel", ui, false);
		p.sheepSprite = Add<SheepSprite>("sheepSprite", p.transform);
		p.upgradeButton = Calls("UpgradeButton", p.transform, p, "Upgrade");
		p.gemSpeedButton = Calls("GemSpeedButton", p.transform, p, "SpeedUp");
		Calls("CancelButton", p.transform, p, "CxlOperation");
		p.fbBindButton = Calls("FBBindButton", p.transform, p, "bindFB");
		p.gBindButton = Calls("GoogleBindButton", p.transform, p, "bindG");
		// There is one social button per enum value, each pointing back at the profile panel.
		foreach (SocialButton.FbSocialType type in Enum.GetValues(typeof(SocialButton.FbSocialType)))
		{
			SocialButton b = Button<SocialButton>("Social_" + type, p.transform);
			b.myController = p;
			b.type = type;
		}
		Closes(p.transform);
		return p.gameObject;
	}

	static GameObject BuildPanel(Transform ui, out UISprite buyBuild)
	{
		BuyBuildingTab p = Add<BuyBuildingTab>("buildPanel", ui, false);
		// chosenItem starts at "BD02", the type of the first button made below.
		p.chosenItem = "BD02";
		for (int i = 2; i <= 11; i++)
			Button<BuyBuildingButt>("Build_BD" + i.ToString("00"), p.transform).type = "BD" + i.ToString("00");
		// The buy button's sprite goes back to Farm for the tutorial.
		buyBuild = Calls("BuyButton", p.transform, p, "confirmBuy").GetComponent<UISprite>();
		Closes(p.transform);
		return p.gameObject;
	}

	static GameObject GenericPanel(Transform ui)
	{
		GenericBuildingPanel p = Add<GenericBuildingPanel>("genericBuilding", ui, false);
		p.upgradeButton = Calls("UpgradeButton", p.transform, p, "Upgrade");
		p.destroyButton = Calls("DestroyButton", p.transform, p, "Demolish");
		p.gemSpeedButton = Calls("GemSpeedButton", p.transform, p, "SpeedUp");
		p.enterButton = Calls("EnterButton", p.transform, p, "Enter");
		p.sheepbarnButton = Calls("BarnButton", p.transform, p, "EnterBarn");
		// The breed button calls Enter, the same method as the enter button.
		p.breedButton = Calls("BreedButton", p.transform, p, "Enter");
		Calls("CancelButton", p.transform, p, "CxlOperation");
		Closes(p.transform);
		return p.gameObject;
	}

	static GameObject WarehousePanel(Transform ui)
	{
		Warehouse p = Add<Warehouse>("warehouse", ui, false);
		p.pallet = new WarehousePallet[8];
		for (int i = 0; i < 8; i++)
		{
			p.pallet[i] = Button<WarehousePallet>("pallet" + i, p.transform);
			p.pallet[i].mySprite = p.pallet[i].GetComponent<UISprite>();
		}
		// The warehouse takes all six template shapes, the workshop only the first five.
		p.itemTemplate = Templates(p.transform, 6);
		p.prev = Calls("PrevButton", p.transform, p, "PageUp");
		p.next = Calls("NextButton", p.transform, p, "PageDown");
		Calls("SellButton", p.transform, p, "Sell");
		Calls("UpgradeButton", p.transform, p, "Upgrade");
		Closes(p.transform);
		return p.gameObject;
	}

	// The hidden sprites the warehouse and workshop copy an item's shape from (W001, P101, W002, W003, P102, other).
	static UISprite[] Templates(Transform parent, int n)
	{
		string[] shapes = { "wool", "milk", "yarn", "cloth", "cheese", "item" };
		UISprite[] t = new UISprite[n];
		// The shape is picked by index, so n above 6 would run past the shapes array; each
		// template starts hidden.
		for (int i = 0; i < n; i++) (t[i] = Add<UISprite>("itemTemplate" + i, parent, false)).spriteName = shapes[i];
		return t;
	}

	static GameObject WorkshopPanel(Transform ui)
	{
		Workshop p = Add<Workshop>("workshop", ui, false);
		p.products = new WorkshopProduct[5];
		for (int i = 0; i < 5; i++)
		{
			p.products[i] = Button<WorkshopProduct>("product" + i, p.transform);
			p.products[i].mySprite = p.products[i].GetComponent<UISprite>();
			// The five products get rarity 0 to 4 by index.
			p.products[i].rarity = i;
		}
		p.itemTemplate = Templates(p.transform, 5);
		p.productSwithcer = Calls("SwitchButton", p.transform, p, "SwitchProducts");
		p.producebuttons = Go("produceButtons", p.transform);
		Calls("MakeOne", p.producebuttons.transform, p, "MakeOne");
		Calls("MakeTen", p.producebuttons.transform, p, "MakeTen");
		Calls("MakeAll", p.producebuttons.transform, p, "MakeAll");
		p.collectbuttons = Go("collectButtons", p.transform);
		Calls("CollectButton", p.collectbuttons.transform, p, "Collect");
		Calls("UpgradeButton", p.transform, p, "Upgrade");
		Closes(p.transform);
		return p.gameObject;
	}

	static GameObject BreedPanel(Transform ui, GameObject observe)
	{
		BreedingRoom p = Add<BreedingRoom>("breedRoom", ui, false);
		p.observePanel = observe;
		p.maleSwitcher = Calls("ChangeRam", p.transform, p, "ChangeRam");
		p.femaleSwitcher = Calls("ChangeEwe", p.transform, p, "ChangeEwe");
		p.breedButtons = Calls("BreedButton", p.transform, p, "StartBreed");
		p.collectButton = Calls("CollectButton", p.transform, p, "Collect");
		Calls("UpgradeButton", p.transform, p, "Upgrade");
		Closes(p.transform);
		return p.gameObject;
	}

	static GameObject AltarPanel(Transform ui, GameObject observe)
	{
		Altar p = Add<Altar>("altar", ui, false);
		p.observePanel = observe;
		p.maleSwitcher = Calls("ChangeRam", p.transform, p, "ChangeRam");
		// The sacrifice button calls the altar's Collect method.
		Calls("SacrificeButton", p.transform, p, "Collect");
		Calls("UpgradeButton", p.transform, p, "Upgrade");
		Closes(p.transform);
		return p.gameObject;
	}

	// ---- prefabs ----
	static GameObject SheepModel(string model, bool alive)
	{
		// A dead model sits on layer 0 instead of the sheep layer, so the farm's touch mask does
		// not cover it.
		GameObject g = World(model, null, alive ? SheepLayer : 0, Vector3.zero);
		Draggable d = g.AddComponent<Draggable>();
		d.collider = Box(g, new Vector3(1.6f, 1.2f, 1f));
		// Dead models keep a disabled collider and are not NonStackable.
		d.collider.enabled = alive;
		d.sprites = new[] { g.GetComponent<SpriteRenderer>() };
		d.MaxSpeed = 10f;
		d.Rebounce = 0.5f;
		d.NonStackable = alive;
		// Dead models stop here, with no Sheep, Animator or mask.
		if (!alive) return g;
		Sheep s = g.AddComponent<Sheep>();
		s.anim = g.AddComponent<Animator>();
		s.draggable = d;
		s.speed = 1f;
		// The mask is a hidden child sprite on the sheep layer.
		s.mask = World("mask", g.transform, SheepLayer, Vector3.zero, false);
		return g;
	}

	static GameObject SheepPicture(string model)
	{
		GameObject g = Go(model);
		// The picture is a layer-0 root with an animated "body" sprite under it, not a draggable
		// sheep.
		World("body", g.transform, 0, Vector3.zero).AddComponent<Animator>();
		return g;
	}

	static GameObject FeedModel(string id, int n)
	{
		GameObject g = World(id, null, FeedLayer, Vector3.zero);
		Draggable d = g.AddComponent<Draggable>();
		d.collider = Box(g, new Vector3(1f, 1f, 1f));
		d.sprites = new[] { g.GetComponent<SpriteRenderer>() };
		d.MaxSpeed = 10f;
		d.Rebounce = 0.5f;
		// Feed may be dropped on a NonStackable object, which alive sheep are.
		d.CanDropOnNonStackable = true;
		Feed f = g.AddComponent<Feed>();
		f.id = n;
		f.feedID = id;
		f.sprite = d.sprites[0];
		return g;
	}

	static GameObject SheepEmoModel()
	{
		SheepEmo e = Go("SheepEmo").AddComponent<SheepEmo>();
		e.bubbleSprite = World("bubble", e.transform, 0, Vector3.zero, false);
		foreach (string icon in new[] { "sleepSprite", "hungerSprite", "happySprite", "sadSprite", "milkSprite" })
			typeof(SheepEmo).GetField(icon).SetValue(e, World(icon, icon == "sleepSprite" ? e.transform : e.bubbleSprite.transform, 0, Vector3.zero, false));
		return e.gameObject;
	}
}

// Fields the editor's scene leaves empty on purpose (the scripts test them for null). Auto-wiring fills
// every empty reference, so the first object of the scene clears these again before any other Awake.
public class KeepEmpty : MonoBehaviour
{
	/// <summary>
	/// The instance the latest Begin made; Field adds to it, so each scene queues onto its own.
	/// </summary>
	static KeepEmpty current;
	/// <summary>
	/// Pairs of a component and the name of the public field to clear on it.
	/// </summary>
	readonly List<(Component, string)> fields = new List<(Component, string)>();

	public static void Begin()
	{
		// Each call makes a new object. Because Login and Farm call this first, it is the first
		// object of their scene.
		current = new GameObject("KeepEmpty").AddComponent<KeepEmpty>();
	}

	public static void Field(Component c, string field)
	{
		current.fields.Add((c, field));
	}

	void Awake()
	{
		// Pairs are handled in the order Field queued them.
		foreach ((Component c, string name) in fields)
		{
			// GetField looks up a public instance field of exactly that name on the component's
			// runtime type.
			FieldInfo f = c.GetType().GetField(name);
			// The value is kept before clearing. It is null when the field holds nothing or holds
			// something that is not a Unity object.
			UnityEngine.Object made = f.GetValue(c) as UnityEngine.Object;
			f.SetValue(c, null);
			// a child the wiring made for this field (a shared one elsewhere in the scene stays)
			GameObject g = made is Component mc ? mc.gameObject : made as GameObject;
			// Only a direct child of the component's object named like the field is destroyed. For
			// a button's "targetTab", a tab elsewhere in the scene is only unlinked.
			if (g != null && g.transform.parent == c.transform && g.name == name) Destroy(g);
		}
		// The helper object removes itself once every field is cleared.
		Destroy(gameObject);
	}
}
