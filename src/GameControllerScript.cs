/*
 * Runs a capsule-machine collecting game. At startup it loads item, series and scenario tables
 * from CSV text and restores coins, capsules, counters, timers and ownership arrays from player
 * preferences. It then rebuilds the coins and capsules on screen. Each frame it refreshes the coin
 * label, refills the capsule area when its timer runs out, drops coins on a timer while the camera
 * shows the coin scene, and steps the tutorial. A play spends coins; then ejectCapsule moves the
 * nearest capsule out, and openEjectCapsule picks the prize through setGettingItemNo, updates
 * ownership and counters, and runs a timed opening sequence. Many state changes end in
 * saveGameData, which writes everything back.
 */
using UnityEngine;
using System;
using System.Collections;

public class GameControllerScript : MonoBehaviour {

	/// <summary>
	/// Coins spent per play; canPlayGame compares the balance against this.
	/// </summary>
	public static int PLAY_COST=2;

	/// <summary>
	/// Upper limit for numOfGetPage, applied in openEjectCapsule; MAX_SAME caps the duplicate
	/// counter for its event and label logic.
	/// </summary>
	public static int MAX_PAGE = 153;
	public static int MAX_SAME = 1500;

	/// <summary>
	/// Percent-style thresholds checked against a dice roll of 0 to 100 inclusive (101 values) in
	/// setGettingItemNo: PAGE_RATE is the base chance of a page result, and SAME_RATE is the chance
	/// of a deliberate duplicate among the remaining rolls.
	/// </summary>
	public static int PAGE_RATE = 20;
	public static int SAME_RATE = 15;

	public int CURRENT_MAX_SEREASE_NO;
	public int seriesNo;
	public int gettingItemNoInSeries;
	public int numOfCoinMax;
	public int numOfDropingCoinMax;
	public int NUM_OF_CAPSULE_MAX;
	public int CAPSULE_RESPAWN_TIME;
	public int COIN_RESPAWN_TIME;
	public int popupTime;
	public bool isCanCapsuleSpawn;

	public TextAsset itemDataCSV;
	public TextAsset seriesDataCSV;
	public TextAsset scenarioDataCSV;

	public GameObject coinPrefab;
	public GameObject capsulePrefab;
	public GameObject capsulesArea;
	public GameObject coinArea;
	public GameObject ejectArea;
	public GameObject mainCamera;
	public GameObject back;
	public GameObject UIRoot;
	public GameObject UICamera;
	public GameObject presentButton;
	public GameObject CompRateLabel;
	public GameObject SeriesRateLabel;
	public GameObject CounterLabel;
	public GameObject LevelLabel;
	public GameObject expMeter;
	public GameObject HelpLabel;
	public GameObject machine;
	public GameObject openningPanel;
	public GameObject buttonBlocker;
	public GameObject mobileInput;
	public GameObject remainLabel;
	public GameObject remainLabelGF;

	public GameObject ejectedCapsule;
	public GameObject ejectedCapsuleUp;
	public GameObject ejectedCapsuleDown;
	public GameObject ejectedCapsuleInside;
	public GameObject fadeBack;

	public GameObject getItem;
	public GameObject itemWindow;
	public GameObject mesWindow;
	public GameObject hazureButton;
	public GameObject numLabel;
	public GameObject itemNameLabel2;

	public GameObject tutorial1Prefab;
	public GameObject tutorial2Prefab;
	public GameObject tutorial3Prefab;
	public GameObject tutorial4Prefab;
	public GameObject tutorial5Prefab;

	public GameObject coinLabel;
	public GameObject nopeLabel;
	public GameObject nopeMaxLabel;
	public GameObject nopeIcon;

	/// <summary>
	/// itemData is filled from the item CSV. itemDataInSeries holds the current series' entries in
	/// itemData order; gettingItemNoInSeries is an index into it, with -1 meaning a page result.
	/// </summary>
	public ItemData[] itemData;
	public ItemData[] itemDataInSeries;
	public SeriesData[] seriesData;
	public ScenarioData[] scenarioData;

	public GameObject[] outline = new GameObject[4];
	private GameObject[] bonusCapsle = new GameObject[15];

	public GameObject bonusButtonParticle;
	public GameObject spawnParticle;
	


	/// <summary>
	/// Capsule totals that unlock each level, indexed by level; addGetCapsule checks entry
	/// lockLevel+1. For example, at lockLevel 0 the unlock comes at 13 capsules, and at lockLevel 1
	/// at 60.
	/// </summary>
	private int[] numOfUnlockExp = {0, 13, 60, 120, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1400, 1600, 1800, 2000, 9999, 9999, 9999, 9999, 9999};

	/// <summary>
	/// Fixed results for the first 13 capsules, indexed by numOfGetCapsule before it is
	/// incremented; each value is an in-series index, and -1 entries produce a page result.
	/// </summary>
	private int []defaultItem = {5, 0, 2, 10, -1, 14, -1, 1, 1, -1, 9, -1, 4};

	/// <summary>
	/// Ownership counts: isHaveItem is indexed by item number and incremented on every draw of that
	/// item; isHaveSeries is indexed by series number. Zero means not owned.
	/// </summary>
	public int[] isHaveItem;
	public int[] isHaveSeries;

	public bool isFirstLaunch;
	public bool isFirstBonusCapsule;
	public bool isGEnable;

	public float itemWindowOpenGap;


	public AudioClip newItemSE;
	public AudioClip bonusCapsuleSE;
	public AudioClip bonusCapsule2SE;
	public AudioClip LevelUpSE;
	public AudioClip capsuleSpawnSE;
	public AudioClip capsuleOpenSE;
	public AudioClip coinSpawnSE;
	public AudioClip coinGetSE;
	public AudioClip noCoinSE;
	public AudioClip ShareBonusSE;	
	public AudioClip boxOpenSE;

	private GameObject soundController;

	/// <summary>
	/// lastDateTime is the start of the coin-drop timer; capsuleSapwnTime is the start of the
	/// capsule refill countdown, reset on each eject and when the last capsule's sequence ends.
	/// </summary>
	public System.DateTime lastDateTime;
	private System.DateTime capsuleSapwnTime;

	/// <summary>
	/// Item number of the next item in a chain that setGettingItemNo tries to give; 0 means no
	/// chain is pending.
	/// </summary>
	private int nextItemNo;

	public int numOfCapsule;
	public int numOfGetCapsule;
	public int numOfBonusCapsule; //このカウントはカプセルを出現させる前に設定し、カプセル出現中には変更しない
	public int numOfGetPage;
	public int numOfGetSame;
	public int lockLevel;

	public Sprite capsuleDownOrange;
	public Sprite capsuleDownRed;
	public Sprite capsuleDownGreen;
	public Sprite capsuleDownBlue;
	public Sprite capsuleDownYellow;
	public Sprite capsuleDownPurple;

	public int numOfCoin;
	public int numOfDropingCoin;

	/// <summary>
	/// Set in Start so that respawnCapsuleForInit rebuilds the saved capsules once; cleared after
	/// any respawn so they are not spawned twice.
	/// </summary>
	private bool isCapselNeedRespawn;

	/// <summary>
	/// Current tutorial step, saved as its integer value under TUTORIALSTAGE.
	/// </summary>
	public TUTORIAL_NAME tutorialStage;
	private GameObject tutorialObj;

	//レビュー用
	public bool isInReview;
	public bool isPresentBoxAlreadyShown;
	public GameObject DebuglLabel;

	//ADgeneration_SSP用 
	public GameObject ADGRect;
	public GameObject ADGMovie;

	// adfurikunMovie用
	private GameObject adfurikunMovie;

	//tapjoy用
	public GameObject bonusPanel;
	public GameObject bonusLabel;
	public GameObject bonusLabel2;
	public GameObject bonusCoin;
	public GameObject presentBox;
	public GameObject getBtn;
	public GameObject bonusBack;
	

	//チュートリアルステージ
	public enum TUTORIAL_NAME{
		/// <summary>
		/// Steps run in declaration order from 0; each show step instantiates a prompt and moves to
		/// its _AFTER step, which waits for tutorialStageUp.
		/// </summary>
		INSERT_COIN,
		INSERT_COIN_AFTER,
		ROTATE_LEVER,
		ROTATE_LEVER_AFTER,
		GET_CAPSULE,
		GET_CAPSULE_AFTER,
		ITEM_DISC_SHOWING,
		CHENGE_SCENE,
		CHENGE_SCENE_AFTER,
		GET_COIN,
		GET_COIN_AFTER,
		TUTORIAL_FINISHED,
		/// <summary>
		/// An alias sharing CHENGE_SCENE's value, so both names select the same switch case.
		/// </summary>
		GET_ITEM_CLOSE_AFTERE = CHENGE_SCENE
	}

