/*
 * Plays sounds for a physics-driven key holder: a chain sound on hard 3D collisions and a break
 * sound when one of its joints breaks, both through the scene's "SoundController".
 */
using UnityEngine;

public class KeyHolderback : MonoBehaviour {

    public int itemNoInSeries;

    public AudioClip chainSE;
    public AudioClip breakSE;

    private GameObject soundController;

	// Use this for initialization
	void Start () {
        soundController = GameObject.Find( "SoundController" );
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnCollisionEnter( Collision collision )
    {

        // Either axis of relative velocity above 0.9 counts as hard, so (0.5, -1.2) plays the
        // sound.
        if( Mathf.Abs( collision.relativeVelocity.x ) > 0.9f ||
           Mathf.Abs( collision.relativeVelocity.y ) > 0.9f )
        {
            soundController.GetComponent<SoundController>().playSE( chainSE );
        }
	}

    void OnJointBreak(float breakForce)
    {
        soundController.GetComponent<SoundController>().playSE( breakSE );
    }
}
