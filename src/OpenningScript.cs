/*
 * Runs the opening when this object starts and chooses between a long first-launch sequence and a
 * short repeat one. Every step is scheduled up front: delayed iTween value tweens call the named
 * fade methods on each update, and Invoke calls other methods by name. The timeline is therefore
 * set entirely by the delay and time numbers. Both paths end with activateMachine, which ends the
 * camera's opening mode, and deactivateOpenning, which clears isFirstLaunch and destroys this
 * object.
 */
using UnityEngine;

public class OpenningScript : MonoBehaviour {
	//	オブジェクト参照	//
	public GameObject openningFront;
	public GameObject openningBack;
	public GameObject logo;
	public GameObject openningLabel;
	public GameObject openningLabel2;
	public GameObject NBlogo;
	public GameObject BGMSpeaker;
	public GameObject gameController;
	public GameObject mainCamera;
	public GameObject HelpLabel;
	public GameObject itemWindowBackBlocker;
	//	-------------	//

	// Use this for initialization
	void Start () {
		mainCamera.GetComponent<MainCameraScript>().startOpenning();
		

		// The NB logo fades out from 2 s to 3 s on both paths.
		iTween.ValueTo( gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 1f, "delay", 2f, "onupdate", "NBLogoFadeOut") );
		
		if( gameController.GetComponent<GameControllerScript>().isFirstLaunch ){

			Invoke( "playOpeningBGM", 3 );

			// The front panel slides to y -5.5 from 2 s to 22 s.
			iTween.MoveTo( openningFront, iTween.Hash("position", new Vector3(0,-5.5f,0), "easetype", iTween.EaseType.linear, "delay", 2.0f, "time", 20.0f ) );

			// This tweens the RGB values, not the alpha, so the back panel brightens from black to
			// white between 2 s and 26 s.
			iTween.ValueTo( gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 24f, "delay", 2f, "onupdate", "openingbackFadein", "easetype", iTween.EaseType.linear) );
			iTween.ValueTo( gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 1f, "delay", 22f, "onupdate", "LabelCrossFade1") );
			iTween.ValueTo( gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 1f, "delay", 23f, "onupdate", "logoFadein", "easetype", iTween.EaseType.linear) );
			// From 25 s the back panel's alpha falls over 4 s. Meanwhile the logo, which faded in
			// between 23 s and 24 s, fades out between 25 s and 28 s.
			iTween.ValueTo( gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 4f, "delay", 25f, "onupdate", "openingPanelFadeOut", "easetype", iTween.EaseType.linear) );
			iTween.ValueTo( gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 3f, "delay", 25f, "onupdate", "logoFadein", "easetype", iTween.EaseType.linear) );
			// The volume drops from 0.2 to 0 between 26 s and 28 s. playMainBGM restores it at 29
			// s.
			iTween.ValueTo( gameObject, iTween.Hash("from", 0.2f, "to", 0f, "time", 2f, "delay", 26f, "onupdate", "BGMFadeOut", "easetype", iTween.EaseType.linear) );

			// The order in time is activateMachine at 28 s, main BGM at 29 s and teardown at 33 s.
			// The teardown comes after the last tween here ends at 29 s.
			Invoke( "playMainBGM", 29 );
			Invoke( "activateMachine", 28 );
			Invoke( "deactivateOpenning", 33 );
		}else{
			// On repeat launches the blocker goes off at once. On first launch it goes off only in
			// playMainBGM.
			itemWindowBackBlocker.SetActive(false);

			// The repeat path never fades these labels, so they are made transparent here.
			openningLabel.GetComponent<UIWidget>().color = new Color(1, 1, 1, 0);
			openningLabel2.GetComponent<UIWidget>().color = new Color(1, 0.3f, 0.3f, 0);

			// The logo fades in between 2 s and 3 s and fades out between 3.5 s and 4.5 s.
			iTween.ValueTo( gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 1f, "delay", 2f, "onupdate", "logoFadein", "easetype", iTween.EaseType.linear) );
			iTween.ValueTo( gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 1f, "delay", 3.5f, "onupdate", "logoFadein", "easetype", iTween.EaseType.linear) );
			iTween.ValueTo( gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 1f, "delay", 2f, "onupdate", "frontPanelFadeOut", "easetype", iTween.EaseType.linear) );
			Invoke( "playMainBGM", 2f );
			Invoke( "activateMachine", 2f );
			iTween.ValueTo( gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 1f, "delay", 2f, "onupdate", "openingPanelFadeOut2", "easetype", iTween.EaseType.linear) );
			// Teardown at 4.5 s matches the end of the logo fade-out.
			Invoke( "deactivateOpenning", 4.5f );
		}
	}

	// Update is called once per frame
	void Update () {
	
	}


	//	NBのロゴFade
	void NBLogoFadeOut(float val){
		NBlogo.GetComponent<UIWidget>().color = new Color(1,1,1,val);
	}

	void LabelCrossFade1(float val){
		openningLabel.GetComponent<UIWidget>().color = new Color(1,1,1, val);
	}
	void labelFadeOut(float val){
		openningLabel2.GetComponent<UIWidget>().color = new Color(1,1,1, val);
	}

	void openingPanelFadeOut(float val){
		openningBack.GetComponent<UIWidget>().color = new Color(1,1,1, val);
	}
	void openingPanelFadeOut2(float val){
		// This fades a black color, whereas openingPanelFadeOut keeps the panel white.
		openningBack.GetComponent<UIWidget>().color = new Color(0,0,0, val);
	}
	void openingbackFadein(float val){
		openningBack.GetComponent<UIWidget>().color = new Color(val,val,val, 1);
	}

	void logoFadein(float val){
		logo.GetComponent<UIWidget>().color = new Color(1,1,1, val);
	}
	void frontPanelFadeOut(float val){
		openningFront.GetComponent<UIWidget>().color = new Color(0,0,0, val);
	}


	void playOpeningBGM(){
		BGMSpeaker.GetComponent<BGMSpeakerScript>().playBGM(BGMSpeakerScript.BGM_NAME.BGM_OPENNING);
	}
	void BGMFadeOut( float val ){
		BGMSpeaker.GetComponent<BGMSpeakerScript>().setBGMVolume( val );
	}
	void playMainBGM(){
		itemWindowBackBlocker.SetActive(false);
		// The volume is reset because BGMFadeOut leaves it at 0 on first launch.
		BGMSpeaker.GetComponent<BGMSpeakerScript>().setBGMVolume( 0.8f );
		BGMSpeaker.GetComponent<BGMSpeakerScript>().playBGM(BGMSpeakerScript.BGM_NAME.BGM_NORMAL);
	}
	void activateMachine(){
		mainCamera.GetComponent<MainCameraScript>().endOpenning();
		// isFirstLaunch is cleared only in deactivateOpenning, so it is still true here on first
		// launch, and the help label appears only then.
		if( gameController.GetComponent<GameControllerScript>().isFirstLaunch ){
			HelpLabel.SetActive(true);
			iTween.ValueTo( gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "onupdate", "helplabelFadein", "easetype", iTween.EaseType.linear) );
		}
	}
	void helplabelFadein(float val){
		HelpLabel.GetComponent<UIWidget>().color = new Color(1, 1, 1, val);
	}

	void deactivateOpenning(){
		// The ads are set up and the flag is cleared before this object is destroyed, which also
		// ends its scheduled calls.
		gameController.GetComponent<GameControllerScript>().initAds();
		gameController.GetComponent<GameControllerScript>().isFirstLaunch = false;
		Destroy(gameObject);
	}

}
