/*
 * Shares a screenshot of a won prize with a generated message and may later grant bonus coins.
 * postTwitter hides the banner ad and buttons and shows the logo. 0.1 s later, doPostTwitter
 * captures the screen. Two seconds after the capture, postAnim restores the UI and closes the item
 * window, and a second after that postting sends the text and image through SocialConnector.
 * capturering is true only between postTwitter and postAnim.
 */
using UnityEngine;

public class SocialControllerScript : MonoBehaviour {

	public GameObject gameController;
	public GameObject mainCamera;
	public GameObject itemNameLabel;
	public GameObject itemDescLabel;
	public GameObject twBtn;
	public GameObject itemWindow;
	public GameObject getItem;
	public GameObject bonusMesLabel;
	public GameObject coinButton;
	public GameObject capsuleButton;
	public GameObject bookButton;
	public GameObject UFOButton;
	public GameObject PRButton1;
	public GameObject PRButton2;
	public GameObject logo;
	public bool capturering;

	public AudioClip postSE;
	public AudioClip postNGSE;
	
	private GameObject soundController;
	private static string twit;

	private string[] additionalMes = new string[]{
		"かわいい！",
		"ペンギン？ぺそぎん？",
		"怖くなってきた…",
		"なにかようすが…",
		"癒される〜",
		"ちょ〜カワイイ！！",
		"ぬいぐるみほしい！",
		"全部集めるまでがんばろう！",
		"もっふもふ！",
		"さわりたい！！",
		"けっこうおちゃめｗ",
		"これはヤバイｗ",
		"このアプリヤバイｗ",
		"先が気になる…",
		"ストーリーヤバイｗ",
		"かわいすぎなんですがｗ",
		"これは何ペンギン？あ、ぺそぎんかｗ",
		"ぺそぎんとは？",
		"このキャラ好き！",
		"ヤバイｗ かわいい！",
		"これはｗ",
		"ガチャが止まらないｗ"};

	// Use this for initialization
	void Awake () {

	}

	void Start () {
		soundController = GameObject.Find("SoundController");

	}
	
	// Update is called once per frame
	void Update () {

	}

	void postTwitter () {

		mainCamera.GetComponent<MainCameraScript> ().hideBannerAD();

		capturering = true;

		//ボタン等非表示
		PRButton1.SetActive (false);
		PRButton2.SetActive (false);

		twBtn.SetActive(false);
		bonusMesLabel.SetActive(false);
		
		logo.SetActive(true);
		// Waiting lets a frame render with the buttons hidden before the capture is taken.
		Invoke("doPostTwitter", 0.1f);

	}

	void doPostTwitter () {
		Application.CaptureScreenshot("image.png");
		Invoke("postAnim", 2f);
		// Sharing runs a second after the UI returns, giving the capture time to write image.png,
		// which postting reads back from persistentDataPath.
		Invoke("postting", 3f);
	}

	void postAnim () {

		soundController.GetComponent<SoundController>().playSE(postSE);

		twBtn.SetActive(true);
		bonusMesLabel.SetActive(true);
		logo.SetActive(false);

		capturering = false;
		getItem.GetComponent<GetItem>().itemWindowClose();

		mainCamera.GetComponent<MainCameraScript> ().showBannerAD();
	}
	void postting () {
		string itemName = itemNameLabel.GetComponent<UILabel>().text;
		// ◆ markers are stripped so the name appears bare inside the brackets of the message.
		itemName = itemName.Replace("◆", string.Empty);

		string itemDesc = itemDescLabel.GetComponent<UILabel>().text;
		itemDesc = itemDesc.Replace("#", "\n");

		//●と比較するため◆を入れる
		string kakumei = "◆";

		twit = "「ぺそぎんガチャガチャ」で\n"
			+ "【"+ itemName +"】をGET！"
			
			+ "\n\n"
			
			+ additionalMes[Random.Range(0, additionalMes.Length)]
			
			+ "\n\n" 
			+ kakumei + "ダウンロード：http://gacha-app.example/psg"
			+ "\n\n#ぺそぎんガチャ \n\n.";

		SocialConnector.Share(twit, string.Empty, Application.persistentDataPath + "/image.png");

		// The float range is 0 to 10 inclusive, so coins arrive 2 to 12 s after sharing (a delay
		// of 3.5 gives 5.5 s); isBonusON is checked here, not when the coins are paid.
		float delay = Random.Range(0f, 10f);
		if (itemWindow.GetComponent<ItemWindowScript> ().isBonusON) {
			Invoke ("getShareBonus", 2f + delay);
		}


		Analytics.changeScreen ("Share Post");
	}

	void getShareBonus() {
		gameController.GetComponent<GameControllerScript>().addBonusCoin(5);
	}
}
