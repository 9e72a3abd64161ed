/*
 * At startup, turns the device clock into a fraction of the day and uses it to pick the morning or
 * night sprite and base colour.
 */
using UnityEngine;

public class DayNightController : MonoBehaviour {

	[Range(0.0f, 1.0f)]
	public float currentTimeOfDay;

	public Sprite moringSprite;
	public Sprite NightSprite;

	public SpriteRenderer spriteRenderer;

	public Renderer baseRender;

	private float secondsInFullDay = 86400f;

	void Start () {

		System.DateTime time = System.DateTime.Now;
		float seconds = time.Second + (System.DateTime.Now.Minute * 60) + (System.DateTime.Now.Hour * 60 * 60);

		currentTimeOfDay = seconds / secondsInFullDay;

		// Both bounds count as day: 06:00 gives 21600 / 86400 = 0.25, and 18:00 gives 0.75.
		if (currentTimeOfDay >= 0.25 && currentTimeOfDay <= 0.75f) {
			spriteRenderer.sprite = moringSprite;
			baseRender.material.color = new Color32 (11,105,84,1);
		} else {
			spriteRenderer.sprite = NightSprite;
			baseRender.material.color = new Color32 (33,31,91,1);
		}

	}
	

}
