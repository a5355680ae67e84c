/*
 * Builds the share message from the last score and NativeShare's link, then hands it to
 * NativeShare, which captures a screenshot and shares both.
 */
using UnityEngine;

public class ShareButton : MonoBehaviour {

	NativeShare nativeShareScript;
	string LinkToShare;
	void Awake(){

		nativeShareScript = FindObjectOfType<NativeShare>();
	}

	public void Pressed(){
		LinkToShare = nativeShareScript.LinkToShare;
		string shareMessage = "OMG! I scored " + SaveLoad.savedGame.lastScore + " points in #SlashySushi ! Can you beat my score? " + LinkToShare;

		nativeShareScript.ShareScreenshotWithText(shareMessage);

	}
}
