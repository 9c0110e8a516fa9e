// Stand-in for the Unity engine's UI, so the game's scripts run here: graphics, slider, grid layout
// and the raycaster that finds the graphics under a screen point.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;

        internal bool Contains(Vector2 point)
        {
            Vector3 scale = transform.lossyScale;
            Vector2 size = rectTransform.sizeDelta;
            Vector3 center = transform.position;
            return System.Math.Abs(point.x - center.x) <= System.Math.Abs(size.x * scale.x) / 2
                && System.Math.Abs(point.y - center.y) <= System.Math.Abs(size.y * scale.y) / 2;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
    }

    public class Slider : Behaviour
    {
        float current, min, max = 1f;

        public float minValue { get => min; set { min = value; this.value = current; } }
        public float maxValue { get => max; set { max = value; this.value = current; } }
        public float value { get => current; set => current = Mathf.Clamp(value, min, max); }
    }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 spacing { get; set; }
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public int constraintCount { get; set; }
    }

    public class GraphicRaycaster : Behaviour
    {
        /// <summary>Adds the raycast-target graphics of this canvas under the point, the one drawn
        /// last first.</summary>
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (!isActiveAndEnabled || !canvas || !canvas.isActiveAndEnabled) return;
            var drawn = new List<Graphic>();
            Collect(transform, eventData.position, drawn);
            for (int i = drawn.Count - 1; i >= 0; i--)
                resultAppendList.Add(new RaycastResult { gameObject = drawn[i].gameObject });
        }

        static void Collect(Transform t, Vector2 point, List<Graphic> drawn)
        {
            if (!t.gameObject.activeInHierarchy) return;
            foreach (Graphic g in t.GetComponents<Graphic>())
                if (g.isActiveAndEnabled && g.raycastTarget && g.Contains(point)) drawn.Add(g);
            foreach (Transform child in t) Collect(child, point, drawn);
        }
    }
}
