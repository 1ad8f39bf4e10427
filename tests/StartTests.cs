/*
 * Runs fresh and saved launches to check the data loaded at start, the first-launch opening and
 * tutorial, and that quitting writes a save which the next Play on the same folder restores.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using SCENE = MainCameraScript.SCENE_NAME;

public class StartTests
{
	[Fact]
	public void AwakeLoadsTheThreeDataFiles()
	{
		var play = new Play();
		play.Do("wait 0.1");
		// 300 items numbered 1 to 300 after the unused slot 0, one series numbered 1 and 153
		// numbered scenarios.
		Assert.Equal(Enumerable.Range(1, 300), play.gc.itemData.Skip(1).Select(i => i.itemNo));
		Assert.Single(play.gc.seriesData, s => s.seriesNo == 1);
		Assert.Equal(153, play.gc.scenarioData.Count(s => s.scenarioNo > 0));
		Assert.Equal(300, play.gc.itemDataInSeries.Length);
		Assert.Equal(0, UnityEngine.Debug.exceptions);
	}

	// A first launch through one capsule, then a second start on the save.
	[Fact]
	public void FirstLaunchPlaysTheLongOpeningAndALaterOneTheShort()
	{
		var play = new Play();
		// The long opening is still running after 25 seconds and reaches the crane by 31, with the
		// tutorial prefab, 15 capsules and 10 coins.
		play.Do("wait 25");
		Assert.Equal(SCENE.OPENNING, play.cam.scene);
		play.Do("wait 6");
		Assert.Equal(SCENE.CRANE, play.cam.scene);
		Assert.True(play["HelpLabel"].activeSelf);
		Assert.False(play["ItemWindowBackBlocker"].activeSelf);
		Assert.NotNull(GameObject.Find("tutorial1Prefab(Clone)"));
		Assert.Equal(15, GameObject.all.Count(g => g.name == "Capsule(Clone)"));
		Assert.Equal(10, GameObject.all.Count(g => g.name == "Coin(Clone)"));
		Assert.Contains("coins=10 dropped=10 capsules=15", play.Do("state"));
		Assert.Contains("play BGM_NORMAL", play.output);

		// One capsule costs 2 coins; seed 1 draws item 006, shown at -2.75.
		string played = play.Do(Play.Capsule.Concat(new[] { "state", "quit" }).ToArray());
		Assert.Contains("coins=8", played);
		Assert.Contains("gachaCoinSE, gachaSE1, gachaSE2, gachaSE3, capsuleOpenSE, newItemSE", played);
		Assert.Equal("◆アイテム006◆", play.Text("itemNameLabel"));
		Assert.Equal(-2.75f, play["Itemwindow"].transform.position.y);
		Assert.Equal(0, UnityEngine.Debug.exceptions);

		// The second start reaches the crane within 5 seconds without the tutorial prefab,
		// restoring 8 coins, item 6, 14 capsules and its tutorial stage.
		var again = new Play(play.data);
		again.Do("wait 5");
		Assert.Equal(SCENE.CRANE, again.cam.scene);
		Assert.Null(GameObject.Find("tutorial1Prefab(Clone)"));
		Assert.Equal(8, again.gc.numOfCoin);
		Assert.Equal(1, again.gc.numOfGetCapsule);
		Assert.Equal(1, again.gc.isHaveItem[6]);
		Assert.Equal(GameControllerScript.TUTORIAL_NAME.ITEM_DISC_SHOWING, again.gc.tutorialStage);
		Assert.Equal(14, GameObject.all.Count(g => g.name == "Capsule(Clone)"));
	}

	[Fact]
	public void QuitSavesEverythingAndTheNextStartRestoresIt()
	{
		// Every saved field is read back after a quit and restart; the two bonus capsules are
		// among the nine spawned, and CAPSULESPAWNTIME is written back unchanged.
		string[] save = { "NUMOFCOIN=7", "NUMOFDROPCOIN=4", "NUMOFCAPSULE=9", "NUMOFGETCAPSULE=40", "NUMOFBUNUSCAPSULE=2",
			"NUMOFPAGE=60", "NUMOFSAME=12", "LOCKLEVEL=1", "FLAGGENABLE=0", "FLAGFIRSTBONUS=0", "LASTDATETIME=5251017984460111022",
			"CAPSULESPAWNTIME=5251017984465621500", "HAVEITEM=0,1,0,3", "HAVESERIES=0,1" };
		var play = Play.Later(save);
		play.Do("wait 6", "quit");
		var again = new Play(play.data);
		again.Do("wait 6");
		var gc = again.gc;
		Assert.Equal(new[] { 7, 4, 9, 40, 2, 60, 12, 1 }, new[] { gc.numOfCoin, gc.numOfDropingCoin, gc.numOfCapsule, gc.numOfGetCapsule, gc.numOfBonusCapsule, gc.numOfGetPage, gc.numOfGetSame, gc.lockLevel });
		Assert.Equal(GameControllerScript.TUTORIAL_NAME.TUTORIAL_FINISHED, gc.tutorialStage);
		Assert.False(gc.isGEnable);
		Assert.False(gc.isFirstBonusCapsule);
		Assert.Equal(5251017984460111022, gc.lastDateTime.ToBinary());
		Assert.Equal(new[] { 0, 1, 0, 3 }, gc.isHaveItem.Take(4));
		Assert.Equal(new[] { 0, 1 }, gc.isHaveSeries);
		Assert.Equal(4, GameObject.all.Count(g => g.name == "Coin(Clone)"));
		Assert.Equal(9, GameObject.all.Count(g => g.name == "Capsule(Clone)"));
		Assert.Equal(2, GameObject.all.Count(g => g.name == "Capsule(Clone)" && g.GetComponent<Capsule>().isBonusCapsule));
		Assert.Contains("CAPSULESPAWNTIME\t5251017984465621500", System.IO.File.ReadAllText(System.IO.Path.Combine(again.data, "PlayerPrefs.txt")));
	}
}
