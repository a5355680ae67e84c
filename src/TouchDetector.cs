/*
 * A component whose Start and Update hooks have empty bodies.
 */
using UnityEngine;

public class TouchDetector : MonoBehaviour {
    void Start() {
    }

    void Update() {
    }
}
