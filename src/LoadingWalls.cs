/*
 * Counts the walls placed in a loading area and snaps each one into place. A wall arriving on the
 * rope, or any Pickable object, is tweened to pos, tagged UnPickable, counted and reported to
 * Level10.Objective4. A placed wall that leaves the area removes itself from the count and becomes
 * Pickable again.
 */
using UnityEngine;
using DG.Tweening;

public class LoadingWalls : MonoBehaviour
{
    public AttachOnCollision_QR2 rope;
    public Level10 level;
    public int walls;
    public Transform pos;
    float mass;
    public GameObject collided;
    public BoxCollider trigger;

    private void OnTriggerEnter(Collider other)
    {
        // The load the rope holds is detached and placed when it enters, whatever its tag.
        if (rope.picked == other.gameObject)
        {
            rope.Detach();
            collided = other.gameObject;
            PlaceWall(collided);
        }
        else if (other.CompareTag("Pickable"))
        {
            // The trigger is off for 2 seconds so a Pickable object is not placed twice while it
            // moves into position.
            trigger.enabled = false;
            PlaceWall(other.gameObject);
            Invoke(nameof(EnableTrigger), 2);
        }
    }
    void PlaceWall(GameObject wall)
    {
        wall.transform.DORotate(pos.eulerAngles, 0.5f).SetDelay(0.01f);
        wall.transform.DOMove(pos.position, 0.6f, false).OnComplete(() =>
        {
            // A Rigidbody is added only when the wall has none, and it takes the rope's mass.
            if (!wall.GetComponent<Rigidbody>())
            {
                wall.gameObject.AddComponent<Rigidbody>();
                wall.GetComponent<Rigidbody>().mass = rope.mass;
                wall.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
            }

            wall.AddComponent<ConstantForce>();
            // A constant push of -200 along the wall's own y axis holds it down once it reaches
            // pos.
            wall.GetComponent<ConstantForce>().relativeForce = new Vector3(0, -200, 0);
        });
        rope.picked = null;
        wall.tag = "UnPickable";
        if (wall.GetComponent<FlashingController>())
        {
            wall.GetComponent<FlashingController>().SetColorOFF();
        }
        walls++;
        level.Objective4();

    }
    public void EnableTrigger()
    {
        trigger.enabled = true;
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("UnPickable"))
        {
            walls--;
            other.tag = "Pickable";
            Destroy(other.GetComponent<ConstantForce>());
            if (other.GetComponent<FlashingController>())
            {
                other.GetComponent<FlashingController>().SetColor(Color.red);
            }
        }
    }
}
