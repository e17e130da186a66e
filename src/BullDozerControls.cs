/*
 * Each physics step reads two ControlFreak2 axes and tilts the arm and hand about their local X
 * axis by 0.3 degrees, keeping each within its min/max pair of signed angles. The arm's directions
 * are swapped relative to the hand: an arm axis of -1 raises the angle toward maxArm, while a hand
 * axis of 1 raises it toward maxHand.
 */
using UnityEngine;
using DG.Tweening;
using ControlFreak2;

public class BullDozerControls : MonoBehaviour
{

    public Transform arm;
    public Transform hand;
    public float minArm;
    public float maxArm;
    public float minHand;
    public float maxHand;
    public int StateArm;
    public int StateHand;
    [Header("Sounds Settings")]
    public AudioClip bodyClip;
    public AudioSource audBody;
    private float angle;

    // Start is called before the first frame update
    void Start()
    {
    }

    void FixedUpdate()
    {
        // The cast truncates toward zero, so only full deflection moves a joint; an axis of 0.9
        // becomes 0.
        StateArm = (int)ControlFreak2.CF2Input.GetAxis("BulldozerArm");
        StateHand = (int)ControlFreak2.CF2Input.GetAxis("BulldozerHand");

        switch (StateArm)
        {
            case -1:
                angle = arm.transform.localEulerAngles.x;
                // Unity reports 0–360, so 350 becomes -10, which lets the limits be negative.
                angle = (angle > 180) ? angle - 360 : angle;

                if (angle < maxArm)
                {
                    // The limit is checked before the step, so with maxArm 30 an angle of 29.9
                    // ends at 30.2.
                    arm.localEulerAngles += new Vector3(0.3f, 0, 0);
                }
                break;
            case 1:
                angle = arm.transform.localEulerAngles.x;
                angle = (angle > 180) ? angle - 360 : angle;
                if (angle > minArm)
                {
                    arm.localEulerAngles -= new Vector3(0.3f, 0, 0);
                }
                break;
        }
        switch (StateHand)
        {
            case 1:
                angle = hand.transform.localEulerAngles.x;
                angle = (angle > 180) ? angle - 360 : angle;

                if (angle < maxHand)
                {
                    hand.localEulerAngles += new Vector3(0.3f, 0, 0);
                }
                break;
            case -1:
                angle = hand.transform.localEulerAngles.x;
                angle = (angle > 180) ? angle - 360 : angle;
                if (angle > minHand)
                {
                    hand.localEulerAngles -= new Vector3(0.3f, 0, 0);
                }
                break;
        }    
    }
}
