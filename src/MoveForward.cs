using UnityEngine;
using System.Collections;

public class MoveForward : MonoBehaviour {

    public Vector3 direction;

    public float speed = 40;
    public EnviornmentMovement enviornmentMovement;

    Animator animator;

    public bool run;
    AudioSource bullSound;

    bool firstPosition;

    Vector3 firstPos;



    /// <summary>
    /// OnEnable runs before Start. The first enable records the local position, and every enable
    /// after that returns the object there and sets it running again, so it can be reused.
    /// </summary>
    void OnEnable()
    {
        if (!firstPosition)
        {
            firstPos = gameObject.transform.localPosition;
            firstPosition = true;
        }
        transform.localPosition = firstPos;
        run = false;
    }
	// Use this for initialization
	void Start () {

        
        animator = GetComponentInChildren<Animator>();
        // Runs once, so changing speed after Start has no effect on direction.
        direction *= speed;
        bullSound = GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {

        // Moves in world space while run is false. Contact with "P" sets run, and OnEnable
        // clears it.
        if (!run)
        {
            transform.position += direction * Time.deltaTime;
        }
    }

    void OnTriggerEnter(Collider col)
    {

        if (col.gameObject.tag == "P")
        {
            animator.SetBool("a", true); 
            bullSound.Play();
            run = true;
            StartCoroutine(stopAnim());
        }
        if (col.gameObject.tag == "H")
        {
            animator.SetBool("h", true);
            StartCoroutine(stopAnim()); 
        }
     }

    /// <summary>
    /// Clears both flags 0.1 s later, so each contact plays its animation once.
    /// </summary>
    IEnumerator stopAnim()
    {
        yield return new WaitForSeconds(0.1f);
        animator.SetBool("h", false);
        animator.SetBool("a", false);
    }


}
