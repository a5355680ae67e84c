// Stand-in for Unity's UI package (UnityEngine.UI), written for this project. Graphics keep their
// state; there is no canvas rendering and no layout engine.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

public enum CanvasUpdate { PostLayout = 2 }

public class Graphic : UIBehaviour
{
    public Color color = Color.white;
    public RectTransform rectTransform => transform as RectTransform;
}

public class Text : Graphic
{
    public string text = "";
    public Font font;
    public int fontSize = 14;
}

public class Image : Graphic
{
    public Sprite sprite;
    Sprite m_OverrideSprite;
    float m_FillAmount = 1f;

    // Reads back the sprite shown: the override if set, else the sprite.
    public Sprite overrideSprite { get => m_OverrideSprite != null ? m_OverrideSprite : sprite; set => m_OverrideSprite = value; }
    public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
}

public class Selectable : UIBehaviour
{
    public bool interactable = true;
}

public class Button : Selectable
{
    public class ButtonClickedEvent : UnityEvent { }
    public ButtonClickedEvent onClick = new ButtonClickedEvent();
}

public class Scrollbar : Selectable
{
    float m_Size = 0.2f;
    public float size { get => m_Size; set => m_Size = Mathf.Clamp01(value); }
}

// Sizes its scrollbar's handle after each frame and rebuild. With no layout engine the
// scrollbar's value does not follow the content.
public class ScrollRect : UIBehaviour
{
    public RectTransform content, viewport;
    public Vector2 velocity;
    [SerializeField] Scrollbar m_HorizontalScrollbar;

    public Scrollbar horizontalScrollbar { get => m_HorizontalScrollbar; set { m_HorizontalScrollbar = value; UpdateScrollbars(); } }

    public void StopMovement() => velocity = Vector2.zero;

    protected virtual void LateUpdate() => UpdateScrollbars();

    public virtual void Rebuild(CanvasUpdate executing)
    {
        if (executing == CanvasUpdate.PostLayout) UpdateScrollbars();
    }

    // Handle size is the visible share of the content (whole when sizes are unknown).
    void UpdateScrollbars()
    {
        if (!m_HorizontalScrollbar) return;
        float view = (viewport != null ? viewport : transform as RectTransform)?.sizeDelta.x ?? 0, all = content?.sizeDelta.x ?? 0;
        m_HorizontalScrollbar.size = view > 0 && all > 0 ? view / all : 1f;
    }
}

public class CanvasScaler : UIBehaviour
{
    public float scaleFactor = 1f;
    public float matchWidthOrHeight;
}

public static class LayoutRebuilder
{
    // There is no layout engine here, so there is nothing to rebuild.
    public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
}
