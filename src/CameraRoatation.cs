using UnityEngine;

public class CameraRoatation : MonoBehaviour
{
	public GameObject target;
	public float speed =1;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
		// A sideways step plus re-aiming each frame traces a circle around target.
		transform.Translate(Vector3.right*speed*Time.deltaTime);
		transform.LookAt(target.transform.position);
    }
}
