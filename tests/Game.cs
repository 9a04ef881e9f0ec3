// A fresh scene for each test: a fresh prefs folder, a fixed seed, the scripts' static values
// reset, and the log kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class Game
{
	static Dictionary<FieldInfo, object> initial;
	public List<string> log = new List<string> ();
	public string prefs = Path.Combine (Path.GetTempPath (), "sniper-tests", Guid.NewGuid ().ToString ());

	public Game (bool behindCheck = false)
	{
		Start (behindCheck);
	}

	// A new run of the game on the same prefs folder.
	public void Start (bool behindCheck = false)
	{
		if (initial == null) {
			initial = typeof (GameData).Assembly.GetTypes ().SelectMany (t => t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				.Where (f => !f.IsLiteral && !f.IsInitOnly && !f.FieldType.IsSubclassOf (typeof (Delegate))).ToDictionary (f => f, f => f.GetValue (null));
		}
		foreach (KeyValuePair<FieldInfo, object> kv in initial) {
			kv.Key.SetValue (null, kv.Value is Array a ? a.Clone () : kv.Value);
		}
		Application.persistentDataPath = prefs;
		Engine.Log = log.Add;
		Load ();
		if (behindCheck) {
			Register ();
		}
	}

	public void Load ()
	{
		UnityEngine.Random.seed = 1;
		Scene.Load ();
		Engine.Frame ();
	}

	// What GameSniper.Start does after the package check, which the stand-in refuses.
	public void Register ()
	{
		GameSniper gs = Get<GameSniper> ("GameSniper");
		GameSniper.player = GameObject.Find ("_Player").transform;
		Messenger<int>.AddListener ("switchWeapon", gs.switchWeapon);
		Messenger.AddListener ("startGame", (Callback)Delegate.CreateDelegate (typeof (Callback), gs, "startGame"));
		Messenger.AddListener ("FailLevel", gs.FailLevel);
	}

	// Runs the commands and answers what the last one shows.
	public string Do (params string[] commands)
	{
		string shown = null;
		foreach (string c in commands) {
			shown = Commands.Run (c) ?? shown;
		}
		return shown;
	}

	public string Panels () { return Do ("show").Split ('\n') [1]; }
	public static T Get<T> (string name) where T : Component { return GameObject.Find (name).GetComponent<T> (); }
	public static string Text (string name) { return Get<UILabel> (name).text; }
	public static bool Playing (string clip) { return Engine.Live ().SelectMany (x => x.GetComponents<AudioSource> ()).Any (a => a.isPlaying && a.clip.name.StartsWith (clip)); }
	public bool Called (string android) { return log.Contains ("Android: " + android); }
	public string[] Errors () { return log.Where (l => l.StartsWith ("Exception") || l.StartsWith ("Error")).ToArray (); }
}
