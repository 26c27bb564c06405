// Stand-in for the Unity engine's RectTransform (UnityEngine): a Transform with the anchors, pivot and
// size of a UI element. anchoredPosition is kept as the local x/y position (anchors at the parent's
// pivot), and the rect follows from the parent's rect, the anchors, sizeDelta and the pivot.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
        Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
        Vector2 sizeDeltaValue = new Vector2(100f, 100f);
        Vector2 pivotValue = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin { get { return anchorMinValue; } set { anchorMinValue = value; } }
        public Vector2 anchorMax { get { return anchorMaxValue; } set { anchorMaxValue = value; } }
        public Vector2 sizeDelta { get { return sizeDeltaValue; } set { sizeDeltaValue = value; } }

        public Vector2 anchoredPosition
        {
            get { Vector3 p = localPosition; return new Vector2(p.x, p.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>The lower left corner relative to the lower left anchor.</summary>
        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDeltaValue, pivotValue); }
            set
            {
                Vector2 offset = value - offsetMin;
                sizeDeltaValue -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - pivotValue);
            }
        }

        /// <summary>The upper right corner relative to the upper right anchor.</summary>
        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDeltaValue, Vector2.one - pivotValue); }
            set
            {
                Vector2 offset = value - offsetMax;
                sizeDeltaValue += offset;
                anchoredPosition += Vector2.Scale(offset, pivotValue);
            }
        }

        /// <summary>The rectangle in local space, around the pivot. A root canvas covers the screen.</summary>
        public Rect rect
        {
            get
            {
                Vector2 size = parent is RectTransform || GetComponent<Canvas>() == null
                    ? Vector2.Scale(ParentSize, anchorMaxValue - anchorMinValue) + sizeDeltaValue
                    : new Vector2(Screen.width, Screen.height);
                return new Rect(-pivotValue.x * size.x, -pivotValue.y * size.y, size.x, size.y);
            }
        }

        internal Vector2 ParentSize { get { return parent is RectTransform p ? p.rect.size : Vector2.zero; } }

        /// <summary>Sizes one axis (0 = horizontal, 1 = vertical) to <paramref name="size"/>, keeping the anchors.</summary>
        internal void SetSize(int axis, float size)
        {
            Vector2 d = sizeDeltaValue;
            d[axis] = size - ParentSize[axis] * (anchorMaxValue[axis] - anchorMinValue[axis]);
            sizeDeltaValue = d;
        }

        /// <summary>A UI component needs a RectTransform: a plain Transform is replaced by one, as in Unity.</summary>
        internal static void Require(GameObject go)
        {
            if (!(go.transform is RectTransform)) go.AddComponentSilently(typeof(RectTransform));
        }
    }
}
