/*
 * Drives the item reveal. showGetItem starts this object's animation at the "GetCapsule" scene
 * object, and moveGetItem slides it to a fixed point. itemWindowOpen and itemWindowClose slide the
 * item window on and off screen while a backdrop fades through the game controller's "backlFade"
 * handler. The window's button is disabled while it opens and re-enabled 0.3 s later by an Invoke.
 * Scene objects are looked up by name in Start, so the other methods rely on Start having run.
 */
using UnityEngine;

public class GetItem : MonoBehaviour {

    public GameObject mainCamera;
    public GameObject gameController;
    public GameObject ShareLabel;
    public GameObject itemPic;
    public GameObject ejectedCapsuleInside;
    public GameObject collectWindowBtns;
    public AudioClip trumpetSE;

    private GameObject getCapsule;
    private GameObject itemWindow;
    private GameObject soundController;
    public AudioClip ShareBonusSE;
    // Use this for initialization
    void Start () {
        // Each lookup is done once here, and the methods below use the results without checking
        // for null, so all three names must exist in the scene.
        getCapsule = GameObject.Find( "GetCapsule" );
        itemWindow = GameObject.Find( "Itemwindow" );
        soundController = GameObject.Find( "SoundController" );
    }
	
	// Update is called once per frame
	void Update () {
        
	}

    public void showGetItem()
    {
        this.GetComponent<Animator>().SetBool( "isEnable", true );

        // Copies the capsule's position component by component, so the item appears exactly where
        // the capsule is.
        this.transform.position = new Vector3(
                                        getCapsule.transform.position.x,
                                        getCapsule.transform.position.y,
                                        getCapsule.transform.position.z );
    }

    public void moveGetItem()
    {
        // The target is a fixed world point, whatever position showGetItem gave the item.
        iTween.MoveTo( this.gameObject, new Vector3( 0.0f, 1.0f, -0.5f ), 0.9f );
    }

    void reactivateButtons()
    {
        itemWindow.GetComponent<UIButton>().isEnabled = true;
    }

    void labelPopup()
    {
        soundController.GetComponent<SoundController>().playSE( ShareBonusSE );
        // The first tween pops the label to 0.9 in 0.4 s. The second waits 0.6 s and then shrinks
        // it to 0.45 over 1 s, so the shrink starts after the pop has finished.
        iTween.ScaleTo( ShareLabel, new Vector3( 0.9f, 0.9f, 0.0f ), 0.4f );
        iTween.ScaleTo( ShareLabel, iTween.Hash( "scale", new Vector3( 0.45f, 0.45f, 0.0f ),
                                                 "time", 1.0f,
                                                 "delay", 0.6f ) );
    }

    public void itemWindowOpen( bool isNewItem )
    {
        // In the GFWINDOW scene the window stays where it is and nothing below runs.
        if( mainCamera.GetComponent<MainCameraScript>().scene ==
            MainCameraScript.SCENE_NAME.GFWINDOW )
        {
            return;
        }

        itemPic.SetActive( true );
        // The window cannot be tapped again while it slides in; reactivateButtons turns its button
        // back on, but the collection buttons stay off until itemWindowClose.
        itemWindow.GetComponent<UIButton>().isEnabled = false;
        collectWindowBtns.SetActive( false );

        // A new item snaps the window into place at once and hides the picture; if
        // ItemWindowScript.isBonusON is set, the bonus pop follows 1.5 s later. A repeat item
        // instead fades the backdrop from 0 to 0.8 while the window slides in over 0.5 s.
        if ( isNewItem ) {
            itemPic.SetActive( false );
            itemWindow.transform.position = new Vector3( 0.0f, -2.75f, 0.0f );
            if( itemWindow.GetComponent<ItemWindowScript>().isBonusON )
            {
                Invoke( "labelPopup", 1.5f );
            }
        } else {
            iTween.ValueTo( gameController, 
                             iTween.Hash( "from", 0.0f, "to", 0.8f, "time", 0.5f, 
                                          "onupdate", "backlFade", "easetype", iTween.EaseType.linear ) );
            iTween.MoveTo( itemWindow,
                            new Vector3( 0.0f, -2.75f, 0.0f ),
                            0.5f );
        }

        Invoke( "reactivateButtons", 0.3f );

    }

    void itemWindowFade( float val )
    {
        // Tints the window white with alpha val; the single float parameter fits an iTween
        // onupdate handler.
        itemWindow.GetComponent<UIWidget>().color = new Color( 1.0f, 1.0f, 1.0f, val );
    }

    public void itemWindowClose()
    {
        // The closed position is y = -5.8, so any window at or below -5.7 counts as already closed
        // and a second close does nothing.
        if( itemWindow.transform.position.y <= -5.7f )
        {
            return;
        }

        if( ejectedCapsuleInside.activeSelf == false )
        {
            itemPic.SetActive( true );
            ejectedCapsuleInside.SetActive( false );
        }

		// Reverses the open fade, 0.8 back to 0, over the same 0.5 s as the slide out.
		iTween.ValueTo( gameController, 
                         iTween.Hash( "from", 0.8f, "to", 0.0f, "time", 0.5f, 
                                      "onupdate", "backlFade", "easetype", iTween.EaseType.linear ) );
        iTween.MoveTo( itemWindow, new Vector3( 0.0f, -5.8f, 0.0f ), 0.5f );
        gameController.GetComponent<GameControllerScript>().initEjectCapsule();
        itemPic.SetActive( true );
        collectWindowBtns.SetActive( true );

        // The tutorial moves past the item-description step only when the player cannot afford
        // another play, that is, with coins below PLAY_COST.
        if ( gameController.GetComponent<GameControllerScript>().tutorialStage == GameControllerScript.TUTORIAL_NAME.ITEM_DISC_SHOWING 
          && gameController.GetComponent<GameControllerScript>().numOfCoin < GameControllerScript.PLAY_COST) 
        {
            gameController.GetComponent<GameControllerScript>().tutorialStageUp();
        }

        mainCamera.GetComponent<MainCameraScript>().showCompMess();
    }

    private void startAlienDEmo()
    {
        mainCamera.GetComponent<MainCameraScript>().showAlienkDemo();
    }

    public void setGetItemSprite()
    {
    }
}
