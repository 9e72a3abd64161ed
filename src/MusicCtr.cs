/*
 * Enables this object's AudioSource unless the saved isMusic flag is 0, and leaves it unchanged
 * when no flag is saved.
 */
using UnityEngine;

public class MusicCtr : MonoBehaviour {

	void Start () {

		AudioSource auBGM = GetComponent<AudioSource>();

		if (PlayerPrefs.HasKey ("isMusic")) {
			int isMusic = PlayerPrefs.GetInt ("isMusic");
			if (isMusic == 0) {
				auBGM.enabled = false;
			} else {
				auBGM.enabled = true;
			}
		} 

	}
}
