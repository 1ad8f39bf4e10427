/*
 * Drives the main screen of a capsule-vending game from one camera component. Each frame it slides
 * the camera and the collection window between the machine, coin and collection views according to
 * `scene`, and turns touches into coin pickups, coin insertion, lever turns and capsule opening.
 * It also rebuilds which menu buttons are enabled. Public and invoked methods change `scene`,
 * `eventName` and a few flags that Update reads on the next frame, so most behaviour flows through
 * that shared state rather than through direct calls. Timed sequences rely on Invoke and iTween
 * callbacks named by string, so renaming those private methods breaks a sequence without any
 * compile error.
 */
using UnityEngine;

public class MainCameraScript : MonoBehaviour
{
    /// <summary>
    /// Current view. Update reads it every frame to choose the camera and window movement, which
    /// taps it handles and which buttons it enables.
    /// </summary>
    public SCENE_NAME scene;
    /// <summary>
    /// Demo that is pending or running. Any value other than NONE hides the PR buttons. Once the
    /// crane view is idle, Update starts the matching demo.
    /// </summary>
    public EVENT_NAME eventName;
    /// <summary>
    /// Set five seconds into the alien demo and cleared when the demo ends. Only while it is true
    /// does a tap on ItemWindowBackBlocker end the demo early.
    /// </summary>
    public bool canDemoSkip;
    public bool DEBUG_MODE;
    public GameObject capsulePrefab;
    public GameObject coinPrefab;
    public GameObject itemWindow;
    public GameObject banner;
    public GameObject BGMSpeaker;
    public GameObject machine;
    public GameObject CounterLabel;
    public GameObject getItem;
    public GameObject HelpLabel;
    public GameObject presentButton;
    public GameObject machineButton1;
    public GameObject machineButton2;
    public GameObject buttonBlocker;
    public GameObject LevelUpBanner;
    public GameObject machineLeverBase;
    public GameObject machineLever;
    public GameObject machineLeverShadow;
    public GameObject coinInsertArea;
    public GameObject leverRoteteArea;
    public GameObject machineLeverCoin;
    public GameObject coinButton;
    public GameObject capsuleButton;
    public GameObject bookButton;
    public GameObject UFOButton;
    public GameObject bonusCoinText;
    public GameObject CollectWindowBtns;
    public GameObject itemWindowBackBlocker;
    public GameObject filmButton;
    public GameObject PRButton1;
    public GameObject PRButton2;
    public GameObject wallButton;
    public GameObject mesWindow;
    public GameObject skipButton;
    public GameObject skipButton2;
    public GameObject scorePanel;
    public GameObject demoPanel;
    public GameObject bonusPanel;
    public GameObject socialController;
    public GameObject machineChangeEffect;
    public GameObject gameFeatWindow;
    public GameObject gameFeatCloseButton;
    public GameObject ADGMovie;
    private bool isNeedGFIconFlash = true;
    /// <summary>
    /// Set by a successful coin insertion. While it is true, Update refuses another insertion,
    /// withholds the bonus-button offer and disables all four menu buttons.
    /// </summary>
    public bool isInPlay;
    public GameObject admob;
    public AudioClip bonusStartSE;
    public AudioClip bonusEndSE;
    public AudioClip buttonPushSE;
    public AudioClip seriesChangeME;
    public AudioClip gachaCoinSE;
    public AudioClip gachaSE1;
    public AudioClip gachaSE2;
    public AudioClip gachaSE3;
    public GameObject collectWindow;
    public GameObject gameController;
    public GameObject capsulesArea;
    public GameObject coinArea;
    private GameObject soundController;
    private int toSeries;
    /// <summary>
    /// Level and collection page shown by the running unlock demo, one above the lock level that
    /// was passed in.
    /// </summary>
    private int lockLevelForEvent;
    private bool isResumeNeeded;
    private Vector3 mousePosition;
    private Vector3 diff;
    /// <summary>
    /// Sound step of the lever turn: 0 waits to play the first clip, 1 the second and 2 the third,
    /// after which it returns to 0.
    /// </summary>
    private int seStat;
    /// <summary>
    /// Lever rotation at the moment the press began. Pointer movement is applied as an offset from
    /// this value.
    /// </summary>
    private float rotZ_base;
    /// <summary>
    /// Pointer angle around the lever base, in degrees, at the start of the press.
    /// </summary>
    private float rotZ_def;
    /// <summary>
    /// Pointer angle from the previous frame, used to accept only drags whose angle decreases.
    /// </summary>
    private float rotZ_prev;
    /// <summary>
    /// Becomes true once the lever has entered the 0–180 degree half, so a turn can only finish
    /// after going at least halfway round.
    /// </summary>
    private bool isRotated;
    /// <summary>
    /// Set when a turn completes. It blocks any further lever handling until the button is
    /// released.
    /// </summary>
    private bool isFinish;
    /// <summary>
    /// True while no press is in progress. The first frame of a press on the lever records the
    /// start angles and clears it.
    /// </summary>
    private bool mouseIsUp = true;
    private bool isSeriesChaneging;
    /// <summary>
    /// Limits the completion message to one display per lifetime of this component.
    /// </summary>
    private bool isCompMessAlreadyShown;
    /// <summary>
    /// UTC time the collection view was opened. Leaving the view 20 seconds or more later shows an
    /// interstitial.
    /// </summary>
    private System.DateTime collectShowTime;
    /// <summary>
    /// Stops the game-feat window from being reopened every frame while the machine is empty. Only
    /// a pause clears it, so the window opens at most once between pauses.
    /// </summary>
    public bool isGFWindowOpend;
    public bool isGFFilmButtonPushed;
    /// <summary>
    /// Set while an interstitial is up and also during both demos. While it is set, Update locks
    /// all menu buttons and starts no new event.
    /// </summary>
    private bool isInterstitialADShowing;
    /// <summary>
    /// Set when the SDK reports a loaded interstitial and cleared when one closes.
    /// showInterstitialAD does nothing while it is false.
    /// </summary>
    private bool isInterstitialADReady;
    private bool isAppExit;
    /// <summary>
    /// Banner network chosen in endOpenning. 1 selects AdMob; every other value selects the ADG
    /// banner.
    /// </summary>
    public int usingBannerKind;
    public bool isBannershow;
    public int usingRectKind;
    public bool isRectshow;
    private int usingInterstitialKind;
    private bool isInterstitialOpend;
    private int usingIconKind;
    private int usingWallKind;
    private int usingGFKind;

    /// <summary>
    /// Percentage weights for the weighted pick in endOpenning, one per network in index order. The
    /// four arrays below follow the same scheme for the other ad kinds.
    /// </summary>
    private int[] bannerRate = new int[]{
        0, 0, 0
    };
    private int[] interstitialRate = new int[]{
        0, 0, 0, 0
    };
    private int[] iconAdRate = new int[]{
        0, 0
    };
    private int[] wallRate = new int[]{
        0, 0
    };
    private int[] GFRate = new int[]{
        0, 0
    };

    public GameObject DebuglLabel;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // The sound controller is looked up by name once here, and every sound-effect call below
        // goes through this reference.
        soundController = GameObject.Find("SoundController");
        // Starts in the opening state, where Update locks all menu buttons and shows the back
        // blocker.
        scene = SCENE_NAME.OPENNING;
        collectWindow.SetActive(false);
        capsuleButton.GetComponent<UIButton>().isEnabled = false;
        // Starts the endless fade-out/fade-in loop of the bonus coin text.
        bonusCoinTextFadeOut();

