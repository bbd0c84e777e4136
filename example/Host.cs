// The host's part of the player: picks a game's scene and prefab tables, loads scene 0 and turns typed
// commands into NGUI input and frames; `show` prints the active objects as the screen would show them.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using DarkTonic.MasterAudio;
using UnityEngine;

public static class Host
{
	public static void Start(string game)
	{
		if (game == "sheep") SheepScenes.Register(); else MahjongScenes.Register();
		var shared = Engine.SharedInScene;
		Engine.SharedInScene = t => !IsWidget(t) && shared(t);
		Engine.LoadScene(0);
	}

	// NGUI widgets are per object: every field of such a type gets its own.
	static bool IsWidget(Type t) => typeof(UIRect).IsAssignableFrom(t) || typeof(UIWidgetContainer).IsAssignableFrom(t)
		|| t == typeof(UIEventListener) || t == typeof(UIInput) || t == typeof(UITextList) || t == typeof(UIScrollView) || t == typeof(UICenterOnChild);

	// Runs one command, then frames for 0.2 s so replies land; false on quit. NAME may hold spaces.
	public static bool Do(string line)
	{
		var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		string rest = string.Join(" ", w.Skip(1));
		try
		{
			switch (w[0])
			{
				case "quit": return false;
				case "wait": Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
				case "show": Console.Write(Show()); break;
				case "add":
					var type = typeof(UICamera).Assembly.GetTypes().FirstOrDefault(t => t.Name == w[1] || t.FullName == w[1]);
					if (type == null) Console.WriteLine("no component " + w[1]);
					else Engine.Add(type, w.Length > 2 ? string.Join(" ", w.Skip(2)) : null);
					break;
				case "click": case "press": case "release":
					var go = Engine.Find(rest);
					if (go != null) Send(w[0], go);
					else if (AndroidDialog.Current != null && Enum.TryParse(rest, out AndroidDialogResult a)) AndroidDialog.Current.Answer(a);
					else if (Enum.TryParse(rest, out KeyCode key)) Input.PressKey(key);
					else Console.WriteLine("no object " + rest);
					break;
				case "drag":
					var dragged = Engine.Find(string.Join(" ", w.Skip(1).Take(w.Length - 3)));
					var d = new Vector2(float.Parse(w[w.Length - 2], CultureInfo.InvariantCulture), float.Parse(w[w.Length - 1], CultureInfo.InvariantCulture));
					if (dragged == null) Console.WriteLine("no object " + rest); else Drag(dragged, d);
					break;
				case "type":
					int n = Enumerable.Range(2, w.Length - 1).FirstOrDefault(i => Engine.Find(string.Join(" ", w.Skip(1).Take(i - 1))) != null);
					var target = n == 0 ? null : Engine.Find(string.Join(" ", w.Skip(1).Take(n - 1)));
					string text = string.Join(" ", w.Skip(n));
					// an input submits the text, a popup list picks it, a web view gets it as a message from its page
					if (target?.GetComponentInChildren<UIInput>() is UIInput input) input.Submit(text);
					else if (target?.GetComponentInChildren<UIPopupList>() is UIPopupList list) list.value = text;
					else if (target?.GetComponentInChildren<UniWebView>() is UniWebView web) web.SendMessageFromPage(text);
					else Console.WriteLine("no input " + rest);
					break;
				default: Console.WriteLine("unknown command " + w[0]); break;
			}
			Engine.Run(0.2f);
		}
		catch (Exception e) { Console.WriteLine("error: " + e.Message); Console.Error.WriteLine(e); }
		return true;
	}

	static void Send(string cmd, GameObject go)
	{
		Engine.Frame(); // a button switched on by the last command has its Start first
		if (cmd == "press") UICamera.Press(go, true);
		else if (cmd == "release") UICamera.Press(go, false);
		else
		{
			UICamera.Press(go, true); Engine.Frame();
			UICamera.Press(go, false); Engine.Frame();
			UICamera.Click(go);
		}
	}

	static void Drag(GameObject go, Vector2 delta)
	{
		UICamera.Press(go, true); Engine.Frame();
		for (int i = 0; i < 4; i++) { UICamera.Drag(go, delta * 0.25f); Engine.Frame(); }
		UICamera.Press(go, false);
	}

	// One line per active object, indented, with what it shows; then what Master Audio played since the last show.
	public static string Show()
	{
		var sb = new StringBuilder();
		foreach (var g in Engine.Roots) Show(g, 0, sb);
		if (UITooltip.text != null) sb.AppendLine("tooltip: " + UITooltip.text.Replace("\n", "\\n"));
		if (AndroidDialog.Current is AndroidDialog d) sb.AppendLine("dialog: " + d.title + " / " + d.message + " [YES " + d.yes + " | NO " + d.no + "]");
		var played = MasterAudio.TakePlayed();
		if (played.Count > 0) sb.Append("audio (volume ").Append(MasterAudio.MasterVolumeLevel).Append(", music ").Append(MasterAudio.PlaylistMasterVolume).Append("): ").AppendLine(string.Join(", ", played));
		return sb.ToString();
	}

	static void Show(GameObject g, int depth, StringBuilder sb)
	{
		if (!g.activeSelf) return;
		sb.Append(' ', depth * 2).Append(g.name);
		if (On(g.GetComponent<UILabel>()) is UILabel l) sb.Append(" \"").Append(l.text.Replace("\n", "\\n")).Append('"');
		if (On(g.GetComponent<UnityEngine.UI.Text>()) is UnityEngine.UI.Text t) sb.Append(" \"").Append(t.text.Replace("\n", "\\n")).Append('"');
		if (On(g.GetComponent<UISprite>()) is UISprite s) sb.Append(" sprite=").Append(s.spriteName);
		if (On(g.GetComponent<UI2DSprite>()) is UI2DSprite s2 && s2.sprite2D != null) sb.Append(" sprite=").Append(s2.sprite2D.name);
		if (g.GetComponent<SpriteRenderer>() is SpriteRenderer r && r.enabled && r.sprite != null) sb.Append(" sprite=").Append(r.sprite.name);
		// a world object's screen point, to aim press and drag at it
		if (g.layer >= 8 && Camera.main != null && g.GetComponent<Collider>() is Collider col && col.enabled) { var sp = Camera.main.WorldToScreenPoint(g.transform.position); sb.Append(" at=").Append((int)sp.x).Append(',').Append((int)sp.y); }
		if (On(g.GetComponent<UITexture>()) is UITexture tx && tx.mainTexture != null) sb.Append(" texture=").Append(tx.mainTexture.name);
		if (On(g.GetComponent<UIInput>()) is UIInput i) sb.Append(" input=\"").Append(i.value).Append('"');
		if (On(g.GetComponent<UIProgressBar>()) is UIProgressBar p) sb.Append(" value=").Append(p.value.ToString("0.##", CultureInfo.InvariantCulture));
		sb.AppendLine();
		for (int c = 0; c < g.transform.childCount; c++) Show(g.transform.GetChild(c).gameObject, depth + 1, sb);
	}

	static T On<T>(T b) where T : Behaviour => b != null && b.enabled ? b : null;
}
