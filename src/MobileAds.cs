/*
 * Keeps a static instance that other scripts call for ad actions. Awake sets it, so callers must
 * run after this object's Awake. Start also tweens the main camera to its play position over five
 * seconds.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class MobileAds : MonoBehaviour {

	/// <summary>
	/// If several objects carry this script, the last one to run Awake holds the instance.
	/// </summary>
	public static MobileAds instance;

	void Awake()
	{
		instance = this;
	}

	void Start () {

		iTween.MoveTo(Camera.main.gameObject,iTween.Hash("position",new Vector3(0,4,-8.36f),"islocal",true,"time",5));

		if (Application.platform == RuntimePlatform.Android) {
		}
		RequestInterstitial ();
	}

	public void RequestRewardedVideo()
	{
		if (Application.platform == RuntimePlatform.Android) {
		}
	}

	private void RequestInterstitial()
	{
		if (Application.platform == RuntimePlatform.Android) {
		}
	}

	public void HandleOnAdClosed(object sender, EventArgs args) {
		if (Application.platform == RuntimePlatform.Android) {
		}
	}

	public void Conguruchulations()
	{
		if (Application.platform == RuntimePlatform.Android) {
		}
	}

	public void GameOver(int score)
	{
		if (Application.platform == RuntimePlatform.Android) {

			// A score of 10 or more triggers Conguruchulations before RequestBanner runs.
			if (score > 9) {
				Conguruchulations ();
			}

			RequestBanner ();
		}
	}

	public void showInterstitalAds()
	{
		if (Application.platform == RuntimePlatform.Android) {
		}
	}

	public void destoroyBannerAds()
	{
		if (Application.platform == RuntimePlatform.Android) {
		}
	}

	private void RequestBanner()
	{
		if (Application.platform == RuntimePlatform.Android) {
		}
	}
}
