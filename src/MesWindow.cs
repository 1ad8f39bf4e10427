/*
 * Shows a timed pop-up message. Each show method sets the label text, plays the button sound and
 * scales the window open, then uses Invoke to call closeMesWindow by name after 3, 6 or 30
 * seconds. Opening and closing only change the scale, so the window object stays active the whole
 * time.
 */
using UnityEngine;

public class MesWindow : MonoBehaviour {
	//	オブジェクト参照	//
	public GameObject	messageLabel;
	public GameObject	collectWindow;
	public AudioClip	buttonPushSE;
	private GameObject	soundController;
	//	-------------	//

	void Start () {
		// The sound controller is looked up by name only once, so openMesWindow must not run
		// before Start.
		soundController = GameObject.Find("SoundController");
	}
	
	void Update () {
	
	}

	//================================//
	
	//	新アイテム解放のメッセージ・カウント数でSE, 出す
	public	void	showUnlockMessage(int lockLevel){
		openMesWindow( "「"+collectWindow.GetComponent<CollectWindow>().getpageTitle(lockLevel)+"」の\nぺそぎんが開放されました！" );

		// Invoke finds the method by its name string, so renaming closeMesWindow would stop the
		// window from closing, with no compile error.
		Invoke ("closeMesWindow", 3);
	}
	//	アップデートのメッセージ
	public	void	showUpdateMessage(){
		openMesWindow( "- アップデート予告 -\n\n・新しい想い出追加\n・ストーリー完結！" );

		Invoke ("closeMesWindow", 6);
	}
	//	コンプしたらでるメッセージ
	public	void	showCompMessage(){
		openMesWindow( "- コンプおメでとウ！！ -\nアれほどイたのにケキョク全部集めータンですね。次に集メーらレるのはアなたでス。コンヤ集めにイきます。" );

		Invoke ("closeMesWindow", 30);
	}
	//	当たりカプセル説明文
	public	void	showBonusCapsuleMessage(){
		openMesWindow( "- 当たりカプセル -\n\n光っているカプセルからは\n必ず新種のぺそぎんが出ます\nつまりダブりなし！" );
		
		Invoke ("closeMesWindow", 6);
	}

	//================================//

	public	void	openMesWindow( string mes ){
		messageLabel.GetComponent<UILabel> ().text	= mes;	
		soundController.GetComponent<SoundController>().playSE(buttonPushSE);
		
		// Opening scales to (5,5,1), and closing keeps x at 5 while y goes to 0, so the window
		// collapses vertically.
		iTween.ScaleTo(gameObject,iTween.Hash("scale", new Vector3(5f, 5f, 1f), "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
	}
	public	void	closeMesWindow(){
		iTween.ScaleTo(gameObject,iTween.Hash("scale", new Vector3(5f, 0f, 1f), "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
	}
}
