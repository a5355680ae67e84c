using UnityEngine;

/// <summary>
/// Rocks the object's local Z angle back and forth. Magnitude and period each get one random offset
/// at Start, so several copies swing out of step. With the defaults the swing lands between 3 and 7
/// degrees. The period offset is never negative, so the period never shrinks to zero.
/// </summary>
public class SineAngle : MonoBehaviour {
    AnimationCurve curve_ang;
    [Header("Angle Sine")]
    public float
                _period_ang        = 0.5f;
    public float
                _period_random_ang = 1f;
    public float
                _magnitude_ang        = 5f;
    public float
                _magnitude_random_ang = 2f;

    public bool isWorking = true;

    void Start() {
        curve_ang = SetUpCurve(_magnitude_ang + UnityEngine.Random.Range(-_magnitude_random_ang, _magnitude_random_ang), _period_ang + UnityEngine.Random.Range(0f, _period_random_ang)); //Angle
    }
    void Update() {
        if (isWorking) {
            // The angle is replaced every frame, so any other rotation on X or Y is reset to zero.
            this.transform.localEulerAngles = Vector3.forward * curve_ang.Evaluate(Time.time); //Angle
        }
    }
    /// <summary>
    /// Keys +m at 0, −m at period and +m at 2×period, with flat tangents, so one full swing lasts
    /// 2×period. Example: period 0.5 and magnitude 5 give 5° at 0 s, −5° at 0.5 s and 5° again at 1
    /// s.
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
}
