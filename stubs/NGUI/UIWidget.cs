// Stands in for NGUI's UIWidget and UISprite: widgets of an NGUI tree; the scripts set only how a
// sprite keeps its aspect ratio.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    /// <summary>Which side of the widget follows the other when its aspect ratio is kept.</summary>
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
}

public class UISprite : UIWidget { }
