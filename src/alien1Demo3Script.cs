/*
 * Sound hooks for one scene. Each plays its clip through the SoundController that Start finds by
 * name, so they need Start to have run and that object to exist. All but one play at half volume.
 */
using UnityEngine;

public class alien1Demo3Script : MonoBehaviour {
	
	private GameObject soundController;	
	public AudioClip waaSE;
	public AudioClip yaaSE;
	public AudioClip oooSE;
	public AudioClip zannenSE;
	public AudioClip kaeroSE;
	public AudioClip okashiSE;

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

	public void playSE_zannen () {
		soundController.GetComponent<SoundController>().playSE( zannenSE, 0.5f );
	}
	
	public void playSE_kaero () {
		soundController.GetComponent<SoundController>().playSE( kaeroSE, 0.5f );
	}

	/// <summary>
	/// This hook uses the one-argument overload, so this clip plays at full volume while the other
	/// five here play at half.
	/// </summary>
	public void playSE_okashi () {
		soundController.GetComponent<SoundController>().playSE( okashiSE );
	}
}
