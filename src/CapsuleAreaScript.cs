/*
 * Counts the capsules of one kind among this object's direct children, so a capsule is only
 * counted while parented here. Only children named "Capsule(Clone)", the name Instantiate gives a
 * copy of an object named Capsule, are checked.
 */
using UnityEngine;

public class CapsuleAreaScript : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
	
    }
	
    // Update is called once per frame
    void Update ()
    {
	    
    }

    // 同じ種類のカプセルの数をチェックする
    public int isCapsuleExist(Capsule.CAPSULE_KIND kind)
    {
        int returnInt = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject childObj = transform.GetChild(i).gameObject;

            // Renamed capsules and clones of other objects are skipped; an area with no children
            // returns 0.
            if(childObj.name == "Capsule(Clone)")
            {
                if (childObj.GetComponent<Capsule>().capsleKind == kind)
                {
                    returnInt += 1;
                }
            }
        }
        return returnInt;
    }
}
