/*
 * Moves, scales and rotates the object's local transform using five looping keyframe curves, one
 * per channel. Start builds the curves once. Each frame, Update reads every curve and multiplies
 * it by an int factor. A factor of 0 turns a channel off, 1 uses it as is, and -1 or 2 flips or
 * doubles it. Translation and scaling each run if either of their two factors is nonzero.
 */
using UnityEngine;

public class SineBehaviour : MonoBehaviour {
    AnimationCurve
                    curve_hor,
                    curve_ver,
                    curve_wid,
                    curve_hei,
                    curve_ang;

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

    [Header("Width Sine")]
    public int _is_wid;
    public float
                _period_wid           = 0.5f,
                _period_random_wid    = 1f,
                _magnitude_wid        = 5f,
                _magnitude_random_wid = 5f;

    [Header("Height Sine")]
    public int _is_hei;
    public float
                _period_hei           = 0.5f,
                _period_random_hei    = 1f,
                _magnitude_hei        = 5f,
                _magnitude_random_hei = 5f;

    [Header("Angle Sine")]
    public int _is_ang;
    public float
                _period_ang           = 0.5f,
                _period_random_ang    = 1f,
                _magnitude_ang        = 5f,
                _magnitude_random_ang = 5f;

    void Awake() {
        rt = GetComponent<RectTransform>();
    }

    void Start() {
        // Curves are built once here from the field values at Start. Changing a magnitude or
        // period field later has no effect, because Update only evaluates these stored curves.
        curve_hor = SetUpCurve(_magnitude_hor, _period_hor); //Horizontal Sine
        curve_ver = SetUpCurve(_magnitude_ver, _period_ver); //Vertical Sine

        curve_wid = SetUpCurve(_magnitude_wid, _period_wid); //Width Sine
        curve_hei = SetUpCurve(_magnitude_hei, _period_hei); //Height Sine

        curve_ang = SetUpCurve(_magnitude_ang, _period_ang); //Angle
    }

    void Update() {
        //do the behaviours
        if (_is_hor != 0 || _is_ver != 0) { //Translation
            // This assigns the local position rather than adding to it, so any position placed in
            // the editor is replaced. Example: _is_hor = 1, _is_ver = 0, magnitude 5, period 0.5
            // gives x = 5 at t = 0, x = -5 at t = 0.5, and y = 0 throughout.
            this.transform.localPosition = _is_hor * Vector3.right * curve_hor.Evaluate(Time.time) + _is_ver * Vector3.up * curve_ver.Evaluate(Time.time);
        }
        if (_is_wid != 0 || _is_hei != 0) { //Scaling
            // Scale is 1 plus the curve value. With the default magnitude 5, the width runs from 6
            // down to -4, so the object is mirrored through the lower part of each swing. Z scale
            // stays 1.
            this.transform.localScale = Vector3.one + _is_wid * Vector3.right * curve_wid.Evaluate(Time.time) + _is_hei * Vector3.up * curve_hei.Evaluate(Time.time);
        }
        if (_is_ang != 0) { //angleing
            // The whole euler rotation is replaced, so the X and Y angles are forced to 0.
            this.transform.localEulerAngles = _is_ang * Vector3.forward * curve_ang.Evaluate(Time.time); //Angle
        }
    }

    /// <summary>
    /// Places three keys with flat tangents: +magnitude at time 0, -magnitude at period, and
    /// +magnitude at 2×period. PingPong repeats this in both directions. One full swing therefore
    /// lasts 2×period (1 second with the defaults), and the shape is eased rather than an exact
    /// sine. A zero period puts all three keys at time 0.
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
    /// Unlike the curves, this is an exact sine whose full cycle is _period. At t = _period/4 it
    /// returns _magnitude. A zero _period divides by zero.
    /// </summary>
    float Sine(float _magnitude, float _period) {
        return _magnitude * Mathf.Sin(2f * Mathf.PI * Time.time / _period);
    }
}
