// Plain stand-in for Unity's UI (UnityEngine.UI) and its events (UnityEngine.Events): nothing is
// drawn; each element keeps the state a player would see.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
        public Color color { get; set; } = Color.white;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public bool interactable { get; set; } = true;
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Slider : Behaviour
    {
        public float value { get; set; }
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1;
    }

    // The text on screen is written to the log as it changes, since nothing is drawn.
    public class Text : Behaviour
    {
        string shown = "";

        public string text
        {
            get => shown;
            set
            {
                shown = value;
                Debug.Log(name + ": " + value);
            }
        }
    }
}
