/*
 * Passes the arriving object to Level6.Objective5 only when it is the same instance as comparison;
 * other colliders are ignored.
 */
using UnityEngine;

public class PlacingPipes : MonoBehaviour {

    public GameObject othergameobject;
    public GameObject comparison;
    public Level6 level6;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetInstanceID() == comparison.GetInstanceID())
        {
            othergameobject = other.gameObject;
            level6.Objective5(othergameobject);
        }
    }
}
