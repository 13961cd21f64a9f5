// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): texts,
// images and buttons hold what the game sets; nothing is drawn. The host reads them to print the
// screen, and its tap makes a button the selected object, then runs its onClick.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> persistentCalls = new List<UnityAction>();
        private readonly List<UnityAction> runtimeCalls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            runtimeCalls.Add(call);
        }

        /// <summary>Drops what code added at run time; what the scene wires stays.</summary>
        public void RemoveAllListeners()
        {
            runtimeCalls.Clear();
        }

        /// <summary>A call wired in the scene file, as the editor does it.</summary>
        public void AddPersistentListener(UnityAction call)
        {
            persistentCalls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in persistentCalls.Concat(runtimeCalls).ToList())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : Events.UnityEvent
        {
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        /// <summary>Each scene load brings a new one.</summary>
        public static EventSystem current = new EventSystem();

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }
    }
}
