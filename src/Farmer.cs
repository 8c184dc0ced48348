using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Farmer state: with a gun he chases until the player is inside the X/Z box, then aims and shoots;
/// without one he runs to the "casa" object to rearm.
/// </summary>
public class Farmer : MonoBehaviour
{
    private AudioSource _audiosource;
    public AudioClip[] Gunshot, Reload, Walk;

    private GameObject _player;
    public GameObject _tiro;
    public GameObject _arma;
    public GameObject _armaRoubada;
    private Vector3 _posAtirar;

    private Animator _anim;

    private Transform _casa;
    [SerializeField] private Transform _saidaTiro;

    [SerializeField] private float _velocidadeMovimento = 6f;
    public float _distanciaMinimaX = 10f;
    public float _distanciaMinimaZ = 10f;
    private float _forcaTiro = 2500f;
    private float _distanciaAtualX, _distanciaAtualZ;
    private bool _atirando, _atirou, _recarregando, _naMira;
    private int _tempoMira = 2;

    public bool _comArma;

    private void Start()
    {
        _casa = GameObject.FindGameObjectWithTag("casa").transform;
        _player = GameObject.FindGameObjectWithTag("Player"); //Procura o jogador
        _anim = GetComponent<Animator>();
        _audiosource = GetComponent<AudioSource>();
        _comArma = true;
    }

    private void PerseguirPlayer()
    {
        if (!_atirando && !_recarregando && !_naMira) //Se não estiver atirando ou recarregando
        {
            _anim.SetBool("andar", true);
            PlayWalkSound();
            var alvo = new Vector3(_player.transform.position.x, transform.position.y, _player.transform.position.z);
            // Looks at the point mirrored behind him, so he faces away from the player; the
            // model's forward axis is presumably reversed.
            transform.LookAt(2 * transform.position - alvo);
            transform.position = Vector3.MoveTowards(transform.position, alvo, _velocidadeMovimento * Time.deltaTime); //Persegue o player
        }
        else
        {
            _anim.SetBool("andar", false);
            // Only clears the looping walk clip, so one-shot gun and reload sounds keep playing.
            if (_audiosource.loop==true)
            {
                _audiosource.clip = null;
                _audiosource.loop = false;
            }
        }
    }

    private void PrepararAtirar()
    {
        _anim.SetBool("andar", false);
        _audiosource.clip = null;
        _audiosource.loop = false;
        if (_naMira)
        {
            var alvo = new Vector3(_player.transform.position.x, transform.position.y, _player.transform.position.z);
            transform.LookAt(2 * transform.position - alvo);
        }
        // While in range this runs every frame, so the stored target keeps tracking the player
        // until Atirar fires; only the first call starts the aim.
        if (_atirando == false || _naMira== true) //Se não estiver atirando ou se estiver na mira mas estiver parado (fazedno delay para não ficar mirando constantemente)
        {
            _posAtirar = _player.transform.position; //Guarda a posição do player atual
            if (!_atirando)
            {
                _atirando = true;
                _anim.SetTrigger("mirar");
                // _tempoMira is an int, so the aim delay is whole seconds (2).
                Invoke("Atirar", _tempoMira); //Chama o função para atirar dentro de 2 segundos
            }
        }
    }

    private void Atirar()
    {
        // Invoke still fires after the gun is stolen, so the shot is skipped when _comArma is
        // false.
        if (!_atirou && _comArma) //Se não estiver atirando
        {
            // Random.Range(0f, 1.99f) cast to int gives 0 or 1, so Gunshot, Reload and Walk each
            // need at least two clips.
            int rnd = (int)(UnityEngine.Random.Range(0f, 1.99f)); //Escolhe aleatoriamente o som
            _anim.SetTrigger("atirar"); //Dispara a animação de atirar
            _atirou = true; //Atirou
            _saidaTiro.LookAt(_posAtirar); //Aponta a para aonde estava o player no momento que o chamaram
            GameObject tiroInstanciado = Instantiate(_tiro, _saidaTiro.transform.position, _saidaTiro.transform.rotation); //Instancia o tiro na posição que estava atirando
            // Shots fly to where the player was when the trigger fired, not where he is now.
            tiroInstanciado.GetComponent<Rigidbody>().AddForce(tiroInstanciado.transform.forward * _forcaTiro); //Faz o tiro ir para onde está mirando 
            _audiosource.PlayOneShot(Gunshot[rnd]); //Toca um som de tiro
            Recarregar(); //Chama a função recarregar
        }
    }

    private void Recarregar()
    {
        _recarregando = true;
        StartCoroutine("RecarregarCo");
    }

    IEnumerator RecarregarCo()
    {
        int rnd = (int)(UnityEngine.Random.Range(0f, 1.99f));
        _anim.SetTrigger("recarregar");
        yield return new WaitForSeconds(0.7f);
        _audiosource.PlayOneShot(Reload[rnd]);
        // One reload takes 3.7 s; flags are only cleared if he still has the gun, otherwise
        // BuscarNovaArma resets them.
        yield return new WaitForSeconds(3f);
        if (_comArma)
        {
            _recarregando = false; //Recarregou 
            _atirou = false;
            _atirando = false;
        }
    }

    private void BuscarNovaArma()
    {
        // The arma check makes the drop happen once: the stolen-gun prop spawns on the first frame
        // only.
        if (_arma.activeSelf)
        {
            _atirando = false;
            _recarregando = false;
            _atirou = false;
            Instantiate(_armaRoubada, _arma.transform.position, _arma.transform.rotation);
            _arma.SetActive(false);
        }
        _anim.SetBool("andar", true);
        PlayWalkSound();
        transform.LookAt(2 * transform.position - _casa.position);
        // Returns home at three times the chase speed.
        transform.position = Vector3.MoveTowards(transform.position, _casa.position, 3 * _velocidadeMovimento * Time.deltaTime); //Volta para casa
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "casa")
        {
            _comArma = true;
            _arma.SetActive(true);
        }
    }

    private void Update()
    {
        if (_comArma)
        {
            _distanciaAtualX = _player.transform.position.x - transform.position.x; //Faz o calculo
            _distanciaAtualZ = _player.transform.position.z - transform.position.z; //Faz o calculo
            // In range means both axis gaps are under the minimum, a box rather than a circle.
            if (Mathf.Abs(_distanciaAtualX) < _distanciaMinimaX && Mathf.Abs(_distanciaAtualZ) < _distanciaMinimaZ) //Se as distancias derem valor menor que a mínima
            {
                PrepararAtirar(); //Prepara para atirar 
                // _naMira is set after PrepararAtirar, so on the first frame in range it still
                // holds last frame's value.
                _naMira = true;
            }

            else
            {
                PerseguirPlayer(); //Persegue o player
                _naMira = false;
            }
        }
        else
        {
            BuscarNovaArma();
        }
    }

    private void PlayWalkSound() //Escolhe o passo que vai andar
    {
        // The loop flag marks a walk clip as playing, so a new random step clip is picked only
        // when none loops.
        if (_audiosource.loop == false)
        {
            _audiosource.loop = true;
            int rnd = (int)(UnityEngine.Random.Range(0f, 1.99f));
            _audiosource.clip = Walk[rnd];
            _audiosource.Play();
        }
    }
}
