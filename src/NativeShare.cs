/*
 * Captures a 1024×512 PNG from a dedicated camera and writes it under the persistent data path. It
 * then opens the Android share chooser with the image and a text. The capture coroutine waits
 * until the end of the frame and renders into a temporary render texture. It reads the pixels
 * back, cleans up, and hands off to DelayedShare and Share.
 */
using UnityEngine.UI;
using UnityEngine;
using System.IO;
using System.Collections;

public class NativeShare : MonoBehaviour
{
	[HideInInspector]
	public string LinkToShare;
	public string iosLinkToShare;
	public string androidLinkToShare;

	public Text scoreText;
	
	public Camera ScreenshotCamera;

	public string ScreenshotName = "screenshot.png";

	[HideInInspector]
	public Texture2D shot;
	
	void Start(){
		// Start always uses the Android link for LinkToShare.
		LinkToShare = androidLinkToShare;
	}

	public void ShareScreenshotWithText(string text)
	{
		StartCoroutine(ScreenshotFromScreenshotCamera(text));
		// This runs before the capture, because the coroutine first yields to the end of the
		// frame, so the shot shows this score.
		scoreText.text = "<color=#511F00FF>SCORE:</color> <color=#DB5400FF>" + SaveLoad.savedGame.lastScore + "</color>";
	}

	private IEnumerator ScreenshotFromScreenshotCamera(string _text)
	{
		yield return new WaitForEndOfFrame();

		string screenShotPath = Application.persistentDataPath + "/" + ScreenshotName;

		//MAKE CAMERA ENABLE
		ScreenshotCamera.enabled = true;

		//MAKE RENDER TEXTURE
		RenderTexture rt = new RenderTexture(1024, 512, 24, RenderTextureFormat.ARGB32);
		rt.useMipMap = false;
		rt.antiAliasing = 1;
		// ReadPixels reads from the active render texture, so this must be set before it.
		RenderTexture.active = rt;

		//SET TARGET 
		ScreenshotCamera.targetTexture = rt;

		//READ THE PIXELS FROM THE SCREENSHOT CAMERA
		shot = new Texture2D(1024, 512, TextureFormat.RGB24, false);
		
		// Render draws the camera into targetTexture immediately, outside the normal render loop.
		ScreenshotCamera.Render ();

		shot.ReadPixels(new Rect(0, 0, 1024, 512), 0, 0, false);
		shot.Apply();

		byte[] bytes = shot.EncodeToPNG();
		File.WriteAllBytes(screenShotPath, bytes);

		//DESTROY TEMP OBJECTS
		Destroy(shot);
		Destroy(rt);
		// Clearing the target and the active texture returns the camera and later pixel reads to
		// the screen.
		ScreenshotCamera.targetTexture = null;
		RenderTexture.active = null;

		StartCoroutine(DelayedShare(0.2f, _text, screenShotPath));
		
		//HIDE CAMERA
		ScreenshotCamera.enabled = false;
	}

	IEnumerator DelayedShare(float waitTime, string _text, string _screenShotPath)
	{
		// WaitForSeconds counts scaled time.
		yield return new WaitForSeconds(waitTime);

		Share(_text, _screenShotPath, string.Empty, string.Empty);
	}

	public void Share(string shareText, string imagePath, string url, string subject = "")
	{
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		
		AndroidJavaClass fileClass = new AndroidJavaClass("android.net.Uri");
		// The image is passed as a file URI built from the absolute path.
		AndroidJavaObject fileObject = fileClass.CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);
		
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), fileObject);
		intentObject.Call<AndroidJavaObject>("setType", "image/png");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);

		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		
		// subject becomes the chooser's title.
		AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, subject);
		currentActivity.Call ("startActivity", jChooser);
	}
}
