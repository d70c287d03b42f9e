/*
 * Drives the player's picker. Each physics step turns horizontal drag into a sideways move, and
 * while playing it pushes the body and the main camera forward together at speed. Trigger objects
 * met along the track are told apart by name: they change speed, start camera swoops for tunnels,
 * and grant power-ups through Animator triggers; at a Door they stop the run and kick nearby
 * balls. Play must run before forward motion starts, and Stop or the end of the tunnel exit ends
 * it. The catcher transform is moved just ahead of and below the body every step.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Picker : MonoBehaviour {
	public Animator anim;

	public float thrust = 4.2f;
	public float speed = 4.3f;

	public float magneticForce = 10;
	public float magneticRadius = 1;

	public Rigidbody rb;
	public Renderer[] rndPicker;
	public Texture[] txtSkins;

	public Material mtrSkin;
	public Material mtrNormal;

	public Transform trnCatcher;

	[HideInInspector]
	public bool play;

	public bool isMagnetize;

	private Transform camera;
	private float zPos;
	private Vector2 lastMousePos;
	private Vector2 deltaPos;

	private float initSpeed;

	private int animCamera;

	void Start () {
		play = false;
		zPos = 0;
		animCamera = 0;
		initSpeed = speed;

		camera = Camera.main.transform;

		isMagnetize = false;

		SetSkin(GameManager.instance.skin);
	}

	void Update() {
		if(isMagnetize) {
			Magnetize();
		}
	}

	void FixedUpdate () {
		Vector3 newPos = transform.position;

		HandleMouse();

		if(deltaPos != Vector2.zero && GameManager.instance.IsPlayable()) {
			if(!play && !GameManager.instance.IsPlaying()) {
				// A horizontal drag of more than 5 pixels in one step starts the run, but only
				// when neither this picker nor the game is playing yet.
				if(deltaPos.x < -5 || deltaPos.x > 5) {
					Play();
				}
			}

			// Drag becomes a share of screen width times 100 times thrust. On a 1080-pixel screen,
			// 20 pixels with thrust 4.2 give 100/1080*20*4.2 ≈ 7.8, which is capped at 10 and then
			// scaled by the step time.
			float delta = (Mathf.Abs(100f / Display.main.systemWidth * deltaPos.x * thrust));

			if(delta > 10) {
				delta = 10;
			}

			float deltaX;
			if(deltaPos.x < 0) {
				deltaX = -delta * Time.deltaTime;
			} else {
				deltaX = delta * Time.deltaTime;
			}

			// A move that would reach the edge is dropped whole, not clamped. The edge is ±1.8, or
			// ±1.6 once the picker is scaled above 0.45.
			float limit = 1.8f;
			if(transform.localScale.x > 0.45f) {
				limit = 1.6f;
			}

			if((-limit < (newPos.x + deltaX)) && ((newPos.x + deltaX) < limit)) {
				newPos.x += deltaX;
			}
		}

		if(play) {
			// zPos holds the running forward distance. The camera is translated by the same step
			// so its offset from the picker holds.
			zPos += Time.deltaTime * speed;
			newPos.z = zPos;

			newPos.z += Time.deltaTime * speed;
			camera.Translate(Vector3.forward * Time.deltaTime * speed, Space.World);

			// At animCamera -1 (tunnel entry) the camera drops 0.1 and tilts 0.2 degrees each step
			// until y reaches 1.5. At +1 (tunnel exit) it rises 0.125 and tilts 0.25 until y
			// reaches 7; then the level is completed, the picker is recentred on x, and the camera
			// is reset to 25 degrees at Global.cameraDist.
			if(animCamera != 0) {
				Vector3 currPos = camera.transform.position;
				Vector3 currRot = camera.transform.eulerAngles;

				if(animCamera < 0 && currPos.y > 1.5) {
					currPos.y += animCamera / 10.0f;
					camera.transform.position = currPos;

					camera.transform.eulerAngles = new Vector3(currRot.x + (animCamera / 5f), 0, 0);

				} else if (animCamera > 0 && currPos.y < 7.0f) {
					currPos.y += animCamera / 8.0f;
					camera.transform.position = currPos;

					camera.transform.eulerAngles = new Vector3(currRot.x + animCamera / 4f, 0, 0);

				} else {
					if(animCamera > 0) {
						Stop();
						speed = initSpeed;
						GameManager.instance.LevelComplete();

						newPos.x = 0;
						rb.MovePosition(newPos);

						camera.transform.eulerAngles = new Vector3(25, 0, 0);
						camera.transform.position = newPos + Global.cameraDist;
					}

					animCamera = 0;
				}
			}
		}

		rb.MovePosition(newPos);

		trnCatcher.position = transform.position + new Vector3(0, -0.2f, 1);
	}

	private void OnTriggerEnter(Collider other) {
		// Every trigger touched has its box collider turned off, so each one fires only once.
		other.gameObject.GetComponent<BoxCollider>().enabled = false;

		string name = other.gameObject.name;

		if(play && name == "Door") {

			trnCatcher.gameObject.SetActive(false);

			Stop();

			// Pending power-up and size triggers are cleared before Reset so none of them plays
			// after it.
			anim.ResetTrigger("Blade");
			anim.ResetTrigger("Blade2x");
			anim.ResetTrigger("Arm");
			anim.ResetTrigger("Scale2x");
			anim.ResetTrigger("SizeUp0");
			anim.ResetTrigger("SizeUp1");
			anim.ResetTrigger("SizeUp2");
			anim.ResetTrigger("Magnet");

			anim.SetTrigger("Reset");

			isMagnetize = false;

			KickBalls();

		} else if (name == "PowerUp") {
			// Destroy takes effect at the end of the frame, so the PowerUp component can still be
			// read on the next line.
			GameObject.Destroy(other.gameObject);

			SetPowerUp(other.gameObject.GetComponent<PowerUp>().type);

		} else if (name == "FinishLevel") {

			speed = 12f;
			GameManager.instance.HideBanner();

		} else if (
			name == "Left1" || name == "Left2" || name == "Left3" || name == "Left4" ||
			name == "Right1" || name == "Right2" || name == "Right3" || name == "Right4"
		) {
			other.gameObject.transform.Find("GameObject").gameObject.SetActive(true);

		} else if (name == "InTunnel") {
			speed = 15f;
			animCamera = -1;
			GameManager.instance.LevelIntro();

		} else if (name == "OutTunnel") {

			animCamera = 1;

		} else if (name == "Started") {
			speed = initSpeed;
			GameManager.instance.RemoveOldLevel();
			GameManager.instance.ShowBanner();
		}
	}

	private void KickBalls() {
		float radius = 1.3f;
		// Balls are searched at ground height y 0, within 1.3 units of the picker's x and z.
		Collider[] hitColliders = Physics.OverlapSphere(new Vector3(transform.position.x, 0, transform.position.z), radius);
		int i = 0;
		while (i < hitColliders.Length) {
			Rigidbody rigidbody = hitColliders[i].GetComponent<Rigidbody>();
			if (rigidbody != null && rigidbody.tag == "Ball") {
				rigidbody.GetComponent<Ball>().Kick();
			}
			i++;
		}
	}

	public void SetPowerUp(PowerUp.Type type) {
		
		switch(type) {
		case PowerUp.Type.Blade:
			anim.SetTrigger("Blade");
			break;
		case PowerUp.Type.Blade2x:
			anim.SetTrigger("Blade2x");
			break;
		case PowerUp.Type.Arm:
			anim.SetTrigger("Arm");
			break;
		case PowerUp.Type.Scale2x:
			anim.SetTrigger("Scale2x");
			break;
		case PowerUp.Type.Magnet:
			isMagnetize = true;

			anim.SetTrigger("Reset");
			anim.SetTrigger("Magnet");

			break;
		}
	}

	public void SetScale() {
		// Stages 1 to 3 map to SizeUp0 to SizeUp2. Later stages and bonus levels get no size-up.
		int scale = GameManager.instance.stage-1;
		if (scale < 3 && !GameManager.instance.currentLevel.isBonus) {
			anim.SetTrigger("SizeUp" + scale);
		}
	}

	void HandleMouse() {
		// A zero lastMousePos marks a fresh press, so the first held step yields a zero delta
		// instead of a jump.
		deltaPos = Vector2.zero;

		if(Input.GetMouseButton(0)) {

			Vector2 currMousePos = Input.mousePosition;

			if(lastMousePos == Vector2.zero) {
				lastMousePos = currMousePos;
			}

			deltaPos = currMousePos - lastMousePos;

			lastMousePos = currMousePos;

		} else {
			lastMousePos = Vector2.zero;
		}
	}

	public void Play() {
		if(!GameManager.instance.IsPlaying()) {
			GameManager.instance.PlayGame();
		}

		play = true;
		// Forward motion resumes from the current z.
		zPos = transform.position.z;

		trnCatcher.gameObject.SetActive(true);
	}

	public void Stop() {
		play = false;
	}

	public void SetSkin(int id) {
		Material skin;

		// Skin 8 uses the plain material. Any other id puts its texture on the shared skin
		// material.
		if(id == 8) {
			skin = mtrNormal;
		} else {
			mtrSkin.SetTexture("_MainTex", txtSkins[id]);
			skin = mtrSkin;
		}
		
		foreach(Renderer rnd in rndPicker) {
			rnd.material = skin;
		}
	}

	private void Magnetize() {
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, magneticRadius);
		foreach(Collider hitCollider in hitColliders) {
			if(hitCollider.tag == "Ball") {
				Ball ball = hitCollider.GetComponent<Ball>();
				// Only magnetizable balls ahead of the picker on z are pulled. The pull is
				// sideways toward the picker's x and backwards along z.
				if( ball != null && ball.magnetizable && ball.transform.position.z > transform.position.z) {
					float xDelta = transform.position.x > ball.transform.position.x ? magneticForce : -magneticForce;
					ball.rigidbody.AddForce(new Vector3(xDelta, ball.transform.position.y, -magneticForce), ForceMode.Force);
				}
			}
		}
	}
}
