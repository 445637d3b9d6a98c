// Stand-in for Unity 4's engine (UnityEngine): PlayerPrefs, kept in <persistentDataPath>/PlayerPrefs.txt (one
// "key<TAB>type<TAB>value" line each), written on every Set and Delete.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		static Dictionary<string, object> s_values;
		static string s_file;
		static readonly object s_lock = new object();

		internal static void Reload() { lock (s_lock) s_values = null; }

		static Dictionary<string, object> Values()
		{
			string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
			if (s_values != null && file == s_file) return s_values;
			s_file = file;
			s_values = new Dictionary<string, object>();
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
				{
					string[] p = line.Split('\t');
					if (p.Length < 3) continue;
					string v = Unescape(string.Join("\t", p, 2, p.Length - 2));
					if (p[1] == "i") s_values[Unescape(p[0])] = int.Parse(v, CultureInfo.InvariantCulture);
					else if (p[1] == "f") s_values[Unescape(p[0])] = float.Parse(v, CultureInfo.InvariantCulture);
					else s_values[Unescape(p[0])] = v;
				}
			return s_values;
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 >= s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		/// <summary>
		/// Unity keeps changes in memory and writes them to disk only on PlayerPrefs.Save or when
		/// the application quits.
		/// </summary>
		static void Set(string key, object value) { lock (s_lock) { Values()[key] = value; Write(); } }
		static object Get(string key) { lock (s_lock) { Values().TryGetValue(key, out object v); return v; } }

		static void Write()
		{
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in s_values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				b.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(v)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(s_file));
			File.WriteAllText(s_file, b.ToString(), new UTF8Encoding(false));
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return Get(key) is int i ? i : 0; }
		public static float GetFloat(string key) { return Get(key) is float f ? f : 0f; }
		public static string GetString(string key) { return Get(key) is string s ? s : ""; }
		public static bool HasKey(string key) { return Get(key) != null; }
		public static void DeleteKey(string key) { lock (s_lock) { if (Values().Remove(key)) Write(); } }
	}
}
