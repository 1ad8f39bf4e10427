/*
 * Plays one background track at a time on this GameObject's AudioSource, choosing the clip by
 * BGM_NAME. fadeOutBGM tweens the volume to zero with iTween, which calls fadeOut with each value.
 * The track keeps playing at zero volume until stopBGM or playBGM is called.
 */
using UnityEngine;

public class BGMSpeakerScript : MonoBehaviour {

    /// <summary>
    /// BGMのファイル名
    /// </summary>
    public enum BGM_NAME
    {
        /// <summary>
        /// Enum values index into bgm, so clips must be stored in this order.
        /// </summary>
        BGM_NORMAL,
        BGM_BONUS,
        ME_CHANGE,
        BGM_OPENNING,
        BGM_DEMO1,
        BGM_DEMO2
    };

    public GameObject gameController;
    public AudioClip[] bgm;

    private AudioSource audioSource;

	// Use this for initialization
	void Start () {
        audioSource = this.gameObject.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// BGM再生
    /// </summary>
    public void playBGM(BGMSpeakerScript.BGM_NAME bgmNo) {
        audioSource.Stop();
        // Volume is not reset here, so a track started after fadeOutBGM stays at the faded level
        // until setBGMVolume is called.
        audioSource.clip = this.bgm[(int)bgmNo];
        audioSource.Play();
    }

    /// <summary>
    /// BGM再生終了
    /// </summary>
    public void stopBGM() {
        audioSource.Stop();
    }

    /// <summary>
    /// BGM再生ボリューム調整処理
    /// </summary>
    public void setBGMVolume(float vol) {
        audioSource.volume = vol;
    }

    /// <summary>
    /// BGM終了処理
    /// フェードアウト射
    /// </summary>
    public void fadeOutBGM(float sec) {
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", this.audioSource.volume,
            "to", 0.0f,
            "time", sec,
            "onupdate", "fadeOut",
            "easetype", iTween.EaseType.linear
            ));
    }

    private void fadeOut(float val) {
        this.setBGMVolume(val);
    }
}
