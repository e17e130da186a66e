/*
 * When an object tagged "UnPickable" enters this trigger, the game manager completes the level and
 * the Level10 reference logs the placement.
 */
using UnityEngine;
using DG.Tweening;

public class DropWalls : MonoBehaviour
{
    public GameObject othergameobject;
    public GameObject comparison;
    public Level10 level;
    
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("UnPickable"))
        {
            FindObjectOfType<GameManager>().LevelComplete();
            level.PlacedWall();
        }
    }

}
