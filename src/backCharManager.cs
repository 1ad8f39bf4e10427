/*
 * Shows a random subset of its child characters on wake, and fades all children in or out through
 * their BackCharFader, which every child must carry.
 */
using UnityEngine;

public class backCharManager : MonoBehaviour {
	
	void Awake () {

		activateBackChar();

	}

	public void activateBackChar () {

		int count = 0;

		foreach(Transform child in transform){  

			count++;

			// Range(0, 100) yields 0 to 99, and only 51 to 99 pass, so each child is shown with
			// 49% odds.
			if(Random.Range(0, 100) > 50){
				child.gameObject.SetActive(true);
			}else{
				child.gameObject.SetActive(false);
			}
		}

	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}
	
	public void fadeOutChars () {
		
		foreach(Transform child in transform){
			
			child.GetComponent<BackCharFader>().fadeOut();
			
		}
		
	}	
	
	public void fadeInChars () {
		
		foreach(Transform child in transform){
			
			child.GetComponent<BackCharFader>().fadeIn();
			
		}

	}
}
