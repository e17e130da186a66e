/*
 * Picks up an object whose tag matches tagToAttach when it enters this object's trigger while
 * nothing is held. On pickup the object is parented here and loses its Rigidbody, its mass moves
 * onto the rope end's Rigidbody, and the drop button is shown. The drop button calls Detach, which
 * reverses these steps and restores the tag after 0.25 s so the object can be picked again. Picked
 * is static, so while any instance holds an object, no instance picks another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class AttachOnCollision_QR2 : MonoBehaviour
{
    public GameObject btnDrop;
    public GameObject AttachObjectPosition;
    public GameObject ropend;
    private GameObject placeBase;
    public static bool Picked;
    public AudioClip attachSound;
    public string tagToAttach;
    GameManager GM;
    public Vector3 specialTransform;
    public GameObject collider;
    public GameObject picked;
    public float mass;
    float ropemass;

    void Start()
    {
        Picked = false;
        GM = FindObjectOfType<GameManager>();
        // Clearing the listeners first leaves Detach as the only click handler, so the Start of
        // the last instance to run decides which one the button drops.
        btnDrop.GetComponent<Button>().onClick.RemoveAllListeners();
        btnDrop.GetComponent<Button>().onClick.AddListener(Detach);
        // The rope end's own mass is saved before any pickup so Detach can put it back.
        ropemass = ropend.GetComponent<Rigidbody>().mass;
    }

    public void Detach()
    {
        // Picked must hold an object here, which happens only after a pickup.
        picked.transform.SetParent(AttachObjectPosition.transform); 
        picked.AddComponent<Rigidbody>();
        picked.GetComponent<Rigidbody>().mass = mass;
        picked.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
        ropend.GetComponent<Rigidbody>().mass = ropemass;
        btnDrop.SetActive(false);
        Picked = false;
        // Until EnableBoxCollider runs, the dropped object stays "Untagged", so OnTriggerEnter
        // ignores it.
        Invoke("EnableBoxCollider", 0.25f);
    }

    public void EnableBoxCollider()
    {
        if (picked)
        {
            picked.tag = tagToAttach;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == tagToAttach && !Picked)
        {
            print("Pick");
            picked = col.gameObject;
            if (picked.GetComponent<Rigidbody>())
            {
                mass = picked.GetComponent<Rigidbody>().mass;
                // The rope end carries the load's mass while the load itself has no Rigidbody.
                ropend.GetComponent<Rigidbody>().mass = mass;
                Destroy(picked.GetComponent<Rigidbody>());
            }
            if (picked.GetComponent<FlashingController>())
            {
                picked.GetComponent<FlashingController>().SetColorFlashOFF();
                picked.GetComponent<FlashingController>().SetColor(Color.green);
            }
            Picked = true;
            picked.transform.parent = transform;
            btnDrop.SetActive(true);
            // Retagging stops this and other triggers from matching the held object.
            picked.tag = "Untagged";
        }

    }

    IEnumerator make_PickAgain()
    {
        yield return new WaitForSeconds(2f);
        Picked = false;
        if (placeBase.GetComponent<Rigidbody>())
        {
            Destroy(placeBase.GetComponent<Rigidbody>());
        }
    }
}