	//origin of game init 
	private void Awake() {
		// targetFrameRate only takes effect with vSyncCount at 0, so both are set to cap the game
		// at 30 frames per second.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 30;
		openningPanel.SetActive (true);

		// Grid cells are read as [column, row]. Loading starts at row 1, so element 0 of each
		// array keeps default values, and the array length comes from GetUpperBound(1). A
		// malformed number makes int.Parse or float.Parse throw and stops Awake.
		string[,] itemDataCsvGrid = CSVReader.SplitCsvGrid (itemDataCSV.text);
		itemData = new ItemData[itemDataCsvGrid.GetUpperBound (1)];
		for (int i = 1; i < itemDataCsvGrid.GetUpperBound(1); i++) {
			itemData [i].itemNo = int.Parse (itemDataCsvGrid [0, i]);
			itemData [i].seriesNo = int.Parse (itemDataCsvGrid [1, i]);
			itemData [i].picFileName = itemDataCsvGrid [2, i];
			itemData [i].itemName = itemDataCsvGrid [3, i];
			itemData [i].itemDescription = itemDataCsvGrid [4, i];
			itemData [i].rarelyty = itemDataCsvGrid [5, i];
			itemData [i].posX = float.Parse (itemDataCsvGrid [6, i]); 
			itemData [i].posY = float.Parse (itemDataCsvGrid [7, i]); 
			itemData [i].gapX = float.Parse (itemDataCsvGrid [8, i]); 
			itemData [i].gapY = float.Parse (itemDataCsvGrid [9, i]); 
			itemData [i].prevItemNo = int.Parse (itemDataCsvGrid [10, i]);
			itemData [i].nextItemNo = int.Parse (itemDataCsvGrid [11, i]);
			itemData [i].shareRate = int.Parse (itemDataCsvGrid [12, i]);
		}

		string[,] seriesDataCsvGrid = CSVReader.SplitCsvGrid (seriesDataCSV.text);
		seriesData = new SeriesData[seriesDataCsvGrid.GetUpperBound (1)];
		for (int i = 1; i < seriesDataCsvGrid.GetUpperBound(1); i++) {
			seriesData [i].seriesNo = int.Parse (seriesDataCsvGrid [0, i]);
			seriesData [i].seriesNameJ = seriesDataCsvGrid [1, i];
			seriesData [i].seriesNameE = seriesDataCsvGrid [2, i];
			seriesData [i].DirectoryName = seriesDataCsvGrid [3, i];
			seriesData [i].machieFileName = seriesDataCsvGrid [4, i];
			seriesData [i].miniMachieFileName = seriesDataCsvGrid [5, i];
			seriesData [i].titleFileName = seriesDataCsvGrid [6, i];
			seriesData [i].backPicFileName = seriesDataCsvGrid [7, i];
		}

		string[,] scenarioDataCsvGrid = CSVReader.SplitCsvGrid (scenarioDataCSV.text);
		scenarioData = new ScenarioData[scenarioDataCsvGrid.GetUpperBound (1)];
		for (int i = 1; i < scenarioDataCsvGrid.GetUpperBound(1); i++) {
			scenarioData [i].scenarioNo = int.Parse (scenarioDataCsvGrid [0, i]);
			scenarioData [i].scenarioDate = scenarioDataCsvGrid [1, i];
			scenarioData [i].scenarioText = scenarioDataCsvGrid [2, i];
			scenarioData [i].numOfFonts = int.Parse(scenarioDataCsvGrid [3, i]);
		}



		//gameControllerのデータを初期化
		isFirstLaunch = PlayerPrefsX.GetBool ("FLAGFIRSTLAUNCH", true);
		// Each flag defaults to true when no saved value exists; the G flag then switches
		// MobileInput on or off.
		isFirstBonusCapsule = PlayerPrefsX.GetBool ("FLAGFIRSTBONUS", true);

		seriesNo = 1;
		isGEnable = PlayerPrefsX.GetBool ("FLAGGENABLE", true);

		if (isGEnable) {
			mobileInput.GetComponent<MobileInput>().enableG ();
		} else {
			mobileInput.GetComponent<MobileInput>().disenableG ();
		}

		isInReview = false;
	}

	// Use this for initialization
	void Start () {
		// Reads saved values, using the Get default as a marker for a missing save. For example, a
		// missing NUMOFCOIN gives a starting balance of 10 coins.
		soundController = GameObject.Find ("SoundController");
		//コインの初期処理
		if (PlayerPrefs.GetInt("NUMOFCOIN",-1)==-1) {
			numOfCoin = 10;
		} else {
			numOfCoin = PlayerPrefs.GetInt("NUMOFCOIN");
		}
		// A stored 0 or a missing key both count as none; on first launch 10 coins are then placed
		// as already dropped.
		if (PlayerPrefs.GetInt ("NUMOFDROPCOIN",0) == 0) {
			numOfDropingCoin = 0 ;
			if(isFirstLaunch){
				numOfDropingCoin=10;
			}
		} else {
			numOfDropingCoin = PlayerPrefs.GetInt("NUMOFDROPCOIN");
		}

		//カプセルは前回の状態のものを出現させることとする。
		// 残っているカプセルを再生成して、
		if (PlayerPrefs.GetInt ("NUMOFCAPSULE",-1) == -1) {
			// A missing save starts with a full machine; the capsules themselves are created later
			// through respawnCapsuleForInit.
			numOfCapsule = NUM_OF_CAPSULE_MAX;
		} else {
			numOfCapsule = PlayerPrefs.GetInt("NUMOFCAPSULE");
		}
		isCapselNeedRespawn = true;

	
		//ガチャマシンの値を初期化
		if (PlayerPrefs.GetInt("NUMOFGETCAPSULE",0) == 0) {
			numOfGetCapsule = 0;
		} else {
			numOfGetCapsule = PlayerPrefs.GetInt("NUMOFGETCAPSULE");
		}

		reflashCounterLabel ();


		if (PlayerPrefs.GetInt("NUMOFBUNUSCAPSULE",0) == 0) {
			numOfBonusCapsule = 0;
		} else {
			numOfBonusCapsule = PlayerPrefs.GetInt("NUMOFBUNUSCAPSULE");
		}
		
		if (PlayerPrefs.GetInt("NUMOFPAGE",0) == 0) {
			numOfGetPage = 0;
		} else {
			numOfGetPage = PlayerPrefs.GetInt("NUMOFPAGE");
		}

		back.GetComponent<BackScript> ().SetStartBack ();
		
		if (PlayerPrefs.GetInt("NUMOFSAME",0) == 0) {
			numOfGetSame = 0;
		} else {
			numOfGetSame = PlayerPrefs.GetInt("NUMOFSAME");
		}
		
		if (PlayerPrefs.GetInt("LOCKLEVEL",0) == 0) {
			lockLevel = 0;
		} else {
			lockLevel = PlayerPrefs.GetInt ("LOCKLEVEL");
		}

		//チュートリアルステージの設定
		if (PlayerPrefs.GetInt ("TUTORIALSTAGE", 0) == 0) {
			tutorialStage = TUTORIAL_NAME.INSERT_COIN;
		} else {
			tutorialStage = (TUTORIAL_NAME)PlayerPrefs.GetInt ("TUTORIALSTAGE");
		}

		//最終ログイン時間を設定
		if (PlayerPrefs.GetString ("LASTDATETIME", string.Empty) == string.Empty) {
			// Times are stored as strings of DateTime.ToBinary values and decoded with FromBinary;
			// a missing value starts the timer now.
			lastDateTime = System.DateTime.UtcNow;
		} else {
			long temp = System.Convert.ToInt64 (PlayerPrefs.GetString ("LASTDATETIME"));
			lastDateTime = System.DateTime.FromBinary (temp);
		}

		//孵化開始時間を設定
		if (PlayerPrefs.GetString ("CAPSULESPAWNTIME", string.Empty) == string.Empty) {
			capsuleSapwnTime=System.DateTime.UtcNow;
		} else {
			long temp = System.Convert.ToInt64 (PlayerPrefs.GetString ("CAPSULESPAWNTIME"));
			capsuleSapwnTime = System.DateTime.FromBinary(temp);
		}

		// Arrays are sized to the full table, so any item or series number used as an index must
		// be below the table length. PlayerPrefsX returns a zero-filled array of that size when
		// nothing is saved, and the saved values are copied over the fresh array.
		isHaveItem = new int[itemData.GetUpperBound(0)+1];
		int[] savedItem = PlayerPrefsX.GetIntArray ("HAVEITEM", 0, isHaveItem.GetUpperBound (0) + 1);
		for (int i = 0; i < savedItem.GetUpperBound (0) + 1; i++) {
			isHaveItem [i] = savedItem [i];
		}

		isHaveSeries = new int[seriesData.GetUpperBound(0)+1];
		int[] savedSeries = PlayerPrefsX.GetIntArray ("HAVESERIES", 0, isHaveSeries.GetUpperBound (0) + 1);
		for (int i = 0; i < savedSeries.GetUpperBound (0) + 1; i++) {
			isHaveSeries [i] = savedSeries [i];
		}

		// Series 1 is always marked as owned, whatever was saved.
		isHaveSeries [1] = 1;

		// Must run before any item query that reads itemDataInSeries, such as
		// getNumberOfHavingItem() or setGettingItemNo.
		changeSeries (seriesNo);
		
		//なんたらカウンターは「行けず」カウンターに置き換え
		nextItemNo = 0;

		//ドロップ済みのコインを再生成
		for (int i = 0; i < numOfDropingCoin; i++) {
			// redropCoin only recreates the objects; numOfDropingCoin already counts these coins,
			// so it is not incremented again.
			redropCoin();
		}

		//違ったアイテムであることを表示	
		reflashSameCount ();

		//adfurikunMovieの設定
		adfurikunMovie = GameObject.Find ("AdfurikunMovieRewardUtility");
		// Hands this object to the movie-reward utility; the status handler is MovieRewardCallback
		// below.
		adfurikunMovie.GetComponent<AdfurikunMovieRewardUtility> ().setMovieRewardSrcObject (this.gameObject);

	}
	
