/*
 * Controls a mixer vehicle from three UI buttons. On raises body3 into place with DOTween; when
 * that finishes, body2 starts spinning each frame and the unload button appears, and off reverses
 * all of this and resets the unload state. Unload toggles StateBody, which FixedUpdate uses to
 * tilt body around z between minBody and maxBody by 0.4 degrees per physics step, raising the
 * particle cap while it tilts one way and lowering it while it tilts back.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class Mixture : MonoBehaviour
{
    [Header("Mixture Controlls")]
    public float speed = 10;
    public Transform body,body2,body3;
    public Button onbtn, offbtn, unloadbtn;
    public ParticleSystem particle;
    public float minBody, maxBody;
    float angle;
    Vector3 vec;
    public GameObject unload;
    public bool on;
    public int StateBody;
    bool moveRight;
    private void Start()
    {
        vec = new Vector3(0,0, 0.4f);
        // Listeners are cleared first so only the handlers added below remain on each button.
        onbtn.onClick.RemoveAllListeners();
        offbtn.onClick.RemoveAllListeners();
        unloadbtn.onClick.RemoveAllListeners();

        onbtn.onClick.AddListener(On);
        offbtn.onClick.AddListener(off);
        unloadbtn.onClick.AddListener(Unload);

        // Starts in the off state, with the off and unload buttons hidden.
        off();

        particle.maxParticles = 0;
        
    }
    private void Update()
    {
        if (on)
        {
             body2.Rotate( Vector3.right * Time.deltaTime * speed);
        }       
    }
    private void FixedUpdate()
    {
        switch (StateBody)
        {
            case 0:
                angle = body.transform.localEulerAngles.z;
                // Euler z reads 0 to 360, so values above 180 are mapped to negative ones to allow
                // signed limits; for example, 350 becomes -10.
                angle = (angle > 180) ? angle - 360 : angle;
                if (angle < maxBody)
                {
                    body.localEulerAngles += vec;
                    if (particle.maxParticles > 0)
                    {
                        particle.maxParticles -= 1;
                    }                   
                }
                break;
            case 1:
                angle = body.transform.localEulerAngles.z;
                angle = (angle > 180) ? angle - 360 : angle;
                if (angle > minBody)
                {
                    body.localEulerAngles -= vec;
                    // The cap grows by one per step while it is at most 100, so it can end at 101.
                    if (particle.maxParticles <= 100)
                    {
                        particle.maxParticles += 1;
                    }
                }
                break;
        }
    }
    public void On()
    {
        offbtn.gameObject.SetActive(true);
        onbtn.gameObject.SetActive(false);
        body3.transform.DOLocalMove(new Vector3(0.05f, 1.52f, -0.37f), 1, false);
        body3.transform.DOLocalRotate(new Vector3(0, 90, 7), 1).SetEase(Ease.Unset).OnComplete(() => {on = true; unloadbtn.gameObject.SetActive(true);});
    }
    public void off()
    {
        on = false;
        StateBody = 0;
        body3.transform.DOLocalRotate(new Vector3(0, 90, 90), 1).SetEase(Ease.Unset);
        body3.transform.DOLocalMove(new Vector3(0.05f, 0.8f, -1.2f), 1, false);
        onbtn.gameObject.SetActive(true);
        offbtn.gameObject.SetActive(false);
        unloadbtn.gameObject.SetActive(false);
    }
    public void Unload()
    {
        if (StateBody == 0)
            StateBody = 1;
        else
            StateBody = 0;
    }

}
