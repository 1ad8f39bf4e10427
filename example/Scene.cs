// The scene, built in code as the Unity scene would hold it: every object the scripts reference,
// with the components their users fetch, the names the code looks for, the start positions and
// the inspector numbers. Public GameObject fields are wired to the object of the same name (or the
// name the code finds it by); AudioClips and Sprites are blank placeholders named after their fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Everything is built in the constructor, before any Frame runs, so every Awake and Start already
/// sees the wiring and the numbers set here.
/// </summary>
public class Scene
{
	/// <summary>
	/// Keyed by object name; a repeated name overwrites the entry, so only the last object of that
	/// name can be looked up here.
	/// </summary>
	public readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

	// Fields whose object goes by the name the code finds it by.
	static readonly Dictionary<string, string> aliases = new Dictionary<string, string> {
		{ "gameController", "GameController" }, { "mainCamera", "MainCamera" }, { "itemWindow", "Itemwindow" },
		{ "coinInsertArea", "CoinInsertArea" }, { "leverRoteteArea", "LeverArea" }, { "itemWindowBackBlocker", "ItemWindowBackBlocker" },
		{ "capsulePrefab", "Capsule" }, { "coinPrefab", "Coin" }, { "keyHolderPrefab", "KeyHolder" }, { "getItem", "GetItem" },
		{ "collectWindowBtns", "CollectWindowBtns" }, { "shreButton", "twBtn" },
	};

	/// <summary>
	/// Looks the component up on each access rather than caching it.
	/// </summary>
	public GameControllerScript gc { get { return objects["GameController"].GetComponent<GameControllerScript>(); } }
	public MainCameraScript cam { get { return objects["MainCamera"].GetComponent<MainCameraScript>(); } }

