/*
 * Moves the bat each physics step from mouse motion or a one-finger drag. Each frame it clamps the
 * bat to x in -5..5 and y in 1.5..3, and tilts it in proportion to x. Start also tweens the main
 * camera toward its play position.
 */
using UnityEngine;

public class batCtr : MonoBehaviour {

	private Rigidbody rbody;
	private int score = 0;

	private float horizontalSpeed = 0.3f;
	private float verticalSpeed = 0.3f;
	private float minX = -5.0f;
	private float maxX = 5.0f;
	private float minY = 1.5f;
	private float maxY = 3.0f;

	void Start () {
		rbody = GetComponent<Rigidbody> ();

		iTween.MoveTo(Camera.main.gameObject,iTween.Hash("position",new Vector3(0,4,-8.36f),"islocal",true,"time",5));

	}

	void Update(){
		clampX ();
		clampY ();

		// At the edges, x = ±5 gives a tilt of ±27.5 degrees.
		transform.eulerAngles = new Vector3 (0, 0, transform.position.x * 5.5f);
	}

	private void clampX(){
		Vector3 transformPosition = transform.position;
		float updatedXPosition = Mathf.Clamp (transformPosition.x, minX, maxX);
		if (!Mathf.Approximately (updatedXPosition, transformPosition.x)) {
			transformPosition.x = updatedXPosition;
			transform.position = transformPosition;
		}
	}

	private void clampY(){
		Vector3 transformPosition = transform.position;
		float updatedYposition = Mathf.Clamp (transformPosition.y, minY, maxY);
		if (!Mathf.Approximately (updatedYposition, transformPosition.y)) {
			transformPosition.y = updatedYposition;
			transform.position = transformPosition;
		}
	}

	void FixedUpdate(){
		float xInput = horizontalSpeed * Input.GetAxis ("Mouse X");
		float yInput = verticalSpeed * Input.GetAxis ("Mouse Y");

		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch (0);
			if (touch.phase == TouchPhase.Moved) {
				Vector2 pos = Input.GetTouch (0).deltaPosition;
				// A moving touch replaces the mouse input and is scaled by frame time instead of
				// horizontalSpeed and verticalSpeed.
				xInput = pos.x * Time.deltaTime;
				yInput = pos.y * Time.deltaTime;
			}
		}

		// The offset is rotated by the bat's current tilt, so a tilted bat moves along its own
		// axes.
		rbody.MovePosition (rbody.position + transform.rotation * new Vector3 (xInput, yInput, 0.0f));
	}
}
