/*
 * Plays breakSE through the scene's SoundController when Unity reports that a joint on this
 * GameObject has broken.
 */
using UnityEngine;

public class ChainScript : MonoBehaviour
{
    public AudioClip breakSE;
    private GameObject soundController;

    // Use this for initialization
    void Start()
    {
        this.soundController = GameObject.Find("SoundController");
    }

    // Update is called once per frame
    void Update()
    {

    }

    // 接続が切断された音を再生
    void OnJointBreak(float breakForce)
    {
        this.soundController.GetComponent<SoundController>().playSE(breakSE);
    }
}
