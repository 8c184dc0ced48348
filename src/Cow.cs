using UnityEngine;

/// <summary>
/// A cow the player can carry in his beam.
/// </summary>
public class Cow : MonoBehaviour
{
    public void Fugir()
    {
        GetComponent<Rigidbody>().useGravity = true; //Escapa do raio e cai
    }
}
