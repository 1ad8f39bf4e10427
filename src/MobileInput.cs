/*
 * Sets both 2D and 3D physics gravity every frame. When the game controller's isGEnable flag is
 * on, gravity follows the device accelerometer; otherwise it points straight down. switchG flips
 * that flag, swaps the button sprite, fades a help label in and out, and saves the game data. The
 * button stays disabled until the fade-out reaches zero.
 */
using UnityEngine;

public class MobileInput : MonoBehaviour {
	//	オブジェクト参照	//
	public	GameObject	gameController;
	public	GameObject	GButton;
	public	GameObject	HelpLabel;
	//	--------------------	//
	
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
		//--------地面の方向によって重力方向を決める--------//
		//Input.accelerationを使用すれば端末の向きを取得できます
		Vector3 dir;
		// Z is dropped and the vector is normalized, so gravity always has magnitude 9.8 in the
		// screen plane. For example, an acceleration of (0.3,-0.4,0.9) becomes (0.3,-0.4,0), which
		// normalizes to (0.6,-0.8) and gives gravity (5.88,-7.84). A zero vector normalizes to
		// zero, which gives zero gravity.
		if( gameController.GetComponent<GameControllerScript>().isGEnable ){
			dir = Input.acceleration;
		}else{
			dir = new Vector3( 0, -1, 0 );
		}

		//Z軸に使う場合は念のためここで0にしておきます
		dir.z = 0f;
		
		//重力を設定
		Physics2D.gravity = 9.8f * dir.normalized;
		Physics.gravity = 9.8f * dir.normalized;
	}

	public	void	switchG(){
		// The button is re-enabled only in helplabelFadeOut, so repeated taps are blocked for the
		// whole 2.5 s fade.
		GButton.GetComponent<UIButton> ().isEnabled = false;
		if( gameController.GetComponent<GameControllerScript>().isGEnable ){
			disenableG();
			HelpLabel.GetComponent<UILabel> ().text = "　　 傾きセンサー【オフ】\n\n\n\n\n\n\n";
		}else{
			enableG();
			HelpLabel.GetComponent<UILabel> ().text = "　　 傾きセンサー【オン】\n\n\n\n\n\n\n";
		}

		HelpLabel.SetActive(true);
		iTween.ValueTo( gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "onupdate", "helplabelFadein", "easetype", iTween.EaseType.linear) );
		// The 2 s delay holds the label fully visible from 0.5 s to 2 s, and it is gone at 2.5 s.
		iTween.ValueTo( gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.5f, "delay", 2.0f, "onupdate", "helplabelFadeOut", "easetype", iTween.EaseType.linear) );

		// The save runs after the flag has been flipped, so the new setting is the one stored.
		gameController.GetComponent<GameControllerScript>().saveGameData();
	}

	public void enableG(){
		gameController.GetComponent<GameControllerScript>().isGEnable = true;
		GButton.GetComponent<UIButton>().normalSprite = "btn_g";
	}
	public void disenableG(){
		gameController.GetComponent<GameControllerScript>().isGEnable = false;
		GButton.GetComponent<UIButton>().normalSprite = "btn_g2";
	}

	
	//=============Effect Method=============//
	
	private void	helplabelFadein(float val){
		HelpLabel.GetComponent<UIWidget>().color = new Color(1, 1, 1, val);
	}
	private void	helplabelFadeOut(float val){
		HelpLabel.GetComponent<UIWidget>().color = new Color(1, 1, 1, val);
		// Only the final value 0 hides the label and lets the button be pressed again.
		if( val == 0 ){
			HelpLabel.SetActive(false);
			GButton.GetComponent<UIButton> ().isEnabled = true;
		}
	}


}
