/*
 * Flies the camera toward cameraPoint[i], then switches it to endless forward travel. Within 2
 * units it also eases rotation. Within 0.5 it enables the environment's EnviornmentMovement and
 * starts moving forward.
 */
using UnityEngine;

public class CameraFirstMovement : MonoBehaviour
{
	public Transform[] cameraPoint;
	public GameObject enviornment;
	private float dis;
	public float speed = 10;
	/// <summary>
	/// Never changed, so only cameraPoint[0] is used.
	/// </summary>
	private int i = 0;
	private bool moveForwad;
	private Vector3 forwarddirection;
	
    // Start is called before the first frame update
    void Start()
    {
		forwarddirection = new Vector3(0, 0, 1);
		
    }

    // Update is called once per frame
    void Update()
    {
		if(moveForwad == true)
		{ 
			transform.Translate(forwarddirection*speed*Time.deltaTime);
			Debug.Log("Aye");
			// Grows per frame, not per second, so acceleration depends on frame rate.
			speed += 0.2f;
		}

		if (moveForwad == false)
		{
			dis = Vector3.Distance(transform.position, cameraPoint[i].position);
			if (dis > 2)
			{
				transform.LookAt(cameraPoint[i].transform.position);
				// Lerp eases by a fraction of the remaining gap: speed 10 at deltaTime 0.02 closes
				// 20% per frame.
				transform.position = Vector3.Lerp(transform.position, cameraPoint[i].transform.position, speed * Time.deltaTime);
			}
			else if (dis <= 2)
			{
				transform.rotation = Quaternion.Lerp(transform.rotation, cameraPoint[i].transform.rotation, speed * Time.deltaTime);
				transform.position = Vector3.Lerp(transform.position, cameraPoint[i].transform.position, speed / 2 * Time.deltaTime);
				if (dis <= 0.5)
				{
					enviornment.GetComponent<EnviornmentMovement>().enabled = true;
					transform.rotation = Quaternion.Lerp(transform.rotation, cameraPoint[i].transform.rotation, speed * Time.deltaTime);
					// Never reset, so the approach branch stops for good.
					moveForwad = true;
				}
			}
		}
    }
}
