// Small working replacement for the Lean Touch package: fingers put down, held and lifted at a
// screen point raise the finger events. The host puts a finger down and lifts it, as a player
// would; a LeanTouch component in the scene raises the hold once the finger has stayed down for
// HoldTime seconds.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public Vector2 ScreenPosition;
        public bool StartedOverGui;
        // Whether the finger is over the UI now.
        public bool IsOverGui;
        public bool HeldDown;
        internal float age;

        public Ray GetRay(Camera camera) => camera.ScreenPointToRay(ScreenPosition);
    }

    public class LeanTouch : MonoBehaviour
    {
        public static event Action<LeanFinger> OnFingerDown, OnFingerUp, OnFingerHeldDown;
        static readonly List<LeanFinger> fingers = new List<LeanFinger>();
        public float HoldTime = 0.5f;

        public static LeanFinger PutDown(Vector2 screenPosition, bool overGui = false)
        {
            var finger = new LeanFinger { ScreenPosition = screenPosition, StartedOverGui = overGui, IsOverGui = overGui };
            fingers.Add(finger);
            OnFingerDown?.Invoke(finger);
            return finger;
        }

        public static void Lift(LeanFinger finger)
        {
            fingers.Remove(finger);
            OnFingerUp?.Invoke(finger);
        }

        void Update()
        {
            foreach (var finger in fingers.ToArray())
            {
                finger.age += Time.unscaledDeltaTime;
                if (finger.HeldDown || finger.age < HoldTime) continue;
                finger.HeldDown = true;
                OnFingerHeldDown?.Invoke(finger);
            }
        }

        internal static void Clear()
        {
            fingers.Clear();
            OnFingerDown = OnFingerUp = OnFingerHeldDown = null;
        }
    }
}
