// The shared scripts: each test builds the few objects a scene holds, runs frames and checks what
// a player would see. Scene 90 is this file's own scene table entry.
using System;
using System.Linq;
using DarkTonic.MasterAudio;
using SimpleMath;
using UnityEngine;
using UnityEngine.UI;
using WaypointSystem;
using Xunit;
using static TestGame;

/// <summary>
/// Builds a small scene for each test from the shared scripts, runs frames and checks what ends up
/// on screen. Scene() resets the engine, drains the logged sounds, registers the test's builder as
/// scene 90 and loads it. Go, Add and Button create the objects, and LabelWith and the two Near
/// overloads do the checking. Static state kept by the scripts under test is reset through
/// SetStatic before Scene() runs, so it takes effect as the new objects start. Each test drives
/// time only through Engine.Run and Engine.Frame and drives input through Host.Do or UICamera.
/// </summary>
public class SharedScriptsTests
{
	// A board a Controller-type tab switches (a rank board, a gallery filter).
	public class Board : MonoBehaviour, IRadioSwitch
	{
		/// <summary>
		/// Stays -1 until a Controller-type tab calls SetPanel, so a value of -1 means no tab has
		/// switched the board yet.
		/// </summary>
		public int shown = -1;
		/// <summary>
		/// Records the index the tab passes in. The gallery check expects 3 here, the star tab's
		/// ctrlrIdx.
		/// </summary>
		public void SetPanel(int idx) { shown = idx; }
	}

	/// <summary>
	/// Reset comes before TakePlayed so the sound log starts empty for this scene. Loading slot 90
	/// runs the builder, and LoadScene(90) later in SceneLoading rebuilds the same objects from it.
	/// </summary>
	static void Scene(Action build)
	{
		Engine.Reset();
		MasterAudio.TakePlayed();
		Engine.Scenes[90] = build;
		Engine.LoadScene(90);
	}

