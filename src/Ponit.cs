using UnityEngine;

public class Ponit : MonoBehaviour {

    public bool Assigned;
    // Use this for initialization
    void Start () {
        // Reset on start, so Assigned stays false until other code sets it.
        Assigned = false;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
