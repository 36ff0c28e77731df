// The host's commands: frames, input, NGUI's messages and the physics engine's contacts, read one
// line at a time; each prints what it saw, and a line it cannot read or act on prints why.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Shell
{
	/// <summary>The active object of that name, with or without the "(Clone)" that Instantiate adds.</summary>
	public static GameObject Find(string name)
	{
		// Returns the first match in Host.Objects order, or null if none matches, so with nine
		// tiles named "Ground" the first one wins.
		return Host.Objects.FirstOrDefault(g => g.name == name || g.name == name + "(Clone)");
	}

	/// <summary>
	/// Uses the invariant culture so that "1.5" parses the same on any locale. Text that is not a
	/// number throws FormatException, which Run reports as "cannot read".
	/// </summary>
	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	public static void Run(string line)
	{
		// Runs of spaces count as one separator, and a blank line does nothing.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		try
		{
			// Both names are looked up before dispatch, and a missing one gives null. Commands
			// with three words report an unknown first name before any branch uses it.
			GameObject a = w.Length > 1 ? Find(w[1]) : null, b = w.Length > 2 ? Find(w[2]) : null;
			// A count of zero or less runs no frame.
			if (w[0] == "frames" && w.Length == 2) for (int i = int.Parse(w[1]); i > 0; i--) Host.Frame();
			else if (w[0] == "key" && w.Length == 1) Host.Key();
			else if (w[0] == "mouse" && w.Length == 4 && "down move up".Contains(w[1]))
				Host.Mouse(w[1] == "down", w[1] == "up", new Vector3(Number(w[2]), Number(w[3]), 0));
			else if (w[0] == "list" && w.Length == 1)
				foreach (GameObject g in Host.Objects) Console.WriteLine(g.name + " [" + g.tag + "] " + g.transform.position);
			else if (w[0] == "state" && w.Length == 1) State();
			else if ((w[0] == "press" || w[0] == "click" || w[0] == "contact") && w.Length == 3 && a == null) Console.WriteLine("no active object " + w[1]);
			else if (w[0] == "press" && (w[2] == "down" || w[2] == "up")) a.SendMessage("OnPress", w[2] == "down");
			else if (w[0] == "click") a.SendMessage(w[2]);
			else if (w[0] == "contact" && b == null) Console.WriteLine("no active object " + w[2]);
			else if (w[0] == "contact") Host.Contact(a, b);
			else Console.WriteLine("cannot read: " + line);
		}
		catch (FormatException) { Console.WriteLine("cannot read: " + line); }
	}

	static void State()
	{
		GameManager game = GameManager.Instance;
		Console.WriteLine("state " + game.mGameState + ", score " + GameManager.Score + ", coin " + GameManager.Coin + ", high score " + GameManager.HighScore);
		foreach (GameObject g in Host.Objects)
		{
			foreach (UILabel l in g.GetComponents<UILabel>()) Console.WriteLine("  label " + g.name + ": " + l.text);
			// Two decimals in the invariant culture, so a half-full bar prints 0.50.
			foreach (UISlider s in g.GetComponents<UISlider>()) Console.WriteLine("  slider " + g.name + ": " + s.sliderValue.ToString("0.00", CultureInfo.InvariantCulture));
			foreach (UISprite s in g.GetComponents<UISprite>()) Console.WriteLine("  sprite " + g.name + ": " + s.spriteName);
		}
	}
}
