/*
 * The text table of the current language: "key=value" lines from a language file under
 * Resources/Text/ (a "\n" in a value is a line break, lines starting with '#' are comments).
 * A key the table lacks reads as the key itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TextLocalization
{
	/// <summary>
	/// One dialog line for DialogWindow: its text and what to call when it closes.
	/// </summary>
	public class DialogData
	{
		public string content;
		public GenericCallback<bool> callback;

		public DialogData(string _content, GenericCallback<bool> _callback)
		{
			content = _content;
			callback = _callback;
		}
	}

	public static class Language
	{
		static Dictionary<string, string> table = new Dictionary<string, string>();

		public static string text(string key)
		{
			string value;
			if (key != null && table.TryGetValue(key, out value))
				return value;
			return key;
		}

		/// <summary>
		/// The text of key with the text of arg in its {0}. A text with no {0} (a breed) takes arg as
		/// its variant, in the language's "variant" form: {0} the text, {1} the variant's ("Old Jacob").
		/// </summary>
		public static string text(string key, string arg)
		{
			string value;
			if (key != null && table.TryGetValue(key, out value) && !value.Contains("{0}"))
				return string.Format(text("variant"), value, text(arg));
			return text(new string[] { key, arg });
		}

		/// <summary>
		/// The text of keys[0] with the texts of the other keys in its {0}, {1}, ...
		/// </summary>
		public static string text(string[] keys)
		{
			object[] args = new object[keys.Length - 1];
			for (int i = 1; i < keys.Length; i++)
				args[i - 1] = text(keys[i]);
			try
			{
				return string.Format(text(keys[0]), args);
			}
			catch (FormatException)
			{
				return text(keys[0]);
			}
		}

		/// <summary>
		/// A countdown: h:mm:ss, or m:ss under an hour.
		/// </summary>
		public static string timer(int seconds)
		{
			if (seconds < 0)
				seconds = 0;
			if (seconds >= 3600)
				return string.Format("{0}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
			return string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
		}

		/// <summary>
		/// A length of time in days, hours, minutes and seconds, leaving out the zero parts.
		/// </summary>
		public static string duration(int seconds)
		{
			string[] units = { "day", "hour", "minute", "second" };
			int[] parts = { seconds / 86400, seconds / 3600 % 24, seconds / 60 % 60, seconds % 60 };
			List<string> result = new List<string>();
			for (int i = 0; i < parts.Length; i++)
				if (parts[i] > 0)
					result.Add(parts[i] + text(units[i]));
			return result.Count == 0 ? "0" + text("second") : string.Join(" ", result.ToArray());
		}

		public static DialogData dialog(string key)
		{
			return new DialogData(text(key), null);
		}

		public static DialogData dialog(string key, GenericCallback<bool> callback)
		{
			return new DialogData(text(key), callback);
		}

		public static DialogData dialog(string key, string arg1, GenericCallback<bool> callback)
		{
			return new DialogData(text(new string[] { key, arg1 }), callback);
		}

		public static DialogData dialog(string key, string arg1, string arg2, GenericCallback<bool> callback)
		{
			return new DialogData(text(new string[] { key, arg1, arg2 }), callback);
		}

		public static void setLanguage(string languageFileText)
		{
			table.Clear();
			appendLanguage(languageFileText);
		}

		/// <summary>
		/// Adds the entries of a language file's text, replacing those with the same key.
		/// </summary>
		public static void appendLanguage(string languageFileText)
		{
			if (languageFileText == null)
				return;
			foreach (string line in languageFileText.Split('\n'))
			{
				int eq = line.IndexOf('=');
				if (eq <= 0 || line.StartsWith("#"))
					continue;
				table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}

		public static void loadFromResources(string path)
		{
			TextAsset asset = (TextAsset)Resources.Load(path);
			setLanguage(asset != null ? asset.text : null);
		}
	}
}
