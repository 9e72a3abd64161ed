/*
 * Runs the main menu. Start shows a skill label based on the saved ball count and applies the
 * saved music setting. Mute toggles and stores that setting. Play loads scene 1 one second after
 * the click sound starts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour {

	public AudioSource audioSource;
	public Button button;
	public Sprite onRaw;
	public Sprite offRaw;
	public Text levelTxt;

	public void Play() {
		audioSource.Play ();

		Invoke ("ChangeLevel", 1f);
	}

	public void exitApp()
	{
		audioSource.Play ();
		Application.Quit ();
	}

	void Start() {
		int ballCount = 0;
		string ballLevel = "Normal";
		if(PlayerPrefs.HasKey("ballCount")){
			ballCount = PlayerPrefs.GetInt("ballCount");
		}

		// These thresholds match the levels in ballCtr: 300 stays Normal, 301 is Amateur, 700 is
		// Expert and 1500 is Legendary.
		if (ballCount > 300 && ballCount < 700) {
			ballLevel = "Amateur";
		} else if (ballCount >= 700 && ballCount < 1500) {
			ballLevel = "Expert";
		} else if (ballCount >= 1500) {
			ballLevel = "Legendary";
		}
		levelTxt.text = "Level - " + ballLevel;

		if (PlayerPrefs.HasKey ("isMusic")) {
			int isMusic = PlayerPrefs.GetInt ("isMusic");
			if (isMusic == 0) {
				audioSource.volume = 0;
				button.image.sprite = offRaw;
			} else {
				audioSource.volume = 1;
				button.image.sprite = onRaw;
			}
		} 
	}

	public void Mute()
	{
		audioSource.Play ();
		// With no saved key the music counts as on, so the first press turns it off and stores 0.
		if (PlayerPrefs.HasKey ("isMusic")) {
			int isMusic = PlayerPrefs.GetInt ("isMusic");
			if (isMusic == 0) {
				PlayerPrefs.SetInt ("isMusic",1);
				audioSource.volume = 1;
				button.image.sprite = onRaw;
			} else {
				PlayerPrefs.SetInt ("isMusic",0);
				audioSource.volume = 0;
				button.image.sprite = offRaw;
			}
		} else {
			PlayerPrefs.SetInt ("isMusic",0);
			audioSource.volume = 0;
			button.image.sprite = offRaw;
		}
	}


	public void ChangeLevel(){
		SceneManager.LoadScene (1);
	}
}
