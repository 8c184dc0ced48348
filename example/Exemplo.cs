// The start: builds the scene in code, as a scene file would, and runs it on the stand-in for 20 s.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Exemplo
{
    public static GameObject player, casa, vaca, fazendeiro, arma, camera;
    public static Farmer farmer;
    public static Text vida;
    public static LookAtBehaviour olhar;
    public static Transform placa, girador;
    public static ScrollBehaviour rolagem;
    public static TrilhaSonora trilha;

    /// <summary>
    /// Makes a scene object named after its tag, places it and returns the added component. With
    /// asset true the object stays out of the scene and runs nothing, as a prefab would.
    /// </summary>
    static T Objeto<T>(float x, float y, float z, string tag = "Untagged", bool asset = false) where T : Component, new()
    {
        var o = new GameObject(tag, asset) { tag = tag };
        o.transform.position = new Vector3(x, y, z);
        return o.AddComponent<T>();
    }

    /// <summary>
    /// Two clips per sound, named by appending 1 and 2, e.g. Gunshot1 and Gunshot2.
    /// </summary>
    static AudioClip[] Clipes(string nome) => new[] { new AudioClip(nome + "1"), new AudioClip(nome + "2") };

    public static void MontarCena()
    {
        // Clears whatever a previous build left in the scene, so the tests can rebuild it once per
        // test.
        Engine.Reset();
        Objeto<GameManager>(0, 0, 0);
        vida = Objeto<Text>(0, 0, 0, "Vida");
        vida.text = "3";
        // Radius 1, against the default 0.5 of the other colliders, means the player touches them
        // when they are under 1.5 units apart.
        player = Objeto<Collider>(0, 0, 30, "Player").gameObject;
        player.GetComponent<Collider>().radius = 1;
        casa = Objeto<Collider>(0, 0, -15, "casa").gameObject;
        vaca = Objeto<Rigidbody>(1, 4, 30, "Vaca").gameObject;
        // Without gravity the cow hovers at y 4 until something turns gravity back on.
        vaca.GetComponent<Rigidbody>().useGravity = false;
        vaca.AddComponent<Cow>();

        fazendeiro = Objeto<Animator>(0, 0, 0).gameObject;
        fazendeiro.AddComponent<AudioSource>();
        fazendeiro.AddComponent<Collider>();
        farmer = fazendeiro.AddComponent<Farmer>();
        (farmer.Gunshot, farmer.Reload, farmer.Walk) = (Clipes("Gunshot"), Clipes("Reload"), Clipes("Walk"));
        arma = new GameObject("Arma");
        // The parent is set before the position, so the position is stored as an offset from the
        // farmer and then follows him.
        arma.transform.parent = fazendeiro.transform;
        arma.transform.position = new Vector3(0.5f, 1, 0);
        var saidaTiro = new GameObject("SaidaTiro").transform;
        saidaTiro.parent = fazendeiro.transform;
        saidaTiro.position = new Vector3(0.5f, 1.2f, 0.5f);
        // The field is not public, so reflection writes it; if the field were renamed, GetField
        // would give null and this line would throw.
        typeof(Farmer).GetField("_saidaTiro", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(farmer, saidaTiro);
        farmer._arma = arma;
        farmer._armaRoubada = new GameObject("ArmaRoubada", true) { tag = "ArmaRoubada" };
        // The shot itself stays out of the scene, so FindGameObjectsWithTag("Tiro") counts only
        // objects added to the scene.
        var tiro = farmer._tiro = Objeto<Tiro>(0, 0, 0, "Tiro", true).gameObject;
        tiro.AddComponent<AudioSource>().clip = new AudioClip("Acerto");
        tiro.AddComponent<Rigidbody>().useGravity = false;
        tiro.AddComponent<Collider>();
        tiro.AddComponent<MeshRenderer>();

        camera = Objeto<Camera>(20, 10, 0, "MainCamera").gameObject;
        placa = Objeto<LookAtCameraBehaviour>(0, 2, 10).transform;
        olhar = Objeto<LookAtBehaviour>(-5, 3, 0);
        olhar.Target = player.transform;
        girador = Objeto<RotateBehaviour>(5, 0, 0).transform;
        girador.GetComponent<RotateBehaviour>().RotationAmount = new Vector3(0, 90, 0);
        rolagem = Objeto<MeshRenderer>(0, 0, 0).gameObject.AddComponent<ScrollBehaviour>();
        rolagem.GetComponent<Renderer>().materials = new[] { new Material() };
        trilha = Objeto<AudioSource>(0, 0, 0).gameObject.AddComponent<TrilhaSonora>();
        (trilha._menu, trilha._jogo) = (new AudioClip("Menu"), new AudioClip("Jogo"));
        trilha.GetComponent<AudioSource>().clip = trilha._menu;
        trilha.GetComponent<AudioSource>().Play();
    }

    /// <summary>Runs the scene at 50 frames a second.</summary>
    public static void Rodar(float segundos)
    {
        // Steps are 0.02 s and the count is rounded: 1 s is 50 steps and 2.04 s is 102.
        for (int i = 0; i < System.MathF.Round(segundos * 50); i++) Engine.Step(0.02f);
    }

    static void Main()
    {
        MontarCena();
        // One frame runs first, so every script's Awake and Start have run before TrocarSom is
        // called.
        Rodar(0.02f);
        trilha.TrocarSom(); //O botão jogar do menu
        var roubou = false;
        for (int s = 1; s <= 20; s++)
        {
            Rodar(1);
            // The first time the life text leaves 3, the farmer loses his gun once; roubou keeps
            // this from happening again.
            if (vida.text != "3" && !roubou) { farmer._comArma = false; roubou = true; } //O jogador rouba a arma
            System.Console.WriteLine($"{s,2} s  fazendeiro {fazendeiro.transform.position} armado {farmer._comArma}  vida {vida.text}" +
                $"  vaca y {vaca.transform.position.y:F1}  tiros {GameObject.FindGameObjectsWithTag("Tiro").Length}" +
                $"  girador {girador.forward}  rolagem {rolagem.GetComponent<Renderer>().materials[0].GetTextureOffset("_MainTex").x:F2}" +
                $"  olhar {olhar.transform.forward}  placa {placa.forward}  trilha {trilha.GetComponent<AudioSource>().clip.name}");
        }
    }
}
