/*
 * Counts colliders named objectName inside this trigger, adding one on enter and subtracting one
 * on exit; Level3 reads the count.
 */
using UnityEngine;

public class WoodDroped : MonoBehaviour
{
    public string objectName;
    public int no;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == objectName)
        {
            no += 1;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == objectName)
        {
            no -= 1;
        }
    }
}