	// Update is called once per frame
	void Update () {
		// The capsule refill and coin drop only run while the capsule area is active.
		coinLabel.GetComponent<UILabel> ().text = numOfCoin.ToString ();

		//リンフォース
		if (capsulesArea.activeSelf) {
			if (numOfCapsule<=0){
				// Time left on the refill countdown, shown as minutes and two-digit seconds. For
				// example, 125 seconds left shows "2:05".
				TimeSpan remain = TimeSpan.FromSeconds (CAPSULE_RESPAWN_TIME) - (System.DateTime.UtcNow - capsuleSapwnTime);
				remainLabel.GetComponent <UILabel> ().text = remain.Minutes + ":" + remain.Seconds.ToString ("00");

				remainLabelGF.GetComponent <UILabel> ().text = remain.Minutes + ":" + remain.Seconds.ToString ("00");

				TimeSpan sapwnTime = (System.DateTime.UtcNow - capsuleSapwnTime);

				if (sapwnTime >= TimeSpan.FromSeconds (CAPSULE_RESPAWN_TIME)) {

					// The roll covers 0 to 100 inclusive. Below 5 gives 1 to 3 bonus capsules, 5
					// to 14 gives 1 or 2, and 15 to 49 gives 1. At 50 or more the count keeps
					// whatever value it already had.
					int chance = UnityEngine.Random.Range (0, 100 + 1);
					if (chance < 5) {
						numOfBonusCapsule = UnityEngine.Random.Range (1, 3+1);
					} else if (chance < 15) {
						numOfBonusCapsule = UnityEngine.Random.Range (1, 2+1);
					} else if (chance < 50) {
						numOfBonusCapsule = 1;
					}

					// Never marks more bonus capsules than there are unowned items within the
					// current lock level's range.
					if (numOfBonusCapsule > getNumberOfNotGetItem ()) {
						numOfBonusCapsule = getNumberOfNotGetItem ();
					}

					// Refills to the maximum and closes the camera's extra window; clearing the
					// respawn flag stops a later init call from spawning again.
					respawnCapsule (NUM_OF_CAPSULE_MAX);
					isCapselNeedRespawn = false;
					remainLabel.GetComponent <UILabel> ().text = "00:00";
					remainLabelGF.GetComponent <UILabel> ().text = "入荷済み";
					mainCamera.GetComponent <MainCameraScript> ().closeGameFeatWindow ();
					mainCamera.GetComponent <MainCameraScript>().isGFWindowOpend = false;
				}
			}

			//コインリフォース
			if (mainCamera.GetComponent<MainCameraScript>().scene == MainCameraScript.SCENE_NAME.COIN) {

				float delay = 0.0f;

				int respawnCoin = 0;
				// One coin is owed per full COIN_RESPAWN_TIME elapsed. For example, with a
				// 60-second period and 150 seconds elapsed, the loop runs twice and schedules
				// coins at 0.1 s and 0.2 s. Because lastDateTime is set to now, the remaining 30
				// seconds do not carry over.
				TimeSpan corinSpawnTime = System.DateTime.UtcNow - lastDateTime;


				if (corinSpawnTime >= TimeSpan.FromSeconds (COIN_RESPAWN_TIME)) {
					while(corinSpawnTime>=TimeSpan.FromSeconds (COIN_RESPAWN_TIME)){
						//ドロップ枚数の上限番を超えていないか
						if(numOfDropingCoin+respawnCoin < numOfDropingCoinMax){
							// Coins are staggered 0.1 s apart; dropCoin checks the cap again when
							// it runs. Invoke finds methods by their string name, so renaming
							// dropCoin or any other Invoke or iTween callback in this class breaks
							// the call without a compile error.
							Invoke ("dropCoin",delay+=0.1f);
							respawnCoin++;
						}

						//複数回時間が立っている場合は複数回ループした閾値分減らし、最終孵化時刻を更新
						corinSpawnTime -= TimeSpan.FromSeconds (COIN_RESPAWN_TIME);
						lastDateTime = System.DateTime.UtcNow;
					}
				}
				
			}
		}

		// Called every frame until the tutorial finishes; the waiting steps do nothing apart from
		// saving.
		if (tutorialStage < TUTORIAL_NAME.TUTORIAL_FINISHED) {
			showTutorial ();
		}
	}

	//チュートリアルの表示
	private void showTutorial () {
		// Show steps create their prompt once and advance at once to the matching _AFTER step, so
		// the next frame falls into an empty case. ITEM_DISC_SHOWING has no prompt and also waits.
		// Only tutorialStageUp moves a waiting step on.
		switch (tutorialStage) {
		case TUTORIAL_NAME.INSERT_COIN:
			tutorialObj = Instantiate (tutorial1Prefab);
			tutorialObj.SetActive (true);
			tutorialStage++;
			break;
		case TUTORIAL_NAME.INSERT_COIN_AFTER:
			break;
		
		case TUTORIAL_NAME.ROTATE_LEVER:
			tutorialObj = Instantiate (tutorial2Prefab);
			tutorialObj.SetActive (true);
			tutorialStage++;
			break;
		case TUTORIAL_NAME.ROTATE_LEVER_AFTER:
			break;

		case TUTORIAL_NAME.GET_CAPSULE:
			tutorialObj = Instantiate (tutorial3Prefab);
			tutorialObj.SetActive (true);
			tutorialStage++;
			break;
		case TUTORIAL_NAME.GET_CAPSULE_AFTER:
			break;

		case TUTORIAL_NAME.ITEM_DISC_SHOWING:
			break;
		
		case TUTORIAL_NAME.CHENGE_SCENE:
			tutorialObj = Instantiate (tutorial4Prefab);
			tutorialObj.SetActive (true);
			tutorialStage++;
			break;
		case TUTORIAL_NAME.CHENGE_SCENE_AFTER:
			break;

		case TUTORIAL_NAME.GET_COIN:
			tutorialObj = Instantiate (tutorial5Prefab);
			tutorialObj.SetActive (true);
			tutorialStage++;
			break;
		case TUTORIAL_NAME.GET_COIN_AFTER:
			break;
		}

		// Saves on every frame while the tutorial is unfinished, not only when the step changes.
		saveGameData ();
	}

	//チュートリアルステージの進行
	public void tutorialStageUp () {
		// Removes the current prompt before advancing, so the next show step can create its own.
		Destroy (tutorialObj);
		tutorialStage++;
	}

	//ゲーム終了時処理
	void OnApplicationQuit() {
		//ゲームデータを保存
		saveGameData ();
	}

