/*
 * Drives one native ad through ADGUnitySDKm. The ad is set up hidden at start and shown by moving
 * its margin to gapY. Hiding moves it far off-screen and requests the next ad. The receive
 * callbacks set isADReady and every hide clears it, so callers can check it before calling
 * showNativeAD.
 */
using UnityEngine;

public class ADG_Movie : MonoBehaviour
{
    public bool isADShowing;
    public bool isADReady;
    private int gapY = 75;   // ADGのY座標位置。1280×720にした時にプレイヤー画像を隠してしまわない位置。
    private  bool isFirstLoad = true;
    // Use this for initialization
    void Start ()
    {
        initADG();
    }

    // Update is called once per frame
    void Update ()
    {

    }

    //------------------------------------------------------
    // ADG初期化
    //------------------------------------------------------
    void initADG()
    {
        // 表示倍数調整
        float dpi = Screen.dpi;
        float iosScale = ADGUnitySDK.getNativeHeight() / 592f;
        float addScale = dpi / 442.898f;

        // Worked example: native height 592 and dpi 442.898 give both scales 1.0, so gapY becomes
        // 600 and the initial 75 is replaced.
        gapY = ((int)(600 * iosScale * addScale));
        ADGUnitySDKm.initADG();
        ADGUnitySDKm.hideADG();
    }

    // 広告呼び出し
    public void showNativeAD()
    {
        isADShowing = true;
        ADGUnitySDKm.showADG();
        
        // ネイティブ広告の場合はここでマージンを上に寄せてあげる。リロードより先に呼ぶ。
        int[] margin = new int[]{0,gapY,0,0};
        ADGUnitySDKm.changeMarginADG(margin);
    }

    // 広告非表示
    public void hideNativeAD()
    {
        // ネイティブ広告の場合はここでマージンも戻してあげる
        int[] margin = new int[]{0,-1000,0,0};
        ADGUnitySDKm.changeMarginADG(margin);
        // The next ad is requested while the current one is off-screen, and isADReady stays false
        // until ADGReceiveAd fires.
        ADGUnitySDKm.loadADG();
        ADGUnitySDKm.hideADG();
        isADShowing = false;
        isADReady = false;
        
    }

    // 広告受信正常系コールバック(デリゲート受信)
    public void ADGReceiveAd(string msg)
    {
        isADReady = true;
    }

    // 広告受信異常系コールバック(デリゲート受信)
    public void ADGFailedToReceiveAd(string str)
    {
        isADReady = false;
            // A failed load requests again at once, with no delay or retry limit here.
            ADGUnitySDKm.loadADG();
    }
}
