/*
 * Finishes a floor piece when a matching object enters. It renames the piece finalground, swaps in
 * mat and asks Level8 to check whether any unfinished names remain.
 */
using UnityEngine;

public class Roller : MonoBehaviour
{
    public Level8 level8;
    public string objectname;
    public Color32 floorcolor;
    public Material mat;
    private void OnTriggerEnter(Collider other)
    {
        if ((other.name == objectname) && (other.GetComponent<MeshRenderer>().materials[0] != mat))
        {
            other.name = "finalground";
            other.GetComponent<Renderer>().material = mat;
            level8.Objective4();
        }
    }
}
