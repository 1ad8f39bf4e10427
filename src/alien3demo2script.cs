/*
 * Jump, run and voice hooks that all play at full volume, voice included, through the
 * SoundController that Start looks up by name. They depend on that lookup succeeding.
 */
using UnityEngine;

public class alien3demo2script : MonoBehaviour {
	
	private GameObject soundController;	
	public AudioClip jumpSE;
	public AudioClip runSE;
	public AudioClip voiceSE;
	
	// Use this for initialization
	void Start () {
		soundController = GameObject.Find("SoundController");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void playSE_jump () {
		soundController.GetComponent<SoundController>().playSE( jumpSE );
	}
	
	public void playSE_run () {
		soundController.GetComponent<SoundController>().playSE( runSE );
	}
	
	public void playSE_voice () {
		soundController.GetComponent<SoundController>().playSE( voiceSE );
	}
	
	
	
}
