/*
 * Turns off interactivity of the Button on the same GameObject when Disable is called; the private
 * Enable turns it back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableButtonAfterTap : MonoBehaviour {

    Button button;

	// Use this for initialization
	void Awake () {
        button = GetComponent<Button>();
	}

    void Enable() {
        button.interactable = true;
    }

    public void Disable() {
        button.interactable = false;
    }
}
