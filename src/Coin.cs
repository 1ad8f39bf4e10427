/*
 * Controls one coin. coinKind picks its sprite at Start and the value it adds when collected. The
 * effect methods spawn particle copies at its position on the GUI sorting layer. gameController
 * and soundController are found by name in Start, so getCoin and showGetEffect need Start to have
 * run. getCoin credits the value through GameControllerScript.addCoin and then calls
 * GameControllerScript.getCoin.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    /// <summary>
    /// Kinds 0 to 4 are yellow, blue, orange, purple and black, worth 1, 2, 3, 5 and 10; any other
    /// value falls to default and acts as kind 0.
    /// </summary>
    public int coinKind;   //コインの種類
    public Sprite coinYellow;
    public Sprite coinBlue;
    public Sprite coinOrange;
    public Sprite coinPurple;
    public Sprite coinBlack;
    public AudioClip coinGetSE;    //コインゲット音
    public GameObject starParticle;
    public GameObject spawnParticle;

    private GameObject gameController;
    private GameObject soundController;

    // Use this for initialization
    void Start()
    {
        // The sprite is chosen only here, so changing coinKind later changes the value getCoin
        // adds but not the sprite.
        switch (coinKind)
        {
            case 0:
            default:
                GetComponent<SpriteRenderer>().sprite = coinYellow;
                break;
            case 1:
                GetComponent<SpriteRenderer>().sprite = coinBlue;
                break;
            case 2:
                GetComponent<SpriteRenderer>().sprite = coinOrange;
                break;
            case 3:
                GetComponent<SpriteRenderer>().sprite = coinPurple;
                break;
            case 4:
                GetComponent<SpriteRenderer>().sprite = coinBlack;
                break;
        }

        this.gameController = GameObject.Find("GameController");
        this.soundController = GameObject.Find("SoundController");
    }

    // Update is called once per frame
    void Update()
    {

    }

    //コインゲット処理
    public void getCoin()
    {
        switch (coinKind)
        {
            case 0:
            default:
                gameController.GetComponent<GameControllerScript>().addCoin(1);
                break;
            case 1:
                gameController.GetComponent<GameControllerScript>().addCoin(2);
                break;
            case 2:
                gameController.GetComponent<GameControllerScript>().addCoin(3);
                break;
            case 3:
                gameController.GetComponent<GameControllerScript>().addCoin(5);
                break;
            case 4:
                gameController.GetComponent<GameControllerScript>().addCoin(10);
                break;
        }
        // Runs on every pickup, after addCoin has added the kind's value.
        gameController.GetComponent<GameControllerScript>().getCoin();
    }

    // コイン出現時のパーティクルを生成
    public void showSpawnEffect()
    {
        GameObject obj = Instantiate(this.spawnParticle);
        obj.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
        obj.SetActive(true);
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            GameObject particle = obj.transform.GetChild(i).gameObject;
            particle.SetActive(true);
            ParticleSystem ps = particle.GetComponent<ParticleSystem>();
            ps.GetComponent<Renderer>().sortingLayerName = "GUI";
        }
        ParticleSystem system = obj.GetComponent<ParticleSystem>();
        system.GetComponent<Renderer>().sortingLayerName = "GUI";
        // Only a looping root system gets the two extra components added.
        if (system != null && system.loop)
        {
            system.gameObject.AddComponent<CFX3_AutoStopLoopedEffect>();
            system.gameObject.AddComponent<CFX_AutoDestructShuriken>();
        }
    }

    // コイン取得時のパーティクルとSEを再生
    public void showGetEffect()
    {
        // The sound plays before the particles are created.
        this.soundController.GetComponent<SoundController>().playSE(this.coinGetSE);
        
        GameObject obj = Instantiate(this.starParticle);
        obj.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
        obj.SetActive(true);
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            GameObject particle = obj.transform.GetChild(i).gameObject;
            // Each child is also moved onto the coin itself, so any child offsets in the star
            // prefab are dropped.
            particle.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
            particle.SetActive(true);
            ParticleSystem ps = particle.GetComponent<ParticleSystem>();
            ps.GetComponent<Renderer>().sortingLayerName = "GUI";
        }
        ParticleSystem system = obj.GetComponent<ParticleSystem>();
        system.GetComponent<Renderer>().sortingLayerName = "GUI";
        if (system != null && system.loop)
        {
            system.gameObject.AddComponent<CFX3_AutoStopLoopedEffect>();
            system.gameObject.AddComponent<CFX_AutoDestructShuriken>();
        }
    }
}
