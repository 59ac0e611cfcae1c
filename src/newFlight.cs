/*
 * Flies a player character that climbs while Fire1 is held and sinks when it is released.
 * Coroutines do this by changing ySpeed in steps of 2 at fixed intervals. Each frame Update reads
 * input, clamps ySpeed, moves the transform and picks an animation clip from the "costume" value
 * read from SIS.DBManager. The clamp limits come from collisionDetection's raycasts. A
 * globalValues component, found by the "global" tag, holds the feather gauge, extra lives, score
 * and speed modifiers. gameplayStart must be called after Start, because entrance is what enables
 * gameplay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class newFlight : MonoBehaviour {

	public float ySpeed;
	public float xSpeed;
	public float maxFlySpeed = 5f; 
	public float maxFallSpeed = -5f;
	public float startXSpeed;
	public float boostXSpeed;
	public float decelTime  = 0.1f;
	public float accelTime = 0.1f;
	public bool ascending;
	public bool descending;
	public bool straight;
	public bool stoppedBelowScreen;
	public bool decelActive;
	public bool accelActive;
	public bool fallActive;
	bool stoppedUp;
//	new for prototype and featherGauge
	public int costume;
	public bool gameplayEnabled;

	public GameObject spawnLocation;
	/// <summary>
	/// Set only in Start. Update and the trigger handler use it without a null check, so an object
	/// tagged "global" with a globalValues component must exist.
	/// </summary>
	globalValues GlobalValues;

//	animation

	public bool isFlapping;
	public tk2dSpriteAnimator animator;

//	collision

	public LayerMask collisionMask;
	RaycastHit2D hitUp;
	RaycastHit2D hitDown;

	Vector2 playerPos;

//  audio

	public AudioClip crystalGet;
	public AudioClip badGet;

//	story

	Task entry;

	void Awake() {
	}

// 	starting the game

	public void Start () {
		gameplayEnabled = false;
		GameObject findG = GameObject.FindWithTag("global");
		if (findG != null)
			GlobalValues = findG.GetComponent<globalValues>();

	}

	public void gameplayStart() {
		// Stores the handle to the intro coroutine, which sets gameplayEnabled once the walk-in
		// ends.
		entry = new Task(entrance(), true);
	}

//	player movement, sprite animation, death detection, and extra lives

	void Update () {

		if (gameplayEnabled) {
			if (!GlobalValues.featherEmpty) {

				// Both paths are checked every frame, but flyUp and flyDown start a coroutine only
				// when its active flag is false. Starting accel stops decel and the reverse, so
				// one of them runs at a time.
				if (!Input.GetButton("Fire1")) {
					flyDown();
				} 

				if (Input.GetButton("Fire1")) {
					flyUp();
				} 

				// The coroutines add or subtract 2 with no limit of their own, so the clamp lives
				// here. It uses the limits from the previous frame's collisionDetection, and a
				// limit of 0 pins ySpeed at 0 in that direction.
				if (ySpeed <= maxFallSpeed) {
					// Example: from rest, accel steps 0, 2, 4, 6, and the third step is cut back to 5.
					ySpeed = maxFallSpeed;
					}

				if (ySpeed >= maxFlySpeed) {
					ySpeed = maxFlySpeed;
					}						
			}

			if (GlobalValues.featherEmpty) {

				if (GlobalValues.extraLife <= 0) {
					fallDown();
					}		
			
				// Spends one extra life to add 200 to the gauge instead of falling.
				if (GlobalValues.extraLife > 0) {
					GlobalValues.featherGauge = GlobalValues.featherGauge + 200;
					GlobalValues.extraLife -= 1;
					}				

				}
			
			if (!GlobalValues.featherEmpty) {

					// Stops the fall loop and clears its flag so fallDown can start it again
					// later.
					StopCoroutine("fall");

					fallActive = false;
					gameplayEnabled = true;
				}
		}

//		movement

		transform.position += transform.up * ySpeed * GlobalValues.globalYSpeedModifier * Time.deltaTime;
		// entrance sets xSpeed to 4 for 1.5 seconds, which moves the character about 6 units to
		// the right.
		transform.position += transform.right * xSpeed * Time.deltaTime;

//		collision
		collisionDetection();

//		sprite animation
		if (isFlapping == true) {
			// Costume values 0 to 10 each map to a flapping clip. Any other value plays nothing,
			// and the current clip keeps running.
			switch  (SIS.DBManager.GetFunds("costume")) {
			case 0:
				animator.Play("normFlapping");
				break;
			case 1:
				animator.Play("springFlapping");
				break;
			case 2:
				animator.Play("summerFlapping");
				break;
			case 3:
				animator.Play("fallFlapping");
				break;
			case 4:	
				animator.Play("winterFlapping");
				break;
			case 5:
				animator.Play("jigenFlapping");
				break;
			case 6:
				animator.Play("emeraldFlapping");
				break;
			case 7:
				animator.Play("tuxFlapping");
				break;
			case 8:
				animator.Play("nadeshikoFlapping");
				break;
			case 9:
				animator.Play("princeFlapping");
				break;
			case 10:
				animator.Play("musashiFlapping");
				break;
			}
		} 

		if (isFlapping == false) {
			switch  (SIS.DBManager.GetFunds("costume")) {
			case 0:
				// The idle clip replaces the current one only on frame 0, so a flap cycle finishes
				// before the idle pose starts.
				if (animator.CurrentFrame == 0)
				animator.Play("norm");
					break;
			case 1:
				if (animator.CurrentFrame == 0)
					animator.Play("spring");
					break;
			case 2:
				if (animator.CurrentFrame == 0)
					animator.Play("summer");
					break;
			case 3:
				if (animator.CurrentFrame == 0)
					animator.Play("fall");
					break;
			case 4:	
				if (animator.CurrentFrame == 0)
					animator.Play("winter");
					break;
			case 5:
				if (animator.CurrentFrame == 0)
					animator.Play("jigen");
					break;
			case 6:
				if (animator.CurrentFrame == 0)
					animator.Play("emerald");
					break;
			case 7:
				if (animator.CurrentFrame == 0)
					animator.Play("tux");
					break;
			case 8:
				if (animator.CurrentFrame == 0)
					animator.Play("nadeshiko");
					break;
			case 9:
				if (animator.CurrentFrame == 0)
					animator.Play("prince");
					break;
			case 10:
				if (animator.CurrentFrame == 0)
					animator.Play("musashi");
					break;
			}
		}			
	}

//	collision detection

	public void collisionDetection () {

		Vector2 pos = transform.position;
	
		// The rays are 1 unit long and use the layer named "collisionMask", not the collisionMask
		// field. A hit above sets stoppedUp, which keeps accel from starting.
		RaycastHit2D hitUp = Physics2D.Raycast(pos, new Vector2(0f, 1f), 1f, 1 << LayerMask.NameToLayer("collisionMask"));

		if (hitUp) {

			maxFlySpeed = 0f;

			stoppedUp = true;
		}

		if (!hitUp) {

			// The limits are rewritten every frame with 5 and -5, so inspector values for
			// maxFlySpeed and maxFallSpeed last only until the first frame.
			maxFlySpeed = 5f;

			stoppedUp = false;
		}

		RaycastHit2D hitDown = Physics2D.Raycast(pos, new Vector2(0f, -1f), 1f, 1 << LayerMask.NameToLayer("collisionMask"));

		if (hitDown) {

			maxFallSpeed = 0f;
			// Touching something below switches the character to the flapping clips.
			isFlapping = true;
		}

		if (!hitDown) {

			maxFallSpeed = -5f;
		}
	}

		//counter to pause and play anim during intro

		public void pauseAnim () {
			animator.Pause();
		}

		public void startAnim () {
			animator.Resume();
		}

	//start falling down.

		void fallDown () {
			if (fallActive == false)
			StartCoroutine("fall");
		}

		void flyUp () {
			if (accelActive == false)
			StartCoroutine("accel");

		}

		void flyDown () {
			if (decelActive == false)
			StartCoroutine("decel");
	}

//	when we hit ground or special items	

	void OnTriggerEnter2D (Collider2D col)
		{
		if (col.tag == "fallStop") {
			GlobalValues.globalSpeedModifier = 0f;
			// Clearing gameplayEnabled stops Update from reading input before globalValues ends
			// the game.
			gameplayEnabled = false;	
			GlobalValues.gameOver();
			}

			if (col.tag == "smallGem" || col.tag == "feather")
				GetComponent<AudioSource>().PlayOneShot(crystalGet, 2.0f);

			if (col.tag == "smallGem")
				GlobalValues.addScore(GlobalValues.smallGemValue);

			if (col.tag == "feather")
				GlobalValues.addFeather(GlobalValues.featherValue);

			// Disabling the item scores it once and removes it from play.
			if (col.tag == "smallGem" || col.tag == "feather")
				col.gameObject.SetActive(false);

			if (col.tag == "blackFeather")
				GetComponent<AudioSource>().PlayOneShot(badGet, 2.0f);

			if (col.tag == "startGauge") {
				GlobalValues.startGauge();
				}

			if (col.tag == "stopGauge") {
				// The gauge is stopped before the refill.
				GlobalValues.stopGauge();
				GlobalValues.featherRefill();
				}
		}

		public void reset () {
			StopAllCoroutines();
			gameplayEnabled = false;
			animator.Resume();
			ySpeed = 0f;
	}

	/// <summary>
	/// Flaps and moves right for 1.5 seconds, then stops and hands control to the player. Starting
	/// decel makes the character sink until Fire1 is pressed.
	/// </summary>
	IEnumerator entrance () {
			isFlapping = true;
			xSpeed = 4f;
			yield return new WaitForSeconds(1.5f);
			xSpeed = 0f;
			gameplayEnabled = true;
			GlobalValues.takeFlight();
			GlobalValues.startGauge();
			StartCoroutine("decel");
			yield return null;
	}

	//fall mechanic. Stop everything and fall down. called
	//when the feather gauge is empty and no extra life is left.

	IEnumerator fall () {
			if (gameplayEnabled) {
				StopCoroutine("accel");
				StopCoroutine("straightFlight1");
				StopCoroutine("straightFlight2");
				accelActive = false;
				decelActive = false;
				straight = false;
				fallActive = true;
				// With ySpeed at 2.5, the loop steps to 1.5, then 0.5, then -0.5, half a second
				// apart, and then falls by 0.1 each second. Update skips its clamp while the gauge
				// is empty, so only these slow steps limit the fall. The loop ends when Update
				// stops it.
				while (fallActive) {
					if (ySpeed > 0f) {
						ySpeed--;
					yield return new WaitForSeconds(0.5f);
					}
					if (ySpeed <= 0f) {
						ySpeed -= 0.1f;
						yield return new WaitForSeconds(1f);
					}
				}

			}
	}

	//flying up for flyUp()

	IEnumerator accel () {
		if ((gameplayEnabled) && (stoppedUp == false)) {
			StopCoroutine("decel");
			accelActive = true;
			decelActive = false;
			straight = false;
			isFlapping = true;
				// Adds 2 every accelTime, which is 20 per second at the 0.1 default. The loop ends
				// when decel clears accelActive or stops this coroutine.
				while (accelActive) {
					ySpeed += 2f;
					yield return new WaitForSeconds(accelTime);
				}
			}
	}

	//flying down for flyDown()

	IEnumerator decel () {
			if (gameplayEnabled) {
				StopCoroutine("accel");
				decelActive = true;
				accelActive = false;
				straight = false;
				isFlapping = false;
				// Subtracts 2 every decelTime until accel or fall clears decelActive.
				while (decelActive) {
					ySpeed -= 2f;
					yield return new WaitForSeconds(decelTime);
				}
			}
	}

	void OnApplicationPause (bool pause)
			{
				// A time scale of 0 freezes the WaitForSeconds timers and all movement scaled by
				// deltaTime.
				if (pause) {
					// do stuff when the game gets paused
					Time.timeScale = 0f;
				} else {
					// start up again
					Time.timeScale = 1f;
				}
			}
}
