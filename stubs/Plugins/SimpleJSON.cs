// Stand-in for SimpleJSON (Bunny83, the JSONClass/JSONData generation): JSON parser and writer.
// Values are kept as strings; a missing key reads as a lazy node that equals null and is created on write.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON) { return JSONNode.Parse(aJSON); }
	}

	public abstract class JSONNode
	{
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		public virtual JSONNode this[int aIndex] { get { return new JSONLazyCreator(this, null); } set { } }
		public virtual JSONNode this[string aKey] { get { return new JSONLazyCreator(this, aKey); } set { } }
		public virtual string Value { get { return ""; } set { } }
		public virtual int Count { get { return 0; } }
		public virtual IEnumerable<JSONNode> Childs { get { yield break; } }
		public virtual void Add(string aKey, JSONNode aItem) { }
		public void Add(JSONNode aItem) { Add(null, aItem); }
		public virtual JSONNode Remove(string aKey) { return null; }
		internal virtual bool IsNull { get { return false; } }
		internal virtual void SetValue(string v, bool raw) { }
		internal abstract void Write(StringBuilder sb);

		public int AsInt {
			get {
				int i; double d;
				if (int.TryParse(Value, NumberStyles.Integer, Inv, out i)) return i;
				// A value that is not a whole number falls back to a double cast here, so "2.7"
				// gives 2, while SimpleJSON's AsInt gives 0 for it.
				return double.TryParse(Value, NumberStyles.Float, Inv, out d) ? (int)d : 0;
			}
			set { SetValue(value.ToString(Inv), true); }
		}
		public float AsFloat {
			get { float f; return float.TryParse(Value, NumberStyles.Float, Inv, out f) ? f : 0f; }
			set { SetValue(value.ToString(Inv), true); }
		}
		public double AsDouble {
			get { double d; return double.TryParse(Value, NumberStyles.Float, Inv, out d) ? d : 0d; }
			set { SetValue(value.ToString(Inv), true); }
		}
		public bool AsBool {
			// Text that is neither true nor false reads as whether its number is non-zero, so
			// "abc" gives false here, while SimpleJSON's AsBool gives true for any non-empty text.
			get { bool b; return bool.TryParse(Value, out b) ? b : AsDouble != 0; }
			set { SetValue(value ? "true" : "false", true); }
		}
		public JSONArray AsArray { get { return this as JSONArray; } }
		public JSONClass AsObject { get { return this as JSONClass; } }

		public override string ToString() { var sb = new StringBuilder(); Write(sb); return sb.ToString(); }

		public static implicit operator JSONNode(string s) { return new JSONData(s); }
		public static implicit operator string(JSONNode d) { return (object)d == null || d.IsNull ? null : d.Value; }
		// Against a string (or null) a node compares by value; a missing key or JSON null equals null.
		public static bool operator ==(JSONNode a, string b) {
			bool aNull = (object)a == null || a.IsNull;
			if (b == null) return aNull;
			return !aNull && a is JSONData && a.Value == b;
		}
		public static bool operator !=(JSONNode a, string b) { return !(a == b); }
		/// <summary>
		/// SimpleJSON compares a node with any non-null object by reference only; here two plain
		/// values are equal when their text matches, and two nulls are equal.
		/// </summary>
		public static bool operator ==(JSONNode a, object b) {
			if (b == null || b is string) return a == (string)b;
			if (ReferenceEquals(a, b)) return true;
			var n = b as JSONNode;
			return (object)n != null && (object)a != null && (a.IsNull && n.IsNull || a is JSONData && n is JSONData && a.Value == n.Value);
		}
		public static bool operator !=(JSONNode a, object b) { return !(a == b); }

		static readonly Regex Number = new Regex(@"^-?(0|[1-9][0-9]*)(\.[0-9]+)?([eE][+-]?[0-9]+)?$");
		internal static bool IsLiteral(string s) { return s == "true" || s == "false" || Number.IsMatch(s); }

		internal static void Quote(StringBuilder sb, string s) {
			sb.Append('"');
			foreach (char c in s) {
				switch (c) {
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}

		// Empty text gives null, as in SimpleJSON; malformed text throws.
		public static JSONNode Parse(string aJSON) {
			int p = 0;
			if (aJSON == null || !Skip(aJSON, ref p)) return null;
			JSONNode n = ParseValue(aJSON, ref p);
			if (Skip(aJSON, ref p)) throw Error(aJSON, p);
			return n;
		}

		static Exception Error(string s, int p) { return new FormatException("JSON Parse: unexpected " + (p < s.Length ? "'" + s[p] + "'" : "end") + " at " + p); }

		static bool Skip(string s, ref int p) {
			while (p < s.Length && char.IsWhiteSpace(s[p])) p++;
			return p < s.Length;
		}

		static void Expect(string s, ref int p, char c) {
			if (!Skip(s, ref p) || s[p] != c) throw Error(s, p);
			p++;
		}

		static JSONNode ParseValue(string s, ref int p) {
			if (!Skip(s, ref p)) throw Error(s, p);
			char c = s[p];
			if (c == '{') {
				var o = new JSONClass();
				p++;
				if (Skip(s, ref p) && s[p] == '}') { p++; return o; }
				while (true) {
					if (!Skip(s, ref p) || s[p] != '"') throw Error(s, p);
					string key = ParseString(s, ref p);
					Expect(s, ref p, ':');
					o.Add(key, ParseValue(s, ref p));
					if (!Skip(s, ref p)) throw Error(s, p);
					if (s[p++] == '}') return o;
					if (s[p - 1] != ',') throw Error(s, p - 1);
				}
			}
			if (c == '[') {
				var a = new JSONArray();
				p++;
				if (Skip(s, ref p) && s[p] == ']') { p++; return a; }
				while (true) {
					a.Add(ParseValue(s, ref p));
					if (!Skip(s, ref p)) throw Error(s, p);
					if (s[p++] == ']') return a;
					if (s[p - 1] != ',') throw Error(s, p - 1);
				}
			}
			if (c == '"') return new JSONData(ParseString(s, ref p));
			int start = p;
			while (p < s.Length && ",:]}[{\"".IndexOf(s[p]) < 0 && !char.IsWhiteSpace(s[p])) p++;
			string tok = s.Substring(start, p - start);
			// An unquoted null becomes a null value here, while SimpleJSON's parser keeps unquoted
			// tokens, null among them, as text.
			if (tok == "null") return new JSONData(null);
			if (!IsLiteral(tok)) throw Error(s, start);
			var d = new JSONData(null);
			d.SetValue(tok, true);
			return d;
		}

		static string ParseString(string s, ref int p) {
			var sb = new StringBuilder();
			p++;
			while (true) {
				if (p >= s.Length) throw Error(s, p);
				char c = s[p++];
				if (c == '"') return sb.ToString();
				if (c != '\\') { sb.Append(c); continue; }
				if (p >= s.Length) throw Error(s, p);
				c = s[p++];
				switch (c) {
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u':
						if (p + 4 > s.Length) throw Error(s, p);
						sb.Append((char)int.Parse(s.Substring(p, 4), NumberStyles.HexNumber));
						p += 4;
						break;
					default: sb.Append(c); break;
				}
			}
		}
	}

	public class JSONData : JSONNode
	{
		string m_Data;
		bool m_Raw;
		public JSONData(string aData) { m_Data = aData; }
		public JSONData(int aData) { AsInt = aData; }
		public JSONData(float aData) { AsFloat = aData; }
		public JSONData(double aData) { AsDouble = aData; }
		public JSONData(bool aData) { AsBool = aData; }
		public override string Value { get { return m_Data ?? ""; } set { m_Data = value; m_Raw = false; } }
		internal override bool IsNull { get { return m_Data == null; } }
		internal override void SetValue(string v, bool raw) { m_Data = v; m_Raw = raw && IsLiteral(v); }
		/// <summary>
		/// Numbers and booleans set through the As setters, or parsed bare, are written without
		/// quotes here, while SimpleJSON writes every value as a quoted string.
		/// </summary>
		internal override void Write(StringBuilder sb) {
			if (m_Data == null) sb.Append("null");
			else if (m_Raw) sb.Append(m_Data);
			else Quote(sb, m_Data);
		}
	}

	public class JSONClass : JSONNode
	{
		readonly OrderedDictionary<string, JSONNode> m_Dict = new OrderedDictionary<string, JSONNode>();

		public override JSONNode this[string aKey] {
			get { JSONNode n; return aKey != null && m_Dict.TryGetValue(aKey, out n) ? n : new JSONLazyCreator(this, aKey); }
			set { Add(aKey, value); }
		}
		public override JSONNode this[int aIndex] {
			// An index outside the entries gives a lazy node here, while SimpleJSON's object
			// returns null for it.
			get { return aIndex >= 0 && aIndex < m_Dict.Count ? m_Dict.GetAt(aIndex).Value : new JSONLazyCreator(this, null); }
			set { if (aIndex >= 0 && aIndex < m_Dict.Count) m_Dict.SetAt(aIndex, value ?? new JSONData(null)); else Add(null, value); }
		}
		public override int Count { get { return m_Dict.Count; } }
		public override IEnumerable<JSONNode> Childs { get { return m_Dict.Values; } }
		/// <summary>
		/// Only a null key gets a generated one here, while SimpleJSON also gives an empty key a
		/// generated one.
		/// </summary>
		public override void Add(string aKey, JSONNode aItem) { m_Dict[aKey ?? Guid.NewGuid().ToString()] = aItem ?? new JSONData(null); }
		public override JSONNode Remove(string aKey) {
			JSONNode n;
			return m_Dict.Remove(aKey, out n) ? n : null;
		}
		// The project's addition: the key of the i-th entry, in insertion order.
		public string getKeyAt(int aIndex) { return m_Dict.GetAt(aIndex).Key; }
		internal override void Write(StringBuilder sb) {
			sb.Append('{');
			foreach (var kv in m_Dict) {
				if (sb[sb.Length - 1] != '{') sb.Append(',');
				Quote(sb, kv.Key);
				sb.Append(':');
				kv.Value.Write(sb);
			}
			sb.Append('}');
		}
	}

	public class JSONArray : JSONNode
	{
		readonly List<JSONNode> m_List = new List<JSONNode>();

		public override JSONNode this[int aIndex] {
			get { return aIndex >= 0 && aIndex < m_List.Count ? m_List[aIndex] : new JSONLazyCreator(this, null); }
			set { if (aIndex >= 0 && aIndex < m_List.Count) m_List[aIndex] = value ?? new JSONData(null); else Add(null, value); }
		}
		public override int Count { get { return m_List.Count; } }
		public override IEnumerable<JSONNode> Childs { get { return m_List; } }
		public override void Add(string aKey, JSONNode aItem) { m_List.Add(aItem ?? new JSONData(null)); }
		internal override void Write(StringBuilder sb) {
			sb.Append('[');
			for (int i = 0; i < m_List.Count; i++) {
				if (i > 0) sb.Append(',');
				m_List[i].Write(sb);
			}
			sb.Append(']');
		}
	}

	// What a missing key or index reads as: equals null, reads as 0/""; writing through it adds the
	// value (or the object/array that holds it) to its parent.
	internal class JSONLazyCreator : JSONNode
	{
		readonly JSONNode m_Node;
		readonly string m_Key;
		JSONNode m_Made;

		public JSONLazyCreator(JSONNode aNode, string aKey) { m_Node = aNode; m_Key = aKey; }

		JSONNode Make(JSONNode n) {
			if (m_Made == null) { m_Made = n; m_Node.Add(m_Key, n); }
			return m_Made;
		}
		public override JSONNode this[int aIndex] {
			get { return m_Made != null ? m_Made[aIndex] : new JSONLazyCreator(this, null); }
			set { Make(new JSONArray())[aIndex] = value; }
		}
		public override JSONNode this[string aKey] {
			get { return m_Made != null ? m_Made[aKey] : new JSONLazyCreator(this, aKey); }
			set { Make(new JSONClass())[aKey] = value; }
		}
		public override string Value { get { return m_Made != null ? m_Made.Value : ""; } set { Make(new JSONData(null)).Value = value; } }
		public override int Count { get { return m_Made != null ? m_Made.Count : 0; } }
		public override IEnumerable<JSONNode> Childs { get { return m_Made != null ? m_Made.Childs : base.Childs; } }
		public override void Add(string aKey, JSONNode aItem) { Make(aKey == null ? new JSONArray() : new JSONClass()).Add(aKey, aItem); }
		public override JSONNode Remove(string aKey) { return m_Made != null ? m_Made.Remove(aKey) : null; }
		internal override bool IsNull { get { return m_Made == null || m_Made.IsNull; } }
		internal override void SetValue(string v, bool raw) { Make(new JSONData(null)).SetValue(v, raw); }
		internal override void Write(StringBuilder sb) { if (m_Made != null) m_Made.Write(sb); else sb.Append("null"); }
	}
}
