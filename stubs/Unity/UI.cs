// Stand-in for the Unity engine's UI and event types (not part of this project): they hold their
// values and nothing is drawn; layout calls do nothing.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        Material m;
        public Color color = new Color(1, 1, 1);
        public bool raycastTarget = true;
        /// <summary>
        /// Each Graphic gets a new Material of its own on first read, unlike Unity, which returns
        /// the shared default material when none is set.
        /// </summary>
        public Material material { get { return m ?? (m = new Material()); } set { m = value; } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 30;
        /// <summary>An estimate: half the font size per Latin character, the full size per other character.</summary>
        public float preferredWidth
        {
            get
            {
                float w = 0;
                foreach (char ch in text) w += ch < 128 ? fontSize / 2f : fontSize;
                return w;
            }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public float value;
    }

    public class ContentSizeFitter : MonoBehaviour
    {
        public enum FitMode { Unconstrained, PreferredSize }
        public FitMode horizontalFit;
        public void SetLayoutHorizontal() { }
        public void SetLayoutVertical() { }
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
