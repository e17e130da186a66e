using UnityEngine;

/// <summary>
/// Reports a drop to Level11 once, when the exact object in comparison enters this trigger.
/// </summary>
public class WallsDropArea : MonoBehaviour
{
    public GameObject othergameobject;
    public GameObject comparison;
    public Level11 level;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetInstanceID() == comparison.GetInstanceID())
        {
            // Collider and object are disabled so the same pillar cannot be placed twice.
            Destroy(GetComponent<BoxCollider>());
            level.Objective4(comparison);
            gameObject.SetActive(false);
        }
    }
}
