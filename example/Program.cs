// The start: does the engine's part, lays out scene 0 (the menu) and scene 1 (the game) in code, and runs the game from typed lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {

	const float frame = 0.02f;

	public static void Main (string[] args) {
		Start (args.Contains ("android"));
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine ()) != null)
			Do (line);
	}

	public static void Start (bool android = false) {
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		if (android)
			Application.platform = RuntimePlatform.Android;
		SceneManager.scenes[0] = MenuScene;
		SceneManager.scenes[1] = GameScene;
		SceneManager.LoadScene (0);
		Step ();
	}

	public static void Do (string line) {
		var w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		float N (int i) => float.Parse (w[i]);
		if (w.Length == 0)
			return;
		try {
			switch (w[0]) {
			case "click":
				if (!Engine.Send (Find (w[1]), w[2]))
					Console.WriteLine (w[1] + " has no " + w[2]);
				Engine.EndFrame ();
				break;
			case "mouse":
				Input.axes["Mouse X"] = N (1);
				Input.axes["Mouse Y"] = N (2);
				Step ();
				break;
			case "touch":
				Input.touches.Add (new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2 (N (1), N (2)) });
				Step ();
				break;
			case "ball":
				var ball = Find ("ball");
				ball.transform.position = new Vector3 (N (1), N (2), N (3));
				ball.GetComponent<Rigidbody> ().velocity = new Vector3 (N (4), N (5), N (6));
				break;
			case "hit":
				var other = Find (w[1]);
				Engine.Send (Find ("ball"), "OnCollisionEnter", new Collision { gameObject = other, relativeVelocity = new Vector3 (0, N (2), 0) });
				break;
			case "wait":
				for (int i = (int) MathF.Round (N (1) / frame); i > 0 && !Application.quitRequested; i--)
					Step ();
				break;
			case "show":
				Show ();
				break;
			default:
				throw new FormatException ("no such command");
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is KeyNotFoundException) {
			Console.WriteLine ($"skipped \"{line}\": {e.Message}");
		}
	}

	public static GameObject Find (string name) =>
		Engine.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy) ?? throw new KeyNotFoundException ("no " + name + " in this scene");

	static void Step () {
		Engine.Frame (frame);
		Input.axes.Clear ();
		Input.touches.Clear ();
	}

	static void Show () {
		Console.WriteLine ($"scene {SceneManager.GetActiveScene ().buildIndex}, timeScale {Time.timeScale}, gravity {Physics.gravity}");
		foreach (var o in Engine.objects.Where (o => o.activeInHierarchy))
			Console.WriteLine (o.name + " " + o.transform.position + string.Concat (o.components.Select (c => c switch {
				Text t => $" text \"{t.text}\"",
				Image i => " sprite " + i.sprite,
				SpriteRenderer r => " sprite " + r.sprite,
				Renderer r => " colour " + r.material.color,
				Rigidbody r => $" velocity {r.velocity} tilt {o.transform.eulerAngles.z:0.##}",
				RectTransform r => " at " + r.anchoredPosition,
				AudioSource a => $" volume {a.volume:0.##} " + (a.enabled ? "on" : "off"),
				_ => ""
			})));
	}

	static T Add<T> (string name, GameObject parent = null) where T : Component, new() => new GameObject (name, parent).AddComponent<T> ();

	static AudioSource Sound (Component owner, string clip) {
		var source = owner.gameObject.AddComponent<AudioSource> ();
		source.clip = new AudioClip { name = clip };
		return source;
	}

	static void MenuScene () {
		var menu = Add<Menu> ("Menu");
		menu.audioSource = Sound (menu, "click");
		menu.button = Add<Button> ("Music button");
		menu.button.image = menu.button.gameObject.AddComponent<Image> ();
		menu.button.image.sprite = menu.onRaw = new Sprite { name = "music on" };
		menu.offRaw = new Sprite { name = "music off" };
		menu.levelTxt = Add<Text> ("Level");
	}

	static void GameScene () {
		Add<Camera> ("Main Camera").transform.position = new Vector3 (0, 8, -8.36f);
		var ball = Add<ballCtr> ("ball");
		ball.transform.position = new Vector3 (0, 5, 0);
		ball.gameObject.AddComponent<Rigidbody> ();
		ball.gameObject.AddComponent<Renderer> ();
		ball.audioSource = Sound (ball, "bounce");
		ball.audioClip = new AudioClip { name = "game over" };
		ball.ballClip = ball.audioSource.clip;
		ball.congrasClip = new AudioClip { name = "congrats" };
		ball.text = Add<Text> ("Score");
		ball.levelTxt = Add<Text> ("Level");
		ball.button = Add<Image> ("Pause");
		ball.button.sprite = new Sprite { name = "pause" };

		var bat = Add<batCtr> ("topBat");
		bat.transform.position = new Vector3 (0, 2, 0);
		bat.gameObject.AddComponent<Rigidbody> ();

		var day = Add<DayNightController> ("Backdrop");
		day.spriteRenderer = day.gameObject.AddComponent<SpriteRenderer> ();
		day.moringSprite = new Sprite { name = "morning" };
		day.NightSprite = new Sprite { name = "night" };
		day.baseRender = Add<Renderer> ("Base");

		Add<MobileAds> ("MobileAds");
		Sound (Add<MusicCtr> ("Music"), "music");

		var panel = Add<RectTransform> ("GameOver");
		panel.anchoredPosition = new Vector2 (0, 2073);
		var over = panel.gameObject.AddComponent<GameOver> ();
		over.rectTransform = panel;
		over.audioSource = Sound (panel, "click");
		ball.canvas = panel.gameObject;
		ball.HighScoreTxt = Add<Text> ("Best", ball.canvas);
		ball.scoreTxt = Add<Text> ("Round", ball.canvas);
		ball.totalScoreTxt = Add<Text> ("Lifetime", ball.canvas);
		ball.canvas.SetActive (false);
	}
}
