/*
 * Jump and run clips play at full volume and the voice clip at half volume. All go through the
 * SoundController that Start finds by name, which must exist in the scene.
 */
using UnityEngine;

public class alien2demo2script : MonoBehaviour {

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
		soundController.GetComponent<SoundController>().playSE( voiceSE, 0.5f );
	}


	
}