	//ゲームデータの保存
	public void saveGameData () {
		// Writes every persistent field under the same keys Start reads. Booleans and int arrays
		// go through PlayerPrefsX, and dates are written as ToBinary strings.
		PlayerPrefsX.SetBool ("FLAGFIRSTLAUNCH", isFirstLaunch);
		PlayerPrefsX.SetBool ("FLAGFIRSTBONUS", isFirstBonusCapsule);
		PlayerPrefsX.SetBool ("FLAGGENABLE", isGEnable);

		PlayerPrefs.SetInt("CURRENTSERIES",seriesNo);
		PlayerPrefs.SetInt ("NUMOFCOIN", numOfCoin);
		PlayerPrefs.SetInt ("NUMOFDROPCOIN", numOfDropingCoin);
		PlayerPrefs.SetInt ("NUMOFCAPSULE", numOfCapsule);
		PlayerPrefs.SetInt("NUMOFGETCAPSULE",numOfGetCapsule);
		PlayerPrefs.SetInt ("NUMOFBUNUSCAPSULE", numOfBonusCapsule);
		PlayerPrefs.SetInt ("NUMOFPAGE", numOfGetPage);
		PlayerPrefs.SetInt ("NUMOFSAME", numOfGetSame);
		PlayerPrefs.SetInt ("LOCKLEVEL", lockLevel);
		PlayerPrefs.SetInt ("TUTORIALSTAGE", (int)tutorialStage);

		PlayerPrefs.SetString ("LASTDATETIME", lastDateTime.ToBinary ().ToString ());
		PlayerPrefs.SetString ("CAPSULESPAWNTIME", capsuleSapwnTime.ToBinary ().ToString ());

		PlayerPrefsX.SetIntArray ("HAVEITEM", isHaveItem);
		PlayerPrefsX.SetIntArray ("HAVESERIES", isHaveSeries);
		PlayerPrefs.SetInt ("NEXTITEMNO", nextItemNo);

	}

	//連続取得アイテムのカウンター
	public void reflashSameCount () {
		//表示
		if (numOfGetSame>0) {
			// Shows the duplicate counter with a target. The target is 5 up to a count of 4, and
			// above that the next multiple of 50 strictly above the count. For example, 7 gives
			// "/50", 50 gives "/100" and 120 gives "/150".
			nopeIcon.SetActive (true);
			nopeLabel.SetActive(true);
			nopeMaxLabel.SetActive(true);
			nopeLabel.GetComponent<UILabel>().text = numOfGetSame.ToString ();

			int max = (numOfGetSame <= 4) ? 5 : (((numOfGetSame + 50) / 50) * 50);

			// Past MAX_SAME the target text is emptied, and the target label is hidden once the
			// computed target exceeds MAX_SAME.
			if (numOfGetSame > MAX_SAME) {
				nopeMaxLabel.GetComponent<UILabel>().text = string.Empty;
			} else {
				nopeMaxLabel.GetComponent<UILabel>().text = "/"+max.ToString ();
			}

			if (max > MAX_SAME) {
				nopeMaxLabel.SetActive(false);
			}

		}else {//非表示
			nopeIcon.SetActive (false);
			nopeLabel.SetActive(false);
			nopeMaxLabel.SetActive(false);
		}
	}

	//カウンターラベルを更新
	public void reflashCounterLabel () {
		CounterLabel.GetComponent<UILabel> ().text = numOfGetCapsule.ToString();
	}

	//レベルを参照し、アンロック最低ガチャ回数を照会
	public int getUnlockExp (int level) {
		// No bounds check, so level must be a valid index into numOfUnlockExp (0 to 24).
		return numOfUnlockExp [level];
	}

	//シリーズ完了率を返す
	//代入は別の場所で行う
	public int getSeriesCompRate () {
		// Integer percentage, truncated: owned series divided by the table's upper bound. For
		// example, 3 owned with an upper bound of 6 gives 50.
		return (int)((float)getNumberOfHavingSeries () / (float)(seriesData.GetUpperBound (0)) * 100);
	}

	//完了できているシリーズを返す
	public int getNumberOfHavingSeries () {
		int temp = 0;

		for (int i = 0; i < seriesData.GetUpperBound (0)+1; i++) {
			// Loops over every element, including element 0 with its default series number, and
			// indexes isHaveSeries by series number.
			if (isHaveSeries [seriesData[i].seriesNo] > 0) {
				temp++;
			}
		}

		return temp;
	}
	
	//現在のシリーズ完了率を返す
	//代入は別の場所で行う
	public int getCompRate () {
		// Percentage of the current series' items that are owned, truncated to an integer; relies
		// on itemDataInSeries having been built by changeSeries.
		return (int)((float)getNumberOfHavingItem () / (float)getNumberOfItem (seriesNo) * 100);
	}

	//所持アイテムを何度も照会するより、これを使用して照会すべし。なお引数はなしである。
	public int getNumberOfHavingItem () {

		int temp = 0;
		
		// Counts only the current series, so it reflects the last changeSeries call.
		for(int i=0;i<itemDataInSeries.GetUpperBound(0)+1;i++){
			if(isHaveItem[itemDataInSeries [i].itemNo]>0){
				temp++;
			}
		}
		
		
		return temp;
	}

	//指定シリーズの完了率を返す
	public int getCompRate (int wantsSriesNo) {
		// Same percentage for any series, found by scanning the whole itemData table.
		return (int)((float)getNumberOfHavingItem (wantsSriesNo) / (float)getNumberOfItem (wantsSriesNo) * 100);
	}

	//指定シリーズで所有するアイテムの枚数を得る
	public int getNumberOfHavingItem (int wantsSriesNo) {
		
		int temp = 0;
		
		for(int i=0;i<itemData.GetUpperBound(0)+1;i++){
			if(itemData[i].seriesNo == wantsSriesNo && isHaveItem[itemData[i].itemNo]>0){
				temp++;
			}
		}
		
		return temp;
	}

	//指定シリーズのアイテムの枚数を得る
	public int getNumberOfItem (int wantsSriesNo) {

		int temp = 0;

		for(int i=0;i<itemData.GetUpperBound(0)+1;i++){
			if(itemData[i].seriesNo == wantsSriesNo){
				temp++;
			}
		}		
		
		return temp;
	}

	//現在ガチャは入手していないアイテムの枚数を返す
	public int getNumberOfNotGetItem () {
		int temp = 0;

		// Scans table elements 1 to (lockLevel+1)*15 inclusive. For example, at lockLevel 0 it
		// counts unowned items among elements 1 to 15.
		for(int i = 1;i<(lockLevel+1)*15+1;i++){
			if(isHaveItem[itemData[i].itemNo]==0){
				temp++;
			}
		}

		return temp;
	}

	//現在排出可能なアイテムの枚数を返す
	public int getNumberOfAverrableItem (int wantsSriesNo) {
		int temp = 0;
		
		// Scans elements 0 to (lockLevel+1)*15 inclusive, counting those in the given series.
		for(int i = 0;i<(lockLevel+1)*15+1;i++){
			if(itemData[i].seriesNo==wantsSriesNo){
				temp++;
			}
		}
		
		return temp;
	}

	//カプセルの再生成
	public void respawnCapsuleForInit () {
		// Spawns the saved capsule count once; after that the flag stays false.
		if (isCapselNeedRespawn) {
			respawnCapsule(numOfCapsule);
			isCapselNeedRespawn = false;
		}
	}

