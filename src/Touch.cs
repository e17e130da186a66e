/*
 * Makes this object a selectable vehicle. Start copies this object's tag onto its whole hierarchy.
 * ChangeCar stops and locks every listed vehicle and the crane, then hands control to this object,
 * as the crane when tagged "Crane" or otherwise as an RCC car with its engine running. It then
 * points the FreeLookCam at camfollow with this object's distance and minimum tilt. Each entry in
 * vehicles needs a Touch component, since ChangeCar reads its controls and outline.
 */
using UnityEngine;
using UnityStandardAssets.Cameras;

public class Touch : MonoBehaviour
{
    public RCC_CarControllerV3[] vehicles;
    public GameObject controls;
    public GameObject outline;
    public FreeLookCam cam;
    public Vector3 veczero;
    public CraneControl_QR2 crane;
    public Transform camfollow;
    public float distance = 8;
    public float mintilt = 18;

    // Start is called before the first frame update
    public void Start()
    {
        // With no follow target set, the camera follows this object itself.
        if (!camfollow)
        {
            camfollow = transform;
        }
        veczero = Vector3.zero;
        foreach (Transform t in transform)
        {
            t.gameObject.tag = gameObject.tag;
        }
        // The recursion covers the root and every nested child, so colliders at any depth carry
        // the tag.
        AddTagRecursively(transform, gameObject.tag);
    }

    void AddTagRecursively(Transform trans, string tag)
    {
        trans.gameObject.tag = tag;
        if (trans.childCount > 0)
        {
            foreach (Transform t in trans)
            {
                AddTagRecursively(t, tag);
            }
        }
    }

    public void ChangeCar()
    {
        for (int i = 0; i < vehicles.Length; i++)
        {
            if (vehicles[i].GetComponent<Touch>().controls)
            {
                vehicles[i].GetComponent<Touch>().controls.SetActive(false);
            }
            if (vehicles[i].engineRunning)
            {
                vehicles[i].KillOrStartEngine();
            }
            // Deselected vehicles are halted at once instead of rolling on.
            vehicles[i].GetComponent<Rigidbody>().velocity = veczero;
            vehicles[i].canControl = false;
            if (vehicles[i].GetComponent<Touch>().outline)
            {
                vehicles[i].GetComponent<Touch>().outline.SetActive(true);
            }
        }
        if (crane)
        {
            crane.enable = false;
            crane.GetComponent<Touch>().controls.SetActive(false);
        }
        if (gameObject.tag == "Crane")
        {
            // This uses this object's CraneControl_QR2, but the controls come from the crane
            // field's Touch, so crane must be set whenever the tag is "Crane".
            GetComponent<CraneControl_QR2>().enable = true;
            crane.GetComponent<Touch>().controls.SetActive(true);
        }
        else
        {
            GetComponent<RCC_CarControllerV3>().canControl = true;
            if (!GetComponent<RCC_CarControllerV3>().engineRunning)
            {
                GetComponent<RCC_CarControllerV3>().KillOrStartEngine();
            }
            // The selected car gets a fixed drag of 0.05.
            GetComponent<Rigidbody>().drag = 0.05f;

        }
        if (controls)
        {
            controls.SetActive(true);
        }
        cam.SetTarget(camfollow);
        // Each vehicle sets how close the camera may get, taken from its own distance value.
        cam.GetComponent<ProtectCameraFromWallClip>().closestDistance = distance;
        cam.m_TiltMin = mintilt;
        // The loop showed the outline on every listed vehicle, so the selected one hides its own
        // again.
        outline.SetActive(false);
        print("in car");
    }

}
