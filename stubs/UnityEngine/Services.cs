// Stands in for UnityEngine's Resources, TextAsset, PlayerPrefs, Application and Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class TextAsset : Object
	{
		readonly byte[] data;
		internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
		public string text => data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF
			? Encoding.UTF8.GetString(data, 3, data.Length - 3) : Encoding.UTF8.GetString(data);
		public byte[] bytes => data;
	}

	// The host's prefab table first, else a text file under Engine.ResourcesFolder; missing -> null.
	public static class Resources
	{
		public static Object Load(string path)
		{
			var prefab = Engine.Prefab(path);
			if (prefab != null) return prefab;
			foreach (var ext in new[] { ".txt", ".json", ".bytes", "" })
			{
				var f = Path.Combine(Engine.ResourcesFolder, path + ext);
				if (File.Exists(f)) return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(f));
			}
			return null;
		}
	}

	// Kept in <Folder>/prefs.json, written on every change. Folder: env UNITY_PREFS_DIR, else ./.prefs.
	public static class PlayerPrefs
	{
		static string folder;
		static Dictionary<string, string> data;
		public static string Folder
		{
			get => folder ??= string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_PREFS_DIR"))
				? Path.Combine(Directory.GetCurrentDirectory(), ".prefs") : Environment.GetEnvironmentVariable("UNITY_PREFS_DIR");
			set { folder = value; data = null; }
		}
		static string FilePath => Path.Combine(Folder, "prefs.json");
		static Dictionary<string, string> Data => data ??= File.Exists(FilePath)
			? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
		static void Put(string key, string value)
		{
			if (value == null) Data.Remove(key); else Data[key] = value;
			Directory.CreateDirectory(Folder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
		}
		public static bool HasKey(string key) => Data.ContainsKey(key);
		public static void DeleteKey(string key) => Put(key, null);
		public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v.StartsWith("i:") ? int.Parse(v.Substring(2)) : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v.StartsWith("s:") ? v.Substring(2) : defaultValue;
		public static void SetInt(string key, int value) => Put(key, "i:" + value);
		public static void SetString(string key, string value) => Put(key, "s:" + value);
		/// <summary>
		/// Does nothing because Put already rewrites prefs.json on every change. In Unity, Save is
		/// the call that writes changed prefs to disk.
		/// </summary>
		public static void Save() { }
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, ChineseSimplified = 40, ChineseTraditional = 41 }

	public static class Application
	{
		/// <summary>
		/// Settable here and read from UNITY_SYSTEM_LANGUAGE, falling back to English if unset or
		/// unknown. internetReachability below is likewise a settable fixed value. In Unity both
		/// are read-only and reported by the device.
		/// </summary>
		public static SystemLanguage systemLanguage { get; set; } =
			Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE"), out SystemLanguage l) ? l : SystemLanguage.English;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = -1;
		public static string LastURL { get; set; }
		/// <summary>
		/// Only records the address in LastURL and prints it, where Unity opens it. LastURL has no
		/// Unity counterpart.
		/// </summary>
		public static void OpenURL(string url) { LastURL = url; Console.WriteLine("[OpenURL] " + url); }
		/// <summary>
		/// Only clears Engine.Running, where Unity's Quit ends the player.
		/// </summary>
		public static void Quit() => Engine.Running = false;
		public static void LoadLevel(int index) => Engine.pendingLevel = index;
		public static AsyncOperation LoadLevelAdditiveAsync(int index)
		{
			var op = new AsyncOperation();
			Engine.additive.Add((index, op));
			return op;
		}
	}

	// Writes to stderr and keeps every line in History.
	public static class Debug
	{
		public static readonly List<string> History = new List<string>();
		public static void Log(object message) => Write(message == null ? "Null" : message.ToString());
		public static void LogError(object message) => Write("Error: " + message);
		public static void LogException(Exception exception)
		{
			History.Add("Exception: " + exception.GetType().Name + ": " + exception.Message);
			Console.Error.WriteLine(exception);
		}
		static void Write(string s) { History.Add(s); Console.Error.WriteLine(s); }
	}
}
