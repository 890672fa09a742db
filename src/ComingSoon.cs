using UnityEngine; 

public class ComingSoon : MonoBehaviour
{
	public AnimationClip fade;
	public GameObject text, logo;
	float timer;
	// Start is called before the first frame update
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
		// timer is never reset, so re-enabling the object keeps the elapsed time. Once it passes
		// the clip length, the logo is set active every frame.
		timer += Time.deltaTime;
		if(timer >= fade.length)
		{
			logo.SetActive(true);
		}
	}
}
