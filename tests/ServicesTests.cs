/*
 * Checks the reward and share extras, ads, tilt gravity and sound hooks by running a later launch
 * and reading state output, labels and object flags. Some tests call component methods or set
 * fields directly to reach a case, such as forcing the share bonus or an ad show, then read the
 * printed sounds, ad calls and URLs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ServicesTests
{
	[Fact]
	public void ARewardMovieGivesAPresentOfCoins()
	{
		// The reward button is enabled at 1 coin but not at 2, as the second save shows.
		var play = Play.Later("NUMOFCOIN=1", "NUMOFGETCAPSULE=11");
		play.Do("wait 6");
		Assert.True(play["UFOButton"].GetComponent<UIButton>().isEnabled);
		Assert.True(play["bonusCoinText"].activeSelf);
		string s = play.Do("click UFOButton", "wait 3", "state");
		Assert.Contains("Adfurikun.playMovieReward", s);
		Assert.Contains("ShareBonusSE", s);
		Assert.True(play["bonusPanel"].activeSelf);
		Assert.True(play["buttonBlocker"].activeSelf);
		// The three luck labels map in order to 5, 10 and 20 coins added to the starting 1, and
		// bonusLabel shows that gain with a plus sign.
		s = play.Do("click getBtn", "wait 1.6", "state");
		Assert.Contains("boxOpenSE, coinGetSE", s);
		string luck = play.Text("bonusLabel2");
		Assert.Contains(luck, new[] { "小吉", "中吉", "大吉" });
		Assert.Equal(1 + new[] { 5, 10, 20 }[Array.IndexOf(new[] { "小吉", "中吉", "大吉" }, luck)], play.gc.numOfCoin);
		Assert.Equal("+" + (play.gc.numOfCoin - 1), play.Text("bonusLabel"));
		// Two seconds later the panel hides and getBtn and the blocker reset for the next reward.
		play.Do("wait 2");
		Assert.False(play["bonusPanel"].activeSelf);
		Assert.True(play["getBtn"].activeSelf);
		Assert.False(play["buttonBlocker"].activeSelf);

		var rich = Play.Later("NUMOFCOIN=2", "NUMOFGETCAPSULE=11");
		rich.Do("wait 6");
		Assert.False(rich["UFOButton"].GetComponent<UIButton>().isEnabled);
	}

	[Fact]
	public void TheBonusCoinsAreCappedAtTheMax()
	{
		// 19 coins plus any prize is capped at 20.
		var play = Play.Later("NUMOFCOIN=19");
		play.Do("wait 6");
		play.gc.openPresentBox();
		play.Do("wait 1.6");
		Assert.Equal(20, play.gc.numOfCoin);
	}

	[Fact]
	public void SharingPostsTheItemWithAScreenshotAndMayPayFiveCoins()
	{
		var play = Play.Later("NUMOFCOIN=10", "NUMOFGETCAPSULE=12");
		play.Do("wait 6");
		play.Do(Play.Capsule);
		var window = play["Itemwindow"].GetComponent<ItemWindowScript>();
		// Forces the share bonus; 10 coins minus 2 for the capsule plus 5 gives the 13 checked at
		// the end.
		window.isBonusON = true;
		// While the screenshot is written to image.png in the data folder, twBtn hides and the
		// share logo shows; both revert 1.7 seconds later, then the window drops to -5.8 and the
		// post text and image path print.
		play.Do("click twBtn", "wait 0.5");
		Assert.False(play["twBtn"].activeSelf);
		Assert.True(play["shareLogo"].activeSelf);
		Assert.True(File.Exists(Path.Combine(play.data, "image.png")));
		play.Do("wait 1.7");
		Assert.True(play["twBtn"].activeSelf);
		Assert.False(play["shareLogo"].activeSelf);
		string s = play.Do("wait 1", "state");
		Assert.Equal(-5.8f, play["Itemwindow"].transform.position.y);
		Assert.Contains("【アイテム005】をGET！", s);
		Assert.Contains("| " + Path.Combine(play.data, "image.png"), s);
		play.Do("wait 12");
		Assert.Equal(13, play.gc.numOfCoin);
	}

	[Fact]
	public void TheTiltSwitchTurnsGravityFromTheAccelerometerOnAndOff()
	{
		var play = Play.Later();
		// Tilt (3, 4, 0) becomes 2D gravity (5.88, 7.84), that is the tilt over its length 5 times
		// 9.8.
		play.Do("wait 6", "tilt 3 4 0");
		Assert.Equal(new Vector3(5.88f, 7.84f, 0), (Vector3)Physics2D.gravity);
		// Switching off saves FLAGGENABLE as 0, sets 3D gravity to plain downward and disables the
		// button for about 1.6 seconds while the help label shows.
		play.Do("click bookButton", "wait 1", "click GButton", "wait 1");
		Assert.False(play.gc.isGEnable);
		Assert.Equal("btn_g2", play["GButton"].GetComponent<UIButton>().normalSprite);
		Assert.Contains("【オフ】", play.Text("HelpLabel"));
		Assert.False(play["GButton"].GetComponent<UIButton>().isEnabled);
		Assert.Equal(0, PlayerPrefs.GetInt("FLAGGENABLE"));
		Assert.Equal(new Vector3(0, -9.8f, 0), Physics.gravity);
		play.Do("wait 1.6");
		Assert.False(play["HelpLabel"].activeSelf);
		Assert.True(play["GButton"].GetComponent<UIButton>().isEnabled);
		play.Do("click GButton", "wait 0.1");
		Assert.Contains("【オン】", play.Text("HelpLabel"));
		Assert.Equal("btn_g", play["GButton"].GetComponent<UIButton>().normalSprite);
	}

	[Fact]
	public void TheRectangleAdAlternatesAndAdMobCoversForAFailedLoad()
	{
		var play = Play.Later();
		play.Do("wait 8", "state");
		var rect = play["ADGRect"].GetComponent<ADG_Rect>();
		// Each show alternates: ADG margins first, AdMob next, then ADG again, with the main ADG
		// hidden every time.
		play.cam.isRectshow = true;
		rect.ADGShowAd();
		Assert.Contains("ads: ADGr.changeMarginADG(0,0,0,0), ADG.hideADG\n", play.Do("state"));
		rect.ADGHideAd();
		play.Do("wait 1", "state");
		rect.ADGShowAd();
		Assert.Contains("ads: ADGr.hideADG, AdMob rect.Show, ADG.hideADG\n", play.Do("state"));
		rect.ADGHideAd();
		play.Do("wait 1", "state");
		rect.ADGShowAd();
		Assert.Contains("ads: ADGr.changeMarginADG(0,0,0,0), ADG.hideADG\n", play.Do("state"));

		// With noFill the rectangle load fails, so the first show already goes to AdMob and
		// usingRectKind is 1.
		var dry = new Play(Play.Saved(), noFill: true);
		dry.Do("wait 9", "state");
		dry.cam.isRectshow = true;
		dry["ADGRect"].GetComponent<ADG_Rect>().ADGShowAd();
		Assert.Equal(1, dry.cam.usingRectKind);
		Assert.Contains("ads: ADGr.hideADG, AdMob rect.Show, ADG.hideADG", dry.Do("state"));
	}

	[Fact]
	public void LeavingTheBookAfterTwentySecondsShowsTheInterstitial()
	{
		var play = Play.Later();
		// A quick trip through the book shows nothing; 20.5 seconds in it before leaving shows the
		// interstitial, locking the book button behind the blocker until the reload three seconds
		// later.
		play.Do("wait 6", "click bookButton", "wait 1", "click capsuleButton", "wait 1");
		Assert.DoesNotContain("showInterADG", play.Do("state"));
		play.Do("click bookButton", "sleep 20.5", "click coinButton", "wait 1");
		Assert.Contains("ADGi.showInterADG", play.Do("state"));
		Assert.False(play["bookButton"].GetComponent<UIButton>().isEnabled);
		Assert.True(play["ItemWindowBackBlocker"].activeSelf);
		Assert.Contains("ADGi.loadInterADG", play.Do("wait 3", "state"));
		Assert.True(play["bookButton"].GetComponent<UIButton>().isEnabled);
	}

	[Fact]
	public void IconAdsShowRotateAndOpenTheirEntry()
	{
		var play = Play.Later();
		play.Do("wait 6");
		string[] texts = { "おすすめ\nアプリA", "おすすめ\nアプリB", "おすすめ\nアプリC" };
		string first = play.Text("iconText1");
		Assert.Contains(first, texts);
		Assert.Equal("file://IconAds/icon.png", play["iconImage2"].GetComponent<UI2DSprite>().sprite2D.name);
		play.Do("wait 10");
		// After 10 seconds the text moves to the next of the three, wrapping at 3, and clicking
		// opens the URL ending a, b or c by that index.
		Assert.Equal(texts[(Array.IndexOf(texts, first) + 1) % 3], play.Text("iconText1"));
		Assert.Contains("https://apps.example/android/" + "abc"[Array.IndexOf(texts, play.Text("iconText1"))], play.Do("click PRButton1", "state"));

		var offline = new Play(Play.Saved());
		// Unreachable list URLs leave both icons visible with non-empty text and the default URL.
		offline["IconAd1"].GetComponent<IconAdManager>().textURL = "file:///nonexistent/list.csv";
		offline["IconAd2"].GetComponent<IconAdManager2>().Android_textURL = "file:///nonexistent/list.csv";
		offline.Do("wait 6");
		Assert.True(offline["iconText1"].activeSelf && offline["iconImage1"].activeSelf && offline["iconText2"].activeSelf);
		Assert.DoesNotContain("", new[] { offline.Text("iconText1"), offline.Text("iconText2") });
		Assert.Contains("urls: https://apps.example/android/default, https://apps.example/android/default", offline.Do("click PRButton1", "click PRButton2", "state"));
	}

	[Fact]
	public void SoundHooksCollisionsAndTheMusic()
	{
		var play = Play.Later();
		play.Do("wait 6", "state");
		string s = play.Do("send alien1Demo1 playSE_crow", "send alien1Demo3 playSE_waa", "send alien1Demo3 playSE_okashi",
			"send alien1Demo4 playSE_ooo", "send alien1Demo5 playSE_morota", "send alien2demo2 playSE_voice", "send alien3demo2 playSE_voice", "state");
		Assert.Contains("sounds: crowSE, waaSE@0.5, okashiSE, oooSE@0.5, morotaSE@0.5, voiceSE@0.5, voiceSE", s);
		// Hit sounds by argument: 1.4 gives hit3, 1.0 hit, 0.6 hit2 and 0.5 none.
		s = play.Do("send Capsule(Clone) OnCollisionEnter2D 1.4", "send Capsule(Clone) OnCollisionEnter2D 1.0",
			"send Capsule(Clone) OnCollisionEnter2D 0.6", "send Capsule(Clone) OnCollisionEnter2D 0.5", "state");
		Assert.Contains("sounds: capsuleHit3SE, capsuleHitSE, capsuleHit2SE\n", s);
		s = play.Do("send Capsule(Clone) showBombeffect", "send Capsule(Clone) showGetItem", "state");
		Assert.Contains("capsuleOpenSE", s);
		Assert.True(play["GetItem"].GetComponent<Animator>().bools["isEnable"]);
		Assert.Equal(play["GetCapsule"].transform.position, play["GetItem"].transform.position);
		// Moving GetItem takes it from GetCapsule's position to (0, 1, -0.5) within a second.
		play.Do("send GetItem moveGetItem", "wait 1");
		Assert.Equal(new Vector3(0, 1, -0.5f), play["GetItem"].transform.position);

		var bgm = play["BGMSpeaker"].GetComponent<BGMSpeakerScript>();
		bgm.fadeOutBGM(1f);
		play.Do("wait 1.1");
		Assert.Equal(0f, play["BGMSpeaker"].GetComponent<AudioSource>().volume);
		bgm.playBGM(BGMSpeakerScript.BGM_NAME.BGM_DEMO1);
		Assert.Equal("BGM_DEMO1", play["BGMSpeaker"].GetComponent<AudioSource>().clip.name);
		bgm.stopBGM();
		Assert.False(play["BGMSpeaker"].GetComponent<AudioSource>().isPlaying);

		var area = play["capsulesArea"].GetComponent<CapsuleAreaScript>();
		// The 15 starting capsules sum over all kinds; entering GetArea twice keeps the one
		// capsule stored.
		Assert.Equal(15, Enum.GetValues<Capsule.CAPSULE_KIND>().Sum(k => area.isCapsuleExist(k)));
		play.Do("send GetArea OnTriggerEnter2D Capsule(Clone)", "send GetArea OnTriggerEnter2D Capsule(Clone)");
		Assert.Same(Play.Find("Capsule(Clone)"), play["GetArea"].GetComponent<GetAreaScript>().getCapsule);
	}

	[Fact]
	public void KeyHolderChainsRattleAndBreak()
	{
		var play = Play.Later("HAVEITEM=0,1");
		play.Do("wait 6", "click bookButton", "wait 1", "state");
		// A hit of 1.0 rattles the chain and 0.8 is silent; each joint break plays its own break
		// sound.
		string s = play.Do("send KeyHolderBack OnCollisionEnter 1.0", "send KeyHolderBack OnCollisionEnter 0.8",
			"send KeyHolderBack OnJointBreak 5", "send chainBase OnJointBreak 5", "state");
		Assert.Contains("sounds: chainSE, breakSE, breakSE\n", s);
	}
}
