/*
 * Drives whole scenes through Play, mostly from saves made by Play.Later, and checks the camera
 * scene, object counts, labels and the printed "state" after each batch of commands. Coin
 * collection, book paging, unlocks by capsule count and the duplicate-streak alien demo are
 * covered end to end.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using EVENT = MainCameraScript.EVENT_NAME;
using SCENE = MainCameraScript.SCENE_NAME;

public class SceneTests
{
	/// <summary>
	/// Counts objects in the static GameObject.all whose name matches exactly.
	/// </summary>
	static int Count(string name) { return GameObject.all.Count(g => g.name == name); }

	[Fact]
	public void TheCoinSceneDropsCoinsToCollect()
	{
		// A tap in the crane scene leaves 18 coins; in the coin scene one tap gives 19, leaves 2
		// dropped, adds a star burst and saves NUMOFDROPCOIN at once.
		var play = Play.Later("NUMOFCOIN=18", "NUMOFDROPCOIN=3");
		play.Do("wait 6", "tap Coin(Clone)");
		Assert.Equal(18, play.gc.numOfCoin);
		play.Do("click coinButton", "wait 1");
		Assert.Equal(SCENE.COIN, play.cam.scene);
		Assert.Equal(-6f, play["MainCamera"].transform.position.y);
		Assert.Equal(3, Count("Coin(Clone)"));
		string s = play.Do("tap Coin(Clone)", "wait 0.1", "state");
		Assert.Contains("coins=19 dropped=2", s);
		Assert.Contains("coinGetSE", s);
		Assert.Equal(1, Count("starParticle(Clone)"));
		Assert.Equal(2, Count("Coin(Clone)"));
		Assert.Equal(2, PlayerPrefs.GetInt("NUMOFDROPCOIN"));
		play.Do("tap Coin(Clone)", "wait 0.1", "tap Coin(Clone)", "wait 0.1");
		Assert.Equal(20, play.gc.numOfCoin);
		play.Do("click capsuleButton", "wait 1");
		Assert.Equal(SCENE.CRANE, play.cam.scene);
		Assert.Equal(0.3f, play["MainCamera"].transform.position.y);
	}

	[Fact]
	public void CoinsDropForTheTimePassedUpToTheMax()
	{
		// 125 seconds away gives two drops, spawned with a sound each only once the coin scene
		// opens; 6000 seconds with 8 waiting stops at 10.
		var play = Play.Later("NUMOFDROPCOIN=0", "LASTDATETIME=" + DateTime.UtcNow.AddSeconds(-125).ToBinary());
		play.Do("wait 6");
		Assert.Equal(0, Count("Coin(Clone)"));
		string s = play.Do("click coinButton", "sleep 1", "state");
		Assert.Contains("dropped=2", s);
		Assert.Contains("coinSpawnSE, coinSpawnSE", s);
		Assert.Equal(2, Count("Coin(Clone)"));

		var full = Play.Later("NUMOFDROPCOIN=8", "LASTDATETIME=" + DateTime.UtcNow.AddSeconds(-6000).ToBinary());
		full.Do("wait 6", "click coinButton", "wait 1");
		Assert.Equal(10, full.gc.numOfDropingCoin);
		Assert.Equal(10, Count("Coin(Clone)"));
	}

	[Fact]
	public void TheBookShowsAPageOfKeyHolders()
	{
		// HAVEITEM is indexed by item number with slot 0 unused: items 1, 3 and 9 are owned, so
		// holder 2 is half transparent with its collider off.
		var play = Play.Later("HAVEITEM=0,1,0,2,0,0,0,0,0,1");
		play.Do("wait 6", "click bookButton", "wait 1");
		Assert.Equal(SCENE.COLLECTION, play.cam.scene);
		Assert.Equal(0f, play["collectWindow"].transform.position.x);
		var holders = GameObject.all.Where(g => g.name == "KeyHolder(Clone)").ToList();
		Assert.Equal(15, holders.Count);
		var pics = holders.Select(h => h.transform.FindChild("chainBase/KeyHolderBack/KeyHolderPic").GetComponent<SpriteRenderer>()).ToList();
		Assert.Equal(Enumerable.Range(1, 15).Select(i => "Dots/" + i.ToString("D3")), pics.Select(p => p.sprite.name));
		Assert.Equal(new[] { 1f, 0.5f, 1f }, pics.Take(3).Select(p => p.color.a));
		Assert.Equal(new[] { true, false, true }, holders.Take(3).Select(h => h.transform.FindChild("chainBase/KeyHolderBack").GetComponent<SphereCollider>().enabled));
		Assert.DoesNotContain(holders, h => h.transform.FindChild("chainBase/KeyHolderBack/lock").gameObject.activeSelf);
		Assert.Equal("標本-1", play.Text("titleLabel"));
		Assert.Equal("1", play.Text("pageLabel"));
		Assert.False(play["LButton"].activeSelf);
		Assert.True(play["RButton"].activeSelf);

		// The first tap leaves Itemwindow at -5.8; the second opens it at -2.75 on item 003, not
		// marked new.
		play.Do("tap 0 2.4", "wait 1");
		Assert.Equal(-5.8f, play["Itemwindow"].transform.position.y);
		play.Do("tap 1.5 2.4", "wait 1");
		Assert.Equal(-2.75f, play["Itemwindow"].transform.position.y);
		Assert.Equal("◆アイテム003◆", play.Text("itemNameLabel"));
		Assert.False(play["newLabel"].activeSelf);
		// Item 9's key holder lies over CoinInsertArea; the book is nearer the camera.
		play.Do("click Itemwindow", "wait 1", "tap 1.5 0", "wait 1");
		Assert.Equal("◆アイテム009◆", play.Text("itemNameLabel"));
		// Page 2 rebuilds the 15 holders, each with its lock active; leaving for the capsule scene
		// destroys them.
		play.Do("click Itemwindow", "wait 1", "click RButton", "wait 0.1");
		Assert.Equal("標本-2", play.Text("titleLabel"));
		Assert.Equal(15, Count("KeyHolder(Clone)"));
		Assert.Equal(15, GameObject.all.Count(g => g.name == "lock" && g.activeInHierarchy));
		Assert.True(play["LButton"].activeSelf);
		play.Do("click capsuleButton", "wait 1");
		Assert.Equal(0, Count("KeyHolder(Clone)"));
		Assert.False(play["collectWindow"].activeSelf);
	}

	[Fact]
	public void TheLastBookPageHasNoRightButton()
	{
		var play = Play.Later();
		play.Do("wait 6", "click bookButton", "wait 1");
		// setPage takes a zero-based index and the title counts from 1: 18 plus one right click is
		// index 19, titled 標本-20, the last of 300 items at 15 a page.
		play["collectWindow"].GetComponent<CollectWindow>().setPage(18);
		play.Do("click RButton", "wait 0.1");
		Assert.Equal("標本-20", play.Text("titleLabel"));
		Assert.False(play["RButton"].activeSelf);
		Assert.True(play["LButton"].activeSelf);
		// 16 items make two pages: the first has a right button.
		play.gc.itemDataInSeries = play.gc.itemDataInSeries.Take(16).ToArray();
		play["collectWindow"].GetComponent<CollectWindow>().setPage(1);
		play.Do("click LButton", "wait 0.1");
		Assert.True(play["RButton"].activeSelf);
		Assert.Equal(0, UnityEngine.Debug.exceptions);
	}

	[Fact]
	public void EnoughCapsulesUnlockTheNextPage()
	{
		// One capsule takes the count from 12 to 13, which starts the unlock event and turns the
		// counter blue; closing the item window opens the book on page 2.
		var play = Play.Later("NUMOFGETCAPSULE=12", "HAVEITEM=0,1,1,1,0,0,1");
		play.Do("wait 6");
		play.Do(Play.Capsule);
		Assert.Equal(Color.blue, play["CounterLabel"].GetComponent<UIWidget>().color);
		Assert.Equal(EVENT.UNLOCK, play.cam.eventName);
		play.Do("click Itemwindow", "wait 1");
		Assert.Equal(SCENE.COLLECTION, play.cam.scene);
		Assert.Equal("標本-2", play.Text("titleLabel"));
		string s = play.Do("wait 4", "state");
		// Fifteen unlock sounds follow the trumpet, as many as holders on a page; lockLevel
		// becomes 1 only when the event ends four seconds later.
		Assert.Contains("trumpetSE, " + string.Join(", ", Enumerable.Repeat("unlockSE", 15)), s);
		Assert.Equal("「標本-2」の\nぺそぎんが開放されました！", play.Text("messageLabel"));
		Assert.Equal(0, play.gc.lockLevel);
		play.Do("wait 4");
		Assert.Equal(1, play.gc.lockLevel);
		Assert.Equal(SCENE.CRANE, play.cam.scene);
		Assert.Equal(EVENT.NONE, play.cam.eventName);
		Assert.Equal(new Color(0.5f, 0.6f, 1f, 1f), play["CounterLabel"].GetComponent<UIWidget>().color);
	}

	[Fact]
	public void TheNextUnlockWaitsForItsCount()
	{
		// At lock level 1, 59 gives no event and 60, equal to getUnlockExp(2), does.
		var play = Play.Later("NUMOFGETCAPSULE=58", "LOCKLEVEL=1");
		play.Do("wait 6");
		play.gc.addGetCapsule(1);
		Assert.Equal(EVENT.NONE, play.cam.eventName);
		play.gc.addGetCapsule(1);
		Assert.Equal(EVENT.UNLOCK, play.cam.eventName);
		Assert.Equal(60, play.gc.getUnlockExp(2));
	}

	[Fact]
	public void ADuplicateStreakOfFiftyPlaysTheAlienDemo()
	{
		string owned = "HAVEITEM=0" + string.Concat(Enumerable.Repeat(",1", 30));
		var play = Play.Later("NUMOFGETCAPSULE=30", "LOCKLEVEL=1", "NUMOFSAME=49", owned);
		play.Do("wait 6");
		// Draws and closes until the streak leaves 49, at most five rounds, then expects exactly
		// 50.
		for (int i = 0; i < 5 && play.gc.numOfGetSame == 49; i++) play.Do(Play.Capsule.Concat(Play.Close).ToArray());
		Assert.Equal(50, play.gc.numOfGetSame);
		play.Do("wait 2");
		Assert.Equal(EVENT.ALIEN, play.cam.eventName);
		Assert.True(play["demoPanel"].activeSelf);
		Assert.Equal("DemoGif/demo_02.gif", play["demoGif"].GetComponent<UniGifTexture>().path);
		Assert.Equal(-6f, play["machine"].transform.position.y);
		Assert.False(play["capsulesArea"].activeSelf);
		Assert.InRange(play["BGMSpeaker"].GetComponent<AudioSource>().volume, 0f, 0.7f);
		// The GIF, ended before its delayed fade-in, stays faded out.
		play["demoPanel"].GetComponent<DemoPanelScript>().EndDemoGif();
		// At 7x time the first blocker tap keeps the event; the second calls ADG load and show and
		// restores the time scale, the machine and both areas.
		play.Do("send MainCamera showSkipBtn", "click skipButton2");
		Assert.Equal(7f, Time.timeScale);
		play.Do("tap ItemWindowBackBlocker", "wait 1");
		Assert.Equal(EVENT.ALIEN, play.cam.eventName);
		Assert.Equal(0f, play["demoGif"].GetComponent<SpriteRenderer>().color.a);
		string s = play.Do("tap ItemWindowBackBlocker", "wait 1", "state");
		Assert.Contains("ADG.loadADG, ADG.showADG", s);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(EVENT.NONE, play.cam.eventName);
		Assert.False(play["demoPanel"].activeSelf);
		Assert.True(play["capsulesArea"].activeSelf && play["coinArea"].activeSelf);
		Assert.Equal(0f, play["machine"].transform.position.y);
	}

	[Fact]
	public void TheAlienComesAtAStreakOfFiveAndThenEachFifty()
	{
		var play = Play.Later();
		play.Do("wait 6");
		// Select is lazy, so the lambda runs in order while Assert.Equal enumerates it; each pass
		// sets one streak, calls hideItems with hazureButton active, reads the event and clears
		// it.
		var alien = new[] { 4, 5, 10, 50, 55, 1500, 1550 }.Select(n =>
		{
			play.gc.numOfGetSame = n;
			play["hazureButton"].SetActive(true);
			play.gc.hideItems();
			bool set = play.cam.eventName == EVENT.ALIEN;
			play.cam.setEventName(EVENT.NONE);
			return set;
		});
		// Only 5, 50 and 1500 set the event; 4, 10, 55 and 1550 do not.
		Assert.Equal(new[] { false, true, false, true, false, true, false }, alien);
	}
}
