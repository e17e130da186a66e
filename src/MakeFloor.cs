/*
 * Finishes a matching floor piece that enters this trigger. It renames the piece finalground,
 * fades it to floorcolor over 1 s and asks Level9 to recount.
 */
using DG.Tweening;
using UnityEngine;
public class MakeFloor : MonoBehaviour
{
    public Level9 level;
    public string objectname;
    public Color32 floorcolor;
    public Material mat;
    private void OnTriggerEnter(Collider other)
    {
        if ((other.name == objectname) && (other.GetComponent<MeshRenderer>().materials[0] != mat))
        {
            other.name = "finalground";
            other.GetComponent<Renderer>().material.DOColor(floorcolor, 1);
            level.Objective4();
        }
    }
}
