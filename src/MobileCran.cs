/*
 * Drives a crane from three input axes on each physics step: it swings the body about its local Y
 * axis within limits, scales the rod along Y within limits, and accumulates a rope extension
 * target. Axis values are cast to int, so only a full deflection of ±1 moves anything, and partial
 * values truncate to 0. The rope object is shown or hidden to match the controls object taken from
 * the Touch component in Start. Rope length is applied as the gap between the target and the
 * rope's current extension.
 */
using UnityEngine;


public class MobileCran : MonoBehaviour
{
	[Header("Basic Excvator Controlls")]
    public Transform body;
    public Transform lBow;

    public float minBody;
    public float maxBody;
    
    public float minLBow;
    public float maxLBow;

    public int StateBody;
	public int StateLBow;
    public int StateRope;
    
    public GameObject cranRod;
    public GameObject rope;

    public float maxrod;
    public float minrod;
    public float currentsize;

    public Transform position;
	[Header("Sounds Settings")]
    public AudioClip bodyClip;
    public AudioSource audBody;


    private float angle;
    private float yAxis;

    private Vector3 rodsize;

    private GameObject controls;



    public string bodycontroll;
    public string RopeTrollycontroll;
    public string ropecontroll;


    public UltimateRope Rope;
	public float RopeExtensionSpeed; // Rope extension speed
	public float RopeShortenSpeed; // Rope shorten speed

    private float m_fRopeExtension;

	void Start ()
	{
        rodsize = cranRod.transform.localScale;
        controls = GetComponent<Touch>().controls;
    }
	
	void FixedUpdate ()
	{
        // Toggles only when the two states differ, so the rope always follows the visibility of
        // the controls.
        if (rope.activeInHierarchy != controls.activeInHierarchy)
        {
            if (controls.activeInHierarchy != true)
            {
                rope.SetActive(false);
            }
            else
            {
                rope.SetActive(true);
            }
        }

        StateBody = (int)ControlFreak2.CF2Input.GetAxis(bodycontroll);
        StateLBow = (int)ControlFreak2.CF2Input.GetAxis(RopeTrollycontroll);
        StateRope = (int)ControlFreak2.CF2Input.GetAxis(ropecontroll);

        rope.transform.position = position.transform.position;

        // The axis is negated, so -1 turns the body positively and +1 turns it negatively.
        switch (-StateBody)
        {
            case 1:
                angle = body.transform.localEulerAngles.y;
                // Euler Y reads from 0 to 360, so values above 180 are made negative to compare
                // against signed limits; for example, 350 becomes -10.
                angle = (angle > 180) ? angle - 360 : angle;
                if (angle < maxBody)
                {
                    // Turns a fixed 0.4 degrees per physics step, and the limit is checked before
                    // the step, so the angle can pass maxBody by up to 0.4.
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
                currentsize = cranRod.transform.localScale.y;

                // The check also runs before the step here, so the scale can exceed maxrod by up
                // to 0.04.
                if (currentsize < maxrod)
                {
                    cranRod.transform.localScale += new Vector3(0, 0.04f, 0);
                }
                break;
            case -1:
                currentsize = cranRod.transform.localScale.y;
                if (currentsize > minrod)
                {
                    cranRod.transform.localScale -= new Vector3(0, 0.04f, 0);
                }
                break;
        }

        switch (StateRope)
		{
			// Extend rope
			case 1:
				m_fRopeExtension += ( Time.deltaTime * RopeExtensionSpeed );				
			break;
			// Shorten rope
			case -1:
				
					m_fRopeExtension -= ( Time.deltaTime * RopeShortenSpeed );
				
			break;
		}

		// Exend rope
		if( Rope != null )
		{
			// Clamping keeps the target between 0 and ExtensibleLength, so holding the input past
			// a limit builds up no extra extension.
			m_fRopeExtension = Mathf.Clamp( m_fRopeExtension, 0.0f, Rope.ExtensibleLength );
			Rope.ExtendRope( UltimateRope.ERopeExtensionMode.LinearExtensionIncrement, m_fRopeExtension - Rope.m_fCurrentExtension );			
        }
	}
}
