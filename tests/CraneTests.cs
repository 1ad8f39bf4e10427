/*
 * Drives the capsule-machine game through Play: each test starts it from saved settings written as
 * KEY=value strings, runs command strings such as wait, tap, turn, click, send and state through
 * Do, and checks object activity, positions, scales, label text and the text Do returns.
 * CraneTests follows one play, from the coin and the lever to the item window, the hazure button
 * and the streak label. CraneRuleTests covers the draw rules, story pages, the background,
 * refills, bonus capsules and the tutorial. Objects are looked up by name in the static
 * GameObject.all, and Debug.exceptions counts script exceptions the engine caught.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using TUTORIAL = GameControllerScript.TUTORIAL_NAME;

public class CraneTests
{
	[Fact]
	public void InsertingACoinCostsTwoAndBringsTheLever()
	{
		// Starting from 3 coins, one insert leaves 1, so an insert costs 2; the first show catches
		// the lever before it comes up and the second after.
		var play = Play.Later("NUMOFCOIN=3");
		play.Do("wait 6");
		string s = play.Do("tap CoinInsertArea", "wait 0.3", "show LeverArea", "wait 0.4", "show LeverArea", "state");
		Assert.Contains("LeverArea: active=False", s);
		Assert.Contains("LeverArea: active=True", s);
		Assert.Contains("coins=1", s);
		Assert.Contains("gachaCoinSE", s);
		Assert.False(play["CoinInsertArea"].activeSelf);
	}

	[Fact]
	public void ACoinIsRefusedShortOfCoinsDuringAPlayAndUnderTheBlocker()
	{
		var play = Play.Later("NUMOFCOIN=1");
		play.Do("wait 6");
		// With 1 coin the insert is refused: the label turns red, shows 0.5, 0.6, 1 a second
		// later, and the count stays 1.
		string s = play.Do("tap CoinInsertArea", "show coinLabel", "wait 1", "show LeverArea", "show coinLabel", "state");
		Assert.Contains("text=\"1\" color=RGBA(1, 0, 0, 1)", s);
		Assert.Contains("LeverArea: active=False", s);
		Assert.Contains("color=RGBA(0.5, 0.6, 1, 1)", s);
		// The space after coins=1 keeps a count such as 10 from matching.
		Assert.Contains("coins=1 ", s);
		Assert.Contains("noCoinSE", s);

		// From 10 coins one insert leaves 8; taps while the lever waits, after the turn with the
		// capsule still out, and under the item window's blocker all leave 8.
		play.gc.numOfCoin = 10;
		play.Do("tap CoinInsertArea", "wait 1");
		Assert.Equal(8, play.gc.numOfCoin);
		play.Do("tap CoinInsertArea", "wait 1", "turn LeverArea", "wait 1", "tap CoinInsertArea");
		Assert.Equal(8, play.gc.numOfCoin);
		play.Do("tap Capsule(ejected)", "wait 3", "tap CoinInsertArea");
		Assert.True(play["ItemWindowBackBlocker"].activeSelf);
		Assert.Equal(8, play.gc.numOfCoin);
	}

	[Fact]
	public void TurningTheLeverEjectsTheCapsuleNearestTheOutlet()
	{
		var play = Play.Later();
		play.Do("wait 6", "tap CoinInsertArea", "wait 1");
		var outlet = play["ejectArea"].transform.position;
		// The clone nearest ejectArea is picked before the turn, so the test can check that this
		// one is the capsule renamed and moved to the outlet.
		var nearest = GameObject.all.Where(g => g.name == "Capsule(Clone)").OrderBy(g => Vector3.Distance(g.transform.position, outlet)).First();
		string s = play.Do("turn LeverArea", "wait 0.5", "state");
		Assert.Contains("gachaSE1, gachaSE2, gachaSE3", s);
		Assert.Contains("capsules=14", s);
		Assert.Equal("Capsule(ejected)", nearest.name);
		Assert.Equal(new Vector3(-0.25f, -1.6f, 0), nearest.transform.position);
		Assert.True(play["CoinInsertArea"].activeSelf);
		Assert.False(play["LeverArea"].activeSelf);
	}

	// The first 13 capsules follow the fixed list; -1 is a story page, 1 comes twice (a duplicate).
	[Fact]
	public void TheFirstThirteenCapsulesFollowTheFixedList()
	{
		// Each play costs 2 coins and addCoin gives 2 back, so 20 coins cover all 13 plays.
		var play = Play.Later("NUMOFCOIN=20");
		play.Do("wait 6");
		var got = new System.Collections.Generic.List<string>();
		for (int i = 0; i < 13; i++)
		{
			play.Do(Play.Capsule);
			// A pick of -1 in the series is a story page; otherwise the name label is read.
			got.Add(play.gc.gettingItemNoInSeries == -1 ? "page" : play.Text("itemNameLabel2"));
			play.Do(Play.Close);
			play.Do("send GameController addCoin 2");
		}
		Assert.Equal(new[] { "◆アイテム006◆", "◆アイテム001◆", "◆アイテム003◆", "◆アイテム011◆", "page", "◆アイテム015◆", "page",
			"◆アイテム002◆", "◆アイテム002◆", "page", "◆アイテム010◆", "page", "◆アイテム005◆" }, got);
		// Of 13 capsules 4 are pages and 9 items; item 002 comes twice, so it is held twice and
		// counted as one duplicate.
		Assert.Equal(13, play.gc.numOfGetCapsule);
		Assert.Equal("13", play.Text("CounterLabel"));
		Assert.Equal(2, play.gc.isHaveItem[2]);
		Assert.Equal(4, play.gc.numOfGetPage);
		Assert.Equal(1, play.gc.numOfGetSame);
		Assert.Equal(0, UnityEngine.Debug.exceptions);
	}

	[Fact]
	public void ANewItemRaisesTheWindowInTheColourOfItsCapsule()
	{
		// With 12 capsules got this is the 13th, the last entry of the fixed list, item 005, and
		// the counter moves to 13.
		var play = Play.Later("NUMOFGETCAPSULE=12");
		play.Do("wait 6", "tap CoinInsertArea", "wait 1", "turn LeverArea", "wait 1");
		var kind = GameObject.Find("Capsule(ejected)").GetComponent<Capsule>().capsleKind;
		play.Do("tap Capsule(ejected)", "wait 3");
		Assert.Equal("◆アイテム005◆", play.Text("itemNameLabel"));
		Assert.Equal("アイテム005の説明。\n(仮のテキスト)", play.Text("itemDescLabel"));
		Assert.True(play["newLabel"].activeSelf);
		// -2.75 is the window's raised height for a new item; -5.8, seen in later tests, is its
		// lowered one.
		Assert.Equal(-2.75f, play["Itemwindow"].transform.position.y);
		Assert.Equal(1, play.gc.isHaveItem[5]);
		Assert.Equal("13", play.Text("CounterLabel"));
		// capsleKind indexes the colour list, so kind 1, for example, must show capsuleDownRed.
		Assert.Equal("capsuleDown" + new[] { "Orange", "Red", "Purple", "Green", "Blue", "Yellow" }[(int)kind], play["ejectedCapsuleDown"].GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void ADuplicateShowsTheHazureButtonAndTheRectangleAd()
	{
		// With 8 got this is the 9th capsule, item 002 again, and HAVEITEM marks item 2 as held
		// once, so it is the second copy.
		var play = Play.Later("NUMOFGETCAPSULE=8", "HAVEITEM=0,0,1");
		play.Do("wait 6", "tap CoinInsertArea", "wait 1", "turn LeverArea", "wait 1");
		// The hazure button is still hidden 1.5 seconds after the tap and shows a second later.
		string s = play.Do("tap Capsule(ejected)", "wait 1.5", "show hazureButton", "wait 1", "state", "show numLabel");
		Assert.Contains("hazureButton: active=False", s);
		Assert.Contains("ADGr.changeMarginADG(0,0,0,0), ADG.hideADG", s);
		Assert.Contains("text=\"（2個目）\"", s);
		Assert.Contains("same=1", s);
		Assert.True(play["hazureButton"].activeSelf);
		Assert.False(play["newLabel"].activeSelf);
		Assert.Equal(-5.8f, play["Itemwindow"].transform.position.y);
	}

	// Rarity stars and the description's line breaks, for each rarity the data holds.
	[Fact]
	public void TheItemWindowShowsRarityStars()
	{
		var play = Play.Later();
		play.Do("wait 6");
		var window = play["Itemwindow"].GetComponent<ItemWindowScript>();
		// Items 0, 9, 12 and 14: item 0 shows no stars and no rarity, the others one to three
		// stars, padded with full-width spaces.
		var stars = new[] { 0, 9, 12, 14 }.Select(i => { window.SetItemWindow(i); return play.Text("rareStar") + "|" + play.Text("rareLabel"); });
		Assert.Equal(new[] { "|", "　　★|　　　　　　レア", "　★★|　　　スーパーレア", "★★★|ウルトラレア" }, stars);
	}

	[Fact]
	public void ClosingTheWindowAndTheHazureButtonEndThePlay()
	{
		// With 7 got, the first capsule here is the 8th of the fixed list, item 002, and the
		// second is the 9th, 002 again, which brings the hazure button.
		var play = Play.Later("NUMOFGETCAPSULE=7");
		play.Do("wait 6");
		play.Do(Play.Capsule);
		// Clicking the window lowers it to -5.8, hides the ejected capsule and ends the play.
		play.Do("click Itemwindow", "wait 0.6");
		Assert.Equal(-5.8f, play["Itemwindow"].transform.position.y);
		Assert.False(play["ejectedCapsule"].activeSelf);
		Assert.False(play.cam.isInPlay);
		play.Do(Play.Capsule);
		Assert.True(play.cam.isInPlay);
		string s = play.Do("click hazureButton", "wait 1", "state");
		Assert.Contains("ADGr.changeMarginADG(0,0,0,-10000), ADGr.loadADG, ADG.loadADG, ADG.showADG", s);
		Assert.False(play["hazureButton"].activeSelf);
		Assert.False(play.cam.isInPlay);
		// The hazure button counts one toward the streak, shown as 1 of 5.
		Assert.Equal("1", play.Text("nopeLabel"));
		Assert.Equal("/5", play.Text("nopeMaxLabel"));
	}

	[Fact]
	public void TheStreakLabelCountsToTheNextAlienLevel()
	{
		var play = Play.Later();
		play.Do("wait 6");
		var shown = new[] { 0, 4, 5, 49, 50, 1499, 1500, 1501 }.Select(n =>
		{
			play.gc.numOfGetSame = n;
			play.gc.reflashSameCount();
			return play["nopeLabel"].activeSelf ? play.Text("nopeLabel") + (play["nopeMaxLabel"].activeSelf ? play.Text("nopeMaxLabel") : "") : "-";
		});
		// The goal steps from 5 to 50 to 100 and on to 1500; from 1500 only the count shows, and
		// at 0 the label hides.
		Assert.Equal(new[] { "-", "4/5", "5/50", "49/50", "50/100", "1499/1500", "1500", "1501" }, shown);
	}
}

public class CraneRuleTests
{
	[Fact]
	public void LaterCapsulesKeepToTheUnlockedPagesChainsAndPageRates()
	{
		// 20 capsules got puts every draw past the 13-entry fixed list; HAVEITEM marks item 1 as
		// held.
		var play = Play.Later("NUMOFGETCAPSULE=20", "HAVEITEM=0,1");
		play.Do("wait 0.1");
		var gc = play.gc;
		Func<int, int[]> draw = n => Enumerable.Range(0, n).Select(_ => { gc.setGettingItemNo(false); return gc.gettingItemNoInSeries; }).ToArray();
		int[] picks = draw(2000);
		// Pages take 300 to 500 of 2000 draws (15% to 25%), and before lockLevel is raised only -1
		// to 14 come out.
		Assert.InRange(picks.Count(p => p == -1), 300, 500);
		Assert.All(picks, p => Assert.InRange(p, -1, 14));
		// Item 15 follows item 14 in a chain and never comes before it.
		Assert.Contains(14, picks);
		for (int i = 1; i < picks.Length; i++)
			if (picks[i] == 14) Assert.Equal(13, picks[i - 1]);

		gc.numOfGetPage = 121;
		// At 121 pages the page share falls to 50 to 160 in 2000, that is 2.5% to 8%.
		Assert.InRange(draw(2000).Count(p => p == -1), 50, 160);
		gc.lockLevel = 1;
		// lockLevel 1 opens items 15 to 29, and at least one must show within 500 draws.
		Assert.Contains(draw(500), p => p >= 15 && p < 30);

		// A bonus capsule never gives a page or an item already owned.
		Array.Fill(gc.isHaveItem, 1, 1, 25);
		for (int i = 0; i < 200; i++)
		{
			gc.setGettingItemNo(true);
			Assert.InRange(gc.gettingItemNoInSeries, 25, 29);
		}
	}

	[Fact]
	public void StoryPagesAreReadInTheWindow()
	{
		// With 4 got this is the 5th capsule, a page, so page 1 opens, which has neither a next
		// nor a previous button.
		var play = Play.Later("NUMOFGETCAPSULE=4");
		play.Do("wait 6");
		play.Do(Play.Capsule);
		Assert.Equal(1, play.gc.numOfGetPage);
		Assert.Equal("◆1日目◆", play.Text("itemNameLabel"));
		Assert.Equal("ストーリー1ページ目。\n(仮のテキスト)", play.Text("itemDescLabel"));
		Assert.Equal("1", play.Text("itemPageLabel"));
		Assert.False(play["pageNextButton"].activeSelf || play["pagePrevButton"].activeSelf);

		// The empty machine's present button shows the newest page; the last page is "Fin".
		var book = new Play(Play.Saved("NUMOFCAPSULE=0", "NUMOFPAGE=153"), noFill: true);
		book.Do("wait 6");
		Assert.Equal(0.4f, book["presentButton"].transform.localScale.x);
		book.Do("click presentButton", "wait 1");
		Assert.Equal("Fin", book.Text("itemPageLabel"));
		Assert.Equal("◆153日目◆", book.Text("itemNameLabel"));
		Assert.False(book["pageNextButton"].activeSelf);
		// From Fin, page 153, two steps back reach 151 and one forward reaches 152.
		book.Do("click pagePrevButton", "click pagePrevButton");
		Assert.Equal("151", book.Text("itemPageLabel"));
		book.Do("click pageNextButton");
		Assert.Equal("◆152日目◆", book.Text("itemNameLabel"));
	}

	[Fact]
	public void APageCapsuleNeverGoesPastTheLastPage()
	{
		var play = Play.Later("NUMOFGETCAPSULE=4", "NUMOFPAGE=153");
		play.Do("wait 6");
		play.Do(Play.Capsule);
		// The 5th capsule is a page, yet with 153 held the count stays 153 and Fin shows.
		Assert.Equal(153, play.gc.numOfGetPage);
		Assert.Equal("Fin", play.Text("itemPageLabel"));
	}

	[Fact]
	public void TheBackgroundFollowsThePageCount()
	{
		// 51 and 52 sit on either side of the change from the first background to the second.
		var starts = new[] { 51, 52, 88, 121 }.Select(pages =>
		{
			var p = Play.Later("NUMOFPAGE=" + pages);
			p.Do("wait 0.1");
			// Exactly one character set shows, the one for the page count.
			return p["back"].GetComponent<SpriteRenderer>().sprite.name + " " + string.Join(",", p["back"].GetComponent<BackScript>().backCharSet.Where(g => g.activeSelf).Select(g => g.name));
		});
		Assert.Equal(new[] { "backImage1 backCharSet1", "backImage2 backCharSet2", "backImage3 backCharSet3", "backImage4 backCharSet4" }, starts);

		var play = Play.Later("NUMOFPAGE=51");
		play.Do("wait 0.1");
		play.gc.numOfGetPage = 52;
		// Raising the count to 52 and sending changeBackImage brings backImage2 and backCharSet2
		// within 7 seconds and hides backCharSet1.
		play.Do("send back changeBackImage", "wait 7");
		Assert.Equal("backImage2", play["back"].GetComponent<SpriteRenderer>().sprite.name);
		Assert.True(play["backCharSet2"].activeSelf);
		Assert.False(play["backCharSet1"].activeSelf);
	}

	[Fact]
	public void TheEmptyMachineCountsDownRefillsAndOpensTheGameFeatWindow()
	{
		// The spawn time is saved, as DateTime.ToBinary, 297 seconds in the past, and the
		// countdown is expected to read 0:01 to 0:03.
		var play = Play.Later("NUMOFCAPSULE=0", "CAPSULESPAWNTIME=" + DateTime.UtcNow.AddSeconds(-297).ToBinary());
		play.Do("wait 6");
		Assert.Matches("^0:0[1-3]$", play.Text("remainLabel"));
		// The empty machine opens the game-feat window at x scale 5 with the scene set to
		// GFWINDOW; closing it scales it to 0 and returns to CRANE.
		Assert.Equal(5f, play["gameFeatWindow"].transform.localScale.x);
		Assert.Equal(MainCameraScript.SCENE_NAME.GFWINDOW, play.cam.scene);
		Assert.Contains("ADGm.showADG, ADGm.changeMarginADG(0,600,0,0)", play.Do("state"));
		play.Do("wait 8");
		play.Do("click gameFeatCloseButton", "wait 0.5");
		Assert.Equal(0f, play["gameFeatWindow"].transform.localScale.x);
		Assert.Equal(MainCameraScript.SCENE_NAME.CRANE, play.cam.scene);
		play.Do("sleep 4");
		Assert.Equal(15, play.gc.numOfCapsule);
		Assert.Equal(15, GameObject.all.Count(g => g.name == "Capsule(Clone)"));
		Assert.InRange(GameObject.all.Count(g => g.name == "Capsule(Clone)" && g.GetComponent<Capsule>().isBonusCapsule), 0, 3);
		Assert.Equal("00:00", play.Text("remainLabel"));
		Assert.Equal("入荷済み", play.Text("remainLabelGF"));
	}

	[Fact]
	public void BonusCapsulesAreAddedWhereThereIsRoomAndMarkedWhereThereIsNone()
	{
		var play = Play.Later("NUMOFCAPSULE=10");
		// 10 capsules and 3 bonus ones make 13, and the message window opens (y scale 5) with the
		// bonus heading.
		play.Do("wait 6", "send GameController addBonusCapsule 3", "wait 0.5");
		Assert.Equal(13, play.gc.numOfCapsule);
		Assert.Equal(3, GameObject.all.Count(g => g.name == "Capsule(Clone)" && g.GetComponent<Capsule>().isBonusCapsule));
		Assert.Equal(5f, play["mesWindow"].transform.localScale.y);
		Assert.StartsWith("- 当たりカプセル -", play.Text("messageLabel"));
		// Once the message has closed, 4 more leave the count at 13 but raise the bonus total to
		// 7, so those 4 are marks on capsules already inside.
		play.Do("wait 7", "send GameController addBonusCapsule 4");
		Assert.Equal(0f, play["mesWindow"].transform.localScale.y);
		Assert.Equal(13, play.gc.numOfCapsule);
		Assert.Equal(7, play.gc.numOfBonusCapsule);
		Assert.Equal(7, GameObject.all.Count(g => g.name == "Capsule(Clone)" && g.GetComponent<Capsule>().isBonusCapsule));
	}

	[Fact]
	public void ABonusCapsuleAlwaysGivesAnItemNotYetOwned()
	{
		// Items 1 to 14 are held and 15 is not, so the bonus capsule must give item 15.
		var play = Play.Later("NUMOFGETCAPSULE=20", "HAVEITEM=0,1,1,1,1,1,1,1,1,1,1,1,1,1,1,0");
		play.Do("wait 6", "send GameController addBonusCapsule 15");
		play.Do(Play.Capsule);
		Assert.Equal("◆アイテム015◆", play.Text("itemNameLabel"));
		// With one item left to get, the other bonus capsules are called off.
		Assert.Equal(0, play.gc.numOfBonusCapsule);
		Assert.DoesNotContain(GameObject.all, g => g.name == "Capsule(Clone)" && g.GetComponent<Capsule>().isBonusCapsule);
	}

	[Fact]
	public void TheTutorialWalksAFirstLaunchThroughItsFiveSteps()
	{
		var play = new Play();
		play.Do("wait 31");
		Assert.Equal(TUTORIAL.INSERT_COIN_AFTER, play.gc.tutorialStage);
		play.Do("tap CoinInsertArea", "wait 1");
		Assert.Null(GameObject.Find("tutorial1Prefab(Clone)"));
		Assert.NotNull(GameObject.Find("tutorial2Prefab(Clone)"));
		play.Do("turn LeverArea", "wait 1");
		Assert.NotNull(GameObject.Find("tutorial3Prefab(Clone)"));
		play.Do("tap Capsule(ejected)", "wait 3");
		Assert.Equal(TUTORIAL.ITEM_DISC_SHOWING, play.gc.tutorialStage);
		// Four more capsules are closed and opened, the coin button refusing clicks after each
		// close; closing the fifth reaches CHENGE_SCENE_AFTER.
		for (int i = 0; i < 4; i++)
		{
			play.Do(Play.Close);
			Assert.Contains("coinButton is disabled", play.Do("click coinButton"));
			play.Do(Play.Capsule);
		}
		play.Do(Play.Close);
		Assert.Equal(TUTORIAL.CHENGE_SCENE_AFTER, play.gc.tutorialStage);
		Assert.NotNull(GameObject.Find("tutorial4Prefab(Clone)"));
		play.Do("click coinButton", "wait 1");
		Assert.Equal(TUTORIAL.GET_COIN_AFTER, play.gc.tutorialStage);
		Assert.NotNull(GameObject.Find("tutorial5Prefab(Clone)"));
		play.Do("tap Coin(Clone)", "wait 0.5");
		Assert.Equal(TUTORIAL.TUTORIAL_FINISHED, play.gc.tutorialStage);
		Assert.DoesNotContain(GameObject.all, g => g.name.StartsWith("tutorial") && g.name.EndsWith("(Clone)"));
	}

	[Fact]
	public void ARestartMidTutorialGoesOnFromTheSavedStage()
	{
		// Saved at stage 1 with 6 coins, one insert leaves 4 and reaches ROTATE_LEVER_AFTER, which
		// the saved TUTORIALSTAGE holds after quit.
		var play = new Play(Play.Save("FLAGFIRSTLAUNCH=0", "TUTORIALSTAGE=1", "NUMOFCOIN=6"));
		play.Do("wait 5", "tap CoinInsertArea", "wait 1", "quit");
		Assert.Equal(4, play.gc.numOfCoin);
		Assert.Equal(TUTORIAL.ROTATE_LEVER_AFTER, play.gc.tutorialStage);
		Assert.NotNull(GameObject.Find("tutorial2Prefab(Clone)"));
		Assert.Equal((int)TUTORIAL.ROTATE_LEVER_AFTER, PlayerPrefs.GetInt("TUTORIALSTAGE"));
	}
}
