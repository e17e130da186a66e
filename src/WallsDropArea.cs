using UnityEngine;

/// <summary>
/// Reports a drop to Level11, or to Level12 for its walls, once, when the exact object in
/// comparison enters this trigger.
/// </summary>
public class WallsDropArea : MonoBehaviour
{
    public GameObject othergameobject;
    public GameObject comparison;
    public Level11 level;
    public Level12 level12;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetInstanceID() == comparison.GetInstanceID())
        {
            // Collider and object are disabled so the same pillar cannot be placed twice.
            Destroy(GetComponent<BoxCollider>());
            if (level) level.Objective4(comparison);
            if (level12) level12.Objective4(comparison);
            gameObject.SetActive(false);
        }
    }
}
