/*
 * Lets the player switch vehicles by pressing and holding on one. A press on a Vehicle-layer
 * object that isn't the camera's current target fades in a fill indicator. A hold on that same
 * object swaps the car and shows a tick, and releasing drains and fades the indicator. The pressed
 * object and whether the press began over UI are kept in fields so the hold handler can check
 * them.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean.Touch;
using DG.Tweening;
using UnityStandardAssets.Cameras;

public class CameraTouch : MonoBehaviour {

	public Image imgchange;
	public Sprite tick;
	public Sprite cross;
	public Sprite none;
	public FreeLookCam cam;
	public GameObject CarControls;
	public AudioSource audio;
	Vector2 position;
	bool ongui;
	bool touchvehicle = false;
	/// <summary>
	/// Object hit by the last press whose ray hit anything; a press that misses leaves the previous
	/// value here.
	/// </summary>
	GameObject touched;

	public void OnEnable()
	{
		// Hook into the OnFingerDown event
		LeanTouch.OnFingerDown += OnFingerDown;
		// All three handlers are removed together in OnDisable, so they are never called on a
		// disabled component.
		LeanTouch.OnFingerUp += OnFingerUp;
		LeanTouch.OnFingerHeldDown += OnFingerHeldDown;
	}

	// This unsubscribes the events when this component is disabled just to keep things clean
	public void OnDisable()
	{
		// Unhook from the OnFingerDown event
		LeanTouch.OnFingerDown -= OnFingerDown;
		LeanTouch.OnFingerUp -= OnFingerUp;
		LeanTouch.OnFingerHeldDown -= OnFingerHeldDown;
	}

	// Use this for initialization
	public void Start () {
		position = new Vector2();
	}

	private void OnFingerDown(LeanFinger finger)
	{
		ongui = finger.StartedOverGui;

		Ray ray = finger.GetRay (Camera.main);
		RaycastHit hit;
		Physics.Raycast (ray, out hit);
		Debug.DrawRay (ray.origin, ray.direction * 10, Color.red);
		if (hit.collider) {
			
			touched = hit.collider.gameObject;
			// Pressing the vehicle the camera already follows does nothing.
			if (touched.CompareTag (cam.Target.tag)) {
				return;
			}

			if(touched.layer != LayerMask.NameToLayer("Vehicle"))
			{
				return;
			}
			if(touched.layer == LayerMask.NameToLayer("Vehicle"))
			{
				touchvehicle = true;
			}
			if (touchvehicle && !ongui ) {
				
				imgchange.GetComponent<CanvasGroup> ().DOFade (1,.2f);
				imgchange.DOFillAmount (1,.5f);
				touchvehicle = false;
			} else {
				imgchange.DOFillAmount (0, 0);
			}
			
		}
	}

	private void OnFingerUp(LeanFinger finger)
	{
		// Killing without completing stops the fill where it is, so the drain starts from the
		// current amount.
		imgchange.DOKill(false);
		imgchange.DOFillAmount (0, 0.25f);
		imgchange.GetComponent<CanvasGroup> ().DOFade (0,.2f).OnComplete(()=>{

			// The icon is reset only after the fade ends, so it stays visible while the group
			// fades out.
			imgchange.transform.GetChild(0).GetComponent<Image>().sprite = none;

		});
	}

	private void OnFingerHeldDown (LeanFinger finger)
	{
		// A press that started over UI never swaps, even if the finger later leaves the UI.
		if (finger.HeldDown && !finger.IsOverGui && !ongui) {

			ongui = finger.IsOverGui;
			Ray ray = finger.GetRay (Camera.main);
			RaycastHit hit;
			Physics.Raycast (ray, out hit);

			// The hold must hit the same object as the press, and that object needs a Touch
			// component on itself or a parent.
			if (hit.collider && hit.collider.GetComponentInParent<Touch>() && touched == hit.collider.gameObject	) {
				imgchange.transform.GetChild (0).GetComponent<Image> ().sprite = tick;
				hit.collider.GetComponentInParent<Touch> ().ChangeCar ();
				audio.Play ();
				if (!CarControls.activeInHierarchy) {
					CarControls.SetActive (true);
				}
				// Crane vehicles hide the car controls again right after they were shown.
				if (hit.collider.CompareTag ("Crane")) {
					CarControls.SetActive (false);
				}
			} else {
				imgchange.transform.GetChild (0).GetComponent<Image> ().sprite = cross;
			}
		
		}
	}
}
