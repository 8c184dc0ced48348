/*
 * Switches the attached AudioSource to the game clip: TrocarSom stops the current playback, swaps
 * in the game clip and plays it.
 */
using UnityEngine;

public class TrilhaSonora : MonoBehaviour
{
    public AudioClip _menu, _jogo;
    private AudioSource _as;
    void Start()
    {
        _as = GetComponent<AudioSource>();
    }

   public void TrocarSom()
    {
        _as.Stop();
        _as.clip = _jogo;
        _as.Play();
    }

    void Update()
    {
        
    }
}
