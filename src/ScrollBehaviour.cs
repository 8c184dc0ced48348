/*
 * Scrolls one material's texture by adding a per-second rate to a running offset every frame.
 */
using UnityEngine;

public class ScrollBehaviour : MonoBehaviour 
{
	private Vector2 uvOffset = Vector2.zero;
	public int materialIndex;
	public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
	public string textureName = "_MainTex";
	
	void LateUpdate() 
	{
		// The offset keeps growing while the renderer is hidden.
		uvOffset += (uvAnimationRate * Time.deltaTime);
		if (GetComponent<Renderer> ().enabled)
		{
			GetComponent<Renderer> ().materials [ materialIndex ].SetTextureOffset( textureName, uvOffset );
		}
	}
}
