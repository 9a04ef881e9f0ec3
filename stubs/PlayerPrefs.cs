// Stand-in for PreviewLabs.PlayerPrefs: int, float, bool and long values by key, kept in a plain
// text file in Application.persistentDataPath that Flush writes and the first use reads back.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string> ();
					if (File.Exists (FilePath)) {
						foreach (string line in File.ReadAllLines (FilePath)) {
							string[] kv = line.Split ('\t');
							values [kv [0]] = kv [1];
						}
					}
				}
				return values;
			}
		}

		// The next use reads the file again, as a new run of the game does.
		internal static void Reload () { values = null; }

		public static bool HasKey (string key) { return Values.ContainsKey (key); }
		public static void SetInt (string key, int value) { Values [key] = value.ToString (CultureInfo.InvariantCulture); }
		public static void SetFloat (string key, float value) { Values [key] = value.ToString ("R", CultureInfo.InvariantCulture); }
		public static void SetBool (string key, bool value) { Values [key] = value.ToString (); }
		public static void SetLong (string key, long value) { Values [key] = value.ToString (CultureInfo.InvariantCulture); }
		public static int GetInt (string key) { return HasKey (key) ? int.Parse (Values [key], CultureInfo.InvariantCulture) : 0; }
		public static float GetFloat (string key) { return HasKey (key) ? float.Parse (Values [key], CultureInfo.InvariantCulture) : 0; }
		public static bool GetBool (string key) { return HasKey (key) && bool.Parse (Values [key]); }
		public static long GetLong (string key) { return HasKey (key) ? long.Parse (Values [key], CultureInfo.InvariantCulture) : 0; }

		public static void Flush ()
		{
			Directory.CreateDirectory (Application.persistentDataPath);
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, string> kv in Values) {
				lines.Add (kv.Key + "\t" + kv.Value);
			}
			File.WriteAllLines (FilePath, lines);
		}
	}
}
