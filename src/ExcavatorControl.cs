/*
 * Each physics step keeps the projector on pos, reads four ControlFreak2 axes and rotates four
 * joints within signed-degree limits. The body turns about local Y by 0.4°, lBow and arm about
 * local Z by 0.3°, and the hand about Z by 1° per step. PickObject and DropObject move pickObject
 * between the hand and pickParent. Picking turns off the hand's box collider and removes the
 * object's Rigidbody so it rides on handObj at objPosition. Dropping reparents it, gives it a new
 * Rigidbody and turns the hand collider back on 5 s later through EnableCollider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using ControlFreak2;


public class ExcavatorControl : MonoBehaviour
{
    [Header("Basic Excvator Controlls")]
    public Transform body;
    public Transform lBow;
    public Transform arm;
    public Transform hand;
    public float minBody;
    public float maxBody;
    public float minLBow;
    public float maxLBow;
    public float minArm;
    public float maxArm;
    public float minHand;
    public float maxHand;
    public int StateBody;
    public int StateLBow;
    public int StateArm;
    public int StateHand;
    [Header("Sounds Settings")]
    public AudioClip bodyClip;
    public AudioSource audBody;
    private float angle;

    [Header("Hand Controlls")]
    public GameObject handObj;
    public Transform objPosition;
    public Transform pickParent;
    public GameObject pickObject;
    public Transform projector;
    public Transform pos;
    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "PickAble" && handObj.gameObject.tag == "Hand")
        {
        }
    }

    //Pickup Function Code
    void PickObject()
    {
        
           // The hand's box collider stays off until EnableCollider runs, 5 s after a drop.
           hand.GetComponent<BoxCollider>().enabled = false;
            // Without a Rigidbody, physics no longer moves the object, so it follows handObj's
            // transform.
            Destroy(pickObject.GetComponent<Rigidbody>());
         pickObject.transform.parent = handObj.transform;
        // It is parented first and then snapped to objPosition's world position, keeping its
        // current rotation.
        pickObject.transform.position = objPosition.transform.position;
    }

    //Drop Function Code
    void DropObject()
    {
        pickObject.transform.parent = pickParent.transform;
        // The new Rigidbody has default settings, because the removed one's mass is not kept.
        pickObject.AddComponent<Rigidbody>();
        StartCoroutine(EnableCollider());
       
    }

    IEnumerator EnableCollider()
    {
        yield return new WaitForSeconds(5f);
        hand.GetComponent<BoxCollider>().enabled = true;
    }

    void FixedUpdate()
    {
        // Only the world position is copied; the projector's rotation is left as it is.
        projector.position = pos.position;
        // Truncating to int means each joint moves only when its axis is exactly 1 or -1.
        StateBody = (int)ControlFreak2.CF2Input.GetAxis("ExcvatorBody");
        StateLBow = (int)ControlFreak2.CF2Input.GetAxis("ExcvatorArm");
        StateArm = (int)ControlFreak2.CF2Input.GetAxis("ExcvatorForeArm");
        StateHand = (int)ControlFreak2.CF2Input.GetAxis("ExcvatorHand");

        switch (StateBody)
        {
            case 1:
                angle = body.transform.localEulerAngles.y;
                // This maps 0–360 to -180–180; for example, 300 becomes -60 and is compared with
                // minBody and maxBody.
                angle = (angle > 180) ? angle - 360 : angle;

                if (angle < maxBody)
                {
                    // At Unity's default 0.02 s fixed step, this is 20° per second for the body
                    // and 15° per second for lBow and arm.
                    body.localEulerAngles += new Vector3(0, 0.4f, 0);
                }
                break;
            case -1:
                angle = body.transform.localEulerAngles.y;
                angle = (angle > 180) ? angle - 360 : angle;
                if (angle > minBody)
                {
                    body.localEulerAngles -= new Vector3(0, 0.4f, 0);
                }
                break;
        }
        switch (StateLBow)
        {
            case 1:
                angle = lBow.transform.localEulerAngles.z;
                angle = (angle > 180) ? angle - 360 : angle;

                if (angle < maxLBow)
                {
                    lBow.localEulerAngles += new Vector3(0, 0, 0.3f);
                }
                break;
            case -1:
                angle = lBow.transform.localEulerAngles.z;
                angle = (angle > 180) ? angle - 360 : angle;
                if (angle > minLBow)
                {
                    lBow.localEulerAngles -= new Vector3(0, 0, 0.3f);
                }
                break;
        }
        switch (StateArm)
        {
            case 1:
                angle = arm.transform.localEulerAngles.z;
                angle = (angle > 180) ? angle - 360 : angle;

                if (angle < maxArm)
                {
                    arm.localEulerAngles += new Vector3(0, 0, 0.3f);
                }
                break;
            case -1:
                angle = arm.transform.localEulerAngles.z;
                angle = (angle > 180) ? angle - 360 : angle;
                if (angle > minArm)
                {
                    arm.localEulerAngles -= new Vector3(0, 0, 0.3f);
                }
                break;
        }
        switch (StateHand)
        {
            case 1:
                angle = hand.transform.localEulerAngles.z;
                angle = (angle > 180) ? angle - 360 : angle;

                // The check comes before the 1° step, so the hand can pass maxHand by up to 1°;
                // with a max of 45, an angle of 44.5 ends at 45.5.
                if (angle < maxHand)
                {
                    hand.localEulerAngles += new Vector3(0, 0, 1f);
                }
                break;
            case -1:
                angle = hand.transform.localEulerAngles.z;
                angle = (angle > 180) ? angle - 360 : angle;
                if (angle > minHand)
                {
                    hand.localEulerAngles -= new Vector3(0, 0, 1f);
                }
                break;
        }
    }
}