	/// <summary>
	/// SetParent with worldPositionStays false keeps the new object's local transform as created
	/// instead of compensating for the parent's scale or position.
	/// </summary>
	static GameObject Go(string name, Transform parent = null, bool active = true)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent, false);
		if (!active) g.SetActive(false);
		return g;
	}

	/// <summary>
	/// The component is added after Go has already deactivated the object. Unity does not run Awake
	/// or OnEnable for a component on an inactive object until that object is activated, which lets
	/// a test change fields before a script wakes.
	/// </summary>
	static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component => Go(name, parent, active).AddComponent<T>();

	/// <summary>
	/// The UISprite is added only when the component did not bring one. Several scripts here fetch
	/// their sprite from the same object with GetComponent&lt;UISprite&gt;.
	/// </summary>
	static T Button<T>(string name, Transform parent, bool active = true) where T : Component
	{
		T b = Add<T>(name, parent, active);
		if (b.GetComponent<UISprite>() == null) b.gameObject.AddComponent<UISprite>();
		return b;
	}

	/// <summary>
	/// Searches every root, inactive children included, for the first label whose text matches
	/// exactly. First throws if nothing matches. This is how the runtime-made pop-up labels are
	/// found.
	/// </summary>
	static UILabel LabelWith(string text) => Engine.Roots.SelectMany(r => r.GetComponentsInChildren<UILabel>(true)).First(l => l.text == text);
	/// <summary>
	/// Passes when the distance between the two vectors is under eps (0.01 by default). The failure
	/// message prints both values.
	/// </summary>
	static void Near(Vector3 want, Vector3 got, float eps = 0.01f) => Assert.True((want - got).magnitude < eps, "want " + want + " got " + got);
	/// <summary>
	/// Sums the absolute differences of all four channels, alpha included, against 0.01. For
	/// example, red (1,0,0,1) against (0.5,0.5,0,1) gives 1.0 and fails.
	/// </summary>
	static void Near(Color want, Color got) => Assert.True(Math.Abs(want.r - got.r) + Math.Abs(want.g - got.g) + Math.Abs(want.b - got.b) + Math.Abs(want.a - got.a) < 0.01f,
		$"want {want.r},{want.g},{want.b},{want.a} got {got.r},{got.g},{got.b},{got.a}");

	[Fact]
	public void TextEffect_PopUpsQueueAndNotices()
	{
		TextEffect te = null;
		Scene(() =>
		{
			Camera cam = Add<Camera>("UICamera");
			cam.orthographicSize = 1f;
			te = Add<TextEffect>("TextEffect");
			te.Cam = cam;
			te.labelTemplate = Add<UILabel>("label", te.transform).gameObject;
			te.noticeLabel = Add<UILabel>("notice", te.transform);
			te.noticeLabel.alpha = 0f;
		});
		// This static is reset before any notice is queued, so queue timing left over from an
		// earlier test cannot delay the pop-ups checked below.
		SetStatic(typeof(TextEffect), "queueTime", 0f);
		UILabel notice = te.noticeLabel;
		// Two notices in a row: the first shows at once at full alpha, and the second replaces it
		// between 0.2 s and 1.8 s. By 3.5 s the notice has faded to alpha 0.
		TextEffect.Notice("Saved");
		TextEffect.Notice("New Mail!");
		Engine.Run(0.2f);
		Assert.Equal("[000000]Saved", notice.text);
		Assert.Equal(1f, notice.alpha);
		Engine.Run(1.6f);
		Assert.Equal("[000000]New Mail!", notice.text);
		Engine.Run(1.7f);
		Assert.Equal(0f, notice.alpha);

		// The callers' shape: red fade-in growing from 0.3 and rising into place, 0.7 s stay, fade-out.
		TextEffectPackage inFx = new TextEffectPackage(new TextColorTween(new Color(1, 1, 1, 0), new Color(1, .2f, .2f, 1), 3.8f),
			new TextScaleTween(.3f, 1, 3.8f), new TextPositionTween(new Vector3(0, 50, 0), Vector3.zero, 3.8f));
		// The tween's last argument acts as a speed. The in-phase takes 1/3.8 ≈ 0.26 s and this
		// out-phase takes 1/3 ≈ 0.33 s.
		TextEffectPackage outFx = new TextEffectPackage(new TextColorTween(new Color(1, .2f, .2f, 1), new Color(1, .5f, .5f, 0), 3f));
		// A screen point at half the width and 80% of the height.
		Vector3 at = new Vector3(0.5f * Screen.width, 0.8f * Screen.height);
		TextEffect.PlayAndForget("Not enough coins", 120, at, inFx, 0.7f, outFx);
		UILabel pop = LabelWith("Not enough coins");
		Assert.Equal(120, pop.fontSize);
		// At 0.3 s the 0.26 s in-phase is complete, so colour, scale and position have all reached
		// their end values.
		Engine.Run(0.3f);
		Assert.True(pop.enabled);
		Near(new Color(1, .2f, .2f, 1), pop.color);
		Near(Vector3.one, pop.transform.localScale);
		// The label is placed at the world point the UI camera maps the screen point to.
		Near(te.Cam.ScreenToWorldPoint(at), pop.transform.position);
		// After 1.4 s in total, which exceeds 0.26 + 0.7 + 0.33 ≈ 1.29 s, the label has been
		// disabled at alpha 0.
		Engine.Run(1.1f);
		Assert.False(pop.enabled);
		Assert.Equal(0f, pop.alpha);

		// Queued pop-ups wait for the one before (0.26 s in + 0.7 s + 0.33 s out).
		TextEffect.PlayOnQueueAndForget("+100 coins", 120, at, inFx, 0.7f, outFx);
		// The second queued pop-up starts only after the first has finished.
		TextEffect.PlayOnQueueAndForget("+5 gems", 120, at, inFx, 0.7f, outFx);
		// At 0.5 s the first is still on show. At 1.5 s the first (about 1.29 s long) has ended
		// and the second is in its own run.
		UILabel first = LabelWith("+100 coins"), second = LabelWith("+5 gems");
		Engine.Run(0.5f);
		Assert.True(first.enabled);
		Assert.False(second.enabled);
		Engine.Run(1f);
		Assert.False(first.enabled);
		Assert.True(second.enabled);
	}

	[Fact]
	public void PanelsTabsButtonsConfirmAndLoading()
	{
		Board board = null;
		ButtonGeneric generic = null;
		// A nullable bool stays null until the confirmation callback runs. The two answers are
		// then told apart as false for "no" and true for "yes".
		bool? answer = null;
		// Counts how many times the generic button's delegate fires.
		int clicked = 0;
		Scene(() =>
		{
			Transform ui = Go("UI").transform;
			// The three panels start inactive so that their scripts wake only when a button opens
			// them.
			GameObject shop = Go("shop", ui, false), mail = Go("mail", ui, false), gallery = Go("gallery", ui, false);
			// The shop: two tabs with pages; the first has a sub-sprite; opening the shop selects the first tab.
			ButtonRadioSwitchPanel[] tabs = new ButtonRadioSwitchPanel[2];
			for (int i = 0; i < 2; i++)
			{
				tabs[i] = Button<ButtonRadioSwitchPanel>("tab" + i, shop.transform);
				tabs[i].activeSprite = "tabOn";
				tabs[i].inactiveSprite = "tabOff";
				tabs[i].mySprite = tabs[i].GetComponent<UISprite>();
				tabs[i].myTab = Go("page" + i, shop.transform, false);
				tabs[i].m_SubList = new SubRadioSprite[0];
				// Tab 0 starts out drawn as selected.
				tabs[i].mySprite.spriteName = i == 0 ? "tabOn" : "tabOff";
			}
			// Each tab lists the others. After tab1 is clicked, tab0 shows its inactive sprite and
			// page0 is hidden.
			tabs[0].siblings = new[] { tabs[1] };
			tabs[1].siblings = new[] { tabs[0] };
			// The sub-sprite follows its tab's state: iconOn while tab0 is selected and iconOff
			// once tab1 is.
			SubRadioSprite icon = Button<SubRadioSprite>("icon0", tabs[0].transform);
			icon.activeSprite = "iconOn";
			icon.inactiveSprite = "iconOff";
			tabs[0].m_SubList = new[] { icon };
			// Each time the shop opens, tab0 is selected again. After toShop the shop shows page0
			// even though tab1 was the last tab clicked.
			OpenSiblingPanel onOpen = shop.AddComponent<OpenSiblingPanel>();
			onOpen.defaultButton = tabs[0];
			// Created inactive so its targetTab can be cleared before it wakes.
			Button<OpenPanelButton>("shopButton", ui, false).targetPanel = shop;
			Button<CloseParentObject>("shopClose", shop.transform);
			// The mail: a back-ground tap closes it, a button switches to the shop, a sound-only button.
			Button<OpenPanelButton>("mailButton", ui, false).targetPanel = mail;
			// Clicking this background hides the mail panel.
			Add<CloseParentBG>("mailBG", mail.transform);
			// Hides the mail panel and shows the shop in its place.
			Button<ButtonSwitchPanel>("toShop", mail.transform).targetPanel = shop;
			Button<ButtonSound>("ding", mail.transform);
			// The gallery: its button presses a Controller-type star tab that filters the board.
			board = gallery.AddComponent<Board>();
			ButtonRadioSwitchPanel star = Button<ButtonRadioSwitchPanel>("star3", gallery.transform);
			// A Controller-type tab calls SetPanel on the board under myTab with ctrlrIdx, which
			// is why board.shown becomes 3.
			star.type = ButtonRadioSwitchPanel.RadioSwitchType.Controller;
			star.myTab = gallery;
			star.ctrlrIdx = 3;
			star.activeSprite = "starOn";
			star.mySprite = star.GetComponent<UISprite>();
			// Empty arrays, so the star has no sibling tabs and no sub-sprites to update.
			star.siblings = new ButtonRadioSwitchPanel[0];
			star.m_SubList = new SubRadioSprite[0];
			// Active from the start and keeps its targetTab, so opening the gallery also presses
			// the star.
			OpenPanelButton galleryButton = Button<OpenPanelButton>("galleryButton", ui);
			galleryButton.targetPanel = gallery;
			galleryButton.targetTab = star;
			// Settings: a debug button that clicks itself on enable opens the settings, whose default page shows.
			Transform settings = Go("settings", ui, false).transform;
			// When settings opens, the default page (general) is shown and the other page (sound,
			// created active) is hidden.
			DefaultPanelSelect pages = settings.gameObject.AddComponent<DefaultPanelSelect>();
			Go("sound", settings);
			pages.defaultPanel = Go("general", settings, false).transform;
			OpenPanelButton debug = Button<OpenPanelButton>("debugOpen", ui, false);
			debug.targetPanel = settings.gameObject;
			// Per the comment above, this button clicks itself once enabled. Activating debugOpen
			// therefore opens settings, which also hides the gallery that was open.
			debug.gameObject.AddComponent<DefaultButton>();
			// The sheep game's feed bar button and the settings bar's generic buttons.
			FadeInOut bar = Button<FadeInOut>("feedBar", ui);
			// Stays at alpha 0 until the feed button is clicked. After the click it is fully shown
			// and has disabled itself.
			bar.fadeInSpeed = bar.flyInSpeed = 10f;
			Button<FadeButton>("feedButton", ui).fadeBar = bar;
			generic = Add<UISprite>("musicButton", ui).gameObject.AddComponent<ButtonGeneric>();
			// "Click" is the sound the generic button plays, logged as "sound Click".
			generic.Setup(new EventDelegate(() => clicked++), "Click", 0);
			// The confirmation window and the busy label.
			ConfirmationWindow cw = Add<ConfirmationWindow>("ConfirmationWindow");
			cw.window = Go("window", cw.transform, false);
			cw.description = Add<UILabel>("description", cw.window.transform);
			cw.halfDes = Add<UILabel>("halfDes", cw.window.transform);
			cw.priceLabel = Add<UILabel>("price", cw.window.transform);
			cw.gem = Add<UISprite>("gem", cw.window.transform);
			cw.coin = Add<UISprite>("coin", cw.window.transform);
			// Only "yes" sets confirm. "no" keeps the default, so the callback receives false.
			Button<ConfirmationButton>("yes", cw.window.transform).confirm = true;
			Button<ConfirmationButton>("no", cw.window.transform);
			// The busy label is a separate top-level object that starts hidden.
			Add<Loading>("Loading").loadingLabel = Add<UILabel>("busy", null, false).gameObject;
		});
		// Buttons whose tab the inspector leaves empty (auto-wiring filled it) wake with it empty.
		foreach (string b in new[] { "shopButton", "mailButton", "debugOpen" })
		{
			Engine.Find(b).GetComponent<OpenPanelButton>().targetTab = null;
			if (b != "debugOpen") Engine.Find(b).SetActive(true);
		}
		// Gives the newly activated buttons a frame to start before they are clicked.
		Engine.Run(0.1f);

		Host.Do("click shopButton");
		Assert.True(Shown("page0"));
		Assert.Equal(new[] { "tabOn", "tabOff", "iconOn" }, new[] { Sprite("tab0"), Sprite("tab1"), Sprite("icon0") });
		Host.Do("click tab1");
		Assert.True(Shown("page1"));
		Assert.False(Shown("page0"));
		Assert.Equal(new[] { "tabOff", "tabOn", "iconOff" }, new[] { Sprite("tab0"), Sprite("tab1"), Sprite("icon0") });
		Host.Do("click mailButton");
		// Opening the mail panel hides the shop that was open.
		Assert.False(Shown("shop"));
		Assert.True(Shown("mail"));
		Host.Do("click ding");
		Host.Do("click toShop");
		Assert.False(Shown("mail"));
		Assert.True(Shown("shop"));
		Assert.True(Shown("page0"));
		Assert.Equal("tabOn", Sprite("tab0"));
		Host.Do("click shopClose");
		Assert.False(Shown("shop"));
		Host.Do("click mailButton");
		Host.Do("click mailBG");
		Assert.False(Shown("mail"));
		Host.Do("click galleryButton");
		Assert.True(Shown("gallery"));
		Assert.Equal(3, board.shown);
		Assert.Equal("starOn", Sprite("star3"));
		Engine.Find("debugOpen").SetActive(true);
		Assert.True(Shown("settings/general"));
		Assert.False(Shown("settings/sound"));
		Assert.False(Shown("gallery"));
		// TakePlayed returns the log and clears it, so the check further down sees only the sounds
		// played after this line.
		Assert.Equal(8, MasterAudio.TakePlayed().Count(s => s == "sound Click"));

		FadeInOut feedBar = Engine.Find("feedBar").GetComponent<FadeInOut>();
		// The feed bar starts hidden.
		Assert.Equal(0f, feedBar.GetComponent<UISprite>().alpha);
		Host.Do("click feedButton");
		Assert.Equal(1f, feedBar.GetComponent<UISprite>().alpha);
		Assert.False(feedBar.enabled);
		UICamera.Press(generic.gameObject, true);
		// While held, the button is tinted to red 0.5. Dragging 30 px before release cancels the
		// click, so clicked stays 0, and a plain click then fires the delegate once.
		Assert.Equal(0.5f, generic.GetComponent<UISprite>().color.r);
		UICamera.Drag(generic.gameObject, new Vector2(30, 0));
		UICamera.Press(generic.gameObject, false);
		Assert.Equal(0, clicked);
		Host.Do("click musicButton");
		Assert.Equal(1, clicked);
		Assert.Equal(new[] { "sound Click", "sound Click" }, MasterAudio.TakePlayed());

		ConfirmationWindow.Create("Sell this sheep?", ok => answer = ok);
		// One frame lets the window show before it is read.
		Engine.Frame();
		Assert.True(Shown("window"));
		Assert.Equal("Sell this sheep?", Engine.Find("description").GetComponent<UILabel>().text);
		Host.Do("click no");
		Assert.False(Shown("window"));
		Assert.False(answer);
		// With a cost, the price is shown with a thousands separator (12000 becomes "12,000").
		// Only the icon for the cost's currency, coin here, is enabled.
		ConfirmationWindow.Create("Buy the table?", new ItemCost(InGameCurrency.coin, 12000), ok => answer = ok);
		Assert.Equal("12,000", Engine.Find("price").GetComponent<UILabel>().text);
		Assert.True(Engine.Find("coin").GetComponent<UISprite>().enabled);
		Assert.False(Engine.Find("gem").GetComponent<UISprite>().enabled);
		Host.Do("click yes");
		Assert.True(answer);

		// Show and Hide are counted. After two Shows and one Hide the label is still up, and the
		// second Hide takes it down. If the extra third Hide had pushed the count below zero, the
		// final Show would leave isShowing false.
		Loading.Show();
		Loading.Show();
		Loading.Hide();
		Assert.True(Shown("busy"));
		Loading.Hide();
		Loading.Hide();
		Assert.False(Shown("busy"));
		Loading.Show();
		Assert.True(Loading.isShowing);
	}

	[Fact]
	public void Effects()
	{
		// Reset so the helper's static set-up runs again in this freshly reset engine.
		SetStatic(typeof(NguiUtilCoroutine), "_init", false);
		// The effect disables itself after lifeTime, 0.5 s, which puts it back in the pool below.
		Engine.Prefabs["GFX/testWin"] = () => { GFX g = new GameObject("testWin").AddComponent<GFX>(); g.lifeTime = 0.5f; return g.gameObject; };
		Camera worldCam = null, uiCam = null;
		GameObject sheep = null;
		int done = 0, tapped = 0;
		Scene(() =>
		{
			KeepEmpty.Begin();
			worldCam = Add<Camera>("MainCamera", Go("CamRig").transform);
			// The camera is a child of the rig, so a shake moves only its localPosition, which
			// returns to zero afterwards.
			worldCam.transform.parent.position = new Vector3(0, 0, -10);
			worldCam.gameObject.AddComponent<CameraShake>();
			Transform ui = Go("UI").transform;
			uiCam = Add<Camera>("UICamera", ui);
			uiCam.orthographicSize = 1f;
			FadeIn fade = Button<FadeIn>("banner", ui);
			// fadeInSpeed 2 makes the fade-in last 0.5 s. The banner flies in from 100 units
			// below.
			fade.fadeInSpeed = 2f;
			fade.flyInSpeed = 4f;
			fade.flyInOrigin = new Vector3(0, -100, 0);
			// The list stays hidden until the banner has finished fading in.
			fade.scrollView = Go("list", ui);
			SlideIn slide = Add<SlideIn>("drawer", ui);
			slide.flyInSpeed = 5f;
			// Slides in from x = 200. After Dismiss it is heading back out (x > 150 at 0.2 s) and
			// is hidden by 0.6 s.
			slide.flyInOrigin = new Vector3(200, 0, 0);
			KeepEmpty.Field(slide, "scrollView");
			BounceIn bounce = Button<BounceIn>("badge", ui);
			bounce.fadeInSpeed = bounce.BounceInSpeed = 2f;
			// The curve overshoots to 1.2 at 0.6 before settling on 1, so the badge's scale passes
			// above 1.1 during the bounce and ends at 1.
			bounce.BounceCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.6f, 1.2f), new Keyframe(1, 1));
			KeepEmpty.Field(bounce, "scrollView");
			TweenSize pulse = Add<TweenSize>("pulse", ui);
			pulse.curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 1.5f), new Keyframe(1, 1));
			pulse.speed = 2f;
			// The scale is baseSize times the curve: 2 × 1.5 = 3 at the curve's peak.
			pulse.baseSize = 2f;
			Add<UISprite>("tab", ui).SetDimensions(100, 40);
			RandomBlink blink = Add<RandomBlink>("eyes", ui);
			blink.anim = blink.gameObject.AddComponent<Animator>();
			AnimatedSprite anim = Add<AnimatedSprite>("fire", ui);
			anim.mySprite = anim.gameObject.AddComponent<UISprite>();
			anim.start = 1;
			anim.end = 3;
			// Sprite names step through 1 to 3 and back, giving 1,2,3,2,1,2 over six frames.
			anim.speed = 20f;
			UIProgressBar hp = Add<UIProgressBar>("hpBar", ui);
			hp.value = 0.5f;
			ProgressBarColor tint = hp.gameObject.AddComponent<ProgressBarColor>();
			tint.sprite = Add<UISprite>("fill", hp.transform);
			// The fill colour is sampled from the gradient at the bar's value. At 0.5 that is
			// halfway from red to green, (0.5,0.5,0,1), and at 0 it is pure red.
			tint.gradient = new Gradient { colorKeys = new[] { new GradientColorKey(Color.red, 0), new GradientColorKey(new Color(0, 1, 0), 1) } };
			UIScrollView view = Add<UIScrollView>("view", ui);
			view.panel.clipping = UIDrawCall.Clipping.SoftClip;
			view.panel.baseClipRegion = new Vector4(0, 0, 200, 100);
			view.horizontalScrollBar = Add<UIProgressBar>("bar", ui);
			view.horizontalScrollBar.value = 0f;
			Add<UISprite>("item0", view.transform);
			// item1 at x = 300 lies beyond the 200-wide clip region, so content overflows to the
			// right. The right arrow shows and the left one does not until the view is scrolled.
			Add<UISprite>("item1", view.transform).transform.localPosition = new Vector3(300, 0, 0);
			ScrollViewArrows arrows = Add<ScrollViewArrows>("arrows", ui);
			arrows.myScrollView = view;
			arrows.leftArrow = Go("left", arrows.transform);
			arrows.rightArrow = Go("right", arrows.transform);
			sheep = Go("sheep");
			sheep.transform.position = new Vector3(2, 1, 0);
			Add<UILabel>("nameTag", ui, false);
			CountDownLabel count = Add<CountDownLabel>("countDown", ui, false);
			count.gameObject.AddComponent<UILabel>();
			SpriteSet tile = Add<SpriteSet>("tile");
			tile.sprite = new[] { Add<SpriteRenderer>("face", tile.transform), Add<SpriteRenderer>("back", tile.transform) };
			tile.gameObject.AddComponent<BoxCollider>();
			// The tile's own scale is 0.5 and the hand it joins is scaled by 2.
			tile.transform.localScale = Vector3.one * 0.5f;
			Go("hand").transform.localScale = Vector3.one * 2f;
		});
		UISprite banner = Engine.Find("banner").GetComponent<UISprite>();
		Transform drawer = Engine.Find("drawer").transform, badge = Engine.Find("badge").transform, pulse = Engine.Find("pulse").transform;
		UISprite fire = Engine.Find("fire").GetComponent<UISprite>();
		string frames = fire.spriteName;
		for (int i = 0; i < 5; i++) { Engine.Frame(); frames += fire.spriteName; }
		// The first name is read before any frame runs, then one name after each of five frames.
		Assert.Equal("123212", frames);
		Engine.Frame();
		Assert.False(Shown("list"));
		Assert.True(banner.alpha > 0.2f && banner.alpha < 0.8f);
		Assert.True(badge.localScale.x > 1.1f);
		Near(Vector3.one * 3f, pulse.localScale);
		Near(new Color(0.5f, 0.5f, 0, 1), Engine.Find("fill").GetComponent<UISprite>().color);
		Engine.Run(0.4f);
		Assert.True(Shown("list"));
		Assert.Equal(1f, banner.alpha);
		Near(Vector3.zero, banner.transform.localPosition);
		Near(Vector3.zero, drawer.localPosition);
		Near(Vector3.one, badge.localScale);
		// These static calls dismiss the banner and the drawer.
		FadeIn.Dismiss();
		SlideIn.Dismiss();
		Engine.Run(0.2f);
		Assert.True(drawer.localPosition.x > 150f);
		Engine.Run(0.4f);
		Assert.False(Shown("banner"));
		Assert.False(Shown("drawer"));

		UISprite tab = Engine.Find("tab").GetComponent<UISprite>();
		// A size tween and a fade-out start together. The fade-in started 0.15 s later overrides
		// the fade-out, ending at alpha 1 and 125×50, which is 1.25 × 100×40.
		tab.TweenSize(1.25f, 8f);
		tab.FadeOut(4f);
		Engine.Run(0.15f);
		tab.FadeIn(4f);
		Engine.Run(0.3f);
		Assert.Equal(new Vector2(125, 50), tab.localSize);
		Assert.Equal(1f, tab.alpha);
		// The tween factor applies to the original size: 1 gives back 100×40 rather than
		// compounding on 125×50.
		tab.TweenSize(1f, 8f);
		Engine.Run(0.2f);
		Assert.Equal(new Vector2(100, 40), tab.localSize);

		UIProgressBar hp = Engine.Find("hpBar").GetComponent<UIProgressBar>();
		hp.value = 0f;
		Engine.Frame();
		Near(Color.red, Engine.Find("fill").GetComponent<UISprite>().color);
		Assert.True(Shown("right"));
		Assert.False(Shown("left"));
		Engine.Find("view").GetComponent<UIScrollView>().Scroll(3f);
		Assert.True(Shown("left"));
		Assert.False(Shown("right"));

		// The shake moves the camera along x and settles back to zero within 0.8 s.
		CameraShake.shake(new Vector3(1, 0, 0), new Vector3(0, 0, 10));
		Engine.Run(0.2f);
		Assert.NotEqual(0f, worldCam.transform.localPosition.x);
		Engine.Run(0.6f);
		Near(Vector3.zero, worldCam.transform.localPosition);
		// An earthquake moves the camera only vertically: y changes while x stays 0.
		CameraShake.earthquake(1f);
		Engine.Run(0.5f);
		Assert.NotEqual(0f, worldCam.transform.localPosition.y);
		Assert.Equal(0f, worldCam.transform.localPosition.x);
		Engine.Run(0.6f);
		Near(Vector3.zero, worldCam.transform.localPosition);

		// The mahjong hand's win effect from its pool, and a hand tile tapped (a drag cancels the tap).
		ObjectPool.instance.RegisterObj<GFX>("testWin", "GFX/", 1);
		ObjectPool.instance.GetObj<GFX>("testWin").Setup(new Vector3(1, 2, 0));
		Near(new Vector3(1, 2, 0), Engine.Find("testWin(Clone)").transform.position);
		Assert.True(Shown("testWin(Clone)"));
		Assert.Null(ObjectPool.instance.GetObj<GFX>("testWin"));
		Engine.Run(0.6f);
		Assert.False(Shown("testWin(Clone)"));
		Assert.NotNull(ObjectPool.instance.GetObj<GFX>("testWin"));
		Sprite face = new Sprite { name = "tile7" };
		// Parents the tile under the hand at local (1,0,0), so its world position is 2 × 1 = 2 on
		// x. Its local scale stays 0.5.
		Engine.Find("tile").GetComponent<SpriteSet>().SetFace(face, Engine.Find("hand").transform, new Vector3(1, 0, 0), () => tapped++);
		Assert.Equal(face, Engine.Find("tile/face").GetComponent<SpriteRenderer>().sprite);
		Near(new Vector3(2, 0, 0), Engine.Find("hand/tile").transform.position);
		Near(Vector3.one * 0.5f, Engine.Find("hand/tile").transform.localScale);
		// A drag over the tile does not count as a tap. Only the plain click after it fires the
		// callback.
		Host.Do("drag tile 0 40");
		Assert.Equal(0, tapped);
		Host.Do("click tile");
		Assert.Equal(1, tapped);

		// A sheep's name tag follows it on the UI camera; a countdown ticks to its callback and hides.
		sheep.AddComponent<NameTagLabel>().setup(Engine.Find("nameTag").GetComponent<UILabel>(), "Dolly", worldCam, uiCam, new Vector3(0, 1.5f, 0));
		Engine.Frame();
		Assert.True(Shown("nameTag"));
		Near(new Vector3(0.4f, 0.5f, 0), Engine.Find("nameTag").transform.position);
		sheep.transform.position += new Vector3(-4, 0, 0);
		Engine.Frame();
		Near(new Vector3(-0.4f, 0.5f, 0), Engine.Find("nameTag").transform.position);
		// Once the sheep is destroyed, the tag's label is removed too.
		UnityEngine.Object.Destroy(sheep);
		Engine.Frame();
		Assert.Null(Engine.Find("nameTag").GetComponent<UILabel>());
		CountDownLabel count = Engine.Find("countDown").GetComponent<CountDownLabel>();
		// Starts at "3", steps down once a second, and calls back once at "0". It is hidden about
		// 0.3 s later.
		count.Setup(3, () => done++);
		UILabel left = count.GetComponent<UILabel>();
		Assert.Equal("3", left.text);
		Engine.Run(1.1f);
		Assert.Equal("2", left.text);
		Engine.Run(2.1f);
		Assert.Equal("0", left.text);
		Assert.Equal(1, done);
		Engine.Run(0.3f);
		Assert.False(Shown("countDown"));

		// Ten seconds is long enough for the random blink to have set the Animator's "blink" flag.
		Engine.Run(10f);
		Assert.True(Engine.Find("eyes").GetComponent<Animator>().GetBool("blink"));
	}

	[Fact]
	public void ScreenFitting()
	{
		foreach (Type t in new[] { typeof(AspectRatioFixer), typeof(CamAspectRatioAdjust) })
		{
			// Both fixers keep static state. It is cleared so they recompute for the portrait
			// screen set below.
			SetStatic(t, "init", false);
			SetStatic(t, "needFix", false);
			SetStatic(t, "fixRate", 1f);
		}
		// At 768×1024 the expected factor is 1024 / 768 = 4/3.
		Screen.width = 768;
		Screen.height = 1024;
		try
		{
			Scene(() =>
			{
				Button<AspectRatioFixer>("panel", null).GetComponent<UISprite>().SetDimensions(300, 100);
				Add<AspectRatioFixer>("row").type = AspectRatioFixer.fixerType.scaleThisAndChildren;
				Add<AspectRatioFixer>("menu").type = AspectRatioFixer.fixerType.repositionChildren;
				Go("item", Engine.Find("menu").transform).transform.localPosition = new Vector3(3, 1, 0);
				Add<CamAspectRatioAdjust>("camAnchor").transform.localPosition = new Vector3(3, 0, 0);
			});
			Engine.Frame();
			// The 300-wide panel becomes 400 (300 × 4/3), and its height of 100 is unchanged.
			Assert.Equal(new Vector2(400, 100), Engine.Find("panel").GetComponent<UISprite>().localSize);
			Near(new Vector3(4f / 3f, 1, 1), Engine.Find("row").transform.localScale);
			// The fixer moves the child's x from 3 to 4 (3 × 4/3) instead of scaling it.
			Near(new Vector3(4, 1, 0), Engine.Find("menu/item").transform.localPosition);
			Near(new Vector3(4, 0, 0), Engine.Find("camAnchor").transform.localPosition);
		}
		finally
		{
			// Restores the 960×640 screen the other tests are built for, even when an assertion
			// fails.
			Screen.width = 960;
			Screen.height = 640;
		}
	}

	[Fact]
	public void SceneLoading()
	{
		Engine.Scenes[91] = () => Go("extraRoom");
		Engine.Scenes[92] = () => Go("nextScene");
		Scene(() =>
		{
			AutoLoadScene auto = Add<AutoLoadScene>("AutoLoadScene");
			auto.scene = 91;
			// delay is how long until scene 91 is loaded alongside the current one, between 0.4 s
			// and 0.6 s. delay2 later, the loader object itself is gone while Navigator remains.
			auto.delay = 0.5f;
			auto.delay2 = 1f;
			Add<Navigator>("Navigator");
			Add<Loading>("Loading").loadingLabel = Add<UILabel>("busy", null, false).gameObject;
		});
		Engine.Run(0.4f);
		Assert.Null(Engine.Find("extraRoom"));
		Engine.Run(0.2f);
		Assert.NotNull(Engine.Find("extraRoom"));
		Assert.NotNull(Engine.Find("AutoLoadScene"));
		Engine.Run(1f);
		Assert.Null(Engine.Find("AutoLoadScene"));
		Assert.NotNull(Engine.Find("Navigator"));

		// The busy label is shown at once. One frame later, scene 92 has replaced everything,
		// including the added room and the label.
		SceneController.ChangeScene(92, true);
		Assert.True(Shown("busy"));
		Engine.Frame();
		Assert.NotNull(Engine.Find("nextScene"));
		Assert.Null(Engine.Find("extraRoom"));
		Assert.Null(Engine.Find("busy"));

		Engine.LoadScene(90);
		// NavigateTo takes effect only on the next frame, so Navigator is still present right
		// after the call.
		Engine.Find("Navigator").GetComponent<Navigator>().NavigateTo(92);
		Assert.NotNull(Engine.Find("Navigator"));
		Engine.Frame();
		Assert.Null(Engine.Find("Navigator"));
		Assert.NotNull(Engine.Find("nextScene"));
	}

	[Fact]
	public void WebViewScenes()
	{
		Scene(() =>
		{
			TopSceneManager top = Add<TopSceneManager>("TopSceneManager");
			top.webview = Go("webview", null, false);
			top.countDownText = Add<Text>("countDown");
			LocalHTMLSceneManager local = Add<LocalHTMLSceneManager>("LocalHTMLSceneManager");
			local.fileName = "help/index.html";
			local.htmlText = "<h1>Rules</h1>";
		});
		// The countdown starts at 10 s: at 1.05 s it reads 9. At 10.05 s it reads 0 and the web
		// view is shown.
		Engine.Run(1.05f);
		Assert.Equal("Show web view in 9s", Engine.Find("countDown").GetComponent<Text>().text);
		Assert.False(Shown("webview"));
		Engine.Run(9f);
		Assert.Equal("Show web view in 0s", Engine.Find("countDown").GetComponent<Text>().text);
		Assert.True(Shown("webview"));

		LocalHTMLSceneManager html = Engine.Find("LocalHTMLSceneManager").GetComponent<LocalHTMLSceneManager>();
		// Creates a "WebView" object whose view holds the given HTML, visible and with the toolbar
		// shown.
		html.LoadFromText();
		UniWebView view = Engine.Find("WebView").GetComponent<UniWebView>();
		Assert.Equal("<h1>Rules</h1>", view.html);
		Assert.True(view.visible && view.toolBarShow);
		// A second call adds another view under the same object, pointing at the file under the
		// Android asset path.
		html.LoadFromFile();
		UniWebView[] views = Engine.Find("WebView").GetComponentsInChildren<UniWebView>();
		Assert.Equal(2, views.Length);
		Assert.Equal("file:///android_asset/help/index.html", views[1].url);
		Assert.True(views[1].visible);
	}

	[Fact]
	public void BackKeyQuitDialog()
	{
		Scene(() => Go("game"));
		// Switched on through a static call, so the test switches it off again before it ends.
		AndroidQuitDialog.SetActive(true);
		Engine.Frame();
		Host.Do("press Escape");
		AndroidDialog dialog = AndroidDialog.Current;
		Assert.NotNull(dialog);
		// A second Escape while the dialog is open leaves the same dialog in place.
		Host.Do("press Escape");
		Assert.Same(dialog, AndroidDialog.Current);
		// Answering NO keeps the game running and keeps the handler object. After a frame, Escape
		// opens a new dialog, and YES stops the engine.
		dialog.Answer(AndroidDialogResult.NO);
		Assert.True(Engine.Running);
		Assert.NotNull(Engine.Find("Android ESC"));
		Engine.Frame();
		Host.Do("press Escape");
		Assert.NotSame(dialog, AndroidDialog.Current);
		AndroidDialog.Current.Answer(AndroidDialogResult.YES);
		Assert.False(Engine.Running);
		AndroidQuitDialog.SetActive(false);
	}

	[Fact]
	public void WaypointAgentFollowsPath()
	{
		// Clears the controller's static state so the waypoints from earlier scenes are not
		// reused.
		WaypointController.Release();
		WaypointAgent agent = null;
		Scene(() =>
		{
			Vector3[] at = { Vector3.zero, new Vector3(4, 0, 0), new Vector3(4, 0, 3), new Vector3(0, 0, 3) };
			Waypoint[] w = new Waypoint[4];
			for (int i = 0; i < 4; i++)
			{
				w[i] = Add<Waypoint>("wp" + "ABCD"[i]);
				w[i].transform.position = at[i];
			}
			// A square A–B–C–D with both routes from A to C of length 7. wpE at (9,0,9) is linked
			// to nothing.
			w[0].neighbor.AddRange(new[] { w[1], w[3] });
			w[1].neighbor.AddRange(new[] { w[0], w[2] });
			w[2].neighbor.AddRange(new[] { w[1], w[3] });
			w[3].neighbor.AddRange(new[] { w[0], w[2] });
			Add<Waypoint>("wpE").transform.position = new Vector3(9, 0, 9);
			agent = Add<WaypointAgent>("shepherd");
			agent.transform.position = new Vector3(0.3f, 0, 0.5f);
		});
		// With both cleared, the first frame snaps the agent to the nearest waypoint, wpA, which
		// is 0.58 away from (0.3,0,0.5).
		agent.currentWaypoint = agent.destinationWaypoint = null;
		Engine.Frame();
		Assert.Equal("wpA", agent.currentWaypoint.name);
		agent.SetPath("wpC");
		Assert.True(agent.IsMoving);
		Engine.Run(1.2f);
		// After 1.2 s the agent has moved along x with z near 0, that is, toward B rather than D.
		Assert.True(agent.transform.position.x > 1f && Math.Abs(agent.transform.position.z) < 0.5f);
		// A destination with no route is refused; the agent keeps to its path.
		agent.SetPath("wpE");
		Engine.Run(3f);
		Near(new Vector3(4, 0, 3), agent.transform.position, 0.25f);
		Assert.Equal("wpC", agent.currentWaypoint.name);
		Engine.Run(3f);
		Assert.False(agent.IsMoving);
	}

	[Fact]
	public void CollisionAndAvoidance()
	{
		Actor a = null, b = null, box = null;
		Scene(() =>
		{
			a = Add<Actor>("ram");
			// The sphere's radius is scaled by the transform: 0.5 × 2 = 1. The point at x = 0.9
			// below counts as inside it.
			a.hitbox = new Hitbox { isSphere = true, Size = new Vector3(0.5f, 0, 0) };
			a.transform.localScale = Vector3.one * 2f;
			b = Add<Actor>("ewe");
			// The centre offset puts this sphere at (1.5,-0.5)+(0,0.5) = (1.5,0,0). The distance
			// of 1.5 is under the radii's sum of 1 + 1 = 2, so the two collide.
			b.hitbox = new Hitbox { isSphere = true, Center = new Vector3(0, 0.5f, 0), Size = new Vector3(1, 0, 0) };
			box = Add<Actor>("fence");
			box.hitbox = new Hitbox { Size = new Vector3(2, 2, 0) };
		});
		b.transform.position = new Vector3(1.5f, -0.5f, 0);
		box.transform.position = new Vector3(0, 5, 0);
		Assert.True(a.Collide(b) && b.Collide(a));
		Assert.False(a.Collide(box) || box.Collide(a));
		box.transform.position = new Vector3(1.9f, 0.5f, 0);
		Assert.True(a.Collide(box) && box.Collide(a));
		Actor box2 = Add<Actor>("gate");
		box2.hitbox = new Hitbox { Size = new Vector3(1, 1, 0) };
		box2.transform.position = new Vector3(3.3f, 0.5f, 0);
		Assert.True(box.Collide(box2));

		Assert.True(CollisonCheck.PointAndHitbox(new Vector3(0.9f, 0, 0), a.hitbox, a.transform));
		// A point ahead inside the sphere is pushed straight away from its centre: (0,0.5) gives
		// (0,1). A point outside (1.5 > 1), or any box hitbox, gives zero.
		Near(new Vector3(0, 1, 0), AvoidanceVector.AheadAndSphere(new Vector3(0, 0.5f, 0), a.hitbox, a.transform));
		Near(Vector3.zero, AvoidanceVector.AheadAndSphere(new Vector3(0, 1.5f, 0), a.hitbox, a.transform));
		Near(Vector3.zero, AvoidanceVector.AheadAndSphere(Vector3.zero, box.hitbox, box.transform));
	}

	[Fact]
	public void KinematicShadowBonesFollow()
	{
		SkeletonUtilityKinematicShadow shadow = null;
		Transform arm = null;
		Scene(() =>
		{
			Transform shadows = Go("shadows").transform;
			GameObject skeleton = Go("skeleton");
			// The skeleton is scaled by 2. Its copy is normalised to scale 1, and the joint's
			// anchor is doubled to (2,0,0) to match.
			skeleton.transform.localScale = Vector3.one * 2f;
			skeleton.AddComponent<SkeletonUtilityBone>().boneName = "root";
			skeleton.AddComponent<Rigidbody>();
			shadow = skeleton.AddComponent<SkeletonUtilityKinematicShadow>();
			shadow.parent = shadows;
			SkeletonUtilityBone bone = Add<SkeletonUtilityBone>("arm", skeleton.transform);
			bone.boneName = "arm";
			bone.gameObject.AddComponent<Rigidbody>();
			bone.gameObject.AddComponent<BoxCollider>();
			bone.gameObject.AddComponent<Joint>().connectedAnchor = new Vector3(1, 0, 0);
			arm = bone.transform;
		});
		// A top-level skeleton with no parent set: its copy stays at the top level and keeps its physics.
		Go("puppet").AddComponent<Rigidbody>().gameObject.AddComponent<SkeletonUtilityKinematicShadow>();
		Engine.Frame();
		Assert.NotNull(Engine.Find("puppet(Clone)").GetComponent<Rigidbody>());
		GameObject copy = Engine.Find("shadows/skeleton(Clone)");
		Assert.NotNull(copy);
		// The copy carries neither the shadow script nor any bone scripts.
		Assert.Null(copy.GetComponent<SkeletonUtilityKinematicShadow>());
		Assert.Empty(copy.GetComponentsInChildren<SkeletonUtilityBone>());
		Near(Vector3.one, copy.transform.localScale);
		Near(new Vector3(2, 0, 0), Engine.Find("skeleton(Clone)/arm").GetComponent<Joint>().connectedAnchor);
		// The original arm loses its Rigidbody, collider and joint, which now exist only on the
		// copy.
		Assert.Null(arm.GetComponent<Rigidbody>());
		Assert.Null(arm.GetComponent<Collider>());
		Assert.Null(arm.GetComponent<Joint>());

		// The physics moves the shadow's arm; the skeleton's arm follows. The skeleton moves; the shadow's root follows.
		Engine.Find("skeleton(Clone)/arm").transform.localPosition = new Vector3(0.5f, -1, 0);
		// In the same frame, the original arm takes the copy's local position, and the copy's root
		// takes the skeleton's world position.
		shadow.transform.position = new Vector3(3, 0, 0);
		Engine.Frame();
		Near(new Vector3(0.5f, -1, 0), arm.localPosition);
		Near(new Vector3(3, 0, 0), copy.transform.position);
	}

	[Fact]
	public void SmallHelpers()
	{
		Camera cam = null;
		Draggable sheep = null;
		Scene(() =>
		{
			cam = Add<Camera>("MainCamera");
			cam.orthographicSize = 6f;
			TouchBackground bg = Add<TouchBackground>("Background");
			bg.worldCam = cam;
			bg.left = Go("leftStopper", bg.transform).AddComponent<DoorStopper>();
			bg.left.transform.position = new Vector3(-16, 0, 0);
			bg.right = Go("rightStopper", bg.transform).AddComponent<DoorStopper>();
			bg.right.transform.position = new Vector3(16, 0, 0);
			bg.left.gameObject.AddComponent<SpriteRenderer>();
			bg.right.gameObject.AddComponent<SpriteRenderer>();
			BoxCollider ranch = Add<BoxCollider>("ranch", bg.transform);
			ranch.size = new Vector3(20, 6, 20);
			// The walkable ranch box is 20×6×20 at the origin, so y runs from -3 to 3.
			bg.MovableArea = new Collider[] { ranch };
			sheep = Add<Draggable>("sheep");
			sheep.collider = sheep.gameObject.AddComponent<BoxCollider>();
			SpriteRenderer tile = Add<SpriteRenderer>("tileSprite");
			tile.sortingLayerName = "Tiles";
			// This script logs the sprite's sortingLayerID, which the first check finds in
			// Debug.History.
			tile.gameObject.AddComponent<testSortID>();
			Add<pscreen>("pscreen");
			Go("hand0");
			Go("hand1");
		});
		Engine.Frame();
		Assert.Contains(Engine.Find("tileSprite").GetComponent<SpriteRenderer>().sortingLayerID.ToString(), Debug.History);
		DoorStopper left = Engine.Find("leftStopper").GetComponent<DoorStopper>(), right = Engine.Find("rightStopper").GetComponent<DoorStopper>();
		Assert.False(left.stop || right.stop);
		// Neither stopper is reached at x = 0. Moving the camera 8 units to one side engages only
		// that side's stopper.
		cam.transform.position = new Vector3(8, 0, -10);
		Engine.Frame();
		Assert.True(right.stop);
		Assert.False(left.stop);
		cam.transform.position = new Vector3(-8, 0, -10);
		Engine.Frame();
		Assert.False(right.stop);
		Assert.True(left.stop);

		Walkable inside = TouchBackground.CloseWalkable(sheep, new Vector3(2, 1, 0), 0.5f);
		Assert.True(inside.canWalk);
		Near(new Vector3(2, 1, 0), inside.position);
		// The point (2,5) lies outside, so it is pulled back inside: top edge 3 minus margin 0.5 =
		// 2.5.
		Walkable back = TouchBackground.CloseWalkable(sheep, new Vector3(2, 5, 0), 0.5f);
		Assert.True(back.canWalk);
		Near(new Vector3(2, 2.5f, 0), back.position);
		// With the last argument 0, the same point is refused.
		Assert.False(TouchBackground.CloseWalkable(sheep, new Vector3(2, 5, 0), 0.5f, 0).canWalk);

		// Delays on unscaled time (the game may be paused) and a delayed hide; the mahjong scoring's bit and array helpers.
		SetStatic(typeof(GoUtilLoop), "_init", false);
		int called = 0;
		// Time scale 0, yet both the delay and the delayed hide fire between 0.4 s and 0.6 s, so
		// they run on unscaled time.
		Time.timeScale = 0f;
		GoUtil.Delay(() => called++, 0.5f);
		GameObject[] hands = { Engine.Find("hand0"), Engine.Find("hand1") };
		hands[1].SetActiveDelayed(false, 0.5f, true);
		Engine.Run(0.4f);
		Assert.Equal(0, called);
		Assert.True(hands[1].activeSelf);
		Engine.Run(0.2f);
		Assert.Equal(1, called);
		Assert.False(hands[1].activeSelf);
		// Restored so later tests run at normal speed.
		Time.timeScale = 1f;
		hands.SetActive(false);
		Assert.False(hands[0].activeSelf);
		new MBehaviour[] { sheep }.SetActive(false);
		Assert.False(Shown("sheep"));
		// Setting bits 3 and 5 gives 8 + 32 = 40. Setting bit 31 makes the value negative, and
		// that sign bit is still counted, for a total of 3.
		int win = 0.AddBit(3).AddBit(5);
		Assert.True(win.HasBit(5) && win.HasBit(3) && !win.HasBit(4));
		Assert.Equal(2, win.BitCount());
		Assert.Equal(3, win.AddBit(31).BitCount());
		// Fills all 34 slots with 4, giving 34 × 4 = 136.
		Assert.Equal(136, new int[34].Populate(4).Sum());
	}
}
