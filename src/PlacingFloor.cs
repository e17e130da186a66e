/*
 * Forwards to Level7.Objective5 only when the object in comparison, matched by instance ID, enters
 * this trigger.
 */
using UnityEngine;

public class PlacingFloor : MonoBehaviour {

    public GameObject othergameobject;
    public GameObject comparison;
    public Level7 level7;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetInstanceID() == comparison.GetInstanceID())
        {
            level7.Objective5(other.gameObject);
        }
    }
}
