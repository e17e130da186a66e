/*
 * UnloadLoader tips the trailer with DOTween to (0,90,-40) over 3 s and back over 3 s. At the same
 * time it opens the door to 40° on Z and closes it, showing the sand particles until the door has
 * opened. Separately, FixedUpdate reads the "LoaderBody" axis and tilts the body and the door in
 * opposite directions within minBody and maxBody.
 */
using UnityEngine;
using DG.Tweening;
using ControlFreak2;

public class Loader : MonoBehaviour
{
    [Header("Trailer Controlls")]
    public GameObject trailer;
    public GameObject trailerDoor;
    public GameObject sandParticles;
    public PhysicMaterial maxfriction;
    public float minBody;
    public float maxBody;
    private float angle;
    public int StateBody;
    public Transform body;
    public Transform door;
    private Vector3 vec;

    public void UnloadLoader()
    {
        print("Doing");
        sandParticles.SetActive(true);
		trailer.transform.DOLocalRotate(new Vector3(0, 90, -40), 3).OnComplete(() => {
			trailer.transform.DOLocalRotate(new Vector3(0, 90, 0), 3);

		}).SetUpdate(true);

		trailerDoor.transform.DOLocalRotate(new Vector3(0, 0, 40), 3).OnComplete(() => {
			trailerDoor.transform.DOLocalRotate(new Vector3(0, 0, 0), 3);
			// The particles turn off when the door reaches 40°, as its closing tween starts.
			sandParticles.SetActive(false);
		});

	}

    // Start is called before the first frame update
    void Start()
    {
        vec = new Vector3(0, 0, .4f);
    }

    void FixedUpdate()
    {
        StateBody = (int)ControlFreak2.CF2Input.GetAxis("LoaderBody");

        switch (StateBody)
        {
            // Axis 0, meaning no input, raises the body 0.4° per step toward maxBody; axis 1
            // lowers it, and -1 matches neither case.
            case 0:
                angle = body.transform.localEulerAngles.z;
                angle = (angle > 180) ? angle - 360 : angle;

                if (angle < maxBody)
                {
                    body.localEulerAngles += vec;
                    // The door turns twice as far the other way; each step adds 0.4° to the body's
                    // Z and subtracts 0.8° from the door's Z.
                    door.localEulerAngles -= vec * 2;
                }
                break;
            case 1:
                angle = body.transform.localEulerAngles.z;
                angle = (angle > 180) ? angle - 360 : angle;
                if (angle > minBody)
                {
                    body.localEulerAngles -= vec;
                    door.localEulerAngles += vec * 2;
                }
                break;
        }
    }
}
