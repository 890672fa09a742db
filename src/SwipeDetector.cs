/*
 * Turns single-finger swipes into runner moves: jump, bend, a lane change left or right, and a
 * double tap that spends a shield. The player moves between three lanes at x -22, 0 and 22,
 * tracked by positionIndex as -1, 0 and 1. FixedUpdate moves the player and the camera toward
 * their targets. Legacy Animation clips are blended on layers alongside the Animator bools j, b,
 * sb and fall. Flags such as swipeBool and touchMoveBool are re-armed by short Invoke delays, so
 * one gesture triggers one action.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class SwipeDetector : MonoBehaviour {

		public Transform upperBody;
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
		public AnimationClip skatjumpAnim;
		public AnimationClip skatJumpAnim2;
		public AnimationClip bendAnim;
		public AnimationClip bendAnim2;
		public AnimationClip fallAnim;

		private string runAnimName;
		private string leftAnim1Name;
		private string leftAnim2Name;
		private string rightAnim1Name;
		private string rightAnim2Name;
		private string jumpAnimName;
		private string jumpAnim2Name;
		private string skatingJumpAnimName;
		private string skatingJumpAnim2Name;
		private string bendAnimName;
		private string bendAnim2Name;
		private string fallAnimName;

		public Transform cameraTransform;
		public Transform playerCollider;

		public bool touchMoveBool;
		public bool gameOver;
		public bool editorShieldBool;
		public bool doubleTapBool;
		public bool sT_Bool;

		private bool animateNow;
		private bool moveNow;
		private bool cameraMoveNow;
		private bool firstJump;
		private bool firstBend;
		private bool bendBool;
		private bool firstLeftSwipe;
		private bool swipeBool;
		private bool startSwipe;

		private float swipe_X;
		private float swipe_Y;
		private float animationTime;
		private float animTimer;
		private float runAnimLength;
		private float leftAnim1Length;
		private float rightAnim1Length;
		private float jumpAnimLenght;
		private float bendAnimLength;
		private float fallAnimLength;
		public float angleVector;

		private int count_x;
		public int positionIndex;
		public int shieldIndex;

		public Animator pAnimator;
		private Animation playerCurrentAnim;

		private Vector3 colliderCenter;
		private Vector3 colliderdown;
		private Vector3 leftPos;
		private Vector3 rightPos;
		private Vector3 centerPos;
		private Vector3 nextPos;
		public Vector3 cameraLeftPos;
		public Vector3 cameraRightPos;
    		public Vector3 cameraCenterPos;
		public Vector3 cameraNextPos;
		public Vector3 fallPosition;

		private Vector2 startPos;
		private Vector2 firstPressPos;
		private Vector2 secondPressPos;
		public static Vector2 currentSwipe;
		private Vector2 nullVector;

		private Vector2 fingerStart;
		private Vector2 fingerEnd;

		public AudioSource moveSound;
		public AudioSource crashSound;
		public AudioSource magicSound;

		private EnviornmentMovement enviornmentMovement;
		public UIManager uiManager;

		public Text angleText;
		public Text animText;

	void Start () {
		
		// The ad code sets timeScale to 0, so it is restored to 1 whenever this object starts
		// again after a scene load.
		Time.timeScale = 1;

		playerCurrentAnim = playerAnimator.GetComponent<Animation> ();

		count_x = 0;
		firstJump = false;
		firstBend = false;
		firstLeftSwipe = false;
		moveNow = false;
		cameraMoveNow = false;
		animateNow = false;
		touchMoveBool = false;
		player = GameObject.FindGameObjectWithTag ("P");
		swipeBool = true;
		// An object tagged CP must exist with an Animator, or this lookup throws.
		pAnimator = GameObject.FindGameObjectWithTag ("CP").GetComponent<Animator> ();
		colliderCenter = childPlayer.transform.position;
		colliderdown = new Vector3 (0, -70, 0);
		centerPos = new Vector3 (0, 0, 0);
		leftPos = new Vector3 (-22f, 0, 0);
		rightPos = new Vector3 (22f, 0, 0);
		// fallPosition keeps the x from before the player is moved to the centre lane.
		fallPosition = new Vector3 (transform.position.x, -3f, -5f);
		transform.position = centerPos;

		// Half of each clip length is used both as the blend fade and as the timer for the move; a
		// 1.2 s clip gives 0.6 s.
		leftAnim1Length = leftAnim1.length/2;
		rightAnim1Length = rightAnim1.length/2;
		jumpAnimLenght = jumpAnim.length/2;
		bendAnimLength = bendAnim.length/2;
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

		// In legacy Animation, higher layers take precedence, so bend (6) overrides jump (5),
		// which overrides the side moves and the run (2). Fall sits lowest. Each name must match a
		// clip on the Animation component or the indexer throws.
		playerCurrentAnim.GetComponent<Animation>()[fallAnimName].layer = 1;
		playerCurrentAnim.GetComponent<Animation>()[runAnimName].layer = 2;
		playerCurrentAnim.GetComponent<Animation>()[leftAnim1Name].layer = 3;
		playerCurrentAnim.GetComponent<Animation>()[leftAnim2Name].layer = 3;
		playerCurrentAnim.GetComponent<Animation>()[rightAnim1Name].layer = 4;
		playerCurrentAnim.GetComponent<Animation>()[rightAnim2Name].layer = 4;
		playerCurrentAnim.GetComponent<Animation>()[jumpAnimName].layer = 5;
		playerCurrentAnim.GetComponent<Animation>()[jumpAnim2Name].layer = 5;
		playerCurrentAnim.GetComponent<Animation>()[skatingJumpAnimName].layer = 5;
		playerCurrentAnim.GetComponent<Animation>()[skatingJumpAnim2Name].layer = 5;
		playerCurrentAnim.GetComponent<Animation>()[bendAnimName].layer = 6;
		playerCurrentAnim.GetComponent<Animation>()[bendAnim2Name].layer = 6;

		playerCurrentAnim.Play (runAnimName);

		nullVector = new Vector2 (0, 0);

		positionIndex = 0;
		// The shield count is read from PlayerPrefs here and written back each time a double tap
		// spends one.
		shieldIndex = PlayerPrefs.GetInt ("totalShields");

		doubleTapBool = true;

		enviornmentMovement = GetComponent<EnviornmentMovement> ();
	}

	void OnEnable () {
		// Each enable puts the target lane back in the centre.
		positionIndex = 0;
		nextPos = centerPos;
		cameraNextPos = cameraCenterPos;
	}

	void FixedUpdate () {
	

		// Camera moves at 90 units per second and the player at 120. MoveTowards never overshoots,
		// so the equality check ends the move. A 22-unit lane change takes about 0.18 s for the
		// player.
		if(cameraMoveNow){
			if(cameraTransform.position != cameraNextPos){
				cameraTransform.position = Vector3.MoveTowards (cameraTransform.position, cameraNextPos, 90 * Time.deltaTime);
			}else if(cameraTransform.position == cameraNextPos){
				cameraTransform.position = cameraNextPos;
				cameraMoveNow = false;
			}		
		}

		// Only BendOver sets animateNow; once animationTime passes, the lowered collider is put
		// back at the child's position.
		if(animateNow){
			animTimer += Time.deltaTime;
			if(animTimer >= animationTime){
				if(bendBool){
					playerCollider.position = childPlayer.transform.position;
					bendBool = false;
				}
			animTimer = 0;
			animateNow = false;
			}
		}
		if(moveNow){
			if(transform.position != nextPos){
				transform.position = Vector3.MoveTowards (transform.position, nextPos, 120 * Time.deltaTime);
			}else if(transform.position == nextPos){
				transform.position = nextPos;
				moveNow = false;
			}
			
		}
	}

	void Update () {

		SwipeDetection ();

		
	}
	public void MoveRight (){
		// From the right lane (index 1) no branch runs, but the move sound still plays.
		if(positionIndex == 0){
				nextPos = rightPos;
				cameraNextPos = cameraRightPos;
				playerCurrentAnim.Blend (rightAnim1Name, rightAnim1Length);
				animationTime = rightAnim1Length;
				moveNow = true;
				cameraMoveNow = true;
				positionIndex = 1;
				swipeBool = false;
		}else if(positionIndex == -1){
				cameraNextPos = cameraCenterPos;
				nextPos = centerPos;
				playerCurrentAnim.Blend (rightAnim2Name, rightAnim1Length);
				animationTime = rightAnim1Length;
				moveNow = true;
				cameraMoveNow = true;
				positionIndex = 0;
				swipeBool = false;
		}

		moveSound.Play ();
	}

	public void MoveLeft (){
		// From the left lane (index -1) no branch runs, but the move sound still plays.
		if(positionIndex == 0){
				nextPos = leftPos;
				cameraNextPos = cameraLeftPos;
				playerCurrentAnim.Blend (leftAnim1Name, leftAnim1Length);
				animationTime = leftAnim1Length;
				moveNow = true;
				cameraMoveNow = true;
				positionIndex = -1;
				swipeBool = false;
		}else if(positionIndex == 1){
				nextPos = centerPos;
				cameraNextPos = cameraCenterPos;
				playerCurrentAnim.Blend (leftAnim2Name, leftAnim1Length);
				animationTime = leftAnim1Length;
				moveNow = true;
				cameraMoveNow = true;
				positionIndex = 0;
			swipeBool = false;
		}
		moveSound.Play ();
	}

	public void Jump(){
		
		// Once a shield is used (doubleTapBool false), the skating clips play instead. firstJump
		// alternates between two clips.
		pAnimator.SetBool("j",true);
		// Jump only pulses the Animator bool and blends a clip; unlike BendOver it leaves the
		// collider where it is.
		StartCoroutine (stopAnim());
		if(!doubleTapBool){
			if(!firstJump){
				playerCurrentAnim.Blend (skatingJumpAnimName, jumpAnimLenght);
				firstJump = true;
			}else if(firstJump){
				playerCurrentAnim.Blend (skatingJumpAnim2Name, jumpAnimLenght);
				firstJump = false;
			}
		}else if(doubleTapBool){
			if(!firstJump){
				playerCurrentAnim.Blend (jumpAnimName, jumpAnimLenght);
				firstJump = true;
			}else if(firstJump){
				playerCurrentAnim.Blend (jumpAnim2Name, jumpAnimLenght);
				firstJump = false;
			}
		}
		moveSound.Play ();
	}

	/// <summary>
	/// BendOver drops the collider 70 units below the child until FixedUpdate restores it after
	/// half the bend clip length.
	/// </summary>
	public void BendOver (){
		bendBool = true;
		animateNow = true;
		pAnimator.SetBool("b",true);
		if(!firstBend){
			firstBend = true;
		}else{
			firstBend = false;
		}
		animationTime = bendAnimLength;
		playerCollider.position = childPlayer.transform.position + colliderdown;
		moveSound.Play ();
		StartCoroutine (stopAnim());
		
	}

	/// <summary>
	/// Clears both b and j after 0.1 s, so they act as short pulses; a jump started within 0.1 s of
	/// a bend has its bool cleared by the earlier coroutine.
	/// </summary>
	IEnumerator stopAnim(){
		yield return new WaitForSeconds(0.1f);
		pAnimator.SetBool("b",false);
		pAnimator.SetBool("j",false);

	}

	/// <summary>
	/// Sets gameOver and moves the player to y -3, z -8 in its current lane.
	/// </summary>
	public void FallAnimPlay(){
		gameOver = true;
		pAnimator.SetBool ("fall",true);
		transform.position = new Vector3(transform.position.x,-3f,-8f);
		crashSound.Play ();
	}

	public void SwipeDetection(){
		// Only frames with exactly one touch are read; multi-touch input is ignored.
		if(Input.touches.Length == 1) {
				Touch t = Input.GetTouch (0);
				if (t.phase == TouchPhase.Began) {
					firstPressPos = new Vector2 (t.position.x, t.position.y);
					secondPressPos = new Vector2 (t.position.x, t.position.y);
				}
				if(t.phase == TouchPhase.Ended){
					if(!touchMoveBool){
						secondPressPos = new Vector2 (t.position.x, t.position.y);
						currentSwipe = new Vector2 (secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
						// Dividing atan2 by about pi maps the swipe to the range -1 to 1. Straight
						// up (0, 100) gives about 0.5, a jump; straight left (-100, 0) gives about
						// 1.0, a left move.
						angleVector = Mathf.Atan2 (currentSwipe.y, currentSwipe.x) / 3.142f;
						// On release, a swipe counts only if it moved more than 2 px on either
						// axis. A smaller drift leaves no angle to block a double tap.
						if(currentSwipe.x > 2 || currentSwipe.y > 2 || currentSwipe.x < -2 || currentSwipe.y <-2){
							TouchMovement ();
							angleText.text = "its on ended";
						}else{
							angleVector = 0;
						}
					}else if(touchMoveBool){
						// After a swipe was already handled during Moved, the release does nothing
						// more, and MTE clears touchMoveBool 0.1 s later.
						Invoke ("MTE",0.1f);
					}
				} else if(t.phase == TouchPhase.Moved && !touchMoveBool){
						secondPressPos = new Vector2 (t.position.x, t.position.y);
						currentSwipe = new Vector2 (secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
					// An early action fires only once x or y passes +4; drags that go only left or
					// down wait for release.
					if(currentSwipe.x > 4 || currentSwipe.y > 4){
						angleVector = Mathf.Atan2 (currentSwipe.y, currentSwipe.x) / 3.142f;
						if(angleVector != 0){
							TouchMovement ();
							angleText.text = "its on moved";
							}
							// touchMoveBool is set even when the angle is exactly 0, for example
							// (5, 0), so that drag triggers nothing now or on release.
							touchMoveBool = true;
							}

				}

				// A double tap counts only with no pending swipe angle. Both branches clear
				// doubleTapBool, and nothing in this class sets it back to true after Start.
				if(Input.GetTouch (0).tapCount == 2 && angleVector == 0 && doubleTapBool){
					if(shieldIndex > 0 && !uiManager.pauseTimeBool){
						enviornmentMovement.shieldBool = true;
						shield.SetActive (true);
						shield_UI.SetActive (true);
						shieldIndex--;
						pAnimator.SetBool("sb", true);
						PlayerPrefs.SetInt ("totalShields",shieldIndex);
						doubleTapBool = false;
						magicSound.Play ();
					}else{
						// Without a shield, or while uiManager reports a pause, the game freezes
						// and shows ZS_leftPanel. The swipe state is zeroed and the next release
						// is blocked.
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

	private void MTE (){
		touchMoveBool = false;
	}

	private void TouchMovement (){

	
			// 0.25 is about 45 degrees: up to within 45 degrees jumps, down bends, beyond 135
			// degrees moves left, and near horizontal with x above 1 moves right. Angles exactly
			// on a boundary match nothing.
			if(angleVector > 0.25f && angleVector < 0.75f){
				
				Jump ();
				Invoke ("SA", 0.15f);
			}else if(angleVector < -0.25f && angleVector > -0.75f){
			
				BendOver ();
				Invoke ("SA", 0.15f);
			}else if((angleVector < -0.75f || angleVector > 0.75f) && swipeBool){
				MoveLeft ();
				Invoke ("SA", 0.15f);
				swipeBool = false;

			}else if(angleVector > -0.25f && angleVector < 0.25f && (currentSwipe.x > 1) && swipeBool){
				MoveRight ();
				Invoke ("SA", 0.15f);
				swipeBool = false;
			}

	}

	/// <summary>
	/// Resetting angleVector to 0 here is what lets a later double tap pass its angle check.
	/// </summary>
	private void SA (){
		fingerStart = nullVector;
		fingerEnd = nullVector;
		swipeBool = true;
		angleVector = 0;
	}

}
