/*
 * Controls the ball. Start loads the best score and the lifetime hit count; the hit count sets the
 * level, the hit-speed threshold and global gravity. Start then colours the ball red or white at
 * random. Update keeps the ball inside the camera view. A fast enough hit from the top bat scores
 * and saves progress. The first touch on Base ends the round and slides the result panel in.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ballCtr : MonoBehaviour {

	private Rigidbody rbody;
	private int score = 0;

	public AudioSource audioSource;
	public Text text;
	public AudioClip audioClip;
	public AudioClip ballClip;
	public AudioClip congrasClip;
	public GameObject canvas;
	public Image button;
	public Text scoreTxt;
	public Text totalScoreTxt;
	public Text HighScoreTxt;

	private bool isGameOver = false;
	private int highestScore = 0;
	private RectTransform rectTransform;
	private bool MusicOff=false;

	private int totalCount=0;

	private float horizontalSpeed = 0.3f;
	private float verticalSpeed = 0.3f;
	private float minX = -5.0f;
	private float maxX = 5.0f;
	private float minY = 0.5f;
	private float maxY = 3.0f;

	public Text levelTxt;

	private List<Color> colorsList = new List<Color> ();
	/// <summary>
	/// This is the minimum impact speed a topBat hit needs to score. LoadPlayerProgress raises it
	/// to 12, 15 or 18 as the level goes up.
	/// </summary>
	private int ballPower = 9;

	void Start () {

		rbody = GetComponent<Rigidbody> ();

		LoadPlayerProgress ();

		rectTransform = canvas.GetComponent<RectTransform> ();

		colorsList.Add (Color.red);
		colorsList.Add (Color.white);

		// With int bounds the maximum is excluded, so this gives 0 or 1, one index for each
		// colour.
		int rand = Random.Range (0, 2);

		Renderer rend = GetComponent<Renderer> ();
		rend.material.SetColor ("_Color", colorsList [rand]);

		if (PlayerPrefs.HasKey ("isMusic")) {
			int isMusic = PlayerPrefs.GetInt ("isMusic");
			if (isMusic == 0) {
				MusicOff = true;
			} else {
				MusicOff = false;
			}
		} 
	}

	void Update(){

		Vector3 dir = Camera.main.WorldToViewportPoint (transform.position);
		// Clamping viewport coordinates to 0..1 keeps the ball on screen. A value pinned at 0 or 1
		// means the ball reached that edge, so the velocity on that axis is set to zero.
		dir.x = Mathf.Clamp01(dir.x);
		dir.y = Mathf.Clamp01(dir.y);

		Vector3 velo = rbody.velocity;

		if (dir.x == 0 || dir.x == 1)
			velo.x = 0;

		if (dir.y == 0 || dir.y == 1)
			velo.y = 0;

		transform.position = Camera.main.ViewportToWorldPoint(dir);
		rbody.velocity = velo;
	}

	private void LoadPlayerProgress()
	{
		string ballLevel = "Normal";
		if(PlayerPrefs.HasKey("highestScore")){
			highestScore = PlayerPrefs.GetInt("highestScore");
		}
		if(PlayerPrefs.HasKey("ballCount")){
			totalCount = PlayerPrefs.GetInt("ballCount");
		}

		if (totalCount > 300 && totalCount < 700) {
			ballPower = 12;
			// Physics.gravity is global, so this affects every rigidbody in the scene, not just
			// the ball.
			Physics.gravity = new Vector3 (0, -20.0f, 0);
			ballLevel = "Amateur";
		} else if (totalCount >= 700 && totalCount < 1500) {
			ballPower = 15;
			Physics.gravity = new Vector3 (0, -30.0f, 0);
			ballLevel = "Expert";
		} else if (totalCount >= 1500) {
			ballPower = 18;
			Physics.gravity = new Vector3 (0, -40.0f, 0);
			ballLevel = "Legendary";
		}
		levelTxt.text = ballLevel;
	}

	void SaveBallCount(int  count){
		PlayerPrefs.SetInt ("ballCount", count);
	}

	void SavePlayerProgress()
	{	
		PlayerPrefs.SetInt ("highestScore", highestScore);
	}

	public void MoveGuiElement(Vector2 position) {
		rectTransform.anchoredPosition = position;
	}

	void OnCollisionEnter(Collision theCollision){

		float impactSpeed = theCollision.relativeVelocity.magnitude;
		// Harder impacts play louder: an impact speed of 15 gives a volume of 0.5, and 30 or more
		// gives full volume.
		float volume = impactSpeed/ 30;

		string collisionName = theCollision.gameObject.name;
		if (collisionName == "Base") {
			// The isGameOver flag makes the game-over steps run only once and blocks any scoring
			// afterwards.
			if (!isGameOver) {
				if (!MusicOff) {
					audioSource.clip = audioClip;
					audioSource.volume = volume;
					audioSource.Play ();
				}
			
				button.gameObject.SetActive (false);
				canvas.gameObject.SetActive (true);

				iTween.ValueTo (rectTransform.gameObject,iTween.Hash(
					"from",rectTransform.anchoredPosition,
					"to",new Vector2(0,0),
					"time",1f,
					"easeType",iTween.EaseType.easeOutElastic,
					"onupdatetarget", gameObject,"onupdate","MoveGuiElement"
				));

				isGameOver = true;

				HighScoreTxt.text = highestScore + "";
				scoreTxt.text = "" + score;
				totalScoreTxt.text = "" + totalCount;

				MobileAds.instance.GameOver (score);
			}

		} else {
			audioSource.clip = ballClip;
			audioSource.volume = volume;
			audioSource.Play ();
		}

		if (collisionName == "topBat" && !isGameOver) {

			Debug.Log (impactSpeed);

			// With ballPower at 9, an impact speed of 9.5 scores but exactly 9 does not.
			if(impactSpeed > ballPower){

				score++;
				totalCount ++;
				rbody.AddForce(horizontalSpeed * 0.5f,0,verticalSpeed * 1.5f);
				text.text = "" + score;

				// The lifetime count is saved on every scoring hit, so it persists even if the
				// round is left early.
				SaveBallCount(totalCount);
				// Every tenth point plays the congratulation clip in place of the hit sound
				// started above.
				if (score % 10 == 0) {
					audioSource.clip = congrasClip;
					audioSource.volume = 1;
					audioSource.Play ();
				}
				if (score == 5) {
					MobileAds.instance.RequestRewardedVideo ();

				}
				if (score > highestScore) {
					highestScore = score;
					SavePlayerProgress ();
				} 
			}

		}
	}

	public void playGame(){
		Time.timeScale = 1.0F;
	}

	public void pauseGame(){
		Time.timeScale = 0F;
	}

}
