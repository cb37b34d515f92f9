// Plain stand-in for Unity's UI (namespaces UnityEngine, UnityEngine.UI and UnityEngine.EventSystems): the rect
// transform, canvas, texts, images, buttons and sliders that the scripts use, and the raycaster and event system
// that the scene holds. Nothing is drawn; a button is pressed by invoking its onClick.
using System;
using UnityEngine.Events;

namespace UnityEngine
{
    // anchoredPosition is the local position: the stand-in has no anchors.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public enum RenderMode { ScreenSpaceCamera }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }

    public class StandaloneInputModule : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class GraphicRaycaster : Behaviour { }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Behaviour
    {
        private float current;

        public float minValue;
        public float maxValue = 1f;

        public float value
        {
            get => current;
            set => current = Math.Clamp(value, minValue, maxValue);
        }
    }
}
