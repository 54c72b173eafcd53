/*
 * Drives the whole game through the start's Scene helpers and checks both what the screen shows
 * and what is saved in PlayerPrefs. Every test follows the same order: build from prefs, place
 * chosen cards with Deck or Draw, press commands, then read texts, shown flags and prefs. The
 * constructor clears the shared static state that would otherwise carry from one test into the
 * next: the prefs file, the clock and the console writers. Private fields of main are read or
 * replaced by reflection, which is how a test fixes the deck or checks the ads.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// One test a job of ../shared/JOBS.md, then the rules they rest on. Each builds the game through
// the start's own scene (Scene.Build) from empty prefs, presses its buttons and reads the screen.
public class GameTests {
	/// <summary>
	/// output collects what the game prints (sounds, ads, GUI windows) and log collects Debug.Log,
	/// so tests can assert on either.
	/// </summary>
	readonly StringWriter output = new StringWriter (), log = new StringWriter ();

	/// <summary>
	/// xUnit makes a new instance for each test, so this runs before every one. Time.time goes back
	/// to 0 so coroutine due times count from a known start.
	/// </summary>
	public GameTests () {
		PlayerPrefs.DeleteAll ();
		Time.time = 0;
		Console.SetOut (output);
		Console.SetError (log);
	}

	/// <summary>
	/// prefs is "key=value key=value" with spaces between pairs. Each value is saved with SetFloat,
	/// which writes "30" for 30, so GetInt can read back whole numbers too. For example,
	/// "playerbetno=2" is read back as the int 2.
	/// </summary>
	static main Build (string prefs = "") {
		foreach (var p in prefs.Split (' ', StringSplitOptions.RemoveEmptyEntries).Select (p => p.Split ('=')))
			PlayerPrefs.SetFloat (p [0], float.Parse (p [1]));
		return Scene.Build ();
	}

	/// <summary>
	/// The command is the assertion message, so a refused press fails the test and names the
	/// button.
	/// </summary>
	static void Press (main g, params string[] commands) {
		foreach (var c in commands)
			Assert.True (Scene.Press (g, c), c);
	}

	/// <summary>
	/// Names a private instance field of main; an unknown name makes GetField return null and the
	/// call throws.
	/// </summary>
	static object Field (main g, string name) {
		return typeof (main).GetField (name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue (g);
	}

	// A card's number, such as 0 for "AS" or 35 for "10H".
	static int Number (main g, string card) {
		// The index in spades, clubs, hearts, diamonds order, 13 faces each from A to K, so "10H"
		// is 26 + 9. An unknown name gives -1.
		return g.spades.Concat (g.clubs).Concat (g.hearts).Concat (g.diamonds).Select (s => s.name).ToList ().IndexOf (card);
	}

	// Puts the given cards on top of the deck in order.
	static void Deck (main g, string cards) {
		// The given cards come first, then every other number from 0 to 51 in rising order.
		var top = cards.Split (' ').Select (c => Number (g, c)).ToList ();
		typeof (main).GetField ("totalcards", BindingFlags.Instance | BindingFlags.NonPublic).SetValue (g, top.Concat (Enumerable.Range (0, 52).Except (top)).ToArray ());
	}

	// Deals five other cards and draws the given hand in place of all of them.
	static void Draw (main g, string hand) {
		// Takes five filler cards that are not in the hand, then the hand, so totalcards holds
		// fillers at 0 to 4 and the hand at 5 to 9. For "JS JH 2D 3C 5H", 3C is skipped and the
		// fillers are 2C 4C 5C 7D 6C.
		Deck (g, string.Join (" ", new [] { "2C", "3C", "4C", "5C", "7D", "6C", "8D", "9C", "10D", "QC" }.Where (c => !hand.Split (' ').Contains (c)).Take (5)) + " " + hand);
		// The first deal shows the fillers. The second, with nothing held, replaces each card i
		// with totalcards[5 + i], which is the hand.
		Press (g, "deal", "deal");
	}

	static string Cards (main g) {
		// Before any deal every card shows the background sprite "##".
		return string.Join (" ", g.decks.Select (d => d.sprite.name));
	}

	static bool[] Shown (Component[] items) {
		return items.Select (i => i.gameObject.activeSelf).ToArray ();
	}

	static int Lit (main g) {
		// Returns -1 when no column has this exact colour; record struct equality compares all
		// four floats.
		return Array.FindIndex (g.scorebackground, c => c.color == new Color (0.55f, 0f, 1.0625f));
	}

	[Fact]
	public void StartGivesANewPlayer1000AndBringsBackAReturningPlayer () {
		var g = Build ();
		// A new player starts at 1000.00 with stake $1 and one coin, so paytable column 0 is lit.
		Assert.Equal (("1000.00", "$1", "1", 0), (g.balance.text, g.cash.text, g.coinsPlayed.text, Lit (g)));
		Assert.Equal ("## ## ## ## ##", Cards (g));
		Assert.NotEqual (Enumerable.Range (0, 52), (int[])Field (g, "totalcards"));
		Assert.Contains ("ad: banner", output.ToString ());
		Assert.True (((GoogleMobileAds.Api.InterstitialAd)Field (g, "interstitial")).IsLoaded ());
		// A fair shuffle puts the ace of spades first in about 1 game of 52 (10 of 520).
		Assert.InRange (Enumerable.Range (0, 520).Count (i => ((int[])Field (Build (), "totalcards")) [0] == 0), 0, 25);

		g = Build ("playerbal=250 cashplayed=30 playerbetno=2 dbonoff=1 playermusicstate=1 playerhandsplayed=3");
		// Prefs from the earlier build stay in place; only the keys named here are overwritten.
		// playerbetno=2 means three coins and column 2.
		Assert.Equal (("250", "$30", "3", 2), (g.balance.text, g.cash.text, g.coinsPlayed.text, Lit (g)));
		Assert.Equal (("DOUBLE ON", "MUTE"), (g.doubleontext.text, g.musicbttext.text));
	}

	[Fact]
	public void BetOneStepsTheCoinsAndClearsTheTable () {
		// dbonoff=1 settles a win at once, so Draw finishes the hand without the double offer.
		var g = Build ("dbonoff=1");
		Draw (g, "JS JH 2D 3C 5H");
		Press (g, "betone");
		Assert.Equal ("## ## ## ## ##", Cards (g));
		Assert.DoesNotContain (true, Shown (g.won));
		// After each press the coins step up by one, and 5 wraps to 1. The lit column and the
		// saved playerbetno both equal coins - 1.
		foreach (var coins in new [] { 2, 3, 4, 5, 1 }) {
			Assert.Equal ((coins.ToString (), coins - 1, coins - 1), (g.coinsPlayed.text, Lit (g), PlayerPrefs.GetInt ("playerbetno")));
			Press (g, "betone");
		}
	}

	[Theory]
	[InlineData (1, 2, 1)]
	[InlineData (5, 10, 4)]
	[InlineData (20, 30, 15)]
	[InlineData (200, 200, 190)]
	public void StakeStepsAtItsEdges (int stake, int up, int down) {
		// Each direction builds again from the same stake, so "less" never starts from the value
		// "more" just saved. At 1 the stake can't go lower, and at 200 it can't go higher.
		foreach (var (button, next) in new [] { ("more", up), ("less", down) }) {
			var g = Build ("cashplayed=" + stake);
			Press (g, button);
			Assert.Equal (("$" + next, next), (g.cash.text, PlayerPrefs.GetFloat ("cashplayed")));
		}
	}

	[Fact]
	public void DealShowsFiveCardsAndLocksTheBets () {
		var g = Build ();
		Deck (g, "AS 10H KD 2C 7S");
		Press (g, "deal");
		Assert.Equal (("AS 10H KD 2C 7S", "DRAW", "0"), (Cards (g), g.dealtext.text, g.creditswon.text));
		Assert.Equal (1, PlayerPrefs.GetInt ("playerhandsplayed"));
		// Only DEAL stays usable, and Scene.Press refuses the locked buttons because Click checks
		// interactable.
		Assert.Equal (new [] { false, false, true, false, false }, g.betonedealbetmax.Select (b => b.interactable));
		Assert.DoesNotContain (true, new [] { "betone", "less", "more", "betmax" }.Select (c => Scene.Press (g, c)));
	}

	[Fact]
	public void HoldMarksAndReleasesACard () {
		var g = Build ();
		Press (g, "deal", "card 2");
		Assert.Equal (new [] { false, true, false, false, false }, Shown (g.hold));
		Press (g, "card 2");
		Assert.DoesNotContain (true, Shown (g.hold));
	}

	[Fact]
	public void DrawReplacesTheCardsNotHeldAndPaysTheWin () {
		var g = Build ("dbonoff=1 cashplayed=2");
		Deck (g, "AS KS 2D 3C 4H 9D 8D 7S 5S 2S");
		// Cards 3 to 5 are replaced from positions 7, 8 and 9 (9D and 8D at 5 and 6 are skipped).
		// A flush at one coin pays 6 credits: 1000 + 2 × (6 - 1) = 1010.
		Press (g, "deal", "card 1", "card 2", "deal");
		Assert.Equal (("AS KS 7S 5S 2S", "DEAL", "6", "1010"), (Cards (g), g.dealtext.text, g.creditswon.text, g.balance.text));
		Assert.Equal (new [] { false, false, false, false, true, false, false, false, false }, Shown (g.won));
		Assert.DoesNotContain (true, Shown (g.hold));
		Assert.Equal ((1, 1f), (PlayerPrefs.GetInt ("playerhandsplayed"), PlayerPrefs.GetFloat ("playerflush")));
		Assert.All (g.betonedealbetmax, b => Assert.True (b.interactable));
		// These are the numbers of AS KS 2D 3C 4H, so the deck was shuffled again after the hand.
		Assert.NotEqual (new [] { 0, 12, 40, 15, 29 }, ((int[])Field (g, "totalcards")).Take (5));
	}

	// Each rank settles with 3 coins at a stake of 2, the royal flush at 5 coins.
	[Theory]
	[InlineData ("2S 5H 9D JC KH", -1, 3, 0)]
	[InlineData ("2S 2H 9D JC KH", -1, 3, 0)]
	[InlineData ("JS JH 9D 4C 2H", 0, 3, 3)]
	[InlineData ("2S 2H 9D 9C KH", 1, 3, 6)]
	[InlineData ("7S 7H 7D JC 2H", 2, 3, 9)]
	[InlineData ("AS 2H 3D 4C 5H", 3, 3, 12)]
	[InlineData ("10S JH QD KC AH", 3, 3, 12)]
	[InlineData ("2S 5S 9S JS KS", 4, 3, 18)]
	[InlineData ("3S 3H 3D KC KH", 5, 3, 27)]
	[InlineData ("9S 9H 9D 9C 2H", 6, 3, 75)]
	[InlineData ("AS 2S 3S 4S 5S", 7, 5, 250)]
	[InlineData ("10H JH QH KH AH", 8, 5, 4000)]
	public void EachHandRankSettlesAsScored (string hand, int row, int coins, int credits) {
		// The balance moves by stake × (credits - coins). For a full house at 3 coins that is 1000
		// + 2 × (27 - 3) = 1048. A row of -1 means no win row is shown.
		var g = Build ("dbonoff=1 cashplayed=2 playerbetno=" + (coins - 1));
		Draw (g, hand);
		Assert.Equal (Enumerable.Range (0, 9).Select (r => r == row), Shown (g.won));
		Assert.Equal ((credits.ToString (), (1000 + 2 * (credits - coins)).ToString ()), (g.creditswon.text, g.balance.text));
	}

	[Fact]
	public void BetMaxSetsFiveCoinsAndDeals () {
		var g = Build ();
		Deck (g, "AS 10H KD 2C 7S");
		Press (g, "betmax");
		// Five coins light column 4, and the cards are dealt at once; BET ONE is then locked.
		Assert.Equal (("5", 4, 4, "AS 10H KD 2C 7S", "DRAW"), (g.coinsPlayed.text, Lit (g), PlayerPrefs.GetInt ("playerbetno"), Cards (g), g.dealtext.text));
		Assert.False (Scene.Press (g, "betone"));
	}

	// The royal flush at 5 coins is offered as its 4000.
	[Theory]
	[InlineData ("JS JH 2D 3C 5H", 1, 1)]
	[InlineData ("10H JH QH KH AH", 5, 4000)]
	public void DoubleOrNothingOffersTheWinAndNoPaysIt (string hand, int coins, int won) {
		// Without a dbonoff pref the setting is 0, so a win raises the offer dialog. The coins are
		// already taken from the balance, and NO then pays the win.
		var g = Build ("playerbetno=" + (coins - 1));
		Assert.Equal ("DOUBLE OFF", g.doubleontext.text);
		Draw (g, hand);
		Assert.True (g.dbornothingyesno.gameObject.activeSelf);
		Assert.Equal (("You won " + won, "Double to " + 2 * won, (1000 - coins).ToString ()), (g.dbwinstx.text, g.dbwinstxdouble.text, g.balance.text));
		// DEAL is refused because Press treats the game panel as covered while the offer shows.
		Assert.False (Scene.Press (g, "deal"));
		Press (g, "no");
		Assert.Equal (((1000 - coins + won).ToString (), won.ToString ()), (g.balance.text, g.creditswon.text));
		Assert.False (g.dbornothingyesno.gameObject.activeSelf);
	}

	// A won round offers twice the win again; a lost one ends with only the stake taken.
	[Theory]
	[InlineData ("5S", "9H", true)]
	[InlineData ("9S", "9H", true)]
	[InlineData ("KS", "AH", true)]
	[InlineData ("KS", "QH", false)]
	public void DoubleRoundComparesThePickWithTheFirstCard (string first, string pick, bool won) {
		var g = Build ();
		Draw (g, "JS JH 2D 3C 5H");
		Press (g, "yes");
		Assert.Matches ("^[0-9AJQK]+[SCHD] ## ## ## ##$", Cards (g));
		// Replaces the revealed first card so the comparison is known.
		g.finalcards [0] = Number (g, first);
		Assert.False (Scene.Press (g, "deal"));
		Press (g, "card 1");
		// Picking the revealed first card does not allow a deal, and pressing card 2 twice clears
		// the pick.
		Assert.False (Scene.Press (g, "deal"));
		Press (g, "card 2", "card 2");
		Assert.False (Scene.Press (g, "deal"));
		// The pick for card 2 is drawn from position 5 + 1, where pick is placed. A tie wins and
		// an ace beats a king.
		Deck (g, "2C 3C 4C 5C 6C 7C " + pick);
		Press (g, "card 2", "deal");
		Assert.Equal (pick, g.decks [1].sprite.name);
		Assert.Equal ((won, 1f, won ? 1f : 0f), (g.dbornothingyesno.gameObject.activeSelf, PlayerPrefs.GetFloat ("playerdoubleupplayed"), PlayerPrefs.GetFloat ("playerdoubleupwon")));
		if (won) {
			Assert.Equal (("You won 2", "Double to 4"), (g.dbwinstx.text, g.dbwinstxdouble.text));
			Press (g, "no");
		}
		// Won: 1000 - 1 + 2. Lost: only the one-coin stake is gone.
		Assert.Equal (won ? "1001" : "999", g.balance.text);
		Assert.All (g.betonedealbetmax, b => Assert.True (b.interactable));
	}

	[Fact]
	public void DoubleRoundNeverRevealsTheFirstCardAgain () {
		var g = Build ();
		// The round is random, so it runs 100 times. Each Draw places the deck again.
		for (int round = 0; round < 100; round++) {
			Draw (g, "JS JH 2D 3C 5H");
			Press (g, "yes", "card 2", "deal");
			Assert.DoesNotContain (g.decks [0].sprite.name, Cards (g).Split (' ').Skip (1));
			if (g.dbornothingyesno.gameObject.activeSelf)
				Press (g, "no");
		}
	}

	[Fact]
	public void DoubleButtonFlipsTheSettingAndAWinIsPaidAtOnce () {
		var g = Build ();
		Press (g, "double");
		Assert.Equal (("DOUBLE ON", 1), (g.doubleontext.text, PlayerPrefs.GetInt ("dbonoff")));
		Draw (g, "JS JH 2D 3C 5H");
		// At one coin, a jacks win pays 1 against the 1 played, so the balance stays at 1000.
		Assert.Equal (("1000", "1", false), (g.balance.text, g.creditswon.text, g.dbornothingyesno.gameObject.activeSelf));
		Press (g, "double");
		Assert.Equal (("DOUBLE OFF", 0), (g.doubleontext.text, PlayerPrefs.GetInt ("dbonoff")));
	}

	[Fact]
	public void MusicButtonFlipsTheSoundsOnAndOff () {
		var g = Build ();
		Press (g, "music");
		// playermusicstate 1 labels the button MUTE and lets sounds print.
		Assert.Equal (("MUTE", 1), (g.musicbttext.text, PlayerPrefs.GetInt ("playermusicstate")));
		Draw (g, "2S 5H 9D JC KH");
		Assert.Contains ("sound: click", output.ToString ());
		Assert.Contains ("sound: lose", output.ToString ());
		Press (g, "music");
		Assert.Equal (("MUSIC", 0), (g.musicbttext.text, PlayerPrefs.GetInt ("playermusicstate")));
		output.GetStringBuilder ().Clear ();
		Draw (g, "JS JH 2D 3C 5H");
		Press (g, "no");
		// The win and the NO press make no sound line.
		Assert.DoesNotContain ("sound:", output.ToString ());
	}

	[Fact]
	public void OptionsShowTheStatisticsAndBackReturns () {
		var g = Build ("dbonoff=1");
		Draw (g, "JS JH 2D 3C 5H");
		Press (g, "options");
		Assert.Equal ((false, true), (g.maincanvas.gameObject.activeSelf, g.optionscanvas.gameObject.activeSelf));
		// The order is hands, money played, money won, doubles played, doubles won, then the nine
		// paytable rows; the one jacks win shows in the first row.
		Assert.Equal ("1 1 1 0 0 1 0 0 0 0 0 0 0 0", string.Join (" ", g.stattext.Select (t => t.text)));
		Press (g, "back");
		Assert.Equal ((true, false), (g.maincanvas.gameObject.activeSelf, g.optionscanvas.gameObject.activeSelf));
	}

	// Below 0 the balance is reset on YES; otherwise a notice only offers OK.
	[Theory]
	[InlineData (-5, true)]
	[InlineData (50, false)]
	public void ResetBalanceAsksOnlyBelowZero (float balance, bool asked) {
		var g = Build ("playerhandsplayed=1 playerbal=" + balance);
		Press (g, "options", "reset");
		Assert.Equal (new [] { asked, asked, !asked }, Shown (g.yesnook));
		Press (g, asked ? "yes" : "ok");
		Assert.Equal ((false, asked ? 1000 : balance), (g.areyousure.gameObject.activeSelf, PlayerPrefs.GetFloat ("playerbal")));
		// Once the dialog closes, YES and NO are shown again and OK is hidden.
		Assert.Equal (new [] { true, true, false }, Shown (g.yesnook));
	}

	[Fact]
	public void ResetStatsSetsEveryStatisticToZero () {
		var g = Build ("dbonoff=1");
		Draw (g, "JS JH 2D 3C 5H");
		Press (g, "options", "resetstats");
		Assert.Equal ("This will reset your game statistics. Are you sure you want to proceed?", g.resetmessage.text);
		Press (g, "yes");
		Assert.All (g.stattext, t => Assert.Equal ("0", t.text));
		Assert.Equal ((0, 0f, 0f), (PlayerPrefs.GetInt ("playerhandsplayed"), PlayerPrefs.GetFloat ("playermoneyplayed"), PlayerPrefs.GetFloat ("playerjacksorbetter")));
	}

	[Fact]
	public void EscapeLeavesOptionsOrAsksToExit () {
		var g = Build ();
		bool quit = false;
		// Application.quitting is static, so this handler stays for later tests as well.
		Application.quitting += () => quit = true;
		Press (g, "options");
		Scene.Frame (g, true);
		Assert.Equal ((true, false), (g.maincanvas.gameObject.activeSelf, g.optionscanvas.gameObject.activeSelf));
		Scene.Frame (g, true);
		Assert.Equal (("Do you really want to exit?", true, false), (g.resetmessage.text, g.areyousure.gameObject.activeSelf, g.maincanvas.gameObject.activeSelf));
		// Press accepts NO only while the options canvas is shown, so the exit dialog sits on that
		// canvas.
		Press (g, "no");
		Assert.Equal ((true, false, false), (g.maincanvas.gameObject.activeSelf, g.optionscanvas.gameObject.activeSelf, quit));
		Scene.Frame (g, true);
		Press (g, "yes");
		Assert.True (quit);
	}

	[Fact]
	public void Every17thSettledHandAddsABonusThatShowsThreeSeconds () {
		var g = Build ("dbonoff=1");
		for (int hand = 1; hand <= 17; hand++) {
			Assert.False (g.showPopUp);
			Draw (g, "2S 5H 9D JC KH");
		}
		// 17 losing one-coin hands at stake 1 leave 983, so the bonus is 200.
		Assert.Equal (("1183", true), (g.balance.text, g.showPopUp));
		// Time.time is still 0 from the constructor, so a wait of three seconds falls due at 3; at
		// 2.9 the popup is still drawn.
		Time.time = 2.9f;
		Scene.Frame (g);
		Assert.Contains ("window: Bonus Cash", output.ToString ());
		Time.time = 3f;
		Scene.Frame (g);
		Assert.False (g.showPopUp);
	}

	[Fact]
	public void LeaderboardsLogTheFigure () {
		var g = Build ("playerhandsplayed=10 playermoneyplayed=40 playermoneywon=28");
		Press (g, "options", "leaderboards");
		// The figure comes from these three stats and is the last line written to the log.
		Assert.Equal ("7", log.ToString ().Trim ().Split (Environment.NewLine).Last ());
	}

	[Fact]
	public void InterstitialIsShownAndLoadedAgainWhereverTheCodeShowsIt () {
		var g = Build ();
		Press (g, "options", "reset", "ok", "leaderboards", "back", "music");
		// Counts the interstitial shows across these presses; each show is followed by a new load.
		Assert.Equal (7, output.ToString ().Split ("ad: interstitial").Length - 1);
		Assert.True (((GoogleMobileAds.Api.InterstitialAd)Field (g, "interstitial")).IsLoaded ());
	}
}
