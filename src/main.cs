/*
 * Runs a five-card jacks-or-better poker game on a Unity canvas. A 52-card deck in totalcards is
 * shuffled, and its first five entries are dealt into finalcards. A draw replaces each unheld card
 * with the entry five places further on, and result then scores the hand and pays it into a
 * balance kept in PlayerPrefs. When doubleOnandOff is 0, a win is held by doublecredits and
 * offered through yesno. Accepting shows one face-up card, and the player picks one of four more
 * whose rank must match or beat it. The flags dealt, activebet, xisdoubling and dbleonactive
 * together decide which branch deal takes on each press. Settings and statistics live under
 * PlayerPrefs keys, and the ad objects created in Awake are reused by most dialog and menu
 * handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using GoogleMobileAds.Api;



public class main : MonoBehaviour {


	public const String DEV_HASH = "3HUFP3W06EMVJEOQYTUX2I23OD0U4"; 

	/// <summary>
	/// The five on-screen card images. Slot i always shows finalcards[i], or a card back.
	/// </summary>
	public Image[] decks;
	public Sprite[] spades;
	public Sprite[] clubs;
	public Sprite[] hearts;
	public Sprite[] diamonds;
	public Sprite[] background;
	/// <summary>
	/// One marker per card slot. Its activeSelf flag is the held state: the draw in deal keeps a
	/// card whose marker is active, and dbleornothingresult reads it as the picked card.
	/// </summary>
	public Transform[] hold;
	public Text cash;
	public Text coinsPlayed;
	public Text balance;
	public Text creditswon;
	public Text dealtext;
	public Text[] stattext;
	public Canvas maincanvas;
	public Canvas optionscanvas;
	public Image[] scorebackground;
	int doubleOnandOff;
	public Text doubleontext;
	public Image dbornothing;
	public Image dbornothingyesno;
	public Button[] yesnook;
	public Text dbwinstx;
	public Text dbwinstxdouble;
	public Text playingfortx;
	public Image areyousure;
	/// <summary>
	/// Five buttons. Indices 0, 1, 3 and 4 are locked while a hand is in play, and index 2 stays
	/// usable so the player can draw. During double-up, cardpress unlocks index 2 only once a card
	/// is picked.
	/// </summary>
	public Button[] betonedealbetmax;
	/// <summary>
	/// Index 0 plays on button presses, 1 on a payout or a won double, and 2 on a losing hand or a
	/// lost double. Every Play call is skipped while msconoff is false.
	/// </summary>
	public AudioSource[] gamesounds;
	public Text musicbttext;
	public Text resetmessage;
	int gamesplayed = 0;
	/// <summary>
	/// Win banners indexed by hand: 0 jacks or better, 1 two pair, 2 trips, 3 straight, 4 flush, 5
	/// full house, 6 quads, 7 straight flush, 8 royal flush.
	/// </summary>
	public RectTransform[] won;
	private InterstitialAd interstitial;
	BannerView bannerView;
	AdRequest request;
	
	/// <summary>
	/// Coin index 0 to 4. The coins bet are always betno + 1, and checkbal overwrites this start
	/// value with the saved one.
	/// </summary>
	int betno = 4;
	/// <summary>
	/// True from the deal to the draw. While it is set, betone and betmax change nothing.
	/// </summary>
	bool activebet;
	/// <summary>
	/// The deck, as card codes 0 to 51. Code / 13 picks the suit block (spades, clubs, hearts,
	/// diamonds) and code % 13 picks the rank index, where scoring treats index 0 as the ace.
	/// </summary>
	int [] totalcards = new int[52];
	public int [] finalcards = new int[5];
	private bool dealt;
	/// <summary>
	/// Money per coin, ranging from 1 to 200 in the steps set by addCash and removeCash. A payout
	/// is multiplied by this value.
	/// </summary>
	float cashplayed = 1;
	/// <summary>
	/// Set to 1 by yesno when a double-up starts. It sends deal into its one-card branch and blocks
	/// betmax until the round is declined or lost.
	/// </summary>
	int xisdoubling;
	/// <summary>
	/// Score code shared by the check methods: 30, 40 or 50 from checkstraight, or a sum of pair
	/// points from checkjacksorbetter. result reads it and then resets it to 0.
	/// </summary>
	int handscore;
	/// <summary>
	/// Says what the confirm dialog is for: 0 is a balance reset, 1 is a stats reset, 2 is exit and
	/// 9 is a notice with an OK button only.
	/// </summary>
	int cases;
	/// <summary>
	/// Pending double-up win: the coins, money per coin and payout per coin, as saved by
	/// doublecredits and doubled by each won round.
	/// </summary>
	int sentbetno;
	float sentcashplayed;
	int sentwon;
	public int[] winvalue = new int[9];
	/// <summary>
	/// True from the face-up double-up card until the reveal or the end of the round. While it is
	/// set, cardpress picks one card instead of toggling holds.
	/// </summary>
	bool dbleonactive;
	string bannerAdUnitId = "YOUR_BANNER_AD_UNIT_ID";
	string interstitialAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

	/// <summary>
	/// Sorted ranks 1 to 13 of the current hand, written by sortcards. The ace is 1 here.
	/// </summary>
	public int[] cardnumber = new int[5];

	/// <summary>
	/// Sound flag. Start fills it from the saved setting, so it is still false while Awake runs.
	/// </summary>
	bool msconoff = false;
		
	void Start(){
		// Passing false only syncs the flag and label to the saved setting. Start runs after
		// Awake, so the interstitial that musiconoff checks already exists here.
		musiconoff(false);
		for (int y =0;y<5;y++)
			decks[y].sprite=background[0];
	}

	void awardbonus(){
		// Called once per scored hand. gamesplayed counts up to 16, so the 17th call pays 200,
		// shows the popup for three seconds and resets the count.
		if (gamesplayed > 15) {
			float currentbalance = PlayerPrefs.GetFloat ("playerbal");
			currentbalance += (200);
			PlayerPrefs.SetFloat ("playerbal", currentbalance);
			balance.text = "" + currentbalance;
			gamesplayed = 0;
			showPopUp = true;
			StartCoroutine (killpopup ());
			if (this.interstitial.IsLoaded ()) {
				this.interstitial.Show ();
				this.interstitial.LoadAd (request);
			}
		} else {
			gamesplayed++;
		}
	}
	// Use this for initialization
	void Awake () {
		// Awake runs before Start, so the deck, balance labels and ad objects are ready before
		// Start or any button handler uses them.
		FillArray();
		checkbal ();
		doubleonoff (false);
		bannerView = new BannerView(bannerAdUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		this.interstitial = new InterstitialAd(interstitialAdUnitId);
		request = new AdRequest.Builder().Build();
		bannerView.LoadAd (request);
		interstitial.LoadAd (request);
	}

	void checkbal(){
		float currentbalance = PlayerPrefs.GetFloat ("playerbal");
		int handsnumber = PlayerPrefs.GetInt ("playerhandsplayed");

		// A balance of 0 or less with no hands played is treated as a first run, and the player
		// gets 1000. A negative balance after play is kept until the player confirms a reset.
		if (currentbalance <= 0 && handsnumber == 0) {
			PlayerPrefs.SetFloat ("playerbal", 1000);
			balance.text = "1000.00";
		} else {
			balance.text = "" + currentbalance;
		}
		cashplayed = PlayerPrefs.GetFloat ("cashplayed");
		// PlayerPrefs returns 0 for a missing key, so 0 here means the value was never saved and
		// it becomes the minimum of 1.
		if (cashplayed == 0) {
			cashplayed = 1;
			PlayerPrefs.SetFloat("cashplayed",1);
		}
		cash.text = "$" + cashplayed;
		// A missing key reads as 0, so a first run bets one coin. This overrides the field's start
		// value of 4.
		betno = PlayerPrefs.GetInt ("playerbetno");
		changescorebackground (betno);
		coinsPlayed.text = "" + (betno + 1);

	}

	void DebugArrayContents ()
	{
		foreach(int card in totalcards)
		{
			Debug.Log(card);
		}
	}

	/// <summary>
	/// totalcards becomes 0 to 51. It is then shuffled by Array.Sort on a random key that
	/// RandomSort gives each card.
	/// </summary>
	void FillArray ()
	{
		for (int x=0; x<totalcards.Length; x++)
		{
			totalcards[x]=x;
		}
		Array.Sort(Array.ConvertAll(totalcards, RandomSort), totalcards);
		
	}
	int RandomSort( int card )
	{
		// The card argument is ignored. Each card gets an independent random key, and sorting the
		// deck by those keys shuffles it.
		return UnityEngine.Random.Range(0, int.MaxValue);
	}

	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			// Escape closes the options screen. From the main screen, it opens the exit
			// confirmation (cases 2) on top of the options canvas.
			if (optionscanvas.gameObject.activeSelf) {
					maincanvas.gameObject.SetActive (true);
					optionscanvas.gameObject.SetActive (false);
			} else {
					cases = 2;
					resetmessage.text = "Do you really want to exit?";
					areyousure.gameObject.SetActive (true);
					maincanvas.gameObject.SetActive (false);
					optionscanvas.gameObject.SetActive (true);
			}
		}
	}
		
	public void addCash(){
		// Steps are 1 up to 5, then 5 up to 20, then 10 up to 200. For example, 4 becomes 5, 5
		// becomes 10, 20 becomes 30 and 190 becomes 200, while 200 stays 200.
		if (cashplayed < 5){
			cashplayed++;		
		}
		else if (cashplayed >= 5 && cashplayed < 20){
			cashplayed = cashplayed + 5;
		}
		else if (cashplayed >= 20 && cashplayed < 200){
			cashplayed = cashplayed + 10;
		}
		cash.text = "$" + cashplayed;
		PlayerPrefs.SetFloat ("cashplayed", cashplayed);
	}

	public void removeCash(){
		// This mirrors addCash. 1 stays 1, 5 becomes 4, 10 becomes 5, 20 becomes 15 and 30 becomes
		// 20.
		if (cashplayed > 1 && cashplayed <= 5){
			cashplayed--;
		}
		else if (cashplayed > 5 && cashplayed <= 20){
			cashplayed = cashplayed - 5;
		}
		else if (cashplayed > 20 && cashplayed <= 200){
			cashplayed = cashplayed - 10;
		}
		cash.text = "$" + cashplayed;
		PlayerPrefs.SetFloat ("cashplayed",cashplayed);
	}


	public void deal(){
		if (msconoff) {
			gamesounds [0].Play ();	
		}
		// Double-up start: yesno has set xisdoubling and cleared dealt. Only slot 0 is dealt face
		// up, and the other four slots show backs until the reveal branch.
		if (!dealt && doubleOnandOff == 0 && xisdoubling == 1) {
			for (int h = 0; h<1; h++) {
				finalcards [h] = totalcards [h];	
				assigncards (h, h);
			}
			for (int g = 1; g<5; g++) {
				decks [g].sprite = background [0];	
			}
			dealtext.text="DRAW";
			dealt=true;
			dbleonactive = true;
		} else if(!dealt){		
			for (int h = 0; h<5; h++) {
				finalcards [h] = totalcards [h];	
				assigncards (h, h);
			}	
			dealt=true;
			activebet=true;
			for (int j = 0; j<9; j++) {
				won [j].gameObject.SetActive (false);
			}
			creditswon.text = "0";
			dealtext.text="DRAW";
			setstats (1, 0);
			betonedealbetmax [0].interactable = false;
			betonedealbetmax [1].interactable = false;
			betonedealbetmax [3].interactable = false;
			betonedealbetmax [4].interactable = false;
		}else if (dbleonactive) {
			for (int i =1;i<5;i++) {
				finalcards [i] = totalcards [i+5];
				assigncards (i, i + 5);
			}			
			dealtext.text="DEAL";
			dealt=false;
			dbleornothingresult ();
		} else {
			betonedealbetmax [0].interactable = true;
			betonedealbetmax [1].interactable = true;
			betonedealbetmax [3].interactable = true;
			betonedealbetmax [4].interactable = true;
			for (int i =0;i<5;i++) {
				// Slot i is always replaced from deck entry i + 5, so a draw never repeats a dealt
				// card. Holding slots 0 and 3, for example, brings in entries 6, 7 and 9.
				if (hold [i].gameObject.activeSelf == false) {
					finalcards [i] = totalcards [i + 5];
					assigncards (i, i + 5);
				} else {
					hold [i].gameObject.SetActive (false);
				}
			}			
			dealtext.text="DEAL";
			Debug.Log ("normal else");
			result ();		
			dealt=false;
			activebet=false;
			// Reshuffles for the next hand. finalcards already holds the scored codes, so this
			// does not change the result just paid.
			Array.Sort(Array.ConvertAll(totalcards, RandomSort), totalcards);
		}
	}
	void assigncards(int j, int k){
		// j is the display slot and k is the deck entry. Code 30, for example, falls in the third
		// block and shows hearts[4].
		int value = totalcards [k];
		if (value < 13) {
			decks [j].sprite = spades [value];
		} else if (value < 26) {
			value = value - 13;
			decks [j].sprite = clubs [value];
		} else if (value < 39) {
			value = value - 26;
			decks [j].sprite = hearts [value];
		} else {
			value = value - 39;
			decks [j].sprite = diamonds [value];
		}
	}

	public void betone(){
		Debug.Log (betno);
		if (msconoff) {
			gamesounds [0].Play ();	
		}
		if(!activebet){
			// Wraps 4 back to 0, so the coins shown cycle from 1 to 5 and back to 1.
			betno++;
			if (betno > 4) {
				betno = 0;
			}
			PlayerPrefs.SetInt ("playerbetno", betno);
			changescorebackground (betno);
			for (int x = 0; x<5; x++) {
				decks [x].sprite = background [0];
			}
			for (int j = 0; j<9; j++) {
				won [j].gameObject.SetActive (false);
			}
			coinsPlayed.text = "" + (betno + 1);
		}
	}
			
	public void betmax(){
		if (msconoff) {
			gamesounds [0].Play ();	
		}
		// Sets five coins and deals at once, with the same steps as the new-hand branch of deal.
		if(!activebet&&xisdoubling==0){
			betno = 4;
			PlayerPrefs.SetInt ("playerbetno", betno);
			coinsPlayed.text = "" + (betno + 1);
			changescorebackground (betno);
			for (int h = 0; h<5; h++) {
				finalcards [h] = totalcards [h];	
				assigncards (h, h);
			}	
			activebet=true;
			dealt=true;
			for (int k = 0; k<9; k++) {
				won [k].gameObject.SetActive (false);
			}
			creditswon.text = "0";
			dealtext.text="DRAW";
			setstats (1, 0);
		}
		betonedealbetmax [0].interactable = false;
		betonedealbetmax [1].interactable = false;
		betonedealbetmax [3].interactable = false;
		betonedealbetmax [4].interactable = false;
	}

	void changescorebackground(int n){
		for (int i = 0; i < 5; i++) {
			// The column for the current coin count is tinted purple, and the other four are
			// tinted grey.
			if (i != n)
				scorebackground [i].color = new Color(0.27083f, 0.27083f, 0.32083f);
			else
				scorebackground [n].color = new Color(0.55f, 0f, 1.0625f);
		}
	}
	
		
	public void cardpress(int p){
		if (msconoff) {
			gamesounds [0].Play ();	
		}
		// Draw phase: each tap flips the hold marker of that slot.
		if (dealt&&!dbleonactive){
			if (hold[p].gameObject.activeSelf)
				hold [p].gameObject.SetActive (false);
			else
				hold [p].gameObject.SetActive (true);
		}	
		if (dbleonactive) {

			if (hold[p].gameObject.activeSelf)
			{
				hold [p].gameObject.SetActive (false);
				betonedealbetmax [2].interactable = false;
			}else if (p != 0) {
				betonedealbetmax [2].interactable = true;
				hold [p].gameObject.SetActive (true);
				for (int l = 0; l < 5; l++) {
					if (l != p)
						hold [l].gameObject.SetActive (false);
				}
			}
		}
	}

	public void doubleonoff(Boolean changing){
		if (msconoff) {
			gamesounds [0].Play ();	
		}
		int doOnoff = PlayerPrefs.GetInt ("dbonoff");
		// With false, it only syncs the label to the saved value. Awake calls it that way before
		// Start loads the sound flag, so no click plays then.
		if (changing) {
			if (doOnoff == 1) {
				doOnoff = 0;
				PlayerPrefs.SetInt ("dbonoff", 0);
				doubleontext.text = "DOUBLE OFF";
			} else {
				doOnoff = 1;
				PlayerPrefs.SetInt ("dbonoff", 1);
				doubleontext.text = "DOUBLE ON";
			}
		} else {
			if (doOnoff == 1) {
				doubleontext.text = "DOUBLE ON";
			} else {
				doubleontext.text = "DOUBLE OFF";
			}
		}
		doubleOnandOff = doOnoff;
	}

	public void options(Boolean opt){
		if (msconoff) {
				gamesounds [0].Play ();	
				if (interstitial.IsLoaded ()) {
					interstitial.Show ();
					interstitial.LoadAd(request);
				}

		}
		// Opening the options screen refreshes the statistics labels from PlayerPrefs first.
		if (opt) {
			if (interstitial.IsLoaded ()) {
				interstitial.Show ();
				interstitial.LoadAd(request);
			}
			
			displaystats ();
			maincanvas.gameObject.SetActive (false);
			optionscanvas.gameObject.SetActive (true);
		} else {
			if (interstitial.IsLoaded ()) {
				interstitial.Show ();
				interstitial.LoadAd(request);
			}
			
			maincanvas.gameObject.SetActive (true);
			optionscanvas.gameObject.SetActive (false);
		}

	}

	int cardvalue(int c){
		// Returns the rank index 0 to 12, which is code % 13. For example, 40 gives 1 and 13 gives
		// 0.
		if (c < 13) {
			return c;
		} else if (c < 26) {
			c = c - 13;
			return c;
		} else if (c < 39) {
			c = c - 26;
			return c;
		} else {
			c = c - 39;
			return c;
		}
	}

	void result(){
		//sort card by value, work out values, get a score.
		sortcards ();
		Debug.Log (betno);
		// Straights are tested first because checkstraight alone sets 30, 40 or 50. A straight
		// flush therefore never reaches the flush branch.
		if (checkstraight ()) {
				if (handscore == 30) {
					//straight
					won [3].gameObject.SetActive (true);
					// Each win first takes the stake with cashfunc(..., -1). With doubling it then
					// holds the payout for yesno, and otherwise it pays at once. For example, two
					// pair with 5 coins at 2 per coin takes 10, then pays 10 × 2 = 20, a net gain
					// of 10.
					if (doubleOnandOff == 0) {
						disableenablebuttons (false);
						cashfunc (betno + 1, cashplayed, -1);
						doublecredits (betno + 1, cashplayed, 4);
					} else {
						if (msconoff) {
							gamesounds [1].Play ();	
						}
						cashfunc (betno + 1, cashplayed, -1);
						cashfunc (betno + 1, cashplayed, 4);
					}
					setstats (9, 0);
				} else if (handscore == 40) {
					//straight flush
					won [7].gameObject.SetActive (true);
					if (doubleOnandOff == 0) {
						disableenablebuttons (false);
						cashfunc (betno + 1, cashplayed, -1);
						doublecredits (betno + 1, cashplayed, 50);
					} else {
						if (msconoff) {
							gamesounds [1].Play ();	
						}
						cashfunc (betno + 1, cashplayed, -1);
						cashfunc (betno + 1, cashplayed, 50);
					}
					setstats (13, 0);
				} else if (handscore == 50) {
					//royal flush
					won [8].gameObject.SetActive (true);
					if (doubleOnandOff == 0) {
						disableenablebuttons (false);
						cashfunc (betno + 1, cashplayed, -1);
						doublecredits (betno + 1, cashplayed, 250);
					} else {
						if (msconoff) {
							gamesounds [1].Play ();	
						}
						cashfunc (betno + 1, cashplayed, -1);
						cashfunc (betno + 1, cashplayed, 250);
					}
					setstats (14, 0);
				}
			} else if (checkflush ()) {
				//flush
				won [4].gameObject.SetActive (true);
				if (doubleOnandOff == 0) {
					disableenablebuttons (false);
					cashfunc (betno + 1, cashplayed, -1);
					doublecredits (betno + 1, cashplayed, 6);
				} else {
					if (msconoff) {
						gamesounds [1].Play ();	
					}
					cashfunc (betno + 1, cashplayed, -1);
					cashfunc (betno + 1, cashplayed, 6);
				}
				setstats (10, 0);

			} else if (checkjacksorbetter ()) {
				if (handscore == 1) {
					//jacksorbetter
					won [0].gameObject.SetActive (true);
					if (doubleOnandOff == 0) {
						disableenablebuttons (false);
						cashfunc (betno + 1, cashplayed, -1);
						doublecredits (betno + 1, cashplayed, 1);
					} else {
						if (msconoff) {
							gamesounds [1].Play ();	
						}
						cashfunc (betno + 1, cashplayed, -1);
						cashfunc (betno + 1, cashplayed, 1);
					}
					setstats (6, 0);
				} else if (handscore == 2 || handscore == 4 || handscore == 6) {
					//twopair
					won [1].gameObject.SetActive (true);
					if (doubleOnandOff == 0) {
						disableenablebuttons (false);
						cashfunc (betno + 1, cashplayed, -1);
						doublecredits (betno + 1, cashplayed, 2);
					} else {
						if (msconoff) {
							gamesounds [1].Play ();	
						}
						cashfunc (betno + 1, cashplayed, -1);
						cashfunc (betno + 1, cashplayed, 2);
					}
					setstats (7, 0);
				} else if (handscore == 10) {
					//threeofakind
					won [2].gameObject.SetActive (true);
					if (doubleOnandOff == 0) {
						disableenablebuttons (false);
						cashfunc (betno + 1, cashplayed, -1);
						doublecredits (betno + 1, cashplayed, 3);
					} else {
						if (msconoff) {
							gamesounds [1].Play ();	
						}
						cashfunc (betno + 1, cashplayed, -1);
						cashfunc (betno + 1, cashplayed, 3);
					}
					setstats (8, 0);
				} else if (handscore == 11 || handscore == 13) {
					//fullhouse
					won [5].gameObject.SetActive (true);
					if (doubleOnandOff == 0) {
						disableenablebuttons (false);
						cashfunc (betno + 1, cashplayed, -1);
						doublecredits (betno + 1, cashplayed, 9);
					} else {
						if (msconoff) {
							gamesounds [1].Play ();	
						}
						cashfunc (betno + 1, cashplayed, -1);
						cashfunc (betno + 1, cashplayed, 9);
					}
					setstats (11, 0);
				} else if (handscore == 20) {
					//fourofakind
					won [6].gameObject.SetActive (true);
					if (doubleOnandOff == 0) {
						disableenablebuttons (false);
						cashfunc (betno + 1, cashplayed, -1);
						doublecredits (betno + 1, cashplayed, 25);
					} else {
						if (msconoff) {
							gamesounds [1].Play ();	
						}
						cashfunc (betno + 1, cashplayed, -1);
						cashfunc (betno + 1, cashplayed, 25);
					}
					setstats (12, 0);
				}
				Debug.Log ("-- " + handscore);

			} else {
				// No paying hand, including a single low pair: only the stake is taken, and the
				// bet buttons unlock for the next hand.
				if (msconoff) {
					gamesounds [2].Play ();	
				}
				betonedealbetmax [0].interactable = true;
				betonedealbetmax [1].interactable = true;
				betonedealbetmax [3].interactable = true;
				betonedealbetmax [4].interactable = true;
				Debug.Log ("--");
				cashfunc (betno + 1, cashplayed, -1);
			}
		// handscore adds up across calls in checkjacksorbetter, so it must be cleared before the next
		// hand.
		handscore = 0;

		// Runs on every scored hand, winning or losing. Double-up rounds don't call result, so
		// they don't count toward the bonus.
		awardbonus ();
	}

	/// <summary>
	/// Each rank count adds to handscore. A high pair (rank 1 or 11 to 13) adds 1, any other pair adds
	/// 3, three of a kind adds 10 and four of a kind adds 20. So 1 is jacks or better, 2, 4 and 6
	/// are two pair, 10 is trips, 11 and 13 are a full house, and 20 is quads. A total of exactly
	/// 3, a single low pair, pays nothing.
	/// </summary>
	bool checkjacksorbetter(){
		// Counts how often each rank appears in cardnumber.
		Dictionary<int, int> dict = new Dictionary<int, int>();

		foreach(int i in cardnumber){
			if (dict.ContainsKey(i))
			{
				dict[i]++;
			}
			else
			{
				dict[i] = 1;
			}
		}

		foreach (KeyValuePair<int, int> entry in dict) {
			if (entry.Value == 2) {
				if (entry.Key > 10 || entry.Key == 1) {
					handscore++;
				} else {
					handscore = handscore + 3;
				}
			}
			if (entry.Value == 3) {
				handscore = handscore + 10;
			}
			if (entry.Value == 4) {
				handscore = handscore + 20;
			}
		}

		if(handscore > 0 && handscore != 3){
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// Fills cardnumber with ranks 1 to 13 (rank index plus one) in ascending order, which
	/// checkstraight relies on.
	/// </summary>
	void sortcards(){
		//sorts cards and assigns the corresponging value nubmer
		for (int i = 0; i < 5; i++) {	
			int cvalue = cardvalue (finalcards [i]);
			cardnumber[i] = cvalue + 1;
		}

		Array.Sort(cardnumber, (int i1,int i2) => { return  i1.CompareTo(i2); });
	}

	/// <summary>
	/// holdvalue starts at the lowest rank and rises by one per position. Each card equal to it
	/// adds to count, so five cards in a row, or any repeated rank, decides the result. With a
	/// leading ace, the second card may instead be 10 (2 + 8), which sets foundhigh. For example,
	/// 1,10,11,12,13 matches 10, 11, 12 and 13 against holdvalue + 8, and 1,2,3,4,5 matches
	/// directly.
	/// </summary>
	bool checkstraight(){
		int count = 0;
		int holdvalue = 0;
		bool lowace = false;
		bool foundhigh = false;
		for (int i = 0; i < 5; i++) {
			if (i != 0) {
				holdvalue++;
				if (lowace) {
					if (i == 1) {
						if (cardnumber [i] == holdvalue)
							count++;
						else if (cardnumber [i] == holdvalue + 8) {
							count++;
							foundhigh = true;
						}
					}else if (foundhigh == true && cardnumber [i] == holdvalue + 8) {
						count++;
					} else if (cardnumber [i] == holdvalue) {
						count++;
					}		
				} else {
					if (cardnumber [i] == holdvalue)
						count++;
				}
			} else {
				holdvalue = cardnumber [i];
				if (holdvalue == 1) {
					lowace = true;
				}
				count++;
			}
		}
		if (count == 5) {
			if (checkflush ()) {
				// Only the ace-high straight flush (1,10,11,12,13, found by foundhigh) is scored 50.
				if (foundhigh) {
					handscore = 50; //royal flush
					return true;
				} else {
					handscore = 40; //straight flush
					return true;
				}
			} else {
				handscore = 30; //straight
				return true;
			}
		} else {
			return false;
		}
	}

	bool checkflush(){
		// The suit block of the first card is fixed, and count adds each later card in the same
		// block of 13. It works on card codes, not on ranks.
		int count = 0;
		int suit = 0;
		for (int i = 0; i < 5; i++) {
			if (i == 0) {
				if (finalcards [i] < 13) {
					suit = 1;
					count++;
				} else if (finalcards [i] < 26) {
					suit = 2;
					count++;
				} else if (finalcards [i] < 39) {
					suit = 3;
					count++;
				} else {
					suit = 4;
					count++;
				}
			} else {
				if (suit == 1) {
					if (finalcards [i] < 13) {
						count++;
					}
				} else if (suit == 2) {
					if (finalcards [i] > 12 && finalcards [i] < 26) {
						count++;
					}
				} else if (suit == 3) {
					if (finalcards [i] > 25 && finalcards [i] < 39) {
						count++;
					}
				} else if (suit == 4) {
					if (finalcards [i] > 38 && finalcards [i] < 52) {
						count++;
					}
				}
			}
		}
		if (count == 5) {
			return true;
		} else {
			return false;
		}
	}

	void cashfunc(int coins, float mcashplayed,int wonC){
		// A negative wonC takes the stake, since written becomes -coins. A royal flush at five
		// coins is paid 4000 instead of 5 × 250 = 1250.
		int written = (coins * wonC);
		if (wonC == 250 && coins == 5)
			written = 4000;
		if (wonC > 0) {
			creditswon.text = "" + written;
			setstats (3, (mcashplayed*written));
		} else {
			setstats (2, (mcashplayed*coins));
		}
		float currentbalance = PlayerPrefs.GetFloat ("playerbal");
		// The balance changes by written × money per coin. For example, 3 coins at 5 per coin with
		// a flush: written is 18, and the balance rises by 90.
		currentbalance = currentbalance + written * mcashplayed;
		balance.text = "" + currentbalance;
		PlayerPrefs.SetFloat ("playerbal", currentbalance);
	}

	void displaystats(){
		// Slot n of stattext shows the value that setstats category n + 1 writes.
		int hp = PlayerPrefs.GetInt ("playerhandsplayed");
		stattext [0].text = "" + hp;
		float mp = PlayerPrefs.GetFloat ("playermoneyplayed");
		stattext [1].text = "" + mp;
		float mw = PlayerPrefs.GetFloat ("playermoneywon");
		stattext [2].text = "" + mw;
		float dbup = PlayerPrefs.GetFloat ("playerdoubleupplayed");
		stattext [3].text = "" + dbup;
		float dbuw = PlayerPrefs.GetFloat ("playerdoubleupwon");
		stattext [4].text = "" + dbuw;
		float jbb = PlayerPrefs.GetFloat ("playerjacksorbetter");
		stattext [5].text = "" + jbb;
		float tp = PlayerPrefs.GetFloat ("playertwopair");
		stattext [6].text = "" + tp;
		float tk = PlayerPrefs.GetFloat ("playerthreeofakind");
		stattext [7].text = "" + tk;
		float str = PlayerPrefs.GetFloat ("playerstraight");
		stattext [8].text = "" + str;
		float fl = PlayerPrefs.GetFloat ("playerflush");
		stattext [9].text = "" + fl;
		float fh = PlayerPrefs.GetFloat ("playerfullhouse");
		stattext [10].text = "" + fh;
		float fok = PlayerPrefs.GetFloat ("playerfourofakind");
		stattext [11].text = "" + fok;
		float stf = PlayerPrefs.GetFloat ("playerstraightflush");
		stattext [12].text = "" + stf;
		float rs = PlayerPrefs.GetFloat ("playerroyalflush");
		stattext [13].text = "" + rs;
	}

	void setstats(int category, float other){
		// Category 1 counts hands, 2 adds money staked, 3 adds money won, 4 and 5 count doubles
		// tried and won, and 6 to 14 count each paying hand from jacks or better up to royal
		// flush.
		if (category == 1) {
			int hp = PlayerPrefs.GetInt ("playerhandsplayed");
			hp++;
			PlayerPrefs.SetInt ("playerhandsplayed", hp);
			stattext [0].text = "" + hp;
		} else if (category == 2) {
			float mp = PlayerPrefs.GetFloat ("playermoneyplayed");
			mp = mp + other;
			PlayerPrefs.SetFloat ("playermoneyplayed", mp);
			stattext [1].text = "" + mp;
		} else if (category == 3) {
			float mw = PlayerPrefs.GetFloat ("playermoneywon");
			mw = mw + other;
			PlayerPrefs.SetFloat ("playermoneywon", mw);
			stattext [2].text = "" + mw;
		} else if (category == 4) {
			float dbup = PlayerPrefs.GetFloat ("playerdoubleupplayed");
			dbup++;
			PlayerPrefs.SetFloat ("playerdoubleupplayed", dbup);
			stattext [3].text = "" + dbup;
		} else if (category == 5) {
			float dbuw = PlayerPrefs.GetFloat ("playerdoubleupwon");
			dbuw++;
			PlayerPrefs.SetFloat ("playerdoubleupwon", dbuw);
			stattext [4].text = "" + dbuw;
		} else if (category == 6) {
			float jbb = PlayerPrefs.GetFloat ("playerjacksorbetter");
			jbb++;
			PlayerPrefs.SetFloat ("playerjacksorbetter", jbb);
			stattext [5].text = "" + jbb;
		} else if (category == 7) {
			float tp = PlayerPrefs.GetFloat ("playertwopair");
			tp++;
			PlayerPrefs.SetFloat ("playertwopair", tp);
			stattext [6].text = "" + tp;
		} else if (category == 8) {
			float tk = PlayerPrefs.GetFloat ("playerthreeofakind");
			tk++;
			PlayerPrefs.SetFloat ("playerthreeofakind", tk);
			stattext [7].text = "" + tk;
		} else if (category == 9) {
			float str = PlayerPrefs.GetFloat ("playerstraight");
			str++;
			PlayerPrefs.SetFloat ("playerstraight", str);
			stattext [8].text = "" + str;
		} else if (category == 10) {
			float fl = PlayerPrefs.GetFloat ("playerflush");
			fl++;
			PlayerPrefs.SetFloat ("playerflush", fl);
			stattext [9].text = "" + fl;
		} else if (category == 11) {
			float fh = PlayerPrefs.GetFloat ("playerfullhouse");
			fh++;
			PlayerPrefs.SetFloat ("playerfullhouse", fh);
			stattext [10].text = "" + fh;
		} else if (category == 12) {
			float fok = PlayerPrefs.GetFloat ("playerfourofakind");
			fok++;
			PlayerPrefs.SetFloat ("playerfourofakind", fok);
			stattext [11].text = "" + fok;
		} else if (category == 13) {
			float stf = PlayerPrefs.GetFloat ("playerstraightflush");
			stf++;
			PlayerPrefs.SetFloat ("playerstraightflush", stf);
			stattext [12].text = "" + stf;
		} else if (category == 14) {
			float rs = PlayerPrefs.GetFloat ("playerroyalflush");
			rs++;
			PlayerPrefs.SetFloat ("playerroyalflush", rs);
			stattext [13].text = "" + rs;
		}
	}

	public void reset(){
		if (this.interstitial.IsLoaded ()) {
			this.interstitial.Show ();
			this.interstitial.LoadAd (request);
		}
		float currentbal=PlayerPrefs.GetFloat("playerbal");
		// A reset is offered only while the balance is below 0. Otherwise a notice with just the
		// OK button is shown, under cases 9, which areyousurebutton doesn't act on.
		if (currentbal < 0) {
			if (msconoff == true) {
				gamesounds [0].Play ();	
			}
			cases = 0;
			areyousure.gameObject.SetActive (true);
			resetmessage.text = "This will reset your balance to intial amount. Are you sure you want to proceed?";
		} else {
			cases = 9;
			areyousure.gameObject.SetActive (true);
			yesnook [0].gameObject.SetActive (false);
			yesnook [1].gameObject.SetActive (false);
			yesnook [2].gameObject.SetActive (true);
			resetmessage.text = "In order to reset your balance to initial amount, it should be below 0.";
		}
		
	}

	public void nobutton(){
		// Puts the dialog's Yes and No buttons back and hides OK, undoing the notice layout set in
		// reset.
		areyousure.gameObject.SetActive (false);
		yesnook [0].gameObject.SetActive (true);
		yesnook [1].gameObject.SetActive (true);
		yesnook [2].gameObject.SetActive (false);
		if (this.interstitial.IsLoaded ()) {
			this.interstitial.Show ();
			this.interstitial.LoadAd (request);
		}
	}
		
	public void resetstats(){
		if (msconoff) {
			gamesounds [0].Play ();	
		}
		cases = 1;
		resetmessage.text = "This will reset your game statistics. Are you sure you want to proceed?";
		areyousure.gameObject.SetActive (true);
	}

	/// <summary>
	/// Stores the pending win so yesno can pay it out or risk it. The shown amounts are payout
	/// times coins, and the doubled amount uses twice the payout. A royal flush at 5 coins is
	/// stored as 800 a coin, the 4000 that cashfunc pays it.
	/// </summary>
	private void doublecredits(int coins, float mcashplayed, int wonC){
		sentbetno = coins;
		sentcashplayed = mcashplayed;
		sentwon = wonC;
		if (wonC == 250 && coins == 5)
			sentwon = 800;
		dbornothingyesno.gameObject.SetActive (true);
		dbwinstx.text = "You won " + sentwon * sentbetno;
		dbwinstxdouble.text = "Double to " + (sentwon*2) * sentbetno;
		playingfortx.text = "Playing for " + (sentwon * 2) * sentbetno + " credits";
	}

	public void yesno(bool accepted){
		if (accepted) {
			// Accepting clears dealt and sets xisdoubling, so the next deal takes its double-up
			// branch. The buttons are unlocked for that call and then locked again until cardpress
			// picks a card.
			disableenablebuttons (true);
			dbornothingyesno.gameObject.SetActive (false);
			dbornothing.gameObject.SetActive (true);
			dealt = false;
			xisdoubling = 1;
			// Shuffled before the first card is dealt, so it can't turn up again among the four
			// that are revealed.
			Array.Sort(Array.ConvertAll(totalcards, RandomSort), totalcards);
			deal ();
			disableenablebuttons (false);
			setstats (4, 0);
			if (msconoff) {
				gamesounds [0].Play ();	
			}
		} else {
			// Declining pays the pending win, which has already been doubled by any rounds won,
			// and ends the double-up.
			disableenablebuttons (true);
			dbornothingyesno.gameObject.SetActive (false);
			cashfunc (sentbetno, sentcashplayed, sentwon);
			xisdoubling = 0;
			dbleonactive = false;
			if (msconoff) {
				gamesounds [1].Play ();	
			}
		}
	}

	void dbleornothingresult(){
		int compinitialvalue = cardvalue(finalcards [0]);
		int currentvalue = 0;
		// Rank index 0 becomes 13, so the ace beats the king (12). The other indices keep their
		// value, from 1 for a two up to 12.
		if (compinitialvalue == 0) {
			compinitialvalue = compinitialvalue + 13;
		}
		// Only the single held slot sets currentvalue. If nothing is held, it stays 0 and the
		// round is lost.
		for (int i = 0; i < 5; i++) {
			if (hold [i].gameObject.activeSelf) {
				currentvalue = cardvalue (finalcards [i]);
				if (currentvalue == 0) {
					currentvalue = currentvalue + 13;
				}
			}
		}
		// Ties win. For example, a face-up index 5 against a picked index 5 doubles sentwon, and
		// the offer is shown again so the player can stop or risk it once more.
		if (currentvalue >= compinitialvalue) {
			if (msconoff) {
				gamesounds [1].Play ();	
			}
			sentwon = sentwon * 2;
			dbwinstx.text = "You won " + sentwon * sentbetno;
			dbwinstxdouble.text = "Double to " + (sentwon*2) * sentbetno;
			playingfortx.text = "Playing for " + (sentwon * 2) * sentbetno + " credits";
			dbornothingyesno.gameObject.SetActive (true);
			dbornothing.gameObject.SetActive (false);
			for (int l = 0; l < 5; l++) {
				hold [l].gameObject.SetActive (false);
			}
			setstats (5, 0);
			betonedealbetmax [2].interactable = false;
		} else {
			if (msconoff) {
				gamesounds [2].Play ();	
			}
			dbornothing.gameObject.SetActive (false);	
			for (int l = 0; l < 5; l++) {
				hold [l].gameObject.SetActive (false);
			}
			for (int k = 0; k<9; k++) {
				won [k].gameObject.SetActive (false);
			}
			xisdoubling = 0;
			dbleonactive = false;
			disableenablebuttons (true);
		}
	}

	public void areyousurebutton(bool accepted){
		
		if (msconoff == true) {
			gamesounds [0].Play ();	
		}
		if (accepted) {
			// Case 0 restores 1000, and checkbal then refreshes the balance, bet and coin labels.
			if (cases == 0) {
				PlayerPrefs.SetFloat ("playerbal", 1000);
				checkbal ();
			} else if (cases == 1) {
				PlayerPrefs.SetInt ("playerhandsplayed", 0);
				PlayerPrefs.SetFloat ("playermoneyplayed", 0);
				PlayerPrefs.SetFloat ("playermoneywon", 0);
				PlayerPrefs.SetInt ("playerdoubleupplayed", 0);
				PlayerPrefs.SetInt ("playerdoubleupwon", 0);
				PlayerPrefs.SetInt ("playerjacksorbetter", 0);
				PlayerPrefs.SetInt ("playertwopair", 0);
				PlayerPrefs.SetInt ("playerthreeofakind", 0);
				PlayerPrefs.SetInt ("playerstraight", 0);
				PlayerPrefs.SetInt ("playerflush", 0);
				PlayerPrefs.SetInt ("playerfullhouse", 0);
				PlayerPrefs.SetInt ("playerfourofakind", 0);
				PlayerPrefs.SetInt ("playerstraightflush", 0);
				PlayerPrefs.SetInt ("playerroyalflush", 0);
				displaystats ();
			} else if (cases == 2) {
				Application.Quit ();
			}

		} else {
			// Cancelling the exit prompt also closes the options canvas that Update opened behind
			// it.
			if (cases == 2) {
				optionscanvas.gameObject.SetActive (false);
				maincanvas.gameObject.SetActive (true);
			}
			if (this.interstitial.IsLoaded ()) {
				this.interstitial.Show ();
				this.interstitial.LoadAd (request);
			}
		}
		areyousure.gameObject.SetActive (false);
	}

	void disableenablebuttons(bool binteract){
		// Sets all five bet, deal and draw buttons to the same state.
		for (int i = 0; i < 5; i++) {
			if (!binteract) {
				betonedealbetmax [i].interactable = false;
			} else {
				betonedealbetmax [i].interactable = true;
			}
		}
	}
	public void musiconoff(Boolean ischanging){
		if (this.interstitial.IsLoaded ()) {
			this.interstitial.Show ();
			this.interstitial.LoadAd (request);
		}
		int musicstate = PlayerPrefs.GetInt ("playermusicstate");
		// Toggling changes only a saved value of 0 or 1. When syncing, any value other than 0
		// counts as sound on.
		if (ischanging) {
			if (musicstate == 0) {
				msconoff = true;
				PlayerPrefs.SetInt ("playermusicstate", 1);
				musicbttext.text = "MUTE";
			} else if(musicstate == 1) {
				msconoff = false;
				PlayerPrefs.SetInt ("playermusicstate", 0);
				musicbttext.text = "MUSIC";
			}
		}else {
			if (musicstate == 0) {
				msconoff = false;
				musicbttext.text = "MUSIC";
			} else{
				msconoff = true;
				musicbttext.text = "MUTE";
			} 
		}
	}
		
	public void leaderboards(){
		int hp = PlayerPrefs.GetInt ("playerhandsplayed");
		float mw = PlayerPrefs.GetFloat ("playermoneywon");
		float mp = PlayerPrefs.GetFloat ("playermoneyplayed");
		// Money won over money staked, times hands played, rounded and floored at 0. For example,
		// 150 won over 100 staked across 20 hands gives 30. The value is only logged.
		int percentagewon = (int)(System.Math.Round((mw / mp) * hp, 0));
		if (percentagewon < 0) {
			percentagewon = 0;
		}
		Debug.Log (percentagewon);

		if (this.interstitial.IsLoaded ()) {
			this.interstitial.Show ();
			this.interstitial.LoadAd (request);
		}
	}

	public bool showPopUp = false;
	public GUISkin blackguiskin;

	void OnGUI() {

		// awardbonus sets showPopUp, and killpopup clears it three seconds later, so the window
		// centred at 600 by 200 is drawn only in that span.
		if(showPopUp){
			GUI.skin = blackguiskin;
			GUI.Window(0, new Rect(Screen.width/2 - 300, Screen.height/2 - 120, 600, 200), ShowGUI, "Bonus Cash");
		}
	}

	void ShowGUI(int windowID) {

		GUI.skin = blackguiskin;
		GUI.color = Color.yellow;
		GUI.Label(new Rect(100, 30, 400, 100), "You got $200 bonus.");
	}

	/// <summary>
	/// Started by awardbonus alongside setting showPopUp. It waits three seconds and then hides the
	/// bonus window.
	/// </summary>
	IEnumerator killpopup(){
		Debug.Log ("started");
		yield return new WaitForSeconds (3f);
		showPopUp = false;
	}
}
