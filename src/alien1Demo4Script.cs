/*
 * Three voice hooks that play their clips at half volume through the SoundController found by name
 * in Start. Calling any of them before that lookup succeeds throws.
 */
using UnityEngine;

public class alien1Demo4Script : MonoBehaviour {
	
	private GameObject soundController;	
	public AudioClip waaSE;
	public AudioClip yaaSE;
	public AudioClip oooSE;
	
	// Use this for initialization
	void Start () {
		soundController = GameObject.Find("SoundController");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void playSE_waa () {
		soundController.GetComponent<SoundController>().playSE( waaSE, 0.5f );
	}
	
	public void playSE_yaa () {
		soundController.GetComponent<SoundController>().playSE( yaaSE, 0.5f );
	}
	
	public void playSE_ooo () {
		soundController.GetComponent<SoundController>().playSE( oooSE, 0.5f );
	}
}
