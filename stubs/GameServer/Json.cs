// Stand-in for the game's servers: a small JSON reader/writer (objects are Dictionary<string,object>,
// arrays List<object>, numbers long or double).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace GameServer
{
	public static class Json
	{
		public static object Parse(string s)
		{
			int i = 0;
			try { return Value(s, ref i); } catch { return null; }
		}

		static void Ws(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

		static object Value(string s, ref int i)
		{
			Ws(s, ref i);
			char c = s[i];
			if (c == '{')
			{
				var d = new Dictionary<string, object>();
				i++; Ws(s, ref i);
				if (s[i] == '}') { i++; return d; }
				while (true)
				{
					Ws(s, ref i);
					string k = Str(s, ref i);
					Ws(s, ref i); i++;
					d[k] = Value(s, ref i);
					Ws(s, ref i);
					if (s[i++] == '}') return d;
				}
			}
			if (c == '[')
			{
				var l = new List<object>();
				i++; Ws(s, ref i);
				if (s[i] == ']') { i++; return l; }
				while (true)
				{
					l.Add(Value(s, ref i));
					Ws(s, ref i);
					if (s[i++] == ']') return l;
				}
			}
			if (c == '"') return Str(s, ref i);
			if (string.CompareOrdinal(s, i, "true", 0, 4) == 0) { i += 4; return true; }
			if (string.CompareOrdinal(s, i, "false", 0, 5) == 0) { i += 5; return false; }
			if (string.CompareOrdinal(s, i, "null", 0, 4) == 0) { i += 4; return null; }
			int st = i;
			while (i < s.Length && "+-.eE0123456789".IndexOf(s[i]) >= 0) i++;
			string n = s.Substring(st, i - st);
			long lv;
			if (long.TryParse(n, NumberStyles.Integer, CultureInfo.InvariantCulture, out lv)) return lv;
			return double.Parse(n, CultureInfo.InvariantCulture);
		}

		static string Str(string s, ref int i)
		{
			var sb = new StringBuilder();
			i++;
			while (s[i] != '"')
			{
				char c = s[i++];
				if (c != '\\') { sb.Append(c); continue; }
				c = s[i++];
				switch (c)
				{
					case 'n': sb.Append('\n'); break;
					case 't': sb.Append('\t'); break;
					case 'r': sb.Append('\r'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u': sb.Append((char)Convert.ToInt32(s.Substring(i, 4), 16)); i += 4; break;
					default: sb.Append(c); break;
				}
			}
			i++;
			return sb.ToString();
		}

		public static string Write(object o)
		{
			var sb = new StringBuilder();
			Write(sb, o);
			return sb.ToString();
		}

		static void Write(StringBuilder sb, object o)
		{
			if (o == null) sb.Append("null");
			else if (o is string s)
			{
				sb.Append('"');
				foreach (char c in s)
				{
					if (c == '"' || c == '\\') sb.Append('\\').Append(c);
					else if (c == '\n') sb.Append("\\n");
					else if (c == '\r') sb.Append("\\r");
					else if (c == '\t') sb.Append("\\t");
					else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
					else sb.Append(c);
				}
				sb.Append('"');
			}
			else if (o is bool b) sb.Append(b ? "true" : "false");
			else if (o is IDictionary d)
			{
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry e in d)
				{
					if (!first) sb.Append(',');
					first = false;
					Write(sb, e.Key.ToString());
					sb.Append(':');
					Write(sb, e.Value);
				}
				sb.Append('}');
			}
			else if (o is IEnumerable l)
			{
				sb.Append('[');
				bool first = true;
				foreach (object e in l)
				{
					if (!first) sb.Append(',');
					first = false;
					Write(sb, e);
				}
				sb.Append(']');
			}
			else if (o is Enum) Write(sb, o.ToString());
			else sb.Append(Convert.ToString(o, CultureInfo.InvariantCulture));
		}
	}
}
