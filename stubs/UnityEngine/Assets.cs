// Stand-in for UnityEngine's Resources (text files from the game's Resources folder + objects the host registers),
// TextAsset, PlayerPrefs (a file under Application.persistentDataPath), Application, AndroidJavaObject (answers
// java.util.Locale from this machine's LANG), QualitySettings and SystemInfo.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes, string name) { data = bytes; this.name = name; }
		public byte[] bytes { get { return data; } }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		/// <summary>Folder of the game's Resources files (default: Resources beside the running assembly).</summary>
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>(StringComparer.OrdinalIgnoreCase);
		static readonly string[] textExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt" };

		/// <summary>Stand-in only: makes an object (prefab, sprite, clip...) loadable under a Resources path.</summary>
		public static void Register(string path, Object obj) { registered[path] = obj; }
		internal static void Reset() { registered.Clear(); texts.Clear(); }

		/// <summary>
		/// Only registered objects and text files can be loaded; any other asset path gives null
		/// here, whereas Unity loads every asset type kept under a Resources folder.
		/// </summary>
		public static Object Load(string path)
		{
			if (registered.TryGetValue(path, out Object o)) return o;
			return LoadText(path);
		}
		public static T Load<T>(string path) where T : Object { return Convert<T>(Load(path)); }

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string prefix = path.TrimEnd('/');
			bool Under(string p) { return prefix.Length == 0 || p.StartsWith(prefix + "/", StringComparison.OrdinalIgnoreCase) || string.Equals(p, prefix, StringComparison.OrdinalIgnoreCase); }
			var found = registered.Where(kv => Under(kv.Key)).OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv => Convert<T>(kv.Value));
			string dir = Path.Combine(Root, prefix);
			// Files on disk are added only when T can hold a TextAsset, so other types come only
			// from Register, while Unity returns every asset of type T in the folder.
			if (typeof(T).IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir))
				found = found.Concat(Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
					.Where(f => textExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
					.Select(f => Convert<T>(LoadText(Path.ChangeExtension(Path.GetRelativePath(Root, f), null).Replace('\\', '/')))));
			return found.Where(o => o != null).ToArray();
		}

		static T Convert<T>(Object o) where T : Object
		{
			if (o is GameObject g && typeof(Component).IsAssignableFrom(typeof(T))) return g.GetComponent<T>();
			return o as T;
		}

		static TextAsset LoadText(string path)
		{
			if (texts.TryGetValue(path, out TextAsset t)) return t;
			string dir = Path.GetDirectoryName(Path.Combine(Root, path)), stem = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault(f =>
				string.Equals(Path.GetFileNameWithoutExtension(f), stem, StringComparison.OrdinalIgnoreCase) && textExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()));
			if (file == null) return null;
			return texts[path] = new TextAsset(File.ReadAllBytes(file), Path.GetFileNameWithoutExtension(file));
		}
	}

	/// <summary>Kept in "PlayerPrefs.txt" under Application.persistentDataPath, written on every change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> data;
		static string loadedFrom;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, object> Entries
		{
			get
			{
				if (data != null && loadedFrom == FilePath) return data;
				data = new Dictionary<string, object>();
				loadedFrom = FilePath;
				if (File.Exists(loadedFrom))
					foreach (string line in File.ReadAllLines(loadedFrom))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Unescape(p[1]), v = Unescape(p[2]);
						data[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
					}
				return data;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		internal static void Reset() { data = null; loadedFrom = null; }
		static void Set(string key, object v) { Entries[key] = v; Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0) { return Entries.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Entries.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Entries.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void DeleteAll() { Entries.Clear(); Save(); }
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllLines(FilePath, Entries.OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv =>
				(kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Escape(kv.Key) + "\t" +
				Escape(kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
		}
	}

	public enum RuntimePlatform { Android = 11 }

	public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Portuguese = 28, Spanish = 34, Turkish = 37, Unknown = 42 }

	public static class Application
	{
		/// <summary>Folder of PlayerPrefs and save files; env FOODTRUCK_DATA, else ./save. Settable (host, tests).</summary>
		public static string persistentDataPath = Environment.GetEnvironmentVariable("FOODTRUCK_DATA") ?? Path.Combine(Directory.GetCurrentDirectory(), "save");
		public static bool isPlaying { get { return true; } }
		/// <summary>The host plays the game's Android player.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>Stand-in only: true once Quit was called; the host ends then.</summary>
		public static bool quitRequested { get; private set; }
		public static void Quit() { quitRequested = true; }

		static SystemLanguage? languageOverride;
		/// <summary>From LC_ALL/LANG (de, es, it, fr, pt, tr...; else English). Settable for tests.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				if (languageOverride != null) return languageOverride.Value;
				switch (Locale.Language)
				{
					case "de": return SystemLanguage.German;
					case "es": return SystemLanguage.Spanish;
					case "it": return SystemLanguage.Italian;
					case "fr": return SystemLanguage.French;
					case "pt": return SystemLanguage.Portuguese;
					case "tr": return SystemLanguage.Turkish;
					default: return SystemLanguage.English;
				}
			}
			set { languageOverride = value; }
		}
		internal static void Reset() { quitRequested = false; languageOverride = null; }
	}

	/// <summary>This machine's locale from LC_ALL or LANG ("pt_BR.UTF-8" → pt, BR).</summary>
	internal static class Locale
	{
		static string Raw
		{
			get
			{
				string v = Environment.GetEnvironmentVariable("LC_ALL");
				return string.IsNullOrEmpty(v) ? Environment.GetEnvironmentVariable("LANG") ?? "" : v;
			}
		}
		internal static string Language { get { return Raw.Split('.', '@')[0].Split('_')[0].ToLowerInvariant(); } }
		internal static string Country { get { string[] p = Raw.Split('.', '@')[0].Split('_'); return p.Length > 1 ? p[1].ToUpperInvariant() : ""; } }
		internal static readonly Dictionary<string, string> Countries = new Dictionary<string, string>
		{
			{ "BR", "Brazil" }, { "PT", "Portugal" }, { "DE", "Germany" }, { "AT", "Austria" }, { "CH", "Switzerland" }, { "FR", "France" },
			{ "IT", "Italy" }, { "ES", "Spain" }, { "MX", "Mexico" }, { "TR", "Turkey" }, { "US", "United States" }, { "GB", "United Kingdom" },
		};
	}

	/// <summary>Answers only java.util.Locale (getDefault, ENGLISH, getDisplayCountry, getCountry, getLanguage).</summary>
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;
		readonly string language, country;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			if (className == "java.util.Locale" && args.Length > 0) { language = args[0] + ""; country = args.Length > 1 ? args[1] + "" : ""; }
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			if (className == "java.util.Locale" && language != null)
				switch (methodName)
				{
					case "getDisplayCountry": return (ReturnType)(object)(Locale.Countries.TryGetValue(country, out string c) ? c : country);
					case "getCountry": return (ReturnType)(object)country;
					case "getLanguage": return (ReturnType)(object)language;
				}
			// Any other class, method or field throws NotSupportedException in this stub, where
			// Unity would call into Java.
			throw new NotSupportedException("AndroidJavaObject stand-in: " + className + "." + methodName);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			if (className == "java.util.Locale" && methodName == "getDefault")
				return (ReturnType)(object)new AndroidJavaObject("java.util.Locale", Locale.Language.Length > 0 && Locale.Language != "c" && Locale.Language != "posix" ? Locale.Language : "en", Locale.Country);
			throw new NotSupportedException("AndroidJavaObject stand-in: static " + className + "." + methodName);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (className == "java.util.Locale")
				switch (fieldName)
				{
					case "ENGLISH": return (FieldType)(object)new AndroidJavaObject("java.util.Locale", "en", "");
				}
			throw new NotSupportedException("AndroidJavaObject stand-in: static field " + className + "." + fieldName);
		}

		/// <summary>
		/// Does nothing here; Unity's Dispose releases the Java object reference.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class QualitySettings
	{
		static int level = 2;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = Mathf.Clamp(index, 0, 5); }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Fixed at 1024 here; Unity reports the device's graphics memory in megabytes.
		/// </summary>
		public static int graphicsMemorySize { get { return 1024; } }
		/// <summary>
		/// Taken from the memory the .NET garbage collector may use, not from the device's RAM as
		/// Unity's value is.
		/// </summary>
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
	}
}
