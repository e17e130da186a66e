/*
 * Reveals hidden floor pieces hit by particles and reports each one to Level8.
 */
using DG.Tweening;
using UnityEngine;
public class Particle : MonoBehaviour
{
    public string objectname;
    public string newname;
    public Level8 leve8;
    private void OnParticleCollision(GameObject other)
    {

        if ((other.name == objectname) && (!other.GetComponent<MeshRenderer>().enabled))
        {
            // The original scale is kept so the piece can grow back from zero over 1 s. Renaming
            // to newname stops it matching objectname again.
            Vector3 scale = other.transform.localScale;
            other.transform.DOScale(0, 0).OnComplete(delegate {
                other.GetComponent<MeshRenderer>().enabled = true;
                other.transform.DOScale(scale, 1);
                other.name = newname;
                leve8.Objective3();
                leve8.CheckFloor();
            });

        }
    }
}
