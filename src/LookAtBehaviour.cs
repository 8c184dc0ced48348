using UnityEngine;

public class LookAtBehaviour : MonoBehaviour
{
    public Transform Target;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (Target != null)
        {
            // Turns every frame; with no target it keeps its last rotation.
            this.transform.LookAt(Target);
        }
	}
}
