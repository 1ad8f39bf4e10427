/*
 * Hooks that each play one clip at full volume through the shared SoundController. Start finds
 * that controller by name, so the hooks fail if called before Start runs or if no object has that
 * name.
 */
using UnityEngine;

public class alien1Demo1Script : MonoBehaviour {

	private GameObject soundController;	
	public AudioClip crowSE;
	public AudioClip jumpSE;
	public AudioClip runSE;

	// Use this for initialization
	void Start () {
		soundController = GameObject.Find("SoundController");

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void playSE_crow () {
		soundController.GetComponent<SoundController>().playSE( crowSE );
	}

	public void playSE_jump () {
		soundController.GetComponent<SoundController>().playSE( jumpSE );
	}

	public void playSE_run () {
		soundController.GetComponent<SoundController>().playSE( runSE );
	}
}
