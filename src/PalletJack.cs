/*
 * Moves the lifter up or down each physics step from two sources. Held UI buttons set moveUp and
 * moveDown through the pointer methods, and an input axis is read into StateHand.
 */
using UnityEngine;

public class PalletJack : MonoBehaviour
{
    public GameObject lifter;
    bool moveUp, moveDown;
    public int StateHand;
    public Transform hand;
    public float minHand, maxHand;
    float angle;
    public float moveSpeed = 2;
    void FixedUpdate()
    {
         // The axis value is truncated to an int, so only full deflection gives 1 or -1, and
         // partial values give 0.
         StateHand = (int)ControlFreak2.CF2Input.GetAxis("PalletHand");
        if (moveUp)
        {
            print("Lifter y: " + lifter.transform.position.y);
            // Reaching a limit returns from FixedUpdate, which also skips the axis handling below
            // for that step.
            if(lifter.transform.localPosition.y >= 2.20f) { return; }
            lifter.transform.Translate(Vector3.up * Time.deltaTime * moveSpeed);
        }
        if (moveDown)
        {
            print("Lifter y: " + lifter.transform.position.y);
            if (lifter.transform.localPosition.y <= -0.20f) { return; }
            lifter.transform.Translate(Vector3.down * Time.deltaTime * moveSpeed);
        }

        switch (StateHand)
        {
            case 1:
                
               
                // Axis movement stops at maxHand and minHand in local y, not at the button limits.
                if(lifter.transform.localPosition.y >= maxHand) { return; } 

                lifter.transform.Translate(Vector3.up * Time.deltaTime * moveSpeed);
                break;
            case -1:
               
                if(lifter.transform.localPosition.y <= minHand) { return; }

                lifter.transform.Translate(Vector3.down * Time.deltaTime * moveSpeed);
                break;
        }
    }
    public void UpPointerDown()
    {
        moveUp = true;
    }
    public void UpPointerUp()
    {
        moveUp = false;
    }
    public void DownPointerDown()
    {
        moveDown = true;
    }
    public void DownPointerUp()
    {
        moveDown = false;
    }
   
}
