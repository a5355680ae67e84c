// Stand-in for Unity's engine CanvasGroup, written for this project: it keeps
// state only (EngineHost.Click honours a CanvasGroup that is not interactable or blocks no raycasts).
namespace UnityEngine;

public class CanvasGroup : Behaviour
{
    float m_Alpha = 1f;
    public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
    public bool interactable = true, blocksRaycasts = true;
}
