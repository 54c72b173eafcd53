// The start: a short example program that does the engine's and the scene's part for src/main.cs.
// No scene file is written: Build creates the objects the scene would hand to main and sends the
// engine's first messages; Main turns each typed command into a press of the scene's button, runs
// one frame and prints what the screen shows.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scene {
	static readonly string[] rows = { "JACKS OR BETTER", "TWO PAIR", "THREE OF A KIND", "STRAIGHT", "FLUSH", "FULL HOUSE", "FOUR OF A KIND", "STRAIGHT FLUSH", "ROYAL FLUSH" };
	static readonly string[] faces = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };

	static T[] Make<T> (bool shown, params string[] names) where T : Component, new () {
		return names.Select (n => {
			var t = new T { name = n };
			t.gameObject.SetActive (shown);
			return t;
		}).ToArray ();
	}

	static T One<T> (bool shown = true) where T : Component, new () {
		return Make<T> (shown, "") [0];
	}

	static Sprite[] Suit (string suit) {
		return faces.Select (f => new Sprite { name = f + suit }).ToArray ();
	}

	static bool Shown (Component c) {
		return c.gameObject.activeSelf;
	}

	/// <summary>
	/// Fills every public field of main as the scene does, in the scene's start state (options,
	/// dialogs, HELD markers, win rows and OK hidden), then sends Awake and Start.
	/// </summary>
	public static main Build () {
		var g = new main ();
		g.decks = Make<Image> (true, "1", "2", "3", "4", "5");
		g.spades = Suit ("S");
		g.clubs = Suit ("C");
		g.hearts = Suit ("H");
		g.diamonds = Suit ("D");
		g.background = new [] { new Sprite { name = "##" } };
		g.hold = Make<Transform> (false, "HELD", "HELD", "HELD", "HELD", "HELD");
		g.cash = One<Text> ();
		g.coinsPlayed = One<Text> ();
		g.balance = One<Text> ();
		g.creditswon = One<Text> ();
		g.creditswon.text = "0";
		g.dealtext = One<Text> ();
		g.dealtext.text = "DEAL";
		g.stattext = Make<Text> (true, new [] { "hands played", "money played", "money won", "doubles played", "doubles won" }.Concat (rows.Select (r => r.ToLower ())).ToArray ());
		g.maincanvas = One<Canvas> ();
		g.optionscanvas = One<Canvas> (false);
		g.scorebackground = Make<Image> (true, "1", "2", "3", "4", "5");
		g.doubleontext = One<Text> ();
		g.dbornothing = One<Image> (false);
		g.dbornothingyesno = One<Image> (false);
		g.yesnook = Make<Button> (true, "YES", "NO", "OK");
		g.yesnook [2].gameObject.SetActive (false);
		g.dbwinstx = One<Text> ();
		g.dbwinstxdouble = One<Text> ();
		g.playingfortx = One<Text> ();
		g.areyousure = One<Image> (false);
		g.betonedealbetmax = Make<Button> (true, "BET ONE", "stake down", "DEAL", "stake up", "BET MAX");
		g.gamesounds = Make<AudioSource> (true, "click", "win", "lose");
		g.musicbttext = One<Text> ();
		g.resetmessage = One<Text> ();
		g.won = Make<RectTransform> (false, rows);
		g.blackguiskin = new GUISkin ();
		g.SendMessage ("Awake");
		g.SendMessage ("Start");
		return g;
	}

	/// <summary>
	/// Presses the scene's button that a command names, only while its panel is shown, no dialog
	/// covers it and it is not locked. Returns whether it was pressed.
	/// </summary>
	public static bool Press (main g, string command) {
		bool offer = Shown (g.dbornothingyesno), asked = Shown (g.optionscanvas) && Shown (g.areyousure);
		bool game = Shown (g.maincanvas) && !offer, options = Shown (g.optionscanvas) && !asked;
		int card;
		if (command.StartsWith ("card ") && int.TryParse (command.Substring (5), out card) && card >= 1 && card <= 5)
			return Click (game, null, () => g.cardpress (card - 1));
		switch (command) {
		case "betone": return Click (game, g.betonedealbetmax [0], g.betone);
		case "less": return Click (game, g.betonedealbetmax [1], g.removeCash);
		case "deal": return Click (game, g.betonedealbetmax [2], g.deal);
		case "more": return Click (game, g.betonedealbetmax [3], g.addCash);
		case "betmax": return Click (game, g.betonedealbetmax [4], g.betmax);
		case "double": return Click (game, null, () => g.doubleonoff (true));
		case "music": return Click (game, null, () => g.musiconoff (true));
		case "options": return Click (game, null, () => g.options (true));
		case "back": return Click (options, null, () => g.options (false));
		case "reset": return Click (options, null, g.reset);
		case "resetstats": return Click (options, null, g.resetstats);
		case "leaderboards": return Click (options, null, g.leaderboards);
		case "yes": return Click (offer, null, () => g.yesno (true)) || Click (asked, g.yesnook [0], () => g.areyousurebutton (true));
		case "no": return Click (offer, null, () => g.yesno (false)) || Click (asked, g.yesnook [1], () => g.areyousurebutton (false));
		case "ok": return Click (asked, g.yesnook [2], g.nobutton);
		}
		return false;
	}

	// As in the engine, an exception thrown by a button's handler is logged and the game goes on.
	static bool Click (bool shown, Button button, Action press) {
		if (!shown || button != null && (!Shown (button) || !button.interactable))
			return false;
		try {
			press ();
		} catch (Exception e) {
			Debug.Log (e);
		}
		return true;
	}

	/// <summary>
	/// One frame as the engine runs it: Update (with Escape down when pressed), the coroutines that
	/// are due, then the screen and, drawn over it, OnGUI.
	/// </summary>
	public static void Frame (main g, bool escape = false) {
		Input.pressed = escape ? KeyCode.Escape : KeyCode.None;
		g.SendMessage ("Update");
		Input.pressed = KeyCode.None;
		g.RunCoroutines ();
		if (Shown (g.maincanvas)) {
			Console.WriteLine ("cards: " + string.Join ("  ", Enumerable.Range (0, 5).Select (i => g.decks [i].sprite.name + (Shown (g.hold [i]) ? " HELD" : ""))));
			Console.WriteLine ("coins " + g.coinsPlayed.text + " (paytable column " + string.Join (",", g.scorebackground.Where (c => c.color.r > 0.5f).Select (c => c.name)) + " lit)  stake " + g.cash.text + "  balance " + g.balance.text + "  credits won " + g.creditswon.text);
			Console.WriteLine ("[" + g.dealtext.text + "]  [" + g.doubleontext.text + "]  [" + g.musicbttext.text + "]  [OPTIONS]");
			Console.WriteLine ("win: " + string.Join (", ", g.won.Where (Shown).Select (r => r.name)));
			Console.WriteLine ("locked: " + string.Join (", ", g.betonedealbetmax.Where (b => !b.interactable).Select (b => b.name)));
			if (Shown (g.dbornothing))
				Console.WriteLine (g.playingfortx.text);
			if (Shown (g.dbornothingyesno))
				Console.WriteLine ("dialog: " + g.dbwinstx.text + " / " + g.dbwinstxdouble.text + "  [YES] [NO]");
		}
		if (Shown (g.optionscanvas)) {
			Console.WriteLine ("options: " + string.Join (", ", g.stattext.Select (t => t.name + " " + t.text)));
			Console.WriteLine ("[RESET] [RESET STATS] [LEADERBOARDS] [BACK]");
			if (Shown (g.areyousure))
				Console.WriteLine ("dialog: " + g.resetmessage.text + "  " + string.Join (" ", g.yesnook.Where (Shown).Select (b => "[" + b.name + "]")));
		}
		g.SendMessage ("OnGUI");
		Console.WriteLine ();
	}

	public static void Main () {
		bool quit = false;
		Application.quitting += () => quit = true;
		var clock = System.Diagnostics.Stopwatch.StartNew ();
		var g = Build ();
		Frame (g);
		string line;
		while (!quit && (line = Console.ReadLine ()) != null && line.Trim () != "quit") {
			string command = line.Trim ();
			Time.time = (float)clock.Elapsed.TotalSeconds;
			Console.WriteLine ("> " + command);
			if (command != "escape" && !Press (g, command))
				Console.WriteLine ("(nothing to press for " + command + ")");
			if (!quit)
				Frame (g, command == "escape");
		}
	}
}
