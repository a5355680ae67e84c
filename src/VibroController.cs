/*
 * Keeps the vibration button's icon and the canVibrate gate in step with
 * SaveLoad.savedGame.vibroOn, and plays iOS haptics only while that gate is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class VibroController : MonoBehaviour {

	public GameObject button;
	public GameObject replaceButton;
	public Sprite vibroButtonOn;
	public Sprite vibroButtonOff;
	public Image icon;
	/// <summary>
	/// Mirrors the saved setting; ResetIsVibroOn refreshes it.
	/// </summary>
	bool canVibrate = true;

	// Use this for initialization
	void Start () {

		// The main button starts hidden behind its replacement until TurnButtonOn is called.
		TurnButtonOff ();
		ResetIsVibroOn ();

	}

	public void SetStartVibro(){
		ResetIsVibroOn ();
	}

	private void ResetIsVibroOn(){

		if (SaveLoad.savedGame.vibroOn) {
			//Turn on vibration
			canVibrate = true;
			// Turning vibration on plays a success haptic as feedback. This also happens on Start
			// when the saved setting is on.
			VibrateSuccess ();
			icon.sprite = vibroButtonOn;
			Debug.Log ("Is Vibro On = " + SaveLoad.savedGame.vibroOn);
		} else {
			//Turn off vibration
			canVibrate = false;
			icon.sprite = vibroButtonOff;
			Debug.Log ("Is Vibro On = " + SaveLoad.savedGame.vibroOn);
		}

	}

	public void SetIsVibroOn(){

		SaveLoad.savedGame.vibroOn = !SaveLoad.savedGame.vibroOn;
		// Saving before ResetIsVibroOn means the icon and the gate reflect the stored value.
		SaveLoad.Save ();

		ResetIsVibroOn ();
	}

	public void VibrateSuccess(){
		if(canVibrate){
			iOSHapticFeedback.Instance.Trigger (iOSHapticFeedback.iOSFeedbackType.Success);
		}
	}

	public void VibrateLight(){
		if(canVibrate){
			iOSHapticFeedback.Instance.Trigger (iOSHapticFeedback.iOSFeedbackType.ImpactLight);
		}
	}

	public void TurnButtonOn(){
		button.SetActive (true);
		replaceButton.SetActive (false);
	}

	public void TurnButtonOff(){
		button.SetActive (false);
		replaceButton.SetActive (true);
	}



}
