/*
 * Prints a done message on hitting an object tagged Loader, and a failed message for any other
 * collision.
 */
using UnityEngine;

public class PickObjects : MonoBehaviour
{
    private void OnCollisionEnter(Collision other)
    {
        if(other.gameObject.tag == ("Loader"))
        {
            print("Mission Done");
        }
        else
        {
            print("Mission Failed");
        }
    }
}
