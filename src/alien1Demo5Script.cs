/*
 * Two sound hooks that play their clips at half volume through the SoundController located by name
 * in Start. Both depend on that lookup having found the object.
 */
using UnityEngine;

public class alien1Demo5Script : MonoBehaviour {
	
	private GameObject soundController;	
	public AudioClip morotaSE;
	public AudioClip kosokosoSE;
	
	// Use this for initialization
	void Start () {
		soundController = GameObject.Find("SoundController");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void playSE_morota () {
		soundController.GetComponent<SoundController>().playSE( morotaSE, 0.5f );
	}
	
	public void playSE_kosokoso () {
		soundController.GetComponent<SoundController>().playSE( kosokosoSE, 0.5f );
	}
}
