// Stand-in for Unity's uGUI widgets (UnityEngine.UI) and UnityEngine.Events: plain components
// holding what a screen would draw; Host's player presses a Button through its onClick.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    [RequireComponent(typeof(RectTransform))]
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class CanvasScaler : Behaviour
    {
        public Vector2 referenceResolution;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;

        public Image image { get { return GetComponent<Image>(); } }

        // False while the button or a CanvasGroup on it or above it is not interactable.
        public bool IsInteractable()
        {
            for (GameObject go = gameObject; go != null; go = go.parent)
            {
                CanvasGroup group = go.GetComponent<CanvasGroup>();
                if (group != null && (!group.interactable || !group.blocksRaycasts)) return false;
            }
            return interactable;
        }
    }
}
