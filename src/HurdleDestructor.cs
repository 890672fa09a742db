using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hides objects tagged "H" on contact and keeps them in frontHurdles. Other tags are ignored.
/// </summary>
public class HurdleDestructor : MonoBehaviour {

    public List<GameObject> frontHurdles;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "H")
        {
            // An object that enters again after being reactivated is added again, so the list can
            // hold duplicates.
            frontHurdles.Add(col.gameObject);
            col.gameObject.SetActive(false);
        }
    }
}
