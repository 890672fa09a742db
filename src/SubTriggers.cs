/*
 * Spawns a power-up when the object tagged P enters this trigger. One of two objects is picked at
 * random and placed 450 units ahead in the middle, right or left lane, 22 units apart. A
 * one-second coroutine blocks the trigger from firing again meanwhile.
 */
using UnityEngine;
using System.Collections;

public class SubTriggers : MonoBehaviour {

	public GameObject prev_Env;
	public GameObject next_Env;
	public GameObject object1;
	public GameObject object2;
	private GameObject currentPowerUpObject;
	public bool triggerBool;
	private Vector3 marginPU_L;
	private Vector3 marginPU_R;
	private Vector3 marginPU_M;
	private int powerUpSelection;
	private int powerUpPlaceSelection;
	private Vector3 middlePos;
	private Vector3 leftPos;
	private Vector3 rightPos;

	void Start () {

		marginPU_L = new Vector3 (-22f, -10f, 450f);
		marginPU_R = new Vector3 (22f, -10f, 450f);
		marginPU_M = new Vector3 (0f, -10f, 450f);

		// Lane positions are taken once from the trigger's position at Start, so moving it later
		// does not move them.
		middlePos = transform.position + marginPU_M;
		leftPos = transform.position + marginPU_L;
		rightPos = transform.position + marginPU_R;
	}

	void OnEnable () {
		
	}

	void Update () {
	
	}

	void OnTriggerEnter (Collider col) {
		if(col.gameObject.tag == "P" && !triggerBool){
			PowerUP ();
			triggerBool = true;
			StartCoroutine (BoolReset());
		}
	}

	IEnumerator BoolReset () {
		yield return new WaitForSeconds (1);
		triggerBool = false;
	}

	private void PowerUP(){
		
		// Range(0, 2) gives 0 or 1 and Range(0, 3) gives 0 to 2; for example 1 and 2 place object2
		// at leftPos, 22 units left.
		powerUpSelection = UnityEngine.Random.Range (0,2);
		powerUpPlaceSelection = UnityEngine.Random.Range (0,3);

		switch (powerUpSelection) {
		case 0:
			object1.SetActive (true);
			currentPowerUpObject = object1;
			break;
		case 1:
			object2.SetActive (true);
			currentPowerUpObject = object2;
			break;
		}

		switch (powerUpPlaceSelection) {
		case 0:
			currentPowerUpObject.transform.position = middlePos;
			break;
		case 1:
			currentPowerUpObject.transform.position = rightPos;
			break;
		case 2:
			currentPowerUpObject.transform.position = leftPos;
			break;
		}

	}

}
