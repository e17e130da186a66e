// Small working replacements for the vehicle packages: Realistic Car Controller's car
// (RCC_CarControllerV3), whose engine is turned on and off and which takes the player's control
// or not, and the tower crane's control (CraneControl_QR2). Car physics is not simulated.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool engineRunning;
    public bool canControl = true;

    public void KillOrStartEngine() => engineRunning = !engineRunning;
}

public class CraneControl_QR2 : MonoBehaviour
{
    // The crane answers its controls only while enable is on.
    public bool enable;
}
