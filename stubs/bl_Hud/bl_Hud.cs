// Stands in for the bl_HUD package's bl_Hud: a screen marker over its object (an icon, and an arrow
// pointing to it when it is off screen), shown or hidden by the game.
using System;
using UnityEngine;

public class bl_Hud : MonoBehaviour
{
    /// <summary>What the marker draws and whether it is hidden.</summary>
    public bl_HudInfo HudInfo = new bl_HudInfo();

    public void Show() { HudInfo.Hide = false; }
    public void Hide() { HudInfo.Hide = true; }
}

[Serializable]
public class bl_HudInfo
{
    /// <summary>The icon drawn over the object.</summary>
    public Texture2D m_Icon;
    /// <summary>True while the marker is not drawn.</summary>
    public bool Hide;
    public bl_HudArrow Arrow = new bl_HudArrow();
}

[Serializable]
public class bl_HudArrow
{
    /// <summary>The arrow drawn at the screen edge toward the object when it is off screen.</summary>
    public Texture2D ArrowIcon;
}
