/*
 * Handles the game-over panel's buttons. On Android, Awake gets the current activity and a Java
 * helper object, and shareImage later uses them to share a screenshot. Play and mainMenu play a
 * click, ask MobileAds to remove the banner, and tween the panel upward through MoveGuiElement.
 * After a delay equal to the tween time, they reload the current scene or load scene 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour {

	public AudioSource audioSource;
	public RectTransform rectTransform;

	/// <summary>
	/// These stay null on other platforms, and they are only used behind Android checks.
	/// </summary>
	AndroidJavaObject helper;
	AndroidJavaObject activityContext;

	void Awake() {
		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				activityContext = unity.GetStatic<AndroidJavaObject> ("currentActivity");
			}

			using (AndroidJavaClass helperClass = new AndroidJavaClass ("com.cyrarex.mylibrary.Helper")) {
				if (helperClass != null)
					helper = helperClass.CallStatic<AndroidJavaObject> ("instance");
			}
		}
	}

	public void shareImage()
	{
		ScreenCapture.CaptureScreenshot("screenshot.png");
		StartCoroutine(ShareWhenWritten());

		// The capture is written when this frame ends, so the share waits for the next frame.
		IEnumerator ShareWhenWritten() {
			yield return null;
			if (Application.platform == RuntimePlatform.Android) {
				// The Java share call is posted to the Android UI thread rather than run on
				// Unity's thread.
				activityContext.Call("runOnUiThread", new AndroidJavaRunnable(delegate()
					{
						helper.Call("shareImage", activityContext,GetImagePath());

					}));
			}
		}
	} 

	string GetImagePath(){
		return getStorageLocation()+"screenshot.png";
	}

	public void Play() {
		audioSource.Play ();
		MobileAds.instance.destoroyBannerAds ();

		iTween.ValueTo (rectTransform.gameObject,iTween.Hash(
			"from",rectTransform.anchoredPosition,
			"to",new Vector2(0,2073),
			"time",1f,
			"easeType",iTween.EaseType.easeInElastic,
			"onupdatetarget", gameObject,"onupdate","MoveGuiElement"
		));

		// The one-second delay matches the tween time, so the scene reloads only once the panel
		// has left the screen.
		Invoke ("ChangeLevel", 1f);
	}

	public void mainMenu(){
		audioSource.Play ();
		MobileAds.instance.destoroyBannerAds ();
		iTween.ValueTo (rectTransform.gameObject,iTween.Hash(
			"from",rectTransform.anchoredPosition,
			"to",new Vector2(0,2073),
			"time",0.5f,
			"easeType",iTween.EaseType.easeInElastic,
			"onupdatetarget", gameObject,"onupdate","MoveGuiElement"
		));

		Invoke ("MainLevel", 0.5f);
	}

	void MainLevel()
	{
		SceneManager.LoadScene (0);
	}

	void ChangeLevel(){
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
	}

	public void MoveGuiElement(Vector2 position) {
		rectTransform.anchoredPosition = position;
	}

	/// <summary>
	/// Returns the folder, with a trailing slash, that GetImagePath joins to the screenshot file
	/// name.
	/// </summary>
	public static string getStorageLocation()
	{
		switch (Application.platform)
		{
		case RuntimePlatform.Android:
			return Application.persistentDataPath+"/";
		default:
			return Application.dataPath + "/";

		}
	}
}
