/*
 * Runs the rectangle ad from ADGUnitySDKr and shares the slot with the AdMob rectangle through
 * MainCameraScript.usingRectKind, where 0 means this network and 1 means AdMob. The receive
 * callbacks set that value and hide or show the AdMob rectangle, so AdMob covers whenever this
 * side fails to load. ADGShowAd alternates the two networks on each call. ADGHideAd moves this ad
 * off-screen, reloads it and brings the banner back.
 */
using UnityEngine;

public class ADG_Rect : MonoBehaviour
{
    public GameObject mainCamera;
    public GameObject admob;
    /// <summary>
    /// Flips on every ADGShowAd call; false gives this network the turn.
    /// </summary>
    private bool isAdMobTurn;

    // Use this for initialization
    void Start()
    {
        //2.12.2で「MissingComponentException」のエラーが表示されるので暫定対応。※ 画面状態遷移が不安定で、起動中にうまくinitADGを呼ぶタイミングがないような。
        Invoke("initADG", 3);

    }

    // Update is called once per frame
    void Update()
    {

    }

    //------------------------------------------------------
    // ADG初期化
    //------------------------------------------------------
    void initADG()
    {
        // 表示倍数調整
        float dpi = Screen.dpi;
        float iosScale = ADGUnitySDKi.getNativeHeight() / 592f;
        float addScale = dpi / 442.898f;
        // Scale is clamped to at least 1. At native height 592 the product is 0.8, so scale is 1
        // and the ad is 300×250; at 1184 it is 1.6 and the ad is 480×400.
        ADGUnitySDKr.scale = 0.8f * iosScale < 1 ? 1 : 0.8f * iosScale;
        ADGUnitySDKr.width = (int)(300 * ADGUnitySDKr.scale);
        ADGUnitySDKr.height = (int)(250 * ADGUnitySDKr.scale);
        ADGUnitySDKr.initADG();
    }

    // 広告受信正常系コールバック(デリゲート受信)
    public void ADGReceiveAd(string msg)
    {
        mainCamera.GetComponent<MainCameraScript>().usingRectKind = 0;
        admob.GetComponent<AdMob>().hideRect();
    }

    // 広告受信異常系コールバック(デリゲート受信)
    public void ADGFailedToReceiveAd(string str)
    {
        mainCamera.GetComponent<MainCameraScript>().usingRectKind = 1;
        admob.GetComponent<AdMob>().showRect();
    }

    // 広告読み込みリクエスト上限コールバック(デリゲート受信)
    public void ADGExceedErrorLimit(string str)
    {

    }

    // 広告シーン変更(閉じるボタン押下時)
    public void ADGHideAd()
    {
        // A bottom margin of -10000 parks the ad off-screen instead of hiding it; ADGShowAd brings
        // it back by setting every margin to zero.
        int[] margin = new int[] { 0, 0, 0, -10000 };

        ADGUnitySDKr.changeMarginADG(margin);
        ADGUnitySDKr.loadADG();

        // バナー広告再表示
        mainCamera.GetComponent<MainCameraScript>().showBannerAD();
        admob.GetComponent<AdMob>().hideRect();
    }

    //admob側から問い合わせのあった広告表示チェック処理
    public void ADGShowAd()
    {
        if (!isAdMobTurn)
        { 
            // Even on this network's turn, AdMob is shown when the last load here failed
            // (usingRectKind 1).
            if (mainCamera.GetComponent<MainCameraScript>().usingRectKind == 0)
            { 
                int[] margin = new int[4];
                ADGUnitySDKr.changeMarginADG(margin);
            }
            else
            {
                admob.GetComponent<AdMob>().showRect();
            }
        }
        else 
        {
            admob.GetComponent<AdMob>().showRect();
        }
        // The banner is hidden whichever rectangle is shown, and the turn flips even when AdMob
        // covered for a failed load.
        mainCamera.GetComponent<MainCameraScript>().hideBannerAD();
        isAdMobTurn = !isAdMobTurn;
    }
}
