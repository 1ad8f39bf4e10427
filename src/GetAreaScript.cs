/*
 * Records the first object named "Capsule(Clone)" that enters this 2D trigger and holds it until
 * ClearGetCapsule empties the slot, which Start also does.
 */
using UnityEngine;

public class GetAreaScript : MonoBehaviour {

    public bool       isGetCapsule;
    public GameObject getCapsule;

	// Use this for initialization
	void Start () {
        ClearGetCapsule();	
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnTriggerEnter2D(Collider2D collider)
    {
        // While a capsule is held, later ones are ignored.
        if( collider.gameObject.name == "Capsule(Clone)" && !isGetCapsule )
        {
            isGetCapsule = true;
            getCapsule = collider.gameObject;
        }
    }

    public void ClearGetCapsule()
    {
        isGetCapsule = false;
        getCapsule = null;
    }
}
