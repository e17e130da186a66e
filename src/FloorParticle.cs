/*
 * Grows tagged floor pieces hit by particles. It shows the hit object's renderer, then stretches
 * its parent on y up to maxscale once; the rename marks the piece as done.
 */
using DG.Tweening;
using UnityEngine;

public class FloorParticle : MonoBehaviour
{
    public Level9 level;
    /// <summary>
    /// These fields hide the inherited tag and name, so the checks below compare against inspector
    /// values, not this object's own.
    /// </summary>
    public string tag, name;
    public Vector3 scale;
    public float maxscale = 0.5f;

    [Range(0.1f, 10f)] public float speed = 0.1f;

    private void OnParticleCollision(GameObject other)
    {
        if (other.CompareTag(tag))
        {
            if (other.GetComponent<MeshRenderer>().enabled == false)
            {
                other.GetComponent<MeshRenderer>().enabled = true;
            }
            if (other.transform.parent.transform.localScale.y < maxscale && other.name != name)
            {
                // Duration equals the target, so a maxscale of 0.5 grows the parent over 0.5 s.
                other.transform.parent.transform.DOScaleY(maxscale, maxscale);
                other.name = name;
            }
        }
    }
}