        setupADG();
    }

    private void setupADG()
    {
        // Initializes the interstitial SDK. ADGReceiveAd later marks an ad as ready.
        ADGUnitySDKi.initInterADG();
    }

    // Update is called once per frame
    void Update()
    {
        // While the game controller is in review mode, the PR buttons are left as they are.
        if (!gameController.GetComponent<GameControllerScript>().isInReview)
        {
            if (scene == SCENE_NAME.CRANE || scene == SCENE_NAME.GFWINDOW ||
                scene == SCENE_NAME.COIN)
            {
                // The PR buttons show only in the crane, game-feat and coin views, with no event
                // running and the social controller not capturing.
                if (eventName == EVENT_NAME.NONE &&
                  !socialController.GetComponent<SocialControllerScript>().capturering)
                {
                    PRButton1.SetActive(true);
                    PRButton2.SetActive(true);

                }
                else
                {
                    PRButton1.SetActive(false);
                    PRButton2.SetActive(false);

                }
            }
            else
            {
                PRButton1.SetActive(false);
                PRButton2.SetActive(false);
            }
        }

        // Coin view: the camera slides down at 40 units per second and is clamped at y -6 so it
        // stops exactly there. At 60 fps each frame moves about 0.67 units, so starting from y 0.3
        // the slide takes about ten frames.
        if (scene == SCENE_NAME.COIN)
        {
            if (transform.position.y > -6.0f)
            {
                transform.Translate(Vector3.down * 40 * Time.deltaTime);
                if (transform.position.y < -6.0f)
                {
                    transform.position = new Vector3(
                        transform.position.x,
                        -6.0f,
                        transform.position.z
                    );
                }
            }
        }

        // Crane view: the mirror move back up to y 0.3, with the same clamp.
        if (scene == SCENE_NAME.CRANE)
        {
            if (transform.position.y < 0.3f)
            {
                transform.Translate(Vector3.up * 40 * Time.deltaTime);
                if (transform.position.y > 0.3f)
                {
                    transform.position = new Vector3(
                        transform.position.x,
                        0.3f,
                        transform.position.z
                    );
                }
            }
        }

        // Outside the collection view, the collection window slides left to x -7 and its buttons
        // to x -2, and both are then deactivated.
        if (scene != SCENE_NAME.COLLECTION)
        {
            if (collectWindow.transform.position.x > -7.0f)
            {
                collectWindow.transform.Translate(Vector3.left * 40 * Time.deltaTime);
                if (collectWindow.transform.position.x < -7.0f)
                {
                    // Clamping to exactly -7 matters, because the opening slide below rebuilds the
                    // screen only when x equals -7.
                    collectWindow.transform.position = new Vector3(
                        -7.0f,
                        collectWindow.transform.position.y,
                        collectWindow.transform.position.z
                    );
                    // Key holders are destroyed only once the window is fully off screen, and
                    // createCollectScreen rebuilds them on the next full opening.
                    collectWindow.GetComponent<CollectWindow>().destroyKeyHolders();
                    collectWindow.SetActive(false);
                }
            }

            if (CollectWindowBtns.transform.position.x > -2.0f)
            {
                CollectWindowBtns.transform.Translate(Vector3.left * 10 * Time.deltaTime);
                if (CollectWindowBtns.transform.position.x < -2.0f)
                {
                    CollectWindowBtns.transform.position = new Vector3(
                        -2.0f,
                        CollectWindowBtns.transform.position.y,
                        CollectWindowBtns.transform.position.z
                    );
                    CollectWindowBtns.SetActive(false);
                }
            }
        }

        if (scene == SCENE_NAME.COLLECTION)
        {
            // Only the first frame of a slide that starts from the resting x -7 builds the
            // collection screen. A slide reversed before reaching -7 keeps the existing key
            // holders.
            if (collectWindow.transform.position.x < 0.0f)
            {
                if (collectWindow.transform.position.x == -7.0f)
                {
                    collectWindow.GetComponent<CollectWindow>().createCollectScreen();
                }
                collectWindow.transform.Translate(Vector3.right * 40 * Time.deltaTime);
                if (collectWindow.transform.position.x > 0.0f)
                {
                    collectWindow.transform.position = new Vector3(
                        0.0f,
                        collectWindow.transform.position.y,
                        collectWindow.transform.position.z
                    );
                    // Capsules are hidden only after the window fully covers the screen.
                    // ScrollToGachaScene shows them again.
                    capsulesArea.SetActive(false);
                }
            }

            if (CollectWindowBtns.transform.position.x < 0.0f)
            {
                CollectWindowBtns.transform.Translate(Vector3.right * 10 * Time.deltaTime);
                if (CollectWindowBtns.transform.position.x > 0.0f)
                {
                    CollectWindowBtns.transform.position = new Vector3(
                        0.0f,
                        CollectWindowBtns.transform.position.y,
                        CollectWindowBtns.transform.position.z
                    );
                }
            }

            // The camera also rises to y 0.3 here, so opening the collection from the coin view
            // brings the camera back up.
            transform.Translate(Vector3.up * 40 * Time.deltaTime);
            if (transform.position.y > 0.3f)
            {
                transform.position = new Vector3(
                    transform.position.x,
                    0.3f,
                    transform.position.z
                );
            }
        }

        if (scene == SCENE_NAME.CRANE)
        {
            // The present button and the game-feat window are handled only while idle, meaning no
            // play is in progress and no event is set.
            if (!isInPlay && eventName == EVENT_NAME.NONE)
            {
                if (gameController.GetComponent<GameControllerScript>().numOfCapsule == 0)
                {
                    // A scale x of exactly 0 serves as the hidden state, so the grow animation
                    // starts once rather than every frame.
                    if (presentButton.transform.localScale.x == 0.0f)
                    {
                        presentButton.SetActive(true);
                        iTween.ScaleTo(
                            presentButton,
                            iTween.Hash(
                                "scale", new Vector3(0.4f, 1.6f, 1),
                                "time", 0.3f,
                                "easetype", iTween.EaseType.easeOutBack
                            )
                        );
                    }
                    // The window opens only when the native movie ad is ready. The 0.1 second
                    // Invoke moves the opening out of this frame, and setting the flag at once
                    // stops repeat scheduling.
                    if (!isGFWindowOpend &&
                        ADGMovie.GetComponent<ADG_Movie>().isADReady) {
                        Invoke("openGameFeatWindow", 0.1f);
                        isGFWindowOpend = true;
                    }
                }
                else
                {
                    // With capsules present, the button shrinks to scale x 0, and
                    // presentBtnHideComplete then deactivates it.
                    if (presentButton.transform.localScale.x > 0.0f)
                    {
                        iTween.ScaleTo(
                            presentButton,
                            iTween.Hash(
                                "scale", new Vector3(0.0f, 1.6f, 1),
                                "time", 0.3f,
                                "oncomplete", "presentBtnHideComplete",
                                "easetype", iTween.EaseType.easeOutBack
                            )
                        );
                    }
                }
            }

            // If the close button is showing but the window has already shrunk to nothing, a
            // native ad that is still showing is hidden.
            if (gameFeatCloseButton.activeSelf == true) {
                if (gameFeatWindow.transform.localScale.x <= 0.0f &&
                    ADGMovie.GetComponent<ADG_Movie>().isADShowing) {
                    ADGMovie.GetComponent<ADG_Movie>().hideNativeAD();
                }
            }

        }
        else
        {
            // In other views the button is only shrunk, not deactivated.
            if (presentButton.transform.localScale.x > 0.0f)
            {
                iTween.ScaleTo(
                    presentButton,
                    iTween.Hash(
                        "scale", new Vector3(0.0f, 1.6f, 1),
                        "time", 0.3f,
                        "easetype", iTween.EaseType.easeOutBack
                    )
                );
            }
        }

        // Held press in the coin view: a coin under the pointer is collected on every frame, so
        // dragging sweeps up coins.
        if (Input.GetMouseButton(0))
        {
            Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D pointA = Physics2D.OverlapPoint(mousePosition);
            if (pointA)
            {
                // Casts downward from the touch point, and the 2D collider it hits decides the
                // action.
                RaycastHit2D hit = Physics2D.Raycast(mousePosition, -Vector2.up);
                if (hit)
                {
                    switch (scene)
                    {
                        case SCENE_NAME.COIN:
                            // Instantiate appends "(Clone)" to the source object's name, so this
                            // matches spawned coin instances.
                            if (hit.collider.gameObject.name == "Coin(Clone)")
                            {
                                hit.collider.gameObject.GetComponent<Coin>().showGetEffect();
                                hit.collider.gameObject.GetComponent<Coin>().getCoin();
                                DestroyObject(hit.collider.gameObject);
                                // Collecting a coin at the GET_COIN_AFTER tutorial step advances
                                // the tutorial.
                                if (gameController.GetComponent<GameControllerScript>().tutorialStage
                                     == GameControllerScript.TUTORIAL_NAME.GET_COIN_AFTER)
                                {
                                    gameController.GetComponent<GameControllerScript>().tutorialStageUp();
                                }
                            }
                            break;
                    }
                }
            }
        }

        // Lever turning: while the press stays on LeverArea, the lever base, lever and shadow
        // rotate together with the pointer.
        if (Input.GetMouseButton(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit ray_hit;

            // isFinish stops all handling after a completed turn until release, so one press gives
            // at most one capsule.
            if (!isFinish && Physics.Raycast(ray.origin, ray.direction, out ray_hit, Mathf.Infinity))
            {
                if (ray_hit.transform.name == "LeverArea")
                {
                    if (mouseIsUp)
                    {
                        // First frame of the press: remember the lever's current angle and the
                        // pointer's angle around the base.
                        mouseIsUp = false;
                        rotZ_base = machineLeverBase.transform.eulerAngles.z;
                        diff = Camera.main.ScreenToWorldPoint(Input.mousePosition) - machineLeverBase.transform.position;
                        diff.Normalize();
                        // Atan2 gives the pointer direction in degrees, from -180 to 180, with
                        // counter-clockwise positive.
                        rotZ_def = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
                        rotZ_prev = rotZ_def;
                    }
                    else
                    {
                        diff = Camera.main.ScreenToWorldPoint(Input.mousePosition) - machineLeverBase.transform.position;
                        diff.Normalize();
                        float rotZ = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
                        // Only frames where the angle decreased, meaning a clockwise drag, move
                        // the lever. Backward drags are ignored but still update rotZ_prev.
                        if (rotZ_prev > rotZ)
                        {
                            // Adds the angle swept since the press to the start rotation. For
                            // example, base 0, start angle 90 and a current pointer angle of 30
                            // give rot -60, which Unity reports as eulerAngles.z 300 and which
                            // plays the first clip.
                            float rot = rotZ_base - (rotZ_def - rotZ);
                            machineLeverBase.transform.rotation = Quaternion.Euler(0f, 0f, rot);
                            machineLever.transform.rotation = Quaternion.Euler(0f, 0f, rot);
                            machineLeverShadow.transform.rotation = Quaternion.Euler(0f, 0f, rot);

                            // A turn counts in two stages. First the lever must reach the 0–180
                            // half; then it must come back near the top to complete. Dragging
                            // clockwise from 0, z runs 359 down to 181 with no effect, sets
                            // isRotated at 180 or below, and finishes at 1 or below, or on a jump
                            // to 300 or more.
                            if (!isRotated)
                            {
                                if (machineLeverBase.transform.eulerAngles.z <= 180)
                                {
                                    if (machineLeverBase.transform.eulerAngles.z > 0)
                                    {
                                        isRotated = true;
                                    }
                                }
                            }
                            else if (machineLeverBase.transform.eulerAngles.z <= 1 || machineLeverBase.transform.eulerAngles.z >= 300)
                            {
                                // Completing the turn resets all three parts to 0, re-arms the
                                // coin slot, removes the lever area, hides the coin sprite and
                                // ejects a capsule.
                                isFinish = true;
                                machineLeverBase.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                                machineLever.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                                machineLeverShadow.transform.rotation = Quaternion.Euler(0f, 0f, 0f);

                                coinInsertArea.SetActive(true);
                                leverRoteteArea.SetActive(false);
                                machineLeverCoin.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 0f);
                                // A zero-time tween puts the coin sprite straight back at local y
                                // 2.23, the height the next insertion animates it down from.
                                iTween.MoveTo(machineLeverCoin, iTween.Hash("y", 2.23f, "islocal", true, "time", 0.0f));
                                gameController.GetComponent<GameControllerScript>().ejectCapsule();

                                if (gameController.GetComponent<GameControllerScript>().tutorialStage
                                     == GameControllerScript.TUTORIAL_NAME.ROTATE_LEVER_AFTER)
                                {
                                    gameController.GetComponent<GameControllerScript>().tutorialStageUp();
                                }
                            }

                            // The sound steps follow the same turn: the first clip once z is in
                            // (0, 310], the second at 90 or below, the third on return near the
                            // top, then the cycle resets.
                            if (seStat == 0)
                            {
                                if (machineLeverBase.transform.eulerAngles.z <= 310)
                                {
                                    if (machineLeverBase.transform.eulerAngles.z > 0)
                                    {
                                        soundController.GetComponent<SoundController>().playSE(gachaSE1);
                                        seStat = 1;
                                    }
                                }
                            }
                            else if (seStat == 1)
                            {
                                if (machineLeverBase.transform.eulerAngles.z <= 90)
                                {

                                    soundController.GetComponent<SoundController>().playSE(gachaSE2);
                                    // The coin sprite is made fully transparent as the lever
                                    // passes 90 degrees.
                                    machineLeverCoin.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 0f);
                                    seStat = 2;
                                }
                            }
                            else if (seStat == 2)
                            {
                                if (machineLeverBase.transform.eulerAngles.z <= 1 || machineLeverBase.transform.eulerAngles.z >= 300)
                                {
                                    soundController.GetComponent<SoundController>().playSE(gachaSE3);
                                    seStat = 0;
                                }
                            }

                        }
                        rotZ_prev = rotZ;
                    }
                }
            }
        }
        else
        {
            // Releasing the button resets the press state, so the next press starts a new turn
            // from scratch.
            if (!mouseIsUp)
            {
                mouseIsUp = true;
                isRotated = false;
                isFinish = false;
            }
        }

        // Single taps on 3D colliders, on the press frame only, interpreted according to the
        // current view.
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit ray_hit;

            if (Physics.Raycast(ray.origin, ray.direction, out ray_hit, Mathf.Infinity))
            {
                switch (scene)
                {
                    case SCENE_NAME.CRANE:
                        // Insertion needs a capsule in the machine, none waiting ejected, and no
                        // play running, and then playGame() must return true. playGame() is
                        // checked last, so it is only called once the other conditions pass.
                        if (ray_hit.collider.gameObject.name == "CoinInsertArea" &&
                            GameObject.Find("Capsule(Clone)") != null)
                        {
                            if (GameObject.Find("Capsule(ejected)") == null && !isInPlay &&
                                gameController.GetComponent<GameControllerScript>().playGame())
                            {
                                isInPlay = true;
                                coinInsertArea.SetActive(false);
                                soundController.GetComponent<SoundController>().playSE(gachaCoinSE);
                                // The coin slides down to local y 0.23 over 0.5 s while fading in
                                // over 0.2 s. coinInsertComplete exposes the lever area at 0.6 s,
                                // after the slide ends.
                                iTween.MoveTo(machineLeverCoin, iTween. Hash(
                                    "y", 0.23f,
                                    "islocal", true,
                                    "time", 0.5f,
                                    "easetype", iTween.EaseType.easeInOutQuad
                                ));
                                iTween.ValueTo(gameObject, iTween.Hash(
                                    "from", 0.0f,
                                    "to", 1.0f,
                                    "time", 0.2f,
                                    "onupdate", "insertCoinlFade",
                                    "easetype", iTween.EaseType.linear));
                                Invoke("coinInsertComplete", 0.6f);

                                if (gameController.GetComponent<GameControllerScript>().tutorialStage
                                    == GameControllerScript.TUTORIAL_NAME.INSERT_COIN_AFTER)
                                {
                                    gameController.GetComponent<GameControllerScript>().tutorialStageUp();
                                    // At the INSERT_COIN_AFTER tutorial step, the help label fades
                                    // out over half a second and deactivates itself at the end.
                                    if (HelpLabel.activeSelf)
                                    {
                                        iTween.ValueTo(gameObject, iTween.Hash(
                                            "from", 1.0f,
                                            "to", 0.0f,
                                            "time", 0.5f,
                                            "onupdate", "helplabelFadeOut",
                                            "easetype", iTween.EaseType.linear
                                        ));

                                    }
                                }
                            }
                        }
                        break;
                    case SCENE_NAME.COLLECTION:
                        // Tapping a key holder in the collection view opens its item window, but
                        // only while the item window is lowered.
                        if (ray_hit.collider.gameObject.name == "KeyHolderBack")
                        {
                            if (itemWindow.transform.position.y <= -5.7f)
                            {
                                soundController.GetComponent<SoundController>().playSE(buttonPushSE);

                                GameObject keyHolder = ray_hit.collider.gameObject;
                                // Pops the holder up to scale 1.2 and, after a 0.2 s delay, back
                                // down to 1.0.
                                iTween.ScaleTo(keyHolder, new Vector3(1.2f, 1.2f, 0f), 0.3f);
                                iTween.ScaleTo(keyHolder, iTween.Hash(
                                    "scale", new Vector3(1.0f, 1.0f, 0f),
                                    "time", 0.3f,
                                    "delay", 0.2f
                                ));

                                itemWindow.GetComponent<ItemWindowScript>().isBonusON = false;
                                itemWindow.GetComponent<ItemWindowScript>().SetItemWindow(
                                    keyHolder.GetComponent<KeyHolderback>().itemNoInSeries
                                );
                                getItem.GetComponent<GetItem>().itemWindowOpen(false);
                                Analytics.changeScreen("KeyHolderTouch");
                            }
                        }
                        break;
                    case SCENE_NAME.OPENNING:
                        if (ray_hit.collider.gameObject.name == "ItemWindowBackBlocker" &&
                            gameController.GetComponent<GameControllerScript>().isFirstLaunch)
                        {
                        }
                        break;
                }
   
                // Ends the alien demo early on a tap of the back blocker, once canDemoSkip allows
                // it.
                if (ray_hit.collider.gameObject.name == "ItemWindowBackBlocker" &&
                    eventName == EVENT_NAME.ALIEN &&
                    canDemoSkip)
                {
                    endAlienDemo();
                }
            }
        }
       
        // Tapping an ejected capsule opens it and advances the GET_CAPSULE_AFTER tutorial step.
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D pointA = Physics2D.OverlapPoint(mousePosition);
            if (pointA)
            {
                RaycastHit2D hit = Physics2D.Raycast(mousePosition, -Vector2.up);
                if (hit)
                {
                    if (hit.collider.gameObject.name == "Capsule(ejected)")
                    {
                        gameController.GetComponent<GameControllerScript>().openEjectCapsule();
                        if (gameController.GetComponent<GameControllerScript>().tutorialStage
                             == GameControllerScript.TUTORIAL_NAME.GET_CAPSULE_AFTER)
                        {
                            gameController.GetComponent<GameControllerScript>().tutorialStageUp();
                        }
                    }
                }
            }
        }

        // Button state is rebuilt every frame. An interstitial or demo locks all four buttons and
        // shows the back blocker.
        if (isInterstitialADShowing) {
            bookButton.GetComponent<UIButton>().isEnabled = false;
            coinButton.GetComponent<UIButton>().isEnabled = false;
            capsuleButton.GetComponent<UIButton>().isEnabled = false;
            UFOButton.GetComponent<UIButton>().isEnabled = false;
            itemWindowBackBlocker.SetActive(true);
        }
        else if (itemWindow.transform.position.y <= -5.7f)
        {

            // With the item window lowered, each view enables the buttons that lead to other views
            // and disables its own.
            switch (scene)
            {
                case SCENE_NAME.CRANE:
                    bookButton.GetComponent<UIButton>().isEnabled = true;
                    coinButton.GetComponent<UIButton>().isEnabled = true;
                    capsuleButton.GetComponent<UIButton>().isEnabled = false;
                    // The bonus button is offered when the player has at most one coin, none still
                    // falling, no bonus panel open, more than 10 capsules collected, a movie
                    // reward prepared and no play running.
                    if (gameController.GetComponent<GameControllerScript>().numOfCoin <= 1 && 
                        gameController.GetComponent<GameControllerScript>().numOfDropingCoin == 0 &&
                        !bonusPanel.activeSelf &&
                        gameController.GetComponent<GameControllerScript>().numOfGetCapsule > 10 &&
                        gameController.GetComponent<GameControllerScript>().isPreparedMovieReward() &&
                        !isInPlay)
                    {
                        // The jump animation and the start sound play only on a frame where the
                        // button was still disabled.
                        if (!UFOButton.GetComponent<UIButton>().isEnabled)
                        {
                            soundController.GetComponent<SoundController>().playSE(bonusStartSE);
                            iTween.MoveAdd(
                                UFOButton,
                                iTween.Hash(
                                    "y", 0.1f,
                                    "time", 0.5f,
                                    "easetype", iTween.EaseType.easeOutSine));
                            iTween.MoveAdd(
                                UFOButton,
                                iTween.Hash(
                                    "y", -0.1f,
                                    "time", 0.5f,
                                    "delay", 0.5f,
                                    "easetype", iTween.EaseType.easeOutBounce));
                        }
                        UFOButton.GetComponent<UIButton>().isEnabled = true;
                        bonusCoinText.SetActive(true);
                    }
                    else
                    {
                        UFOButton.GetComponent<UIButton>().isEnabled = false;
                        bonusCoinText.SetActive(false);
                    }
                    itemWindowBackBlocker.SetActive(false);
                    break;
                case SCENE_NAME.COIN:
                    bookButton.GetComponent<UIButton>().isEnabled = true;
                    coinButton.GetComponent<UIButton>().isEnabled = false;
                    capsuleButton.GetComponent<UIButton>().isEnabled = true;
                    if (gameController.GetComponent<GameControllerScript>().numOfCoin <= 1 &&
                        gameController.GetComponent<GameControllerScript>().numOfDropingCoin == 0 &&
                        !bonusPanel.activeSelf &&
                        gameController.GetComponent<GameControllerScript>().numOfGetCapsule > 10 &&
                        gameController.GetComponent<GameControllerScript>().isPreparedMovieReward() &&
                        !isInPlay)
                    {
                        if (!UFOButton.GetComponent<UIButton>().isEnabled)
                        {
                            soundController.GetComponent<SoundController>().playSE(bonusStartSE);
                            iTween.MoveAdd(
                                UFOButton,
                                iTween.Hash(
                                    "y", 0.1f,
                                    "time", 0.5f,
                                    "easetype", iTween.EaseType.easeOutSine));
                            iTween.MoveAdd(
                                UFOButton,
                                iTween.Hash(
                                    "y", -0.1f,
                                    "time", 0.5f,
                                    "delay", 0.5f,
                                    "easetype", iTween.EaseType.easeOutBounce));
                        }
                        UFOButton.GetComponent<UIButton>().isEnabled = true;
                        bonusCoinText.SetActive(true);
                    }
                    else
                    {
                        UFOButton.GetComponent<UIButton>().isEnabled = false;
                        bonusCoinText.SetActive(false);
                    }
                    itemWindowBackBlocker.SetActive(false);
                    break;
                case SCENE_NAME.COLLECTION:
                    bookButton.GetComponent<UIButton>().isEnabled = false;
                    coinButton.GetComponent<UIButton>().isEnabled = true;
                    capsuleButton.GetComponent<UIButton>().isEnabled = true;
                    // In the collection view the same offer is made, but without the jump and
                    // sound.
                    if (gameController.GetComponent<GameControllerScript>().numOfCoin <= 1 &&
                        gameController.GetComponent<GameControllerScript>().numOfDropingCoin == 0 &&
                        !bonusPanel.activeSelf &&
                        gameController.GetComponent<GameControllerScript>().numOfGetCapsule > 10 &&
                        gameController.GetComponent<GameControllerScript>().isPreparedMovieReward() &&
                        !isInPlay)
                    {
                        UFOButton.GetComponent<UIButton>().isEnabled = true;
                        bonusCoinText.SetActive(true);
                    }
                    else
                    {
                        UFOButton.GetComponent<UIButton>().isEnabled = false;
                        bonusCoinText.SetActive(false);
                    }
                    itemWindowBackBlocker.SetActive(false);
                    break;
                // The game-feat window and the opening both lock every button and block touches
                // behind them.
                case SCENE_NAME.GFWINDOW:
                    bookButton.GetComponent<UIButton>().isEnabled = false;
                    coinButton.GetComponent<UIButton>().isEnabled = false;
                    capsuleButton.GetComponent<UIButton>().isEnabled = false;
                    UFOButton.GetComponent<UIButton>().isEnabled = false;
                    itemWindowBackBlocker.SetActive(true);
                    break;
                case SCENE_NAME.OPENNING:
                    bookButton.GetComponent<UIButton>().isEnabled = false;
                    coinButton.GetComponent<UIButton>().isEnabled = false;
                    capsuleButton.GetComponent<UIButton>().isEnabled = false;
                    UFOButton.GetComponent<UIButton>().isEnabled = false;
                    itemWindowBackBlocker.SetActive(true);
                    break;

            }
            // A running play overrides the per-view choices above and disables all four buttons.
            if (isInPlay)
            {
                bookButton.GetComponent<UIButton>().isEnabled = false;
                coinButton.GetComponent<UIButton>().isEnabled = false;
                capsuleButton.GetComponent<UIButton>().isEnabled = false;
                UFOButton.GetComponent<UIButton>().isEnabled = false;
            }
        }
        else
        {
            // Item window raised: lock all four buttons and block touches behind the window.
            bookButton.GetComponent<UIButton>().isEnabled = false;
            coinButton.GetComponent<UIButton>().isEnabled = false;
            capsuleButton.GetComponent<UIButton>().isEnabled = false;
            UFOButton.GetComponent<UIButton>().isEnabled = false;
            itemWindowBackBlocker.SetActive(true);
        }

        // Until the tutorial reaches GET_ITEM_CLOSE_AFTERE, all four buttons stay locked. The
        // comparison relies on the declaration order of that enum.
        if (gameController.GetComponent<GameControllerScript>().tutorialStage < GameControllerScript.TUTORIAL_NAME.GET_ITEM_CLOSE_AFTERE)
        {
            bookButton.GetComponent<UIButton>().isEnabled = false;
            coinButton.GetComponent<UIButton>().isEnabled = false;
            capsuleButton.GetComponent<UIButton>().isEnabled = false;
            UFOButton.GetComponent<UIButton>().isEnabled = false;
        }

        // Events wait until no interstitial or demo is showing, no play is running, the item
        // window is lowered and the crane view is active.
        if (eventName != EVENT_NAME.NONE && !isInterstitialADShowing && !isInPlay)
        {
            if (itemWindow.transform.position.y <= -5.7f && scene == SCENE_NAME.CRANE)
            {
                switch (eventName)
                {
                    // Both demos set isInterstitialADShowing at once, so this branch does not fire
                    // again on later frames.
                    case EVENT_NAME.UNLOCK:
                        showUnlockDemo(gameController.GetComponent<GameControllerScript>().lockLevel);
                        break;
                    case EVENT_NAME.ALIEN:
                        showAlienkDemo();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Opens the item window with index -1 and the bonus flag off, as the present button's action.
    /// </summary>
    public void presentBtnBook()
    {
        soundController.GetComponent<SoundController>().playSE(buttonPushSE);
        itemWindow.GetComponent<ItemWindowScript>().isBonusON = false;
        itemWindow.GetComponent<ItemWindowScript>().SetItemWindow(-1);
        getItem.GetComponent<GetItem>().itemWindowOpen(false);
    }

    /// <summary>
    /// oncomplete target of the shrink tween in Update. It deactivates the button after it has
    /// shrunk.
    /// </summary>
    private void presentBtnHideComplete()
    {
        presentButton.SetActive(false);
    }

    /// <summary>
    /// onupdate target of the coin fade-in, where val runs from 0 to 1 as the sprite's alpha.
    /// </summary>
    private void insertCoinlFade(float val)
    {
        machineLeverCoin.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, val);
    }
    /// <summary>
    /// Invoked 0.6 s after insertion to expose the lever area, which starts the turning stage.
    /// </summary>
    private void coinInsertComplete()
    {
        leverRoteteArea.SetActive(true);
    }

    private void reflashInterstitialFlag()
    {
        isInterstitialOpend = false;
    }

    /// <summary>
    /// Pausing clears the one-time flags, so the game-feat window can open again after resume.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == true)
        {
            isInterstitialOpend = false;
            isGFWindowOpend = false;
        }
    }

    /// <summary>
    /// Drives the label's alpha and deactivates the label once the fade reaches exactly 0.
    /// </summary>
    private void helplabelFadeOut(float val)
    {
        HelpLabel.GetComponent<UIWidget>().color = new Color(1.0f, 1.0f, 1.0f, val);
        if (val == 0.0f)
        {
            HelpLabel.SetActive(false);
        }
    }

    /// <summary>
    /// bonusCoinTextFadeOut and bonusCoinTextFadeIn call each other on completion, so the text
    /// blinks forever: 3 s wait, 1 s fade out, 3 s wait, 1 s fade in, an 8 s cycle.
    /// </summary>
    private void bonusCoinTextFadeOut() {
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 1.0f,
            "to", 0.0f,
            "time", 1.0f,
            "delay", 3.0f,
            "onupdate", "bonusCoinTextFade",
            "oncomplete", "bonusCoinTextFadeIn",
            "easetype", iTween.EaseType.easeInCubic)
        );
    }

    private void bonusCoinTextFadeIn() {
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0.0f,
            "to", 1.0f,
            "time", 1.0f,
            "delay", 3.0f,
            "onupdate", "bonusCoinTextFade",
            "oncomplete", "bonusCoinTextFadeOut",
            "easetype", iTween.EaseType.easeInOutCubic)
        );
    }

    private void bonusCoinTextFade(float val) {
        bonusCoinText.GetComponent<UIWidget>().color = new Color(1.0f, 1.0f, 1.0f, val);
    }

    public void eventSkip()
    {
        // Runs the game at 7x speed. Invoke delays and default iTween timings use scaled time, so
        // demo timers shrink too; the 8 s unlock demo ends after about 1.1 s. endAlienDemoComplate
        // and endOpenning restore 1.0.
        Time.timeScale = 7.0f;
        if (skipButton != null)
        {
            skipButton.SetActive(false);
        }
        skipButton2.SetActive(false);
    }

    /// <summary>
    /// Shows the skip buttons for 3 s of scaled time. skipButton may be unassigned and is checked
    /// first.
    /// </summary>
    private void showSkipBtn()
    {
        if (skipButton != null)
        {
            skipButton.SetActive(true);
        }
        skipButton2.SetActive(true);
        Invoke("hideSkipBtn", 3.0f);
    }

    private void hideSkipBtn()
    {
        if (skipButton != null)
        {
            skipButton.SetActive(false);
        }
        skipButton2.SetActive(false);
    }

    public void setEventName(EVENT_NAME name) {
        eventName = name;
    }

    // シリーズ切り替え演出用
    private void flashingMachine(float val) {
        machine.GetComponent<SpriteRenderer>().color = new Color(val, val, val, 1f);
        Invoke("replayBGM", 2.32f);
    }

    private void changeSeries() {
        // Plays the series-change jingle, switches the controller to toSeries, then saves the game
        // data.
        BGMSpeaker.GetComponent<BGMSpeakerScript>().playBGM(BGMSpeakerScript.BGM_NAME.ME_CHANGE);
        gameController.GetComponent<GameControllerScript>().changeSeries(toSeries);
        gameController.GetComponent<GameControllerScript>().saveGameData();
    }

    private void replayBGM() {
        BGMSpeaker.GetComponent<BGMSpeakerScript>().playBGM(BGMSpeakerScript.BGM_NAME.BGM_NORMAL);
    }

    private void changeSeriesEffect() {
        // Spawns the change effect at (0, -4). The root and every child particle renderer go on
        // the "GUI" sorting layer so the effect draws over the interface.
        GameObject effect = Instantiate(machineChangeEffect);
        effect.transform.position = new Vector3(0.0f, -4.0f, 0.0f);
        effect.transform.localScale = new Vector3(3, 100, 0);
        effect.SetActive(true);
        for (int j = 0; j < effect.transform.childCount; j++)
        {
            GameObject child = effect.transform.GetChild(j).gameObject;
            child.SetActive(true);
            ParticleSystem shuriken2 = child.GetComponent<ParticleSystem>();
            shuriken2.GetComponent<Renderer>().sortingLayerName = "GUI";
        }
        ParticleSystem shuriken = effect.GetComponent<ParticleSystem>();
        shuriken.GetComponent<Renderer>().sortingLayerName = "GUI";
        if (shuriken != null)
        {
            // A looping root system gets components that stop it and then destroy it, so the
            // spawned effect does not persist.
            if (shuriken.loop)
            {
                shuriken.gameObject.AddComponent<CFX3_AutoStopLoopedEffect>();
                shuriken.gameObject.AddComponent<CFX_AutoDestructShuriken>();
            }
        }
    }

    private void ScrollToCoinScene()
    {
        // Entering the coin view. Leaving the collection view after 20 s or more first shows an
        // interstitial, if one has loaded.
        if (scene == SCENE_NAME.COLLECTION)
        {
            System.TimeSpan time = System.DateTime.UtcNow - collectShowTime;
            if (time >= System.TimeSpan.FromSeconds(20) )
            {
                showInterstitialAD();
            }
        }
        scene = SCENE_NAME.COIN;
        // Reaching the coin view at the CHENGE_SCENE_AFTER tutorial step advances the tutorial.
        if (gameController.GetComponent<GameControllerScript>().tutorialStage
             == GameControllerScript.TUTORIAL_NAME.CHENGE_SCENE_AFTER)
        {
            gameController.GetComponent<GameControllerScript>().tutorialStageUp();
        }
    }

    private void ScrollToGachaScene()
    {
        // Entering the crane view applies the same 20 second interstitial rule, and the capsules
        // hidden by the collection view reappear.
        if (scene == SCENE_NAME.COLLECTION)
        {
            System.TimeSpan time = System.DateTime.UtcNow - collectShowTime;
            if (time >= System.TimeSpan.FromSeconds(20))
            {
                showInterstitialAD();
            }
        }
        scene = SCENE_NAME.CRANE;
        capsulesArea.SetActive(true);
    }

    private void switchCollectionWindow()
    {
        // Ignored while the game-feat window is open. When already in the collection view it does
        // nothing, so collectShowTime keeps the first opening time.
        if (scene == SCENE_NAME.GFWINDOW) return;

        if (scene != SCENE_NAME.COLLECTION) {
            scene = SCENE_NAME.COLLECTION;
            collectWindow.SetActive(true);
            CollectWindowBtns.SetActive(true);
            Analytics.changeScreen("ItemCollect");
            getItem.GetComponent<GetItem>().itemWindowClose();
            buttonBlocker.SetActive(false);
            collectShowTime = System.DateTime.UtcNow;
        }
    }

    private void showUnlockDemo(int lockLevel)
    {
        // Unlock demo timeline in scaled seconds: buttons hidden at 0.1, unlock animation at 0.6,
        // message at 4, end at 8. For example, lock level 2 shows page 3, and the message names
        // level 3.
        lockLevelForEvent = lockLevel + 1;
        collectWindow.GetComponent<CollectWindow>().setPage(lockLevelForEvent);
        scene = SCENE_NAME.COLLECTION;
        collectWindow.SetActive(true);
        CollectWindowBtns.SetActive(true);
        // Setting this flag locks the buttons and stops Update from restarting the demo on the
        // next frame.
        isInterstitialADShowing = true;

        Invoke("collectWindowHideBtns", 0.1f);
        Invoke("showUnlockDemoCorut", 0.6f);
        Invoke("showUnlockMessage", 4.0f);
        Invoke("endUnlockDemo", 8.0f);
    }

    private void collectWindowHideBtns() {
        collectWindow.GetComponent<CollectWindow>().hideButtons();
    }

    private void showUnlockDemoCorut()
    {
        collectWindow.GetComponent<CollectWindow>().unlockDemo();
    }

    private void showUnlockMessage() {
        mesWindow.GetComponent<MesWindow>().showUnlockMessage(lockLevelForEvent);
    }

    private void endUnlockDemo()
    {
        // Returns to the crane view, releases the button lock, raises the lock level in the
        // controller and recolors the counter label.
        scene = SCENE_NAME.CRANE;
        eventName = EVENT_NAME.NONE;
        isInterstitialADShowing = false;

        capsulesArea.SetActive(true);
        gameController.GetComponent<GameControllerScript>().incLockLevel();
        CounterLabel.GetComponent<UIWidget>().color = new Color(0.5f, 0.6f, 1f, 1f);
    }


    public void showAlienkDemo()
    {
        // Alien demo timeline: over 2 s the score panel rises 0.2 and the machine drops 6. The
        // black panel fades in from 1 s to 2 s, the GIF starts at 1 s, the BGM fades over 5 s and
        // skipping is allowed from 5 s.
        scene = SCENE_NAME.CRANE;

        isInterstitialADShowing = true;
        collectWindow.GetComponent<CollectWindow>().hideButtons();
        capsulesArea.SetActive(false);
        coinArea.SetActive(false);
        hideBannerAD();
        itemWindowBackBlocker.SetActive(true);

        // Targets are computed from the current positions, and endAlienDemo moves back by the
        // opposite amounts. Each show therefore needs exactly one end for the panels to return to
        // their start.
        iTween.MoveTo(
            scorePanel,
            iTween.Hash("position",
                new Vector3(scorePanel.transform.position.x, scorePanel.transform.position.y + 0.2f,
                            scorePanel.transform.position.z),
                        "time", 2.0f)
        );
        demoPanel.SetActive(true);
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0.0f,
            "to", 1.0f,
            "delay", 1.0f,
            "time", 1.0f,
            "onupdate", "demoPanelFade",
            "easetype", iTween.EaseType.linear)
        );
        iTween.MoveTo(
            machine,
            iTween.Hash("position",
                new Vector3(machine.transform.position.x, machine.transform.position.y - 6.0f,
                            machine.transform.position.z),
                "time", 2.0f)
        );

        BGMSpeaker.GetComponent<BGMSpeakerScript>().fadeOutBGM(5.0f);

        Invoke("startAlienDemo", 1.0f);
        Invoke("democanSkip", 5.0f);
    }

    private void demoPanelFade(float val)
    {
        demoPanel.GetComponent<UIWidget>().color = new Color(0f, 0f, 0f, val);
    }

    private void democanSkip()
    {
        canDemoSkip = true;

    }

    private void startAlienDemo()
    {
        // Demo level is numOfGetSame divided by 50 with integer division; for example, 120 gives
        // level 2 and 49 gives level 0.
        int level = gameController.GetComponent<GameControllerScript>().numOfGetSame / 50;
        demoPanel.GetComponent<DemoPanelScript>().StartDemoGif(level);
    }

    public void endAlienDemo()
    {
        // Cleared first so that further taps on the blocker cannot call this method again during
        // the return.
        canDemoSkip = false;
        iTween.MoveTo(
            scorePanel,
            iTween.Hash("position",
                new Vector3(scorePanel.transform.position.x, scorePanel.transform.position.y - 0.2f,
                    scorePanel.transform.position.z),
                "time", 2.0f)
        );
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 1.0f,
            "to", 0.0f,
            "time", 1.0f,
            "onupdate", "demoPanelFade",
            "easetype", iTween.EaseType.linear)
        );

        iTween.MoveTo(
            machine,
            iTween.Hash("position",
                new Vector3(machine.transform.position.x, machine.transform.position.y + 6.0f,
                    machine.transform.position.z),
                "time", 2.0f)
        );

        demoPanel.GetComponent<DemoPanelScript>().EndDemoGif();

        BGMSpeaker.GetComponent<BGMSpeakerScript>().setBGMVolume(0.8f);
        BGMSpeaker.GetComponent<BGMSpeakerScript>().playBGM(BGMSpeakerScript.BGM_NAME.BGM_NORMAL);

        // The 2.5 s delay gives the 2 s return tweens time to finish before the views and banner
        // are restored.
        Invoke("endAlienDemoComplate", 2.5f);
    }

    private void endAlienDemoComplate() {
        // Undoes a possible skip speed-up and clears the event, then brings back the areas, banner
        // and capsule state hidden by the demo.
        Time.timeScale = 1.0f;
        if (skipButton != null)
        {
            skipButton.SetActive(false);
        }
        skipButton2.SetActive(false);

        scene = SCENE_NAME.CRANE;
        eventName = EVENT_NAME.NONE;
        isInterstitialADShowing = false;

        capsulesArea.SetActive(true);
        coinArea.SetActive(true);
        demoPanel.SetActive(false);
        itemWindowBackBlocker.SetActive(false);
        showBannerAD();
        gameController.GetComponent<GameControllerScript>().initEjectCapsule();
    }

    public void showWallAD() {
    }

    private void showInterstitialAD()
    {
        // Does nothing until an ad has loaded. The showing flag then locks the buttons until
        // ADGInterstitialClose.
        if (!isInterstitialADReady) return;

        switch (usingInterstitialKind) {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
        }
        ADGUnitySDKi.showInterADG();
        isInterstitialADShowing = true;
    }

    private void closeInterstitialAD()
    {
        isInterstitialADShowing = false;
    }

    public void AdfurikunWallAdClose()
    {
    }

    public void AdfurikunWallAdNotDisplayed()
    {
    }

    public void ADGReceiveAd(string msg) {
        // SDK callback: marks an interstitial as loaded, so the next view change can show it.
        isInterstitialADReady = true;
    }

    public void ADGFailedToReceiveAd(string msg) {
        // On a failed load, another interstitial is requested at once.
        ADGUnitySDKi.loadInterADG();
    }

    public void ADGInterstitialClose(string msg) {
        // After the ad closes, the buttons are unlocked, the ready flag is cleared and the next ad
        // is loaded.
        closeInterstitialAD();
        isInterstitialADReady = false;
        ADGUnitySDKi.loadInterADG();
    }

    public void startOpenning() {
        // Hides capsules, locks the book and bonus buttons and blocks touches while the opening
        // plays.
        capsulesArea.SetActive(false);
        bookButton.GetComponent<UIButton>().isEnabled = false;
        UFOButton.GetComponent<UIButton>().isEnabled = false;
        itemWindowBackBlocker.SetActive(true);
        scene = SCENE_NAME.OPENNING;
    }

    public void endOpenning()
    {
        // Switches to the crane view 2 s later and spawns the initial capsules now. It then picks
        // an ad network for each ad kind and restores buttons, skip buttons and normal speed.
        Invoke("changeModeToCrane", 2.0f);
        capsulesArea.SetActive(true);
        gameController.GetComponent<GameControllerScript>().respawnCapsuleForInit();

        usingBannerKind = 0;
        // Random.Range with int arguments excludes its maximum, so the roll is 0 to 100. Each
        // weight is subtracted in turn, and the kind stops at the first weight that takes the roll
        // below 0. With weights 60 and 40, a roll of 75 becomes 15 and then -25, giving kind 1. A
        // roll the weights never exhaust leaves the kind equal to the array length.
        int rand = UnityEngine.Random.Range(0, 101);
        foreach (int rate in bannerRate) {
            rand -= rate;
            if (rand < 0) break;
            usingBannerKind++;
        }
        switch (usingBannerKind) {
            case 0:
                break;
            case 1:
            case 2:
                break;
        }

        rand = UnityEngine.Random.Range(0, 101);
        foreach (int rate in interstitialRate) {
            rand -= rate;
            if (rand < 0) break;
            usingInterstitialKind++;
        }
        switch (usingInterstitialKind)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
        }

        rand = UnityEngine.Random.Range(0, 101);
        foreach (int rate in iconAdRate) {
            rand -= rate;
            if (rand < 0) break;
            usingIconKind++;
        }
        switch (usingIconKind) {
            case 0:
                break;
            case 1:
                break;
        }

        rand = UnityEngine.Random.Range(0, 101);
        foreach (int rate in wallRate) {
            rand -= rate;
            if (rand < 0) break;
            usingWallKind++;
        }
        switch (usingWallKind) {
            case 0:
                break;
            case 1:
                break;
        }

        rand = UnityEngine.Random.Range(0, 101);
        foreach (int rate in GFRate) {
            rand -= rate;
            if (rand < 0) break;
            usingGFKind++;
        }
        switch (usingGFKind)
        {
            case 0:
                break;
            case 1:
                break;
        }

        bookButton.GetComponent<UIButton>().isEnabled = true;
        UFOButton.GetComponent<UIButton>().isEnabled = true;
        itemWindowBackBlocker.SetActive(false);
        if (skipButton != null)
        {
            skipButton.SetActive(false);
        }
        skipButton2.SetActive(false);
        Time.timeScale = 1.0f;
    }


    public void showBannerAD()
    {
        // Kind 1 uses the AdMob banner. Every other kind, including the array-length fallback,
        // loads and shows the ADG banner.
        isBannershow = true;

        switch (usingBannerKind)
        {
            case 0:
            default:
                ADGUnitySDK.loadADG();
                ADGUnitySDK.showADG();
                break;
            case 1:
                admob.GetComponent<AdMob>().showBanner();
                break;
        }
    }

    public void hideBannerAD()
    {
        // Mirrors showBannerAD, hiding whichever banner network the chosen kind uses.
        isBannershow = false;

        switch (usingBannerKind)
        {
            case 0:
            default:
                ADGUnitySDK.hideADG();
                break;
            case 1:
                admob.GetComponent<AdMob>().hideBanner();
                break;
        }
    }

    private void changeModeToCrane()
    {
        // Invoked 2 s after the opening ends. Besides entering the crane view, it allows capsules
        // to spawn.
        scene = SCENE_NAME.CRANE;
        gameController.GetComponent<GameControllerScript>().isCanCapsuleSpawn = true;
    }

    public static bool isIPad
    {
        get
        {
            // True when the device model string contains "iPad".
            return SystemInfo.deviceModel.Contains("iPad");
        }
    }

    /// <summary>
    /// Views the camera moves between, stored in `scene`.
    /// </summary>
    public enum SCENE_NAME
    {
        CRANE,
        BONUS,
        COIN,
        COLLECTION,
        OPENNING,
        GFWINDOW
    }

    /// <summary>
    /// Demos that Update can start. UNLOCK and ALIEN have handlers in this component.
    /// </summary>
    public enum EVENT_NAME
    {
        NONE,
        UNLOCK,
        ALIEN,
        ZOOMUP
    }

    public void showCompMess()
    {
        // The completion message appears only when the item count is exactly 300, and at most once
        // per component lifetime.
        if (gameController.GetComponent<GameControllerScript>().getNumberOfHavingItem() == 300)
        {
            if (!isCompMessAlreadyShown)
            {
                mesWindow.GetComponent<MesWindow>().showCompMessage();
                isCompMessAlreadyShown = true;
            }
        }
    }

    public void openGameFeatWindow()
    {
        // Skipped while the bonus panel is open. While the item window is raised, it retries every
        // second until the window is lowered.
        if (bonusPanel.activeSelf) return;

        if (itemWindow.transform.position.y > -5.7f) {
            Invoke("openGameFeatWindow", 1.0f);
            return;
        }

        machineButton1.SetActive(false);
        machineButton2.SetActive(false);

        bookButton.GetComponent<UIButton>().isEnabled = false;
        UFOButton.GetComponent<UIButton>().isEnabled = false;

        scene = SCENE_NAME.GFWINDOW;
        isGFFilmButtonPushed = false;

        soundController.GetComponent<SoundController>().playSE(buttonPushSE);

        // Grows the window to 5x over 0.3 s, shows the native ad and closes the item window. The
        // close button only appears 8 s later.
        iTween.ScaleTo(
            gameFeatWindow, 
            iTween.Hash(
                "scale", new Vector3(5.0f, 5.0f, 1.0f), 
                "time", 0.3f, 
                "easetype", iTween.EaseType.easeOutBack
            )
        );
        ADGMovie.GetComponent<ADG_Movie>().showNativeAD();
        getItem.GetComponent<GetItem>().itemWindowClose();

        Invoke("enableCloseBtn", 8f);

        Analytics.changeScreen("GFWindow");
    }

    private void enableCloseBtn() {
        gameFeatCloseButton.SetActive(true);
        // Along with the close button, the ADGUnitySDKm ad is shown.
        ADGUnitySDKm.showADG();
    }

    public void closeGameFeatWindow()
    {
        gameFeatCloseButton.SetActive(false);
        filmButton.SetActive(false);
        PRButton1.SetActive(false);
        PRButton2.SetActive(false);
        wallButton.SetActive(false);

        machineButton1.SetActive(true);
        machineButton2.SetActive(true);
        bookButton.GetComponent<UIButton>().isEnabled = true;
        UFOButton.GetComponent<UIButton>().isEnabled = true;
        scene = SCENE_NAME.CRANE;
        // Shrinks the window to width 0. Update and closeADGMovie treat scale x 0 as closed, and
        // the present button grows back if the machine is empty.
        iTween.ScaleTo(
            gameFeatWindow,
            iTween.Hash(
                "scale", new Vector3(0.0f, 5.0f, 1.0f),
                "time", 0.3f,
                "easetype", iTween.EaseType.easeInBack
            )
        );
        ADGMovie.GetComponent<ADG_Movie>().hideNativeAD();
        if (gameController.GetComponent<GameControllerScript>().numOfCapsule == 0)
        {
            iTween.ScaleTo(
                presentButton,
                iTween.Hash(
                    "scale", new Vector3(0.4f, 1.6f, 1),
                    "time", 0.3f,
                    "easetype", iTween.EaseType.easeOutBack
                )
            );
        }

        Invoke("closeADGMovie", 1.0f);
    }

    private void closeADGMovie() {
        // Hides the ADGUnitySDKm ad only if the window is still shrunk, so a window reopened
        // within that second keeps its ad.
        if (gameFeatWindow.transform.localScale.x <= 0.0f) {
            ADGUnitySDKm.hideADG();
        }
    }

    public void showWallFromGFWindow()
    {
        switch (usingGFKind)
        {
            case 0:
                break;
            case 1:
                break;
        }
    }

    private void showGFIconAd()
    {
        switch (usingGFKind)
        {
            case 0:
            case 1:
                break;
        }
    }

    private void hideGFIconAd()
    {
        switch (usingGFKind)
        {
            case 0:
            case 1:
                break;
        }
    }

    private void visibleGameFeatIconAd()
    {
    }

    private void invisibleGameFeatIconAd()
    {
    }

    private void visibleGameFeatWallAd()
    {
        // Records the wall-ad screen in analytics.
        Analytics.changeScreen("Show Wall AD");
    }
}
