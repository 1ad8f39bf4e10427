using UnityEngine;

public class SoundController : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	public void playSE(AudioClip SE) {
		GetComponent<AudioSource>().PlayOneShot(SE);
	}
	
	public void playSE(AudioClip SE, float vol) {
		GetComponent<AudioSource>().PlayOneShot(SE, vol);
	}
	

}
