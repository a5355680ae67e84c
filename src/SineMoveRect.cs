/*
 * Moves a UI RectTransform's anchored position horizontally and vertically using two looping
 * keyframe curves built once in Start. Each frame, Update multiplies each curve by an int factor,
 * where 0 turns that axis off.
 */
using UnityEngine;

public class SineMoveRect : MonoBehaviour {
    AnimationCurve
                    curve_hor,
                    curve_ver;

    RectTransform rt;

    [Header("Horizontal Sine")]
    public int _is_hor;
    public float
                _period_hor           = 0.5f,
                _period_random_hor    = 1f,
                _magnitude_hor        = 5f,
                _magnitude_random_hor = 5f;

    [Header("Vertical Sine")]
    public int _is_ver;
    public float
                _period_ver           = 0.5f,
                _period_random_ver    = 1f,
                _magnitude_ver        = 5f,
                _magnitude_random_ver = 5f;

    /// <summary>
    /// Update needs this RectTransform. Without one, rt stays null and Update throws.
    /// </summary>
    void Awake() {
        rt = GetComponent<RectTransform>();
    }

    void Start() {
        curve_hor = SetUpCurve(_magnitude_hor, _period_hor); //Horizontal Sine
        curve_ver = SetUpCurve(_magnitude_ver, _period_ver); //Vertical Sine
    }

    /// <summary>
    /// The curve value is added to the current anchored position every frame instead of being
    /// assigned. Each frame therefore moves the rect by the full curve value, and total travel
    /// grows with the number of frames. Example: with magnitude 5 and _is_hor = 1, the first frame
    /// near t = 0 shifts it about 5 units right.
    /// </summary>
    void Update() {
        //do the behaviours
        rt.anchoredPosition = rt.anchoredPosition + _is_hor * Vector2.right * curve_hor.Evaluate(Time.time) + _is_ver * Vector2.up * curve_ver.Evaluate(Time.time);
    }

    /// <summary>
    /// Uses the same three-key PingPong curve as the other sine components: +m, -m, +m at 0, period
    /// and 2×period.
    /// </summary>
    AnimationCurve SetUpCurve(float _magnitude, float _period) {
        AnimationCurve tmpCurve = new AnimationCurve();
        tmpCurve.AddKey(new Keyframe(0f, //Time
                                     1f * _magnitude, //Offset
                                     0.0f,
                                     0.0f));
        tmpCurve.AddKey(new Keyframe(_period, //Time
                                     -1f * _magnitude, //Offset
                                     0.0f,
                                     0.0f));
        tmpCurve.AddKey(new Keyframe(_period * 2, //Time
                                     1f * _magnitude, //Offset
                                     0.0f,
                                     0.0f));
        tmpCurve.preWrapMode  = WrapMode.PingPong;
        tmpCurve.postWrapMode = WrapMode.PingPong;
        return tmpCurve;
    }

    /// <summary>
    /// An exact sine with full cycle _period. A zero period divides by zero.
    /// </summary>
    float Sine(float _magnitude, float _period) {
        return _magnitude * Mathf.Sin(2f * Mathf.PI * Time.time / _period);
    }
}
