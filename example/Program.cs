// The start: loads the scene, runs the engine's frames and reads the player's commands from
// standard input, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Commands
{
	/// <summary>
	/// Finds a named object and logs when there is none; the ?. calls in Run then skip the command
	/// quietly, and the frame after it still runs.
	/// </summary>
	static GameObject Active (string name)
	{
		GameObject go = GameObject.Find (name);
		if (go == null) {
			Debug.Log ("No active " + name);
		}
		return go;
	}

	/// <summary>
	/// Invariant culture reads "0.5" the same on any locale; text that is not a number throws
	/// FormatException out of Run and Main.
	/// </summary>
	static float Number (string s) { return float.Parse (s, CultureInfo.InvariantCulture); }

	// Runs one command and answers what it shows, or null.
	public static string Run (string line)
	{
		// At most three parts, so the last keeps its spaces: "type DefenseInput hello there" gives
		// type, DefenseInput and "hello there".
		string[] w = line.Trim ().Split (' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) {
			return null;
		}
		// Only verbs that act on a named object look it up, tested as a substring of this list.
		GameObject go = w.Length > 1 && "click press release slide type".Contains (w [0]) ? Active (w [1]) : null;
		switch (w [0]) {
		case "click":
			go?.SendMessage ("OnClick", SendMessageOptions.DontRequireReceiver);
			break;
		case "press":
			go?.SendMessage ("OnPress", true, SendMessageOptions.DontRequireReceiver);
			break;
		// One release both ends a press and clicks.
		case "release":
			go?.SendMessage ("OnPress", false, SendMessageOptions.DontRequireReceiver);
			go?.SendMessage ("OnClick", SendMessageOptions.DontRequireReceiver);
			break;
		case "slide":
			go?.GetComponent<UISlider> ().sliderValue = Number (w [2]);
			break;
		case "type":
			go?.GetComponent<UIInput> ().label.text = w.Length > 2 ? w [2] : "";
			break;
		case "key":
			// The key is held for every frame of Engine.Run, and Input clears its down state after
			// the first frame; "key escape 0.1" runs 5 frames of 0.02 s, and no seconds gives one
			// frame.
			Input.SetKey (w [1], true);
			Engine.Run (w.Length > 2 ? Number (w [2]) : Engine.step);
			Input.SetKey (w [1], false);
			break;
		case "drag":
			// Starts at the screen centre; DY is cut at its first space because w[2] holds the
			// rest of the line.
			Vector3 from = new Vector3 (Screen.width / 2, Screen.height / 2, 0), by = new Vector3 (Number (w [1]), Number (w [2].Split (' ') [0]), 0);
			// Six held frames at 0, 1/5 up to 5/5 of the way, so "drag 50 0" moves 10 pixels a
			// frame; the release is seen by the frame after the switch.
			for (int i = 0; i <= 5; i++) {
				Input.SetMouse (true, from + by * (i / 5f));
				Engine.Frame ();
			}
			Input.SetMouse (false, from + by);
			break;
		case "wait":
			Engine.Run (Number (w [1]));
			return null;
		case "show":
			return Show ();
		case "quit":
			Engine.quit = true;
			return null;
		default:
			return "Commands: click NAME, press NAME, release NAME, slide NAME VALUE, type NAME TEXT, key K [SECONDS], drag DX DY, wait SECONDS, show, quit";
		}
		// Each acting command is followed by one frame so the scripts run once after it; wait,
		// show and quit return before this.
		Engine.Frame ();
		return null;
	}

	// The state, the active panels and each active label's text.
	public static string Show ()
	{
		GameObject[] live = Engine.Live ().ToArray ();
		StringBuilder sb = new StringBuilder ();
		sb.AppendLine ("state: " + GameData.gameState);
		sb.AppendLine ("panels: " + string.Join (" ", live.Where (g => g.name.EndsWith ("Panel")).Select (g => g.name)));
		foreach (UILabel l in live.SelectMany (g => g.GetComponents<UILabel> ()).Where (l => l.text != "")) {
			sb.AppendLine (l.name + ": " + l.text);
		}
		// TrimEnd drops the last line break; with no labels, the answer ends after the panels
		// line.
		return sb.ToString ().TrimEnd ();
	}
}

public static class Program
{
	public static void Main ()
	{
		Scene.Load ();
		// One frame before the first command, so every script has had its first Update.
		Engine.Frame ();
		string line;
		// Stops on quit, from the quit command or Application.Quit, or at the end of input.
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			string shown = Commands.Run (line);
			if (shown != null) {
				Console.WriteLine (shown);
			}
		}
	}
}
