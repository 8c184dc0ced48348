/*
 * Bullet that destroys itself after two seconds; on touching the player it plays its sound, lowers
 * the shared life count, applies damage, updates the life text and makes every cow without gravity
 * run away. It then hides its mesh and waits one second before being destroyed, so the AudioSource
 * on this object stays alive while the hit sound plays.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tiro : MonoBehaviour
{
    private AudioSource _as;
    private Text _vida;

    private void Start()
    {
        Invoke("Destruir", 2f);
        _as = GetComponent<AudioSource>();
        _vida = GameObject.FindGameObjectWithTag("Vida").GetComponent<Text>();
    }

    private void Destruir()
    {
        Destroy(gameObject); //Destroi o tiro
    }
    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            _as.Play();
            // The life count stops at zero: with 1 left a hit makes it 0, and another hit leaves
            // it at 0.
            if (GameManager.centralDados._vida > 0)
            {
                GameManager.centralDados._vida--;
            }
            _vida.text = GameManager.centralDados._vida.ToString();
            Debug.Log("Acertou Player");
            GameManager.centralDados.tomarDano(10);
            GameObject[] vacas= GameObject.FindGameObjectsWithTag("Vaca");
            for(int i = 0; i<vacas.Length; i++)
            {
                if (!vacas[i].GetComponent<Rigidbody>().useGravity)
                {
                    vacas[i].GetComponent<Cow>().Fugir();
                }
            }
            GetComponent<MeshRenderer>().enabled = false;
            Destroy(gameObject, 1f);
        }
    }
    void Update()
    {

    }
}