	public void respawnCapsule (int val) {
		// The first numOfBonusCapsule capsules spawned are marked as bonus, using a local copy so
		// the saved count is left unchanged.
		int temp = numOfBonusCapsule;

		for (int i = 0; i < val; i++) {
			GameObject capuleObj = Instantiate(capsulePrefab);
			capuleObj.transform.position = new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(2.0f, 2.1f), 0);
			capuleObj.transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0.0f, 360.0f));
			// Range with int arguments excludes the upper bound, so kinds 0 to 5 are chosen, one
			// for each of the six colours used in openEjectCapsule.
			capuleObj.GetComponent<Capsule>().capsleKind = (Capsule.CAPSULE_KIND)UnityEngine.Random.Range(0, 5+1);
			capuleObj.SetActive (true);
			capuleObj.transform.parent = capsulesArea.transform;
			// The first-time message appears when the first bonus capsule is marked, and the flag
			// turns it off for later calls.
			if (temp > 0) {
				temp--;
				capuleObj.GetComponent<Capsule>().isBonusCapsule = true;
				if (isFirstBonusCapsule) {
					mesWindow.GetComponent<MesWindow> ().showBonusCapsuleMessage ();
					isFirstBonusCapsule = false;
				}
			}
		}

		// Sets the count to val rather than adding to it, so callers pass the total the area
		// should hold.
		numOfCapsule = val;
	}

	//現在シリーズのディレクトリを返す
	public string getSeriesDirectory () {
		return seriesData [seriesNo].DirectoryName;
	}

	//シリーズ内容リストを返す
	public SeriesData getSeriesData () {
		return seriesData [seriesNo];
	}
	
	//コイン系	
	public void dropCoin () {

		// Only drops while below numOfDropingCoinMax. The save runs even when no coin is dropped.
		if (numOfDropingCoin < numOfDropingCoinMax) {
			soundController.GetComponent<SoundController>().playSE (coinSpawnSE);
			GameObject coinObj = Instantiate (coinPrefab);
			coinObj.transform.position = new Vector3 (UnityEngine.Random.Range (-1.8f, 1.8f),UnityEngine.Random.Range (-5.0f, -7.8f), 0);
			coinObj.GetComponent<Coin> ().coinKind = 0;
			coinObj.SetActive (true);
			coinObj.transform.parent = coinArea.transform;
			coinObj.GetComponent<Animator> ().SetBool ("isSpawn", true);
			coinObj.GetComponent<Coin> ().showSpawnEffect();
			// The counter tracks coins lying in the coin area; getCoin decrements it when one is
			// picked up.
			numOfDropingCoin ++;
		}
		saveGameData ();
	}

	public void redropCoin () {
		// Same spawn as dropCoin but with no cap check, no counter change, no sound and no save;
		// Start uses it to rebuild coins that were already counted.
		GameObject coinObj = Instantiate (coinPrefab);
		coinObj.transform.position = new Vector3 (UnityEngine.Random.Range (-1.8f, 1.8f),UnityEngine.Random.Range (-5.0f, -7.8f), 0);
		coinObj.GetComponent<Coin> ().coinKind = 0;
		coinObj.SetActive (true);
		coinObj.transform.parent = coinArea.transform;
		coinObj.GetComponent<Animator> ().SetBool ("isSpawn", true);
		coinObj.GetComponent<Coin> ().showSpawnEffect();
	}

	public void getCoin () {
		// Not guarded against going below zero.
		numOfDropingCoin--;
		saveGameData ();
	}

	public void addCoin (int val) {
		// Adds and clamps to numOfCoinMax before saving.
		numOfCoin += val;
		if(numOfCoin>numOfCoinMax){
			numOfCoin = numOfCoinMax;
		}
		saveGameData ();
	}

	public void useCoin (int val) {
		// Floors the balance at zero. It does not save; playGame relies on later saves.
		numOfCoin -= val;

		if (numOfCoin < 0){
			numOfCoin = 0;
		}
	}

	public void addGetCapsule (int val) {
		// The counter is capped at 9999 and the label refreshed.
		numOfGetCapsule += val;

		if (numOfGetCapsule > 9999) {
			numOfGetCapsule = 9999;
		}
		reflashCounterLabel ();

		// When the count reaches the next level's threshold, the label turns blue and the camera
		// receives an UNLOCK event. For example, at lockLevel 0 this happens from the 13th capsule
		// on.
		if (numOfUnlockExp [lockLevel+1] <= numOfGetCapsule) {
			CounterLabel.GetComponent<UIWidget> ().color = Color.blue;
			mainCamera.GetComponent<MainCameraScript>().setEventName (MainCameraScript.EVENT_NAME.UNLOCK);
		}

		//Analytics
		if (numOfGetCapsule % 100 == 0) {
			// Sends an extra event at each multiple of 100 capsules, in addition to the
			// per-capsule event.
			Analytics.changeScreen ("Number of Get Capsule : " + numOfGetCapsule);
		}
		Analytics.changeScreen ("Capsule Get");

	}

	public void incLockLevel () {
		lockLevel++;
		saveGameData ();
	}

	public bool canPlayGame () {
		if (numOfCoin >= PLAY_COST) {
			return true;
		} else {
			return false;
		}
	}

	public bool playGame () {
		// On success PLAY_COST coins are deducted and the label turns blue. On failure a sound
		// plays and the label turns red and pulses to scale 3, then back to scale 2 after 0.5 s.
		bool result = canPlayGame();
		if (result) {
			useCoin(PLAY_COST);
			coinLabel.GetComponent<UIWidget> ().color = Color.blue;
		} else {
			soundController.GetComponent<SoundController>().playSE (noCoinSE);
			coinLabel.GetComponent<UIWidget> ().color = Color.red;
			iTween.ScaleTo (coinLabel, new Vector3(3.0f,3.0f,0.0f), 0.5f);
			iTween.ScaleTo (coinLabel, iTween.Hash ("scale", (new Vector3(2.0f,2.0f,0.0f)), "time", 0.5f,"delay", 0.5f));
		}
		// Either way, the label colour is restored after one second.
		Invoke ("resetCoinLabelColor", 1.0f);

		return result;
	}
	private void resetCoinLabelColor () {
		coinLabel.GetComponent<UIWidget> ().color = new Color (0.5f, 0.6f, 1.0f, 1.0f);
	}

	//tapjoy用
	public void addCoinFromTapjoy () {
		// Opens the bonus present panel and blocks other buttons; the backdrop fades to 0.7 alpha
		// through bonusBacklFade. The panel is closed by resetBonusPanel at the end of
		// openPresentBox2's fades.
		bonusPanel.SetActive(true);
		buttonBlocker.SetActive (true);
		soundController.GetComponent<SoundController>().playSE (ShareBonusSE);
		iTween.ValueTo (this.gameObject, iTween.Hash("from", 0.0f,"to",0.7f,"time",0.5f,"delay",0.2f,"onupdate", "bonusBacklFade", "easetype", iTween.EaseType.linear));
	}
	public void openPresentBox () {
		soundController.GetComponent<SoundController>().playSE (boxOpenSE);

		getBtn.SetActive (false);
		// The panel's Animator is disabled so it does not override the shake on the panel's
		// position; resetBonusPanel re-enables it.
		bonusPanel.GetComponent<Animator> ().enabled = false;
		iTween.ShakePosition (bonusPanel, iTween.Hash("x", 0.1f, "time", 1.0f));
		Invoke ("openPresentBox2", 1.5f);
	}
	public void openPresentBox2 () {
		bonusLabel.SetActive (true);
		bonusLabel2.SetActive (true);
		bonusCoin.SetActive (true);
		soundController.GetComponent<SoundController>().playSE (coinGetSE);

		int coinnum = 5;
		// The roll covers 0 to 100. Values 0 to 1 give 20 coins, 2 to 24 give 10, and 25 to 100
		// give 5, so 2, 23 and 76 of the 101 values respectively.
		int chanse = UnityEngine.Random.Range (0, 100 + 1);
		if (chanse < 2) {
			coinnum = 20;
			bonusLabel2.GetComponent<UILabel> ().text = "大吉";
			bonusLabel2.GetComponent<UIWidget> ().color = (new Color (1.0f, 0.0f, 0.0f, 1.0f));
		} else if (chanse < 25) {
			coinnum = 10;
			bonusLabel2.GetComponent<UILabel> ().text = "中吉";
			bonusLabel2.GetComponent<UIWidget> ().color = (new Color (0.0f, 1.0f, 0.0f, 1.0f));
		} else {
			coinnum = 5;
			bonusLabel2.GetComponent<UILabel> ().text = "小吉";
			bonusLabel2.GetComponent<UIWidget> ().color = (new Color (0.0f, 0.0f, 1.0f, 1.0f));
		}
		bonusLabel.GetComponent<UILabel> ().text = "+" + coinnum;
		// Credits the coins at once. The tier colour set above is replaced by white once
		// bonusLabelFade starts one second later.
		getBonusCoin (coinnum);

		iTween.ValueTo (this.gameObject, iTween.Hash("from", 1.0f,"to",0.0f,"time",0.5f,"delay",1.0f,"onupdate", "bonusLabelFade", "easetype", iTween.EaseType.linear));
		// The panel fade's oncomplete calls resetBonusPanel, which hides the panel and restores
		// every colour for the next use.
		iTween.ValueTo (this.gameObject, iTween.Hash("from", 1.0f,"to",0.0f,"time",0.5f,"delay",1.5f,"onupdate", "bonusPanelFade", "oncomplete", "resetBonusPanel", "easetype", iTween.EaseType.linear));
		iTween.ValueTo (this.gameObject, iTween.Hash("from", 0.7f,"to",0.0f,"time",1.0f,"delay",1.0f,"onupdate", "bonusBacklFade", "easetype", iTween.EaseType.linear));

	}

	private void getBonusCoin (int val) {
		// Same clamp and save as addCoin, plus a yellow label pulse reset after two seconds.
		numOfCoin += val;
		if(numOfCoin>numOfCoinMax){
			numOfCoin = numOfCoinMax;
		}
		saveGameData ();

		coinLabel.GetComponent<UIWidget> ().color = new Color (1.0f, 1.0f, 0.0f, 1.0f);
		iTween.ScaleTo (coinLabel, new Vector3(3.0f,3.0f,0.0f), 0.5f);
		iTween.ScaleTo (coinLabel, iTween.Hash ("scale", (new Vector3(2.0f,2.0f,0.0f)), "time", 0.5f,"delay", 1.0f));
		Invoke ("resetCoinLabelColor", 2.0f);
	}

	private void bonusLabelFade (float val) {
		bonusLabel.GetComponent<UIWidget> ().color = new Color (1.0f, 1.0f, 1.0f, val);
		bonusLabel2.GetComponent<UIWidget> ().color = new Color (1.0f, 1.0f, 1.0f, val);
		bonusCoin.GetComponent<UIWidget> ().color = new Color (1.0f, 1.0f, 1.0f, val);
	}
	private void bonusPanelFade (float val) {
		presentBox.GetComponent<UIWidget> ().color = new Color (1.0f, 1.0f, 1.0f, val);
	}
	private void bonusBacklFade (float val) {
		bonusBack.GetComponent<UIWidget> ().color = new Color (0.0f, 0.0f, 0.0f, val);
	}

	private void resetBonusPanel () {
		// Restores the panel to its state before opening: the get button is shown, the Animator is
		// back on, alphas are full, and the blocker is removed last.
		bonusPanel.SetActive(false);
		bonusLabel.SetActive (false);
		bonusLabel2.SetActive (false);
		bonusCoin.SetActive (false);

		getBtn.SetActive (true);
		bonusPanel.GetComponent<Animator> ().enabled = true;

		bonusLabel.GetComponent<UIWidget> ().color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		bonusLabel2.GetComponent<UIWidget> ().color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		bonusCoin.GetComponent<UIWidget> ().color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		presentBox.GetComponent<UIWidget> ().color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		bonusBack.GetComponent<UIWidget> ().color = new Color (0.0f, 0.0f, 0.0f, 0.0f);

		buttonBlocker.SetActive (false);
	}

	//tapjoy用 ここまで

	public void addBonusCoin (int val) {
		// Credits, clamps and saves, plays the coin sound, and highlights the label for two
		// seconds.
		numOfCoin += val;
		if(numOfCoin>numOfCoinMax){
			numOfCoin = numOfCoinMax;
		}
		saveGameData ();

		soundController.GetComponent<SoundController>().playSE (coinGetSE);

		coinLabel.GetComponent<UIWidget> ().color = new Color (1.0f, 1.0f, 0.0f, 1.0f);
		Invoke ("resetCoinLabelColor", 2.0f);
	}

	public void getCapsule () {
		// Sends an analytics event when the count reaches zero.
		numOfCapsule--;
		if(numOfCapsule==0){

			//Analytics
			Analytics.changeScreen ("Present Show");
		}
	}

	private void openGameFeatWindow (){
		mainCamera.GetComponent<MainCameraScript>().openGameFeatWindow ();
	}


	//指定シリーズのみ抜き取る
	public void makeItemDataInSeries (int seriesNo) {
		int temp = 0;
		// Two passes over elements from 1 onward: the first counts matches to size the array
		// exactly, and the second copies them in table order. For example, if table elements 3, 4
		// and 9 belong to the series, they become in-series indexes 0, 1 and 2.
		for (int i = 1; i < itemData.GetUpperBound (0) + 1; i++) {
			if (itemData [i].seriesNo == seriesNo) {
				temp++;
			}
		}
		
		itemDataInSeries = new ItemData[temp];
		
		int tempnum = 0;
		for (int i = 1; i < itemData.GetUpperBound (0) + 1; i++) {
			if (itemData [i].seriesNo == seriesNo) {
				itemDataInSeries[tempnum++] = itemData[i];
			}
		}
	}

	//シリーズ変更
	public void changeSeries (int val) {
		seriesNo = val;
		makeItemDataInSeries (seriesNo);
	}

	//次のアイテムを指定する
	public void setGettingItemNo (bool isNoSame) {
		int temp = 0;

		// A request for an unowned item falls back to normal rules when every item in the lock
		// range is owned.
		if (isNoSame) {
			if(getNumberOfNotGetItem()<=0){
				isNoSame = false;
			}
		}

		//最初の配列を期待
		if (numOfGetCapsule < defaultItem.GetUpperBound (0) + 1) {
			// The first 13 capsules return a fixed result without touching nextItemNo. The lookup
			// uses numOfGetCapsule before openEjectCapsule increments it, so the first capsule
			// takes entry 0.
			gettingItemNoInSeries = defaultItem [numOfGetCapsule];
			return;
		}


		//系統アイテムを期待
		if (nextItemNo != 0) {

			//インナーナンバー探し
			for(int i=0;i<itemDataInSeries.GetUpperBound(0)+1;i++){
				// Finds the chain item's in-series index. If it is not found, temp stays 0 and
				// entry 0 is checked instead.
				if(itemDataInSeries[i].itemNo == nextItemNo){
					temp = i;
					break;
				}
			}

			
			// A pending chain item that is still unowned is given ahead of any roll, and the chain
			// moves on to its successor.
			if(isHaveItem[itemDataInSeries[temp].itemNo]==0){
				gettingItemNoInSeries = temp;
				nextItemNo = itemDataInSeries[temp].nextItemNo;
				return;
			}
		}


		//ページ確率の算出
		int dice = UnityEngine.Random.Range(0,100+1);
		// The page chance drops as pages are collected. With PAGE_RATE 20: above 51 pages it is
		// 15, above 87 it is 10, and above 120 it is 5. Requests for an unowned item never give a
		// page.
		int pageRate = PAGE_RATE;

		if (numOfGetPage>120) {
			pageRate = PAGE_RATE/4;
		} else if (numOfGetPage > 87) {
			pageRate = PAGE_RATE/2;
		} else if (numOfGetPage > 51) {
			pageRate = PAGE_RATE/4*3;
		}

		if (isNoSame) {
			pageRate = 0;
		}

		if (dice < pageRate) {
			gettingItemNoInSeries = -1;
			return;
		}
		// Shifts the roll past the page band. For example, with a page rate of 15, a roll of 20
		// becomes 5, which is below SAME_RATE and picks a duplicate; a roll of 40 becomes 25 and
		// takes the prerequisite branch.
		dice -= pageRate;

		//アイテム確率

		//被りアイテムの確率
		bool flag=true;

		if(isNoSame){
			do{
				// Each loop redraws an in-series index in 0 to (lockLevel+1)*15 exclusive until it
				// hits a qualifying entry, so at least one must exist in that range. The three
				// rules are: unowned, owned, or having no prerequisite (0) or an owned
				// prerequisite.
				temp = UnityEngine.Random.Range (0, (lockLevel+1)*15);
				if(isHaveItem [itemDataInSeries [temp].itemNo]==0){
					flag=false;
				}
			}while (flag);
		} else if (dice < SAME_RATE) {
			do{
				temp = UnityEngine.Random.Range (0, (lockLevel+1)*15);
				if(isHaveItem [itemDataInSeries [temp].itemNo]>0){
					flag=false;
				}
			}while (flag);
		} else {
			do{
				temp = UnityEngine.Random.Range (0, (lockLevel+1)*15);
				if(itemDataInSeries [temp].prevItemNo==0){ //PrevItemNoが指定なし
					flag=false;
				} else if(isHaveItem [itemDataInSeries [temp].prevItemNo]>0){ //Prev持ち
					flag=false;
				}
			}while (flag);

		}

		gettingItemNoInSeries = temp;


		// Starts a chain from the picked item, or replaces a pending chain when the picked item's
		// successor is set and still unowned.
		if (nextItemNo == 0) { //次が未設定の場合
			nextItemNo = itemDataInSeries[temp].nextItemNo;
		} else {
			if(itemDataInSeries[temp].nextItemNo != 0 && isHaveItem[itemDataInSeries[temp].nextItemNo]==0){
				nextItemNo = itemDataInSeries[temp].nextItemNo;
			}
		}
	}

	public void addBonusCapsule (int val) {
		//予備のカプセル枠がある場合は枠に余裕を持たせる
		if ((NUM_OF_CAPSULE_MAX-numOfCapsule)>=val) {
			// When there are enough free slots, new capsules are spawned as bonus and both
			// counters rise by val.
			for (int i = 0; i < val; i++) {
				GameObject capuleObj = Instantiate(capsulePrefab);
				capuleObj.transform.position = new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(2.0f, 2.1f), 0);
				capuleObj.transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0.0f, 360.0f));
				capuleObj.GetComponent<Capsule>().capsleKind = (Capsule.CAPSULE_KIND)UnityEngine.Random.Range(0, 5+1);
				capuleObj.SetActive (true);
				capuleObj.transform.parent = capsulesArea.transform;
				capuleObj.GetComponent<Capsule>().isBonusCapsule = true;
				numOfBonusCapsule++;
				numOfCapsule++;
			}
		} else { //枠がいっぱいの場合
			// Otherwise, capsules still in the machine (instances keep Instantiate's "(Clone)"
			// name) that are not yet bonus are converted, up to val. Fewer are converted if not
			// enough remain.
			for (int i = 0; i < capsulesArea.transform.childCount; i++) {
				GameObject tmp = capsulesArea.transform.GetChild (i).gameObject;
				if (val > 0 && tmp.name == "Capsule(Clone)" && tmp.GetComponent<Capsule>().isBonusCapsule == false) {
					tmp.GetComponent<Capsule>().isBonusCapsule = true;
					val--;
					numOfBonusCapsule++;
				}
			}
		}
		// The sound, first-time message and save happen in both branches.
		soundController.GetComponent<SoundController>().playSE (capsuleSpawnSE);
		if (isFirstBonusCapsule) {
			mesWindow.GetComponent<MesWindow> ().showBonusCapsuleMessage ();
			isFirstBonusCapsule = false;
		}
		saveGameData ();
	}

	//カプセルを出す
	public void ejectCapsule () {
		// Picks the machine capsule closest to the eject area; ejected capsules are excluded
		// because they have been renamed.
		float nearestDistance = 999999.0f;
		GameObject nearestObj = null;
		for (int i = 0; i < capsulesArea.transform.childCount; i++) {
			GameObject tmp = capsulesArea.transform.GetChild (i).gameObject;
			if (tmp.name == "Capsule(Clone)") {
				float distance = Vector3.Distance (tmp.transform.position, ejectArea.transform.position);
				if (distance < nearestDistance) {
					nearestDistance = distance;
					nearestObj = tmp;
				}
			}
		}

		// With no capsule left, nothing moves and no counter changes.
		if (nearestObj != null) {
			iTween.MoveTo (nearestObj, iTween.Hash ("position", new Vector3 (-0.25f, -1.6f, 0.0f), "time", 0.5f, "easetype", iTween.EaseType.easeInQuad));
			// The new name lets openEjectCapsule find this object with GameObject.Find and keeps
			// it out of later searches.
			nearestObj.name = "Capsule(ejected)";
			numOfCapsule--;
			//孵化開始時間を設定
			capsuleSapwnTime=System.DateTime.UtcNow;
		}
	}

	public void openEjectCapsule () {
		// Does nothing unless a capsule was ejected first.
		GameObject ejectedObj = GameObject.Find ("Capsule(ejected)");
		
		if (ejectedObj != null) {

			//ここに当り判定
			if (ejectedObj.GetComponent<Capsule>().isBonusCapsule) {
				// When at most one unowned item remains and bonus capsules are still pending,
				// every capsule left in the machine loses its bonus flag and the count drops to
				// zero. The ejected capsule keeps its flag, so it can still claim the last item.
				numOfBonusCapsule--;
				if (getNumberOfNotGetItem () <= 1 && numOfBonusCapsule > 0) {


					//コイン不足と獲得可能アイテム枚数（残り一枚）を比較して判定
					//余ちゃんだったらボーナスカプセルなしにする
					for (int i = 0; i < capsulesArea.transform.childCount; i++) {
						GameObject tmp = capsulesArea.transform.GetChild (i).gameObject;
						if (tmp.name == "Capsule(Clone)") {
							tmp.GetComponent<Capsule>().isBonusCapsule = false;
						}
					}
					numOfBonusCapsule = 0;
				}
			}

			//次のアイテムを指定
			if (ejectedObj.GetComponent<Capsule>().isBonusCapsule) { 
				//ボーナスカプセルは未取得アイテムが確定で出る
				if (getNumberOfNotGetItem () > 0) {
					// A bonus capsule requests an unowned item while any exist in the lock range;
					// otherwise it falls back to normal rules.
					setGettingItemNo (true);
				} else { //未取得アイテムの容量が存在しない場合はノンボ処理
					setGettingItemNo (false);
				}
			} else {
				setGettingItemNo (false);
			}

			// A page result counts toward numOfGetPage (capped at MAX_PAGE), which lowers later
			// page chances in setGettingItemNo.
			if (gettingItemNoInSeries == -1) { //もしpageが選択されていたら
				numOfGetPage++;
				if (numOfGetPage > MAX_PAGE) {
					numOfGetPage = MAX_PAGE;
				}
				ejectedCapsuleInside.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Image/alien");
			} else {
				int nowitemNo = itemDataInSeries [gettingItemNoInSeries].itemNo;
				// Ownership is checked before the increment further down, so a count above zero
				// here means the item is a duplicate.
				if (isHaveItem [nowitemNo] > 0) {
					//まえあっていたら、連続ゲット数を加算
					numOfGetSame++;
					if (numOfGetSame > 9999) {
						numOfGetSame = 9999;
					}
				}

				ejectedCapsuleInside.GetComponent<UniGifTexture>().Stop();
				// The static sprite path uses the item number padded to three digits, for example
				// item 7 gives "Dots/007".
				ejectedCapsuleInside.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Dots/" + nowitemNo.ToString ("D3"));
				// The GIF path instead uses the in-series index plus one; for example, index 4
				// loads "Prize/005.gif".
				StartCoroutine(ViewGifCoroutine()); // GIF表示コルーチン開始
			}



			// Receives -1 for a page result.
			itemWindow.GetComponent<ItemWindowScript> ().isBonusON = true;
			itemWindow.GetComponent<ItemWindowScript> ().SetItemWindow (gettingItemNoInSeries);



			//ここまで
			switch (ejectedObj.GetComponent<Capsule>().capsleKind) {
			case Capsule.CAPSULE_KIND.NORMAL:
			default:
				ejectedCapsuleDown.GetComponent<SpriteRenderer> ().sprite = capsuleDownOrange;
				break;
			case Capsule.CAPSULE_KIND.RARE:
				ejectedCapsuleDown.GetComponent<SpriteRenderer> ().sprite = capsuleDownRed;
				break;
			case Capsule.CAPSULE_KIND.SUPER_RARE:
				ejectedCapsuleDown.GetComponent<SpriteRenderer> ().sprite = capsuleDownPurple;
				break;
			case Capsule.CAPSULE_KIND.ULTRA_RARE:
				ejectedCapsuleDown.GetComponent<SpriteRenderer> ().sprite = capsuleDownGreen;
				break;
			case Capsule.CAPSULE_KIND.MACHINE_RARE:
				ejectedCapsuleDown.GetComponent<SpriteRenderer> ().sprite = capsuleDownBlue;
				break;
			case Capsule.CAPSULE_KIND.COIN_RARE:
				ejectedCapsuleDown.GetComponent<SpriteRenderer> ().sprite = capsuleDownYellow;
				break;
			}



			//カプセルを移動
			ejectedCapsule.transform.position = ejectedObj.transform.position;
			// The display capsule takes over the ejected capsule's pose, after which the real
			// capsule is destroyed.
			ejectedCapsule.transform.rotation = ejectedObj.transform.rotation;

			ejectedCapsule.SetActive (true);

			outline [0].GetComponent<SpriteRenderer> ().color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
			outline [1].GetComponent<SpriteRenderer> ().color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
			outline [2].GetComponent<SpriteRenderer> ().color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
			outline [3].GetComponent<SpriteRenderer> ().color = new Color (1.0f, 1.0f, 1.0f, 1.0f);

			Destroy (ejectedObj);

			// Timeline: move, scale, rotate and backdrop fade in the first 0.5 s; shake at 0.7 s;
			// sound and halves split at 1.5 s; halves fade and contents grow from 1.8 s; the
			// window or miss result follows at 2.0 s.
			iTween.MoveTo (ejectedCapsule, iTween.Hash ("x", 0.0f, "y", 1.3f, "time", 0.5f, "easetype", iTween.EaseType.easeOutQuad));
			iTween.ScaleTo (ejectedCapsule, iTween.Hash ("scale", new Vector3 (1.2f, 1.2f, 1.0f), "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
			iTween.RotateTo (ejectedCapsule, iTween.Hash ("rotation", new Vector3 (0.0f, 0.0f, 0.0f), "delay", 0.1f, "time", 0.4f, "easetype", iTween.EaseType.linear));
			iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0.0f, "to", 0.8f, "time", 0.5f, "onupdate", "backlFade", "easetype", iTween.EaseType.linear));

			//カプセルを揺らす
			iTween.ShakePosition (ejectedCapsule, iTween.Hash ("x", 0.1f, "delay", 0.7f, "time", 0.5f, "islocal", true));
			
			//鳴動音再生
			Invoke ("playCapsuleOpenSE", 1.5f);

			//カプセルの中身表示
			iTween.MoveTo (ejectedCapsuleUp, iTween.Hash ("y", 0.5f, "islocal", true, "delay", 1.5f, "time", 0.1f, "easetype", iTween.EaseType.easeOutQuad));
			iTween.MoveTo (ejectedCapsuleDown, iTween.Hash ("y", -0.5f, "islocal", true, "delay", 1.5f, "time", 0.1f, "easetype", iTween.EaseType.easeOutQuad));

			iTween.ValueTo (this.gameObject, iTween.Hash ("from", 1.0f, "to", 0.0f, "delay", 1.8f, "time", 0.2f, "onupdate", "capsuleFade", "easetype", iTween.EaseType.linear));


			iTween.ScaleTo (ejectedCapsuleInside, iTween.Hash ("scale", new Vector3 (5.0f, 5.0f, 1.0f), "delay", 1.8f, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
			iTween.MoveTo (ejectedCapsuleInside, iTween.Hash ("y", 0.67f, "z", 0.0f, "islocal", true, "delay", 1.8f, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
			
			// Pages and new items open the item window. Duplicates show the miss button with an
			// ad, then refresh the duplicate counter at 2.5 s.
			if (gettingItemNoInSeries == -1) { //もしpageが選択されていたら

				//背景表示
				back.GetComponent<BackScript> ().changeBackImage ();

				
				Invoke ("itemWindowOpen", 2.0f);
			} else {
				

				int nowItemNo = itemDataInSeries [gettingItemNoInSeries].itemNo;

				if (isHaveItem [nowItemNo] == 0) {


					//ウィンドウ表示
					Invoke ("itemWindowOpen", 2.0f);
				} else {
					//はずれボタンを表示
					Invoke ("showNativeAD", 2.0f);
					Invoke ("reflashSameCount", 2.5f);
				}
				// Incremented after the new-or-duplicate branch, which relies on the old count.
				isHaveItem [nowItemNo] = isHaveItem [nowItemNo]+1;
			}


			// Called after setGettingItemNo, so the fixed-results table was indexed by the count
			// before this capsule.
			addGetCapsule(1);

			//スコアとかセーブデータの保存
			saveGameData ();
		}
	}

	//アイテム窓の非表示
	public void hideItems () {

		// Only acts while the miss button is showing, which is after a duplicate result.
		if (!hazureButton.activeSelf) {
			return;
		}

		//隠蔽するよびだし
		outline [0].GetComponent<SpriteRenderer> ().color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
		outline [1].GetComponent<SpriteRenderer> ().color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
		outline [2].GetComponent<SpriteRenderer> ().color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
		outline [3].GetComponent<SpriteRenderer> ().color = new Color (1.0f, 1.0f, 1.0f, 0.0f);

		// Fades the contents and backdrop over 0.3 s; the display capsule is reset at 0.5 s, after
		// the fades finish.
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 1.0f, "to", 0.0f, "time", 0.3f, "onupdate", "itemFade", "easetype", iTween.EaseType.linear)); //アイテム窓
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0.8f, "to", 0.0f, "time", 0.3f, "onupdate", "backlFade", "easetype", iTween.EaseType.linear)); //カプセル窓
		Invoke ("initEjectCapsule", 0.5f);
		Invoke ("reflashSameCount", 0.5f);
		hideNativeAD ();

		//同じアイテム以上のとき
		if (gettingItemNoInSeries != -1) {
			if (numOfGetSame > 0) {
				// Raises the ALIEN event when the duplicate count hits one of the targets shown by
				// reflashSameCount (5 or a multiple of 50), up to MAX_SAME.
				if (numOfGetSame == 5 || numOfGetSame % 50 == 0) {
					if(numOfGetSame <= MAX_SAME){
						mainCamera.GetComponent<MainCameraScript> ().setEventName (MainCameraScript.EVENT_NAME.ALIEN);
					}
				}
			}
		}

		//カウンターの初期化
		numLabel.SetActive (false);
		itemNameLabel2.SetActive (false);


	}

	//はずれ窓の表示
	private void showNativeAD () {
		// Marks the rect ad as shown on the camera and shows the miss button; hideNativeAD
		// reverses all three steps.
		mainCamera.GetComponent<MainCameraScript> ().isRectshow = true;
		hazureButton.SetActive (true);
		ADGRect.GetComponent<ADG_Rect> ().ADGShowAd ();
	
	}
	private void hideNativeAD () {
		mainCamera.GetComponent<MainCameraScript> ().isRectshow = false;
		hazureButton.SetActive (false);
		ADGRect.GetComponent<ADG_Rect> ().ADGHideAd ();
	}

	//サプセル描画
	private IEnumerator ViewGifCoroutine() {
		// Waits for the GIF component's loader coroutine to finish.
		yield return StartCoroutine (ejectedCapsuleInside.GetComponent<UniGifTexture> ().SetGifFromUrlCoroutine ("Prize/"+(gettingItemNoInSeries+1).ToString("D3")+".gif",true));
	}

	//adfurikunMovie用
	public void ShowMovieRiwerd () {
		// Plays only if the utility reports a movie ready; otherwise the call does nothing.
		if (adfurikunMovie.GetComponent<AdfurikunMovieRewardUtility> ().isPreparedMovieReward ()) {
			adfurikunMovie.GetComponent<AdfurikunMovieRewardUtility> ().playMovieReward();
		}
	}
	public bool isPreparedMovieReward () {
		return adfurikunMovie.GetComponent<AdfurikunMovieRewardUtility> ().isPreparedMovieReward ();
	}
	
	//adfurikunMovie用
	private void MovieRewardCallback(ArrayList vars) {
		// The first element carries the status as an int. Only FinishedPlaying has an effect: it
		// starts the bonus present panel sequence.
		int status = (int)vars[0];
		AdfurikunMovieRewardUtility.ADF_MovieStatus adfMovieStatus = (AdfurikunMovieRewardUtility.ADF_MovieStatus)status;
		switch (adfMovieStatus) {
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.PrepareSuccess:
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.StartPlaying:
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.FinishedPlaying:
			addCoinFromTapjoy();
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.FailedPlaying:
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.AdClose:
			break;
		default:
			return;
		}
	}

	//サウンドインター
	public void initAds () {
		//ADgeneration_SSP用
		ADGUnitySDK.initADG ();


		// Initialises the ad SDK, marks the banner as shown on the camera, activates the rect and
		// movie objects, then loads an interstitial.
		mainCamera.GetComponent<MainCameraScript> ().isBannershow = true;

		ADGRect.SetActive (true);
		ADGMovie.SetActive (true);

		//サウンドインターを呼び出す
		ADGUnitySDKi.loadInterADG ();
	}

	// 演出系

	//ウィンドウオーープン
	private void itemWindowOpen () {
		// Plays the new-item sound and opens the item window.
		soundController.GetComponent<SoundController>().playSE (newItemSE);
		getItem.GetComponent<GetItem> ().itemWindowOpen (true);
	}

	//カプセル演出終了時
	public void initEjectCapsule () {
		// Returns the display capsule to its starting pose and grey colour so the next
		// openEjectCapsule animates from the same state.
		ejectedCapsuleUp.transform.localPosition = Vector3.zero;
		ejectedCapsuleDown.transform.localPosition = Vector3.zero;

		ejectedCapsuleUp.GetComponent<SpriteRenderer> ().color = new Color (0.5f, 0.5f, 0.5f, 1.0f);
		ejectedCapsuleDown.GetComponent<SpriteRenderer> ().color = new Color (0.5f, 0.5f, 0.5f, 1.0f);
		ejectedCapsuleInside.GetComponent<SpriteRenderer> ().color = new Color (0.5f, 0.5f, 0.5f, 1.0f);

		ejectedCapsule.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		ejectedCapsuleInside.transform.localScale = new Vector3 (1.3f, 1.3f, 1.0f);
		ejectedCapsuleInside.transform.localPosition = new Vector3 (0, 0, 1.6f+0.018181f);
		ejectedCapsule.SetActive (false);

		soundController.GetComponent<SoundController>().playSE (bonusCapsule2SE);

		// Clears the camera's in-play flag.
		mainCamera.GetComponent<MainCameraScript> ().isInPlay = false;

		// When the machine is empty, the refill countdown restarts, unless the camera is on the
		// collection scene.
		if (numOfCapsule <= 0) {
			if(mainCamera.GetComponent<MainCameraScript> ().scene!=MainCameraScript.SCENE_NAME.COLLECTION){
				capsuleSapwnTime=System.DateTime.UtcNow;
			}
		}
	}
	
	
	//演出用メソッド
	private void itemFade (float val) {
		// iTween onupdate targets receive the tweened alpha and keep the grey 0.5 tint used by
		// initEjectCapsule.
		ejectedCapsuleInside.GetComponent<SpriteRenderer> ().color = new Color (0.5f, 0.5f, 0.5f, val);
	}
	private void capsuleFade (float val) {
		ejectedCapsuleUp.GetComponent<SpriteRenderer> ().color = new Color (0.5f, 0.5f, 0.5f, val);
		ejectedCapsuleDown.GetComponent<SpriteRenderer> ().color = new Color (0.5f, 0.5f, 0.5f, val);
	}
	private void playCapsuleOpenSE () {
		soundController.GetComponent<SoundController>().playSE (capsuleOpenSE);
	}
	/// <summary>
	/// Drives the backdrop alpha, raised to 0.8 in openEjectCapsule and lowered back to 0 in
	/// hideItems.
	/// </summary>
	private void backlFade (float val) {
		fadeBack.GetComponent<SpriteRenderer> ().color = new Color (0.5f, 0.5f, 0.5f, val);
	}

}
