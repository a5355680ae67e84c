/*
 * Two linked buttons toggle game sound together. Each press swaps the button sprite, sets the
 * global AudioListener volume to 1 or 0, and writes the choice into the saved game.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour {
    public Sprite OnImage,
                  OffImage;

    public Image image;
    public SoundButton secondSoundBtn;

    bool isOn = true;

    public void Start() {
        // Only the object named "Sound" loads the saved flag and pushes it to its partner, so the
        // pair is initialised once.
        if (name == "Sound") {
            isOn = SaveLoad.savedGame.soundOn;
            Apply();
            secondSoundBtn.SetIsOn(isOn);
        }
    }

    /// <summary>
    /// The name check lets one shared UI event reach both buttons while only the pressed one
    /// toggles. The partner is synced through SetIsOn, which does not touch the save.
    /// </summary>
    public void Pressed(string btnName) {
        if (name == btnName) {
            isOn = !isOn;
            SetIsOn(isOn);
            secondSoundBtn.SetIsOn(isOn);
            SaveLoad.savedGame.soundOn =
                isOn;
        }
    }

    void Apply() {
        if (isOn) {
            image.sprite = OnImage;
        } else {
            image.sprite = OffImage;
        }
        AudioListener.volume = isOn ? 1 : 0;
    }

    public void SetIsOn(bool t) {
        isOn = t;
        Apply();
    }
}
