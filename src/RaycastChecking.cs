/*
 * Each physics step casts a ray from raypos along temp's forward axis and colours the flashing
 * controller by whether the first collider hit has the name stored in name.
 */
using UnityEngine;

public class RaycastChecking : MonoBehaviour
{
    public GameObject raypos;
    public string name;
    public Color setcolorondetect;
    public Color setdefaultcolor;
    public FlashingController controller;
    public AttachOnCollision_QR2 rope;

    RaycastHit hit;
    public Transform temp;

    int mask;
    private void Start()
    {
        // Every layer but "Ignore Raycast", as a bit mask.
        mask = ~(1 << LayerMask.NameToLayer("Ignore Raycast"));
    }
    private void FixedUpdate()
    {
        temp.transform.position = raypos.transform.position;
        Vector3 fwd = temp.transform.TransformDirection(Vector3.forward);
        Debug.DrawRay(temp.transform.position, fwd * 50, Color.green);
        // A miss changes nothing, so the last colour set stays.
        if (Physics.Raycast(temp.transform.position, fwd, out hit, Mathf.Infinity, mask))
        {
            // With a rope assigned, a name match counts only while the rope holds something;
            // without a rope, the name alone decides.
            if(rope && hit.collider.name == name && rope.picked)
            {
                Debug.DrawRay(raypos.transform.position, fwd * 50, Color.red);
                controller.SetColor(setcolorondetect);
            }
            else if(!rope && hit.collider.name == name)
            {
                Debug.DrawRay(raypos.transform.position, fwd * 50, Color.red);
                controller.SetColor(setcolorondetect);
            }
            else
                controller.SetColor(setdefaultcolor);          
            
        }        
    }
}
