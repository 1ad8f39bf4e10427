/*
 * Controls one capsule. Its sprite follows capsleKind, its Animator's isBonusCapsle flag follows
 * isBonusCapsule, and its sounds play through the scene's SoundController. Both are reapplied
 * every frame in Update, so other code can change the kind or bonus flag at any time and the look
 * follows on the next frame. The effect methods spawn particle prefab copies at the capsule's
 * position on the GUI sorting layer. showGetItem forwards to the GetItem component on getItem.
 * soundController is found in Awake, so it is ready before any collision or effect call.
 */
using UnityEngine;

public class Capsule : MonoBehaviour
{
    /// <summary>
    /// カプセルの種類
    /// </summary>
    public enum CAPSULE_KIND
    {
        /// <summary>
        /// Sprite per kind: NORMAL orange, RARE red, SUPER_RARE purple, ULTRA_RARE green,
        /// MACHINE_RARE blue, COIN_RARE yellow.
        /// </summary>
        NORMAL,
        RARE,
        SUPER_RARE,
        ULTRA_RARE,
        MACHINE_RARE,
        COIN_RARE
    };

    public bool isBonusCapsule;
    public CAPSULE_KIND capsleKind;
    public GameObject getItem;
    public Sprite capsuleOrange;
    public Sprite capsuleRed;
    public Sprite capsuleGreen;
    public Sprite capsuleBlue;
    public Sprite capsuleYellow;
    public Sprite capsulePurple;
    public GameObject smokeParticle;
    public GameObject spawnParticle;
    public AudioClip capsuleSpawnSE;
    public AudioClip capsuleOpenSE;
    public AudioClip capsuleHitSE;
    public AudioClip capsuleHit2SE;
    public AudioClip capsuleHit3SE;
    private GameObject soundController;

    // Use this for initialization
    void Awake()
    {
        soundController = GameObject.Find("SoundController");
    }

    void Start()
    {
        switch (capsleKind)
        {
            // default shares the NORMAL branch, so a value outside the enum shows the orange
            // sprite.
            case CAPSULE_KIND.NORMAL:
            default:
                GetComponent<SpriteRenderer>().sprite = capsuleOrange;
                break;
            case CAPSULE_KIND.RARE:
                GetComponent<SpriteRenderer>().sprite = capsuleRed;
                break;
            case CAPSULE_KIND.SUPER_RARE:
                GetComponent<SpriteRenderer>().sprite = capsulePurple;
                break;
            case CAPSULE_KIND.ULTRA_RARE:
                GetComponent<SpriteRenderer>().sprite = capsuleGreen;
                break;
            case CAPSULE_KIND.MACHINE_RARE:
                GetComponent<SpriteRenderer>().sprite = capsuleBlue;
                break;
            case CAPSULE_KIND.COIN_RARE:
                GetComponent<SpriteRenderer>().sprite = capsuleYellow;
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        switch (capsleKind)
        {
            case CAPSULE_KIND.NORMAL:
            default:
                GetComponent<SpriteRenderer>().sprite = capsuleOrange;
                break;
            case CAPSULE_KIND.RARE:
                GetComponent<SpriteRenderer>().sprite = capsuleRed;
                break;
            case CAPSULE_KIND.SUPER_RARE:
                GetComponent<SpriteRenderer>().sprite = capsulePurple;
                break;
            case CAPSULE_KIND.ULTRA_RARE:
                GetComponent<SpriteRenderer>().sprite = capsuleGreen;
                break;
            case CAPSULE_KIND.MACHINE_RARE:
                GetComponent<SpriteRenderer>().sprite = capsuleBlue;
                break;
            case CAPSULE_KIND.COIN_RARE:
                GetComponent<SpriteRenderer>().sprite = capsuleYellow;
                break;
        }
        if (this.isBonusCapsule)
        {
            GetComponent<Animator>().SetBool("isBonusCapsle", true);
        }
        else
        {
            GetComponent<Animator>().SetBool("isBonusCapsle", false);
        }
    }

    // カプセルのパーティクル生成
    public void showSpawnEffect()
    {
        // The copy is moved onto the capsule, and each child particle is activated and put on the
        // GUI sorting layer along with the root.
        GameObject obj = Instantiate(this.spawnParticle);
        obj.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
        obj.SetActive(true);
        for (int i = 0; i < obj.transform.childCount; i++) {
            GameObject particle = obj.transform.GetChild(i).gameObject;
            particle.SetActive(true);
            ParticleSystem ps = particle.GetComponent<ParticleSystem>();
            ps.GetComponent<Renderer>().sortingLayerName = "GUI";
        }
        ParticleSystem system = obj.GetComponent<ParticleSystem>();
        system.GetComponent<Renderer>().sortingLayerName = "GUI";
        // Only a looping root system gets CFX3_AutoStopLoopedEffect and CFX_AutoDestructShuriken
        // added; a non-looping one gets neither here.
        if (system != null && system.loop)
        {
            system.gameObject.AddComponent<CFX3_AutoStopLoopedEffect>();
            system.gameObject.AddComponent<CFX_AutoDestructShuriken>();
        }
        this.soundController.GetComponent<SoundController>().playSE(capsuleSpawnSE);
    }

    // カプセル同士が衝突した時にSEを鳴らす
    void OnCollisionEnter2D(Collision2D col)
    {
        // The sound is chosen by the faster axis of relative velocity. Above 1.3 plays
        // capsuleHit3SE, above 0.9 plays capsuleHitSE, above 0.5 plays capsuleHit2SE, and 0.5 or
        // less on both axes plays nothing. For example, (0.2, 1.0) plays capsuleHitSE.
        if ((Mathf.Abs(col.relativeVelocity.x) > 0.5f) || (Mathf.Abs(col.relativeVelocity.y) > 0.5f))
        {
            if ((Mathf.Abs(col.relativeVelocity.x) > 1.3f) || (Mathf.Abs(col.relativeVelocity.y) > 1.3f))
            {
                this.soundController.GetComponent<SoundController>().playSE(this.capsuleHit3SE);
            }
            else
            {
                if ((Mathf.Abs(col.relativeVelocity.x) > 0.9f) || (Mathf.Abs(col.relativeVelocity.y) > 0.9f))
                {
                    this.soundController.GetComponent<SoundController>().playSE(this.capsuleHitSE);
                }
                else
                {
                    this.soundController.GetComponent<SoundController>().playSE(this.capsuleHit2SE);
                }
            }
        }
    }
    
    // 爆発パーティクルを生成
    public void showBombeffect()
    {
        // Same particle setup as showSpawnEffect, using smokeParticle and capsuleOpenSE instead.
        GameObject obj = Instantiate(this.smokeParticle);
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
        if (system != null && system.loop)
        {
            system.gameObject.AddComponent<CFX3_AutoStopLoopedEffect>();
            system.gameObject.AddComponent<CFX_AutoDestructShuriken>();
        }
        this.soundController.GetComponent<SoundController>().playSE(this.capsuleOpenSE);
    }
    
    // キャラゲット演出を表示する
    public void showGetItem()
    {
        // getItem must carry a GetItem component; the capsule itself is left unchanged.
        this.getItem.GetComponent<GetItem>().showGetItem();
    }
}
