/*
 * Runs a first-time tutorial for a three-lane runner. Update reads single-touch swipes and sorts
 * them by angle into jump, duck, left and right moves, and FixedUpdate eases the player and camera
 * toward the targets those moves set. Trigger colliders show arrow hints, stage a crash and
 * recovery, and start a timed Invoke chain that ends in TOA. TOA hands control to SwipeDetector
 * with the current lane, stores BV as 1 and disables this component, so later enables go straight
 * to TOA. Flags such as swipeBool, touchMoveBool and doubleTapBool gate repeat swipes and the
 * shield double tap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FirstTimeSwipeDetector : MonoBehaviour {


	public GameObject player;
	public GameObject childPlayer;
	public GameObject shield;
	public GameObject shield_UI;
	public GameObject ZS_leftPanel;

	public float minSwipeDistY;
	public float minSwipeDistX;

	public float sandTimer;

	public GameObject playerAnimator;
	public GameObject retryPanel;
	public GameObject lifeJacketPanel;
	public AnimationClip runAnim;
	public AnimationClip leftAnim1;
	public AnimationClip leftAnim2;
	public AnimationClip rightAnim1;
	public AnimationClip rightAnim2;
	public AnimationClip jumpAnim;
	public AnimationClip jumpAnim2;
	public AnimationClip bendAnim;
	public AnimationClip skatjumpAnim;
	public AnimationClip skatJumpAnim2;
	public AnimationClip bendAnim2;
	public AnimationClip fallAnim;
	string runAnimName;
	string leftAnim1Name;
	string leftAnim2Name;
	string rightAnim1Name;
	string rightAnim2Name;
	string jumpAnimName;
	string skatingJumpAnimName;
	string skatingJumpAnim2Name;
	string jumpAnim2Name;
	string bendAnimName;
	string bendAnim2Name;
	string fallAnimName;
	public Transform cameraTransform;
	public Transform playerCollider;
	public bool gameOver;
	public bool editorShieldBool;
	public bool doubleTapBool;
	public bool sT_Bool;
	bool animateNow;
	bool moveNow;
	bool cameraMoveNow;
	bool firstJump;
	bool firstBend;
	bool bendBool;
	bool firstLeftSwipe;
	bool swipeBool;
	bool startSwipe;
	bool touchMoveBool;
	float swipe_X;
	float swipe_Y;
	float animationTime;
	float animTimer;
	float runAnimLength;
	float leftAnim1Length;
	float rightAnim1Length;
	float jumpAnimLenght;
	float bendAnimLength;
	float fallAnimLength;
	public float angleVector;
	int count_x;
	public int positionIndex;
	public int shieldIndex;
	public Animator pAnimator;
	Animation playerCurrentAnim;
	Vector3 colliderCenter;
	Vector3 colliderdown;
	Vector3 leftPos;
	Vector3 rightPos;
	Vector3 centerPos;
	Vector3 nextPos;
	public Vector3 cameraLeftPos;
	public Vector3 cameraRightPos;
	public Vector3 cameraCenterPos;
	public Vector3 cameraNextPos;
	public Vector3 fallPosition;
	Vector2 startPos;
	Vector2 firstPressPos;
	Vector2 secondPressPos;
	Vector2 currentSwipe;
	Vector2 nullVector;
	Vector2 currentSwipe2;
	Vector2 fingerStart;
	Vector2 fingerEnd;
	public AudioSource moveSound;
	public AudioSource crashSound;
	public AudioSource magicSound;
	EnviornmentMovement enviornmentMovement ;
	public GameObject enviornment;
	public GameObject boat;
	public GameObject character;
	public GameObject directionColliders;
	public GameObject leftArrow;
	public GameObject rightArrow;
	public GameObject downArrow;
	public GameObject upArrow;
	public GameObject doubleTap;
	public GameObject pickCoinsMsg;
	public GameObject goodMsg;
	public UIManager uiManager;
	public GameObject coinSystem;
	public Transform[] firstPos;
	int firstPosIndex;
	bool firstPosBool;
	public GameObject istGuideC;

	Vector3 dir;
	bool firstRunBool;
	void Start ()
	{
		// Restores normal time, because the failed-shield branch in SwipeDetection sets timeScale
		// to 0.
		Time.timeScale = 1;
		playerCurrentAnim = playerAnimator.GetComponent<Animation> ();
		count_x = 0; firstJump = firstBend = firstLeftSwipe = moveNow = cameraMoveNow = animateNow = touchMoveBool = false;
		player = GameObject.FindGameObjectWithTag ("P");
		swipeBool = true;
		pAnimator = GameObject.FindGameObjectWithTag ("CP").GetComponent<Animator> ();
		colliderCenter = childPlayer.transform.position;
		// Offset of 8 units down that BendOver adds to lower the collider for a duck; the FH crash
		// also uses it as an absolute parking position.
		colliderdown = new Vector3 (0, -8, 0);
		centerPos = new Vector3 (0, 0, 0);
		// Lanes sit 22 units apart, and positionIndex -1, 0 and 1 map to left, centre and right.
		leftPos = new Vector3 (-22, 0, 0);
		rightPos = new Vector3 (22, 0, 0);
		cameraCenterPos = new Vector3 (0, 20, -56);
		cameraLeftPos = new Vector3 (-18, 20, -56);
		cameraRightPos = new Vector3 (18, 20, -56);
		// Takes x from the position before the next line snaps the object to the centre lane.
		fallPosition = new Vector3 (transform.position.x, -3f, -5f);
		transform.position = centerPos;
		nullVector = new Vector2 (0, 0);
		positionIndex = 0;
		shieldIndex = PlayerPrefs.GetInt ("totalShields");
		doubleTapBool = false;
		enviornmentMovement.run = false;
		firstRunBool = true;
		dir = new Vector3 (0, 0, -160);
		// Crossfade times and animationTime use half of each clip's length, so a 1 s clip blends
		// over 0.5 s.
		leftAnim1Length = leftAnim1.length / 2;
		rightAnim1Length = rightAnim1.length / 2f;
		jumpAnimLenght = jumpAnim.length / 2;
		bendAnimLength = bendAnim.length / 2;
		fallAnimLength = fallAnim.length;
		runAnimName = runAnim.name;
		leftAnim1Name = leftAnim1.name;
		leftAnim2Name = leftAnim2.name;
		rightAnim1Name = rightAnim1.name;
		rightAnim2Name = rightAnim2.name;
		jumpAnimName = jumpAnim.name;
		jumpAnim2Name = jumpAnim2.name;
		bendAnimName = bendAnim.name;
		bendAnim2Name = bendAnim2.name;
		fallAnimName = fallAnim.name;

		skatingJumpAnimName = skatjumpAnim.name;
		skatingJumpAnim2Name = skatJumpAnim2.name;
		// The legacy Animation component lets higher layers take precedence, so moves, jumps and
		// bends on layers 3 to 6 play over the run on layer 2, and fall sits below it on layer 1.
		playerCurrentAnim.GetComponent<Animation> () [fallAnimName].layer = 1;
		playerCurrentAnim.GetComponent<Animation> () [runAnimName].layer = 2;
		playerCurrentAnim.GetComponent<Animation> () [leftAnim1Name].layer = 3;
		playerCurrentAnim.GetComponent<Animation> () [leftAnim2Name].layer = 3;
		playerCurrentAnim.GetComponent<Animation> () [rightAnim1Name].layer = 4;
		playerCurrentAnim.GetComponent<Animation> () [rightAnim2Name].layer = 4;
		playerCurrentAnim.GetComponent<Animation> () [jumpAnimName].layer = 5;
		playerCurrentAnim.GetComponent<Animation> () [jumpAnim2Name].layer = 5;
		playerCurrentAnim.GetComponent<Animation> () [skatingJumpAnimName].layer = 5;
		playerCurrentAnim.GetComponent<Animation> () [skatingJumpAnim2Name].layer = 5;
		playerCurrentAnim.GetComponent<Animation> () [bendAnimName].layer = 6;
		playerCurrentAnim.GetComponent<Animation> () [bendAnim2Name].layer = 6;
		playerCurrentAnim.Play (runAnimName);
	}

	/// <summary>
	/// Runs before Start, so it fetches the EnviornmentMovement that Start uses. With BV 0 it sets
	/// up tutorial mode (SwipeDetector off, hint colliders on, coins hidden); with any other value
	/// it finishes at once through TOA.
	/// </summary>
	void OnEnable()
	{
		positionIndex = 0;
		nextPos = centerPos;
		cameraNextPos = cameraCenterPos;
		enviornmentMovement = GetComponent<EnviornmentMovement> ();
		if (PlayerPrefs.GetInt ("BV") == 0) {
			GetComponent<SwipeDetector> ().enabled = false;
			directionColliders.SetActive (true);
			coinSystem.SetActive (false);
		} else {
			TOA ();
		}

	}

	void FixedUpdate () {
		// Scrolls the environment by dir per step: -160 on z during the run, 0 after the FH crash,
		// and +360 after MB.
		if (firstRunBool) {
			enviornment.transform.position += dir * Time.deltaTime;
		}

		// Armed by MB after a crash. It waits until the player's z drops below the checkpoint
		// chosen by the last hint trigger (U gives 0, D gives 1, L or R gives 2), then re-enables
		// the collider at the player.
		if (firstPosBool) {
			float distanceZ = transform.position.z - firstPos [firstPosIndex].position.z;
			if (distanceZ < 0) {
				playerCollider.position = childPlayer.transform.position;
				playerCollider.gameObject.SetActive (true);
				firstPosBool = false;
			}
		}

		if (cameraMoveNow) {
			// At 70 units per second the 18-unit camera shift to a side lane takes about 0.26 s;
			// MoveTowards lands exactly on the target, so the equality test ends the move.
			if (cameraTransform.position != cameraNextPos) {
				cameraTransform.position = Vector3.MoveTowards (cameraTransform.position, cameraNextPos, 70 * Time.deltaTime);
			} else if (cameraTransform.position == cameraNextPos) {
				cameraTransform.position = cameraNextPos;
				cameraMoveNow = false;
			}
		}
		// Only BendOver sets animateNow, so this timer exists to restore the lowered collider once
		// bendAnimLength has passed.
		if (animateNow) {
			animTimer += Time.deltaTime;
			if (animTimer >= animationTime) {
				if (bendBool) {
					// Puts the collider back after a duck, which BendOver lowered by colliderdown.
					playerCollider.position = childPlayer.transform.position;
					bendBool = false;
				}
				animTimer = 0;
				animateNow = false;
			}
		}
		if (moveNow) {
			if (transform.position != nextPos) {
				// At 112.5 units per second a 22-unit lane change takes about 0.2 s.
				transform.position = Vector3.MoveTowards (transform.position, nextPos, 112.5f * Time.deltaTime);
			} else if (transform.position == nextPos) {
				transform.position = nextPos;
				moveNow = false;
			}
		}
	}

	void Update()
	{
		SwipeDetection ();
	}
	/// <summary>
	/// Moves from the centre lane to the right lane, or from the left lane to the centre. In the
	/// right lane nothing moves, but the arrow is still hidden and the sound plays. Clearing
	/// swipeBool blocks further sideways swipes until SA runs.
	/// </summary>
	public void MoveRight()
	{
		if (positionIndex == 0) {
			nextPos = rightPos;
			cameraNextPos = cameraRightPos;
			playerCurrentAnim.CrossFade (rightAnim1Name, rightAnim1Length);
			animationTime = rightAnim1Length;
			moveNow = true;
			cameraMoveNow = true;
			positionIndex = 1;
			swipeBool = false;
		} else if (positionIndex == -1) {
			cameraNextPos = cameraCenterPos;
			nextPos = centerPos;
			playerCurrentAnim.CrossFade (rightAnim2Name, rightAnim1Length);
			animationTime = rightAnim1Length;
			moveNow = true;
			cameraMoveNow = true;
			positionIndex = 0;
			swipeBool = false;
		}
		rightArrow.SetActive (false);
		moveSound.Play ();
	}
	/// <summary>
	/// Mirror of MoveRight: centre goes to left, right goes to centre, and the left lane stays put.
	/// </summary>
	public void MoveLeft()
	{
		leftArrow.SetActive (false);
	
		if (positionIndex == 0) {
			nextPos = leftPos;
			cameraNextPos = cameraLeftPos;
			playerCurrentAnim.CrossFade (leftAnim1Name, leftAnim1Length);
			animationTime = leftAnim1Length;
			moveNow = true;
			cameraMoveNow = true;
			positionIndex = -1;
			swipeBool = false;
		} else if (positionIndex == 1) {
			nextPos = centerPos;
			cameraNextPos = cameraCenterPos;
			playerCurrentAnim.CrossFade (leftAnim2Name, leftAnim1Length);
			animationTime = leftAnim1Length;
			moveNow = true;
			cameraMoveNow = true;
			positionIndex = 0;
			swipeBool = false;
		}
		moveSound.Play ();
	}
	/// <summary>
	/// Pulses the Animator's "j" flag for 0.1 s and alternates between two clips on each call
	/// through firstJump. doubleTapBool, which the L trigger sets, picks the plain jump clips over
	/// the skating ones.
	/// </summary>
	public void Jump()
	{
		upArrow.SetActive (false);
		pAnimator.SetBool ("j", true);
		StartCoroutine (stopAnim());
		if (doubleTapBool) {
			if (!firstJump) {
				playerCurrentAnim.Blend (jumpAnimName, jumpAnimLenght);
				firstJump = true;
			} else if (firstJump) {
				playerCurrentAnim.Blend (jumpAnim2Name, jumpAnimLenght);
				firstJump = false;
			}
		} else if (!doubleTapBool) {
		if (!firstJump) {
				playerCurrentAnim.Blend (skatingJumpAnimName, jumpAnimLenght);
				firstJump = true;
			} else if (firstJump) {
				playerCurrentAnim.Blend (skatingJumpAnim2Name, jumpAnimLenght);
				firstJump = false;
			}



		}
		moveSound.Play ();
	}
	/// <summary>
	/// Clears both "b" and "j" after 0.1 s, which turns each SetBool true into a short pulse.
	/// </summary>
	IEnumerator stopAnim ()
	{
		yield return new WaitForSeconds (0.1f);
		pAnimator.SetBool ("b", false);
		pAnimator.SetBool ("j", false);
	}
	/// <summary>
	/// Alternates between two duck clips, and lowers the collider until FixedUpdate's timer
	/// restores it.
	/// </summary>
	public void BendOver()
	{
		bendBool = true;

		animateNow = true;
		if (!firstBend) {
			playerCurrentAnim.CrossFade (bendAnimName, bendAnimLength);
			firstBend = true;
		} else {
			playerCurrentAnim.CrossFade (bendAnim2Name, bendAnimLength);
			firstBend = false;
		}

		animationTime = bendAnimLength;
		// Lowers the collider in the player's lane for the duck, and FixedUpdate puts it back after
		// bendAnimLength.
		playerCollider.position = childPlayer.transform.position + colliderdown;
		downArrow.SetActive (false);
		moveSound.Play ();
	}
	public void FallAnimPlay ()
	{
		gameOver = true;
		playerCurrentAnim.CrossFade (fallAnimName);
	}

	/// <summary>
	/// Handles only a single touch. Began records the start point. A release measures the whole
	/// drag unless a mid-drag swipe already fired. Atan2 divided by 3.142 maps the direction to
	/// roughly -1..1, so a drag of (0, 100) gives 1.5708 / 3.142 ≈ 0.5, which counts as a jump.
	/// </summary>
	public void SwipeDetection()
	{
		if (Input.touches.Length == 1) {
			Touch Finger = Input.GetTouch (0);
			if (Finger.phase == TouchPhase.Began) {
				firstPressPos = new Vector2 (Finger.position.x, Finger.position.y);
				secondPressPos = new Vector2 (Finger.position.x, Finger.position.y);

			}
			if (Finger.phase == TouchPhase.Ended) {
				if (!touchMoveBool) {
					secondPressPos = new Vector2 (Finger.position.x, Finger.position.y);
					currentSwipe = new Vector2 (secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
					angleVector = Mathf.Atan2 (currentSwipe.y, currentSwipe.x) / 3.142f;
						// A release needs a drag of more than 2 pixels on either axis, so a plain
						// tap never counts as a swipe, and leaves no angle to block a double tap.
						if (currentSwipe.x > 2 || currentSwipe.y > 2 || currentSwipe.x < -2 || currentSwipe.y < -2) {
							TouchMovement ();
						} else {
							angleVector = 0;
						}
					} else if (touchMoveBool) {
						// A swipe already fired during this drag, so touchMoveBool is cleared 0.1
						// s after release to let the next touch swipe.
						Invoke ("MTE", 0.1f);
					}
				} else if (Finger.phase == TouchPhase.Moved) {
					if (!touchMoveBool) {
					secondPressPos = new Vector2 (Finger.position.x, Finger.position.y);
					currentSwipe = new Vector2 (secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
					if (currentSwipe.x > 4 || currentSwipe.y > 4) {
						angleVector = Mathf.Atan2 (currentSwipe.y, currentSwipe.x) / 3.142f;
						if (angleVector != 0) {
							TouchMovement ();
						}
						touchMoveBool = true;
					}
						}
					}
				// A double tap with no swipe angle counts only after the L trigger has set
				// doubleTapBool. With a shield in stock and no pause, it spends one shield and
				// saves the count. Otherwise it freezes time, shows ZS_leftPanel and blocks
				// swipes.
				if (Input.GetTouch (0).tapCount == 2 && angleVector == 0f && doubleTapBool) {
				if (shieldIndex > 0 && !uiManager.pauseTimeBool) {
					enviornmentMovement.shieldBool = true;
					shield.SetActive (true);
					shield_UI.SetActive (true);
					shieldIndex--;
					pAnimator.SetBool ("sb", true);
					PlayerPrefs.SetInt ("totalShields", shieldIndex);
					doubleTapBool = false;
					magicSound.Play ();
				} else {
					Time.timeScale = 0;
					ZS_leftPanel.SetActive (true);

					angleVector = 0;
					currentSwipe.x = 0;
					currentSwipe.y = 0;
					touchMoveBool = true;
					doubleTapBool = false;
				}
			}	

		}
	}

	void MTE()
	{
		touchMoveBool = false;

	}
	/// <summary>
	/// Angle bands: 0.25 to 0.75 (45° to 135°) jumps, -0.75 to -0.25 ducks, beyond ±0.75 moves
	/// left, and within ±0.25 with x above 1 moves right. For example, (100, 20) gives 0.197 /
	/// 3.142 ≈ 0.063, which is a right move. Values of exactly ±0.25 or ±0.75 match no branch.
	/// </summary>
	void TouchMovement()
	{
		if ((angleVector > 0.25f && angleVector < 0.75f)) {

			Jump ();
			// SA re-arms swipes 0.15 s later.
			Invoke ("SA", 0.15f);
		} else if ((angleVector < -0.25f && angleVector > -0.75f)) {

			BendOver ();
			Invoke ("SA", 0.15f);
		} else if (angleVector < -0.75f || angleVector > 0.75f) {
			if (swipeBool) {
				MoveLeft ();
				swipeBool = false;
				Invoke ("SA", 0.15f);
			}

		} else if (angleVector > -0.25f && angleVector < 0.25f && swipeBool && currentSwipe.x > 1) {

			MoveRight ();
			swipeBool = false;
			Invoke ("SA", 0.15f);

		}
	}


	/// <summary>
	/// Re-arms sideways swipes and zeroes the angle, which the double-tap check in SwipeDetection
	/// needs.
	/// </summary>
	void SA()
	{
		fingerStart = nullVector;
		fingerEnd = nullVector;
		swipeBool = true;
		angleVector = 0;
	}

	/// <summary>
	/// Each hint tag shows only its own arrow and picks the recovery checkpoint index. L also
	/// enables the double tap and deactivates its trigger so it fires once. R re-activates
	/// checkpoint 3.
	/// </summary>
	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "L") {
			leftArrow.SetActive (true);
			rightArrow.SetActive (false);
			upArrow.SetActive (false);
			downArrow.SetActive (false);
			firstPosIndex = 2;
			col.gameObject.SetActive (false);
			
			doubleTapBool = true;
		}
		if (col.gameObject.tag == "R") {
			rightArrow.SetActive (true);
			leftArrow.SetActive (false);
			upArrow.SetActive (false);
			downArrow.SetActive (false);
			firstPosIndex = 2;
			firstPos [3].gameObject.SetActive (true);

		}
		if (col.gameObject.tag == "U") {
			upArrow.SetActive (true);
			leftArrow.SetActive (false);
			rightArrow.SetActive (false);
			downArrow.SetActive (false);
			firstPosIndex = 0;
		}
		if (col.gameObject.tag == "D") {
			downArrow.SetActive (true);
			leftArrow.SetActive (false);
			upArrow.SetActive (false);
			rightArrow.SetActive (false);
			firstPosIndex = 1;
			
		}
		// Crash step: stops scrolling, plays the fall, drops the player to y -3 and z -10,
		// disables and parks the collider, blocks touch input, and schedules MB after 2 s.
		if (col.gameObject.tag == "FH") {
			firstRunBool = false;
			dir = new Vector3 (0, 0, 0);
			Debug.Log (dir);
			enviornment.transform.position += new Vector3 (0, 0, 0);


			playerCurrentAnim.CrossFade (fallAnimName);
			transform.position = new Vector3 (transform.position.x, -3f, -10f);
			pAnimator.SetBool ("fall", true);
			crashSound.Play ();
			Debug.Log ("firstRunBool " + firstRunBool + "\t Stop Now ");
			playerCollider.gameObject.SetActive (false);

			playerCollider.position = colliderdown;
			leftArrow.SetActive (false);
			Invoke ("MB", 2f);
			enviornmentMovement.run = false;
			touchMoveBool = true;
		}
		if (col.gameObject.tag == "PTC") {
			PTCoins ();
		}
		// Resumes forward scrolling at -160 and unblocks swipes.
		if (col.gameObject.tag == "FTF") {
			touchMoveBool = false;
			dir = new Vector3 (0, 0, -160);
			enviornment.transform.position += dir * Time.deltaTime;
			Debug.Log ("firstRunBool " + firstRunBool + "\tmove forward now");
			enviornmentMovement.run = false;
		}
	}

	/// <summary>
	/// Recovery after a crash: resets the player through UIManager, scrolls the environment back at
	/// +360 on z until an FTF trigger restores the forward speed, and arms the checkpoint test that
	/// re-enables the collider.
	/// </summary>
	void MB()
	{
		firstRunBool = true;
		uiManager.PlayerResetPos();
		dir = new Vector3 (0, 0, 360);
		enviornment.transform.position += dir * Time.deltaTime;
		playerCurrentAnim.CrossFade (runAnimName);
		pAnimator.SetBool ("fall", false);
		firstPosBool = true;
		Debug.Log ("firstRunBool " + firstRunBool + "\t move back now");
		enviornmentMovement.run = false;
	}

	/// <summary>
	/// Starts a timed chain of about 6 s: coin message for 1 s, a 1 s gap, double-tap hint for 1 s,
	/// a 2 s gap, then the good message, and TOA 1 s later.
	/// </summary>
	void PTCoins()
	{
		pickCoinsMsg.SetActive (true);
		leftArrow.SetActive (false);
		Invoke ("PTCTO", 1f);
	}
	void PTCTO()
	{
		pickCoinsMsg.SetActive (false);
		Invoke ("DT", 1f);
	}
	void DT()
	{
		doubleTap.SetActive (true);
		Invoke ("DTTO", 1f);
	}
	void DTTO()
	{
		doubleTap.SetActive (false);
		Invoke ("YRGTG", 2f);
	}
	void YRGTG()
	{
		goodMsg.SetActive (true);
		Invoke ("TOA", 1f);
	}
	/// <summary>
	/// Ends the tutorial: turns on normal running and coins, removes the hint colliders, passes the
	/// current lane to SwipeDetector, and stores BV as 1 so OnEnable skips the tutorial next time.
	/// </summary>
	void TOA()
	{
		enviornmentMovement.run = true;
		coinSystem.SetActive (true);
		directionColliders.SetActive (false);
		istGuideC.SetActive (false);
		firstRunBool = false;
		GetComponent<SwipeDetector> ().enabled = true;
		GetComponent<SwipeDetector> ().positionIndex = positionIndex;
		PlayerPrefs.SetInt ("BV",1);
		GetComponent<FirstTimeSwipeDetector> ().enabled = false;
	}

}
