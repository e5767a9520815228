// Stand-in for PreviewLabs.PlayerPrefs: values kept in memory, read from a plain text file
// (key<TAB>value a line) under Application.persistentDataPath on first use,
// and written to it on Flush. A missing key gives the default passed in.
using System.Collections.Generic;
using System.IO;

namespace PreviewLabs
{
	/// <summary>
	/// Every getter and setter goes through Values(), which reloads from the file whenever
	/// persistentDataPath changes, so values set but not flushed under the old folder are lost and
	/// each data folder sees only its own saved keys.
	/// </summary>
	public static class PlayerPrefs
	{
		public const string FILE_NAME = "PlayerPrefs.txt";

		static Dictionary<string, string> values;
		static string loaded_from;

		static string FilePath { get { return Path.Combine(UnityEngine.Application.persistentDataPath, FILE_NAME); } }

		static Dictionary<string, string> Values()
		{
			if (values == null || loaded_from != FilePath)
			{
				values = new Dictionary<string, string>();
				loaded_from = FilePath;
				if (File.Exists(loaded_from))
				{
					foreach (string line in File.ReadAllLines(loaded_from))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0)
							values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				}
			}
			return values;
		}

		static string Get(string key)
		{
			string s;
			return Values().TryGetValue(key, out s) ? s : null;
		}

		public static int GetInt(string key, int default_value)
		{
			int v;
			return int.TryParse(Get(key), out v) ? v : default_value;
		}

		public static long GetLong(string key, long default_value)
		{
			long v;
			return long.TryParse(Get(key), out v) ? v : default_value;
		}

		public static bool GetBool(string key, bool default_value)
		{
			bool v;
			return bool.TryParse(Get(key), out v) ? v : default_value;
		}

		public static string GetString(string key, string default_value)
		{
			string s = Get(key);
			return s != null ? s : default_value;
		}

		public static void SetInt(string key, int value) { Values()[key] = value.ToString(); }
		public static void SetLong(string key, long value) { Values()[key] = value.ToString(); }
		public static void SetBool(string key, bool value) { Values()[key] = value.ToString(); }
		public static void SetString(string key, string value) { Values()[key] = value; }

		public static void Flush()
		{
			Directory.CreateDirectory(UnityEngine.Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values())
				lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(FilePath, lines);
		}
	}
}
