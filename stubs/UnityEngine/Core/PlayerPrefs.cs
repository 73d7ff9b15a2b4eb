// Stand-in for Unity's PlayerPrefs: values kept in the file PlayerPrefs.txt under the persistent folder,
// one "kind key value" line each (key and value URL-escaped); read on first use, written on each Set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values;

		static string FilePath
		{
			get { return Path.Combine(Engine.PersistentDataPath, "PlayerPrefs.txt"); }
		}

		static Dictionary<string, object> Values()
		{
			if (values != null)
				return values;
			values = new Dictionary<string, object>();
			if (File.Exists(FilePath))
			{
				foreach (string line in File.ReadAllLines(FilePath))
				{
					string[] parts = line.Split(' ');
					string value = Uri.UnescapeDataString(parts[2]);
					values[Uri.UnescapeDataString(parts[1])] = parts[0] == "int" ? (object)int.Parse(value, CultureInfo.InvariantCulture) : value;
				}
			}
			return values;
		}

		static void Set(string key, object value)
		{
			Values()[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in values)
				lines.Add((pair.Value is int ? "int " : "string ") + Uri.EscapeDataString(pair.Key) + " " + Uri.EscapeDataString(Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));
			// Each Set rewrites the whole file at once, but Unity keeps changes in memory until
			// PlayerPrefs.Save or the application quits.
			File.WriteAllLines(FilePath, lines);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return Values().TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			object value;
			return Values().TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}
	}
}
