// Stand-in for Unity's engine (UnityEngine.Camera), written for this project: an orthographic
// camera mapping screen pixels (Screen.width x Screen.height) to world units around its position.
namespace UnityEngine;

public class Camera : Behaviour
{
    public float orthographicSize = 5f;
    public RenderTexture targetTexture;

    // The enabled camera on an active scene object tagged "MainCamera".
    public static Camera main
    {
        get
        {
            foreach (GameObject go in EngineHost.objects)
            {
                if (!go.InScene || go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                Camera c = go.GetComponent<Camera>();
                if (c != null && c.enabled) return c;
            }
            return null;
        }
    }

    public float aspect => (float)Screen.width / Screen.height;

    public Vector3 ScreenToWorldPoint(Vector3 v)
    {
        Vector3 p = transform.position;
        return new Vector3(p.x + (v.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
                           p.y + (v.y / Screen.height - 0.5f) * 2f * orthographicSize,
                           p.z + v.z);
    }

    public Vector3 WorldToScreenPoint(Vector3 w)
    {
        Vector3 p = transform.position;
        return new Vector3(((w.x - p.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
                           ((w.y - p.y) / (2f * orthographicSize) + 0.5f) * Screen.height,
                           w.z - p.z);
    }

    // Nothing is drawn here: a camera with a target texture leaves it blank (white).
    public void Render()
    {
        targetTexture?.Fill(255, 255, 255, 255);
    }
}
