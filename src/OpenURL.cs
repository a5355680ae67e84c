/*
 * Opens the social pages and the store rating page. Each social method uses the app's own URL
 * scheme when IsAppInstalled reports the app as present, and falls back to the web profile
 * otherwise.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour {

	public string facebookID = "YOUR_FACEBOOK_PAGE_ID";
	public string facebookUsername = "examplestudio";
	public string twitterUsername = "examplestudio";
	public string instagramUsername = "examplestudio";
	public string iOSAppID = "YOUR_IOS_APP_ID";

	public void OpenFacebook(){
		if(IsAppInstalled.IsFBInstalled()){
			Application.OpenURL("fb://page/" + facebookID);
		}else{
			Application.OpenURL("https://www.facebook.com/" + facebookUsername);
		}
	}

	public void OpenTwitter(){
		if(IsAppInstalled.IsTwitterInstalled()){
			Application.OpenURL("twitter:///user?screen_name=" + twitterUsername);
		}else{
			Application.OpenURL("https://www.twitter.com/" + twitterUsername);
		}
	}

	public void OpenInstagram(){
		if(IsAppInstalled.IsInstagramInstalled()){
			Application.OpenURL("instagram://user?username=" + instagramUsername);
		}else{
			Application.OpenURL("https://www.instagram.com/" + instagramUsername);
		}
	}

	/// <summary>
	/// iPhone builds open the App Store page for iOSAppID; every other platform opens the Android
	/// market entry for this app's identifier.
	/// </summary>
	public void OpenRateApp(){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Application.OpenURL("itms-apps://itunes.apple.com/app/id" + iOSAppID);
		} else {
			Application.OpenURL("market://details?id=" + Application.identifier);
		}

		// The flag is set as soon as the store opens, whether or not a rating is left.
		SaveLoad.savedGame.rated = true;
	}

}
