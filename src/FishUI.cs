/*
 * Animates the aim arrow that decides where a fish is cut. Play moves the arrow back and forth
 * along a four-point Bezier curve and turns it to face lookAt on every update. Hide parks the
 * whole UI at x = 1000 and cancels the arrow tween. Reset restores the stored base position and
 * puts the arrow back on the curve's first point.
 */
using UnityEngine;

public class FishUI : MonoBehaviour
{
    public GameObject arrow;
    public Transform lookAt;

    public float fishTime;

    private LTBezierPath ltPath;
    private Vector3 basePosition;
    private Vector3[] path;

    // Use this for initialization
    void Start()
    {
        basePosition = transform.localPosition;
        path = new Vector3[4];

        // The curve runs from path[0] to path[3], and the middle two points pull it out to x = 3.
        path[0] = new Vector3(-1f, 5.5f, 0f);
        path[1] = new Vector3(3f, -5f, 0f);
        path[2] = new Vector3(3f, 5f, 0f);
        path[3] = new Vector3(-1f, -5.5f, 0f);

        ltPath = new LTBezierPath(path);

        Hide();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The float from LeanTween's update callback is ignored; only the arrow's direction changes.
    /// </summary>
    public void lookAtFish(float _f)
    {
        arrow.transform.up = lookAt.position - arrow.transform.position;
    }

    public void Hide()
    {
        transform.position = Vector3.right * 1000f;
        LeanTween.cancel(arrow);
    }

    public void Reset()
    {
        arrow.transform.localPosition = new Vector3(-1f, 5.5f, 0f);
        transform.localPosition = basePosition;
    }

    public void Play()
    {
        Debug.Log("Fish time " + fishTime);
        LeanTween.moveLocal(arrow, path, fishTime).setOrientToPath(false).setLoopPingPong().setOnUpdate(lookAtFish);
    }
}
