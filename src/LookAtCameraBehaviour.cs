using UnityEngine;

public class LookAtCameraBehaviour : MonoBehaviour 
{
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Camera.main is null without a camera tagged MainCamera, so the frame is skipped.
		if (Camera.main == null) return;
		// The camera's own height is ignored, so the object only turns around Y.
		this.transform.LookAt(new Vector3 (Camera.main.transform.position.x, this.transform.position.y, Camera.main.transform.position.z));
	}
}