	/// <summary>
	/// Components are made with their parameterless constructors and attached directly, so no Awake
	/// runs here; Program.Frame wakes them later, and only once their object is active in the
	/// hierarchy.
	/// </summary>
	GameObject Obj(string name, float x, float y, float z, bool active, params Type[] components)
	{
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, y, z);
		// Objects made inactive act as templates: they and their behaviours stay out of
		// Program.Live until something activates them.
		g.SetActive(active);
		foreach (Type t in components)
		{
			var c = (Component)Activator.CreateInstance(t);
			c.gameObject = g;
			g.components.Add(c);
		}
		objects[name] = g;
		return g;
	}

	GameObject Obj(string name, params Type[] components) { return Obj(name, 0, 0, 0, true, components); }
	GameObject Off(string name, params Type[] components) { return Obj(name, 0, 0, 0, false, components); }

	/// <summary>
	/// Gives null when the object lacks a T, and throws when no object has the name.
	/// </summary>
	T C<T>(string name) where T : class { return objects[name].GetComponent<T>(); }

	/// <summary>
	/// An existing object of the name is reused (Itemwindow gets its button this way) and only gets
	/// a UIButton if it has none; calling twice for one name adds a second delegate.
	/// </summary>
	void Button(string name, string targetObject, string method, params Type[] more)
	{
		var g = objects.ContainsKey(name) ? objects[name] : Obj(name, more);
		var b = g.GetComponent<UIButton>() ?? g.AddComponent<UIButton>();
		// The target is the first behaviour on targetObject for which Engine.Method finds the
		// method; First throws when none has it, so a misnamed method fails while the scene is
		// built.
		var target = objects[targetObject].components.OfType<MonoBehaviour>().First(m => Engine.Method(m.GetType(), method) != null);
		b.onClick.Add(new EventDelegate(target, method));
	}

	// An inactive particle template: a looping system with one child system.
	void Particle(string name)
	{
		var g = Off(name, typeof(ParticleSystem), typeof(Renderer));
		// The child is active itself but inactive in the hierarchy under its template, and is also
		// listed under name + "Child".
		Obj(name + "Child", typeof(ParticleSystem), typeof(Renderer)).transform.SetParent(g.transform, false);
	}

	/// <summary>
	/// Reads from a data folder beside the executable, not from the GACHA_DATA folder; a missing
	/// file throws during construction.
	/// </summary>
	static TextAsset Csv(string file) { return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", file))); }

	public Scene()
	{
		Type SR = typeof(SpriteRenderer), L = typeof(UILabel), W = typeof(UIWidget), Gif = typeof(UniGifTexture);

		// Engine-side objects the code finds by name.
		Obj("MainCamera", 0, 0.3f, -10, true, typeof(MainCameraScript), typeof(Camera));
		Obj("SoundController", typeof(SoundController), typeof(AudioSource));
		Obj("BGMSpeaker", typeof(BGMSpeakerScript), typeof(AudioSource));
		Obj("AdfurikunMovieRewardUtility", typeof(AdfurikunMovieRewardUtility));
		Obj("GetCapsule", -0.25f, -1.6f, 0, true);
		Obj("GetItem", typeof(GetItem), typeof(Animator));
		Obj("GetArea", typeof(GetAreaScript));

		// Game controller and the crane machine.
		Obj("GameController", typeof(GameControllerScript));
		Obj("capsulesArea", typeof(CapsuleAreaScript));
		Obj("coinArea");
		// Same position as GetCapsule.
		Obj("ejectArea", -0.25f, -1.6f, 0, true);
		Obj("machine", 0, 0, 1, true, SR, typeof(MachinePicScript));
		Obj("machineLeverBase", 1.2f, -1.2f, 0, true, SR);
		Obj("machineLever", 1.2f, -1.2f, 0, true, SR);
		Obj("machineLeverShadow", 1.2f, -1.2f, 0, true, SR);
		Obj("machineLeverCoin", 1.2f, 2.23f, 0, true, SR);
		// A 0.6 by 0.6 box centred on (1.2, 0.2), so it spans x 0.9 to 1.5 and y -0.1 to 0.5.
		Obj("CoinInsertArea", 1.2f, 0.2f, 0, true, typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 1);
		// Starts inactive; its 0.9 radius round the lever's point (1.2, -1.2) holds the 0.5 circle
		// that the turn command traces round machineLever.
		Obj("LeverArea", 1.2f, -1.2f, 0, false, typeof(SphereCollider)).GetComponent<SphereCollider>().radius = 0.9f;
		// A 20 by 20 box at z -1, nearer the camera at z -10 than the objects at z 0.
		Obj("ItemWindowBackBlocker", 0, 0, -1, true, typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(20, 20, 1);
		Obj("back", 0, 0, 5, true, typeof(BackScript), SR);
		Obj("fadeBack", SR);
		Obj("mobileInput", typeof(MobileInput));
		Obj("socialController", typeof(SocialControllerScript));
		Obj("openningPanel", 0, 0, 0, false, typeof(OpenningScript));
		foreach (string n in new[] { "openningFront", "openningBack", "logo", "openningLabel", "openningLabel2", "NBlogo", "shareLogo", "bonusCoin", "presentBox", "bonusBack", "caupseleIcon", "keyIocn", "bonusCoinText" })
			Obj(n, W);
		foreach (string n in new[] { "CompRateLabel", "SeriesRateLabel", "CounterLabel", "LevelLabel", "remainLabel", "remainLabelGF", "numLabel", "itemNameLabel2", "coinLabel", "nopeLabel", "nopeMaxLabel", "DebuglLabel", "bonusLabel", "bonusLabel2", "itemNameLabel", "itemDescLabel", "rareStar", "rareLabel", "bonusMesLabel", "newLabel", "itemPageLabel", "pageLabel", "titleLabel", "counterLabel", "messageLabel", "ShareLabel" })
			Obj(n, L);
		Off("HelpLabel", L);
		foreach (string n in new[] { "UIRoot", "UICamera", "expMeter", "nopeIcon", "banner", "machineButton1", "machineButton2", "buttonBlocker", "LevelUpBanner", "filmButton", "wallButton", "scorePanel", "medal", "lockNumberPanel" })
			Obj(n);

		// The capsule display and the windows.
		Off("ejectedCapsule", SR);
		// These three are active themselves but stay inactive in the hierarchy until
		// ejectedCapsule is activated.
		foreach (string n in new[] { "ejectedCapsuleUp", "ejectedCapsuleDown", "ejectedCapsuleInside" })
			Obj(n, SR, Gif).transform.SetParent(objects["ejectedCapsule"].transform, false);
		Obj("Itemwindow", 0, -5.8f, 0, true, typeof(ItemWindowScript), W);
		Obj("itemPic", SR, Gif);
		for (int i = 1; i <= 4; i++) Obj("outline" + i, SR, typeof(UI2DSprite));
		// y scale 0, so the window starts flat; gameFeatWindow starts with x scale 0 in the same
		// way.
		Obj("mesWindow", typeof(MesWindow)).transform.localScale = new Vector3(5, 0, 1);
		Obj("collectWindow", -7, 0, -0.5f, true, typeof(CollectWindow), typeof(Rigidbody));
		Obj("CollectWindowBtns", -2, 0, 0, true);
		Obj("gameFeatWindow").transform.localScale = new Vector3(0, 5, 1);
		Off("demoPanel", typeof(DemoPanelScript), W);
		Obj("demoGif", SR, Gif);
		Obj("demoBack", SR);
		Off("bonusPanel", typeof(Animator));
		Off("ADGRect", typeof(ADG_Rect));
		Off("ADGMovie", typeof(ADG_Movie));
		Obj("admob", typeof(AdMob));
		Obj("IconAd1", typeof(IconAdManager));
		Obj("IconAd2", typeof(IconAdManager2));
		for (int i = 1; i <= 2; i++) { Off("iconText" + i, L).GetComponent<UILabel>().text = "おすすめアプリ"; Off("iconImage" + i, typeof(UI2DSprite)); }
		// Each object is named after its type minus Script or script, so alien1Demo1Script becomes
		// alien1Demo1 and alien2demo2script becomes alien2demo2.
		foreach (Type t in new[] { typeof(alien1Demo1Script), typeof(alien1Demo3Script), typeof(alien1Demo4Script), typeof(alien1Demo5Script), typeof(alien2demo2script), typeof(alien3demo2script) })
			Obj(t.Name.Replace("Script", "").Replace("script", ""), t);

		// Inactive templates: capsule, coin, key holder, tutorials, background characters, particles.
		Off("Capsule", typeof(Capsule), SR, typeof(Animator), typeof(CircleCollider2D)).GetComponent<CircleCollider2D>().radius = 0.3f;
		Off("Coin", typeof(Coin), SR, typeof(Animator), typeof(CircleCollider2D)).GetComponent<CircleCollider2D>().radius = 0.3f;
		// The hierarchy is KeyHolder, then chainBase, then KeyHolderBack, which holds KeyHolderPic
		// and lock; the children are active but hidden under the inactive template.
		var keyHolder = Off("KeyHolder", SR);
		Obj("chainBase", typeof(HingeJoint), typeof(ChainScript)).transform.SetParent(keyHolder.transform, false);
		Obj("KeyHolderBack", typeof(KeyHolderback), typeof(SphereCollider), SR).transform.SetParent(objects["chainBase"].transform, false);
		Obj("KeyHolderPic", SR).transform.SetParent(objects["KeyHolderBack"].transform, false);
		Obj("lock", SR).transform.SetParent(objects["KeyHolderBack"].transform, false);
		for (int i = 1; i <= 5; i++) Off("tutorial" + i + "Prefab", SR);
		Off("backChar", SR);
		for (int i = 1; i <= 4; i++)
		{
			Obj("backCharSet" + i, typeof(backCharManager));
			// Gives backChar1-1 and backChar1-2 under backCharSet1, and so on up to backChar4-2.
			for (int j = 1; j <= 2; j++) Obj("backChar" + i + "-" + j, typeof(BackCharFader), SR).transform.SetParent(objects["backCharSet" + i].transform, false);
		}
		foreach (string n in new[] { "smokeParticle", "spawnParticle", "starParticle", "unlockParticle", "machineChangeEffect", "bonusButtonParticle" })
			Particle(n);

		// NGUI buttons, wired as their names say.
		Button("coinButton", "MainCamera", "ScrollToCoinScene");
		Button("capsuleButton", "MainCamera", "ScrollToGachaScene");
		Button("bookButton", "MainCamera", "switchCollectionWindow");
		Button("UFOButton", "GameController", "ShowMovieRiwerd");
		Button("presentButton", "MainCamera", "presentBtnBook");
		objects["presentButton"].transform.localScale = new Vector3(0, 1.6f, 1);
		Button("getBtn", "GameController", "openPresentBox");
		Button("hazureButton", "GameController", "hideItems");
		// Button can only create active objects, so this one is switched off after it is made;
		// gameFeatCloseButton likewise.
		objects["hazureButton"].SetActive(false);
		Button("Itemwindow", "GetItem", "itemWindowClose");
		Button("twBtn", "socialController", "postTwitter");
		Button("GButton", "mobileInput", "switchG");
		Button("LButton", "collectWindow", "prevPage");
		Button("RButton", "collectWindow", "nextPage");
		Button("pagePrevButton", "Itemwindow", "PagePrevDesc");
		Button("pageNextButton", "Itemwindow", "PageNextDesc");
		Button("skipButton", "MainCamera", "eventSkip");
		Button("skipButton2", "MainCamera", "eventSkip");
		Button("gameFeatCloseButton", "MainCamera", "closeGameFeatWindow");
		objects["gameFeatCloseButton"].SetActive(false);
		Button("PRButton1", "IconAd1", "pushIconAD");
		Button("PRButton2", "IconAd2", "pushIconAD");

		// Runs after the buttons exist; under the inactive bonusPanel these become inactive in the
		// hierarchy.
		foreach (string n in new[] { "getBtn", "bonusLabel", "bonusLabel2", "bonusCoin", "presentBox", "bonusBack" })
			objects[n].transform.SetParent(objects["bonusPanel"].transform, false);
		foreach (string n in new[] { "LButton", "RButton", "GButton" })
			objects[n].transform.SetParent(objects["CollectWindowBtns"].transform, false);

		// Must run once every object exists; the assignments below come after it, so they replace
		// whatever it put in the same fields by name.
		Wire();

		// What the wiring by name can't tell: arrays, look-alike names and inspector numbers.
		var gc = this.gc;
		gc.itemDataCSV = Csv("itemData.csv");
		gc.seriesDataCSV = Csv("seriesData.csv");
		gc.scenarioDataCSV = Csv("scenarioData.csv");
		gc.numOfCoinMax = 20;
		gc.numOfDropingCoinMax = 10;
		gc.NUM_OF_CAPSULE_MAX = 15;
		gc.CAPSULE_RESPAWN_TIME = 300;
		gc.COIN_RESPAWN_TIME = 60;
		// The same array instance is given to ItemWindowScript, so a change made through either
		// script is seen by the other.
		gc.outline = Enumerable.Range(1, 4).Select(i => objects["outline" + i]).ToArray();
		C<ItemWindowScript>("Itemwindow").outline = gc.outline;
		C<ItemWindowScript>("Itemwindow").pageLabel = objects["itemPageLabel"];
		C<SocialControllerScript>("socialController").logo = objects["shareLogo"];
		// Enum.GetNames orders names by value, so with default numbering clip i is named after the
		// member whose value is i.
		C<BGMSpeakerScript>("BGMSpeaker").bgm = Enum.GetNames(typeof(BGMSpeakerScript.BGM_NAME)).Select(n => new AudioClip { name = n }).ToArray();
		var back = C<BackScript>("back");
		back.backImage = Enumerable.Range(1, 4).Select(i => new Sprite { name = "backImage" + i }).ToArray();
		back.backCharSet = Enumerable.Range(1, 4).Select(i => objects["backCharSet" + i]).ToArray();
		// One prefab with one move time of 4.
		back.backCharMovePrefab = new[] { objects["backChar"] };
		back.backMoveTime = new[] { 4f };
		var icon1 = C<IconAdManager>("IconAd1");
		var icon2 = C<IconAdManager2>("IconAd2");
		icon1.textURL = icon2.Android_textURL = "file://IconAds/list.csv";
		icon1.default_Android_URL = icon2.default_Android_URL = "https://apps.example/android/default";
		icon1.reflashTime = icon2.reflashTime = 10;
		icon1.iconText = objects["iconText1"]; icon1.iconImage = objects["iconImage1"];
		icon2.iconText = objects["iconText2"]; icon2.iconImage = objects["iconImage2"];
		ADGUnitySDKi.callbackObject = "MainCamera";
		ADGUnitySDKm.callbackObject = "ADGMovie";
		ADGUnitySDKr.callbackObject = "ADGRect";
	}

	// Public GameObject fields from the object of their name; AudioClip and Sprite placeholders.
	void Wire()
	{
		// Covers behaviours on inactive objects too, but only public instance fields.
		foreach (var b in objects.Values.SelectMany(g => g.components.OfType<MonoBehaviour>()))
			foreach (FieldInfo f in b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				// Fields already set by a script's initializer are left alone.
				if (f.GetValue(b) != null) continue;
				// An alias is tried first, so a field named coinPrefab gets the inactive Coin
				// template; a GameObject field with no matching object stays null.
				if (f.FieldType == typeof(GameObject) && objects.TryGetValue(aliases.TryGetValue(f.Name, out string n) ? n : f.Name, out GameObject g))
					f.SetValue(b, g);
				else if (f.FieldType == typeof(AudioClip) || f.FieldType == typeof(Sprite))
				{
					var o = (UnityEngine.Object)Activator.CreateInstance(f.FieldType);
					o.name = f.Name;
					f.SetValue(b, o);
				}
			}
	}
}
