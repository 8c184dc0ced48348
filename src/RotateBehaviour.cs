using UnityEngine;

public class RotateBehaviour : MonoBehaviour 
{
	public Vector3 RotationAmount;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// RotationAmount is in degrees per second, since it is scaled by frame time.
		this.transform.Rotate (this.RotationAmount * Time.deltaTime);
	}
}
