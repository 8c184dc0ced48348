/*
 * Tests the example scene. The constructor rebuilds it through Exemplo.MontarCena, whose
 * Engine.Reset clears whatever the previous test left. Each test then advances time with
 * Exemplo.Rodar and checks the farmer's position, the Animator triggers, the sounds played and the
 * objects found by tag. The tests share the static fields of Exemplo and Engine, so each one
 * relies on the fresh build made just before it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Every test runs the example's scene, with the scripts joined as the game joins them.
public class JogoTests
{
    public JogoTests() => Exemplo.MontarCena();

    static Animator Anim => Exemplo.fazendeiro.GetComponent<Animator>();
    static AudioSource Som => Exemplo.fazendeiro.GetComponent<AudioSource>();
    static GameObject[] Tiros => GameObject.FindGameObjectsWithTag("Tiro");
    /// <summary>
    /// Unit vector from one point to the other; equal points would divide by zero.
    /// </summary>
    static Vector3 Direcao(Vector3 de, Vector3 para) => (para - de) * (1 / (para - de).magnitude);
    static void Perto(Vector3 esperado, Vector3 real) => Assert.True((esperado - real).magnitude < 0.01f, $"{esperado} != {real}");
    /// <summary>
    /// Moves the player from z 30 to z 8, close to the farmer at the origin.
    /// </summary>
    static void PlayerPerto() => Exemplo.player.transform.position = new Vector3(0, 0, 8);

    [Fact]
    public void Fazendeiro_persegue_o_player()
    {
        Exemplo.Rodar(1);
        Perto(new Vector3(0, 0, 6), Exemplo.fazendeiro.transform.position);
        Assert.True(Anim.GetBool("andar") && Som.loop && Exemplo.farmer.Walk.Contains(Som.clip));
    }

    [Fact]
    public void Fazendeiro_mira_atira_e_recarrega()
    {
        PlayerPerto();
        // One 0.02 s frame runs Awake, Start and Update once for every script.
        Exemplo.Rodar(0.02f);
        Assert.Null(Som.clip);
        Assert.Equal(new[] { "mirar" }, Anim.triggers);
        Exemplo.Rodar(2.04f);
        Assert.Equal(new[] { "mirar", "atirar", "recarregar" }, Anim.triggers);
        var tiro = Assert.Single(Tiros).transform;
        Perto(Direcao(tiro.position, Exemplo.player.transform.position), tiro.forward);
        // The shot's velocity is 50 units a second along its forward direction.
        Perto(tiro.forward * 50, tiro.GetComponent<Rigidbody>().velocity);
        Assert.Contains(Som.played.Last(), Exemplo.farmer.Gunshot);
        Exemplo.Rodar(0.7f);
        Assert.Contains(Som.played.Last(), Exemplo.farmer.Reload);
        Exemplo.Rodar(3.04f);
        Assert.Equal(2, Anim.triggers.Count(t => t == "mirar"));
    }

    [Fact]
    public void Fazendeiro_sem_arma_busca_outra_em_casa()
    {
        Exemplo.Rodar(0.1f);
        Exemplo.farmer._comArma = false;
        Exemplo.Rodar(0.02f);
        Assert.Single(GameObject.FindGameObjectsWithTag("ArmaRoubada"));
        Assert.False(Exemplo.arma.activeSelf);
        Perto(new Vector3(0, 0, 0.6f - 0.36f), Exemplo.fazendeiro.transform.position);
        Exemplo.Rodar(1.5f);
        Assert.True(Exemplo.farmer._comArma && Exemplo.arma.activeSelf);
        var z = Exemplo.fazendeiro.transform.position.z;
        Exemplo.Rodar(0.5f);
        Assert.Equal(z + 3, Exemplo.fazendeiro.transform.position.z, 0.01f);
    }

    [Fact]
    public void Arma_roubada_antes_do_disparo_nao_atira()
    {
        PlayerPerto();
        Exemplo.casa.transform.position = new Vector3(0, 0, -100);
        Exemplo.Rodar(1);
        Exemplo.farmer._comArma = false;
        Exemplo.Rodar(1.5f);
        Assert.Empty(Tiros);
        Assert.DoesNotContain("atirar", Anim.triggers);
    }

    [Fact]
    public void Tiro_no_player_tira_vida_e_solta_a_vaca()
    {
        PlayerPerto();
        Exemplo.Rodar(2.3f);
        Assert.Equal(2, GameManager.centralDados._vida);
        Assert.Equal("2", Exemplo.vida.text);
        Assert.True(Exemplo.vaca.GetComponent<Rigidbody>().useGravity && Exemplo.vaca.transform.position.y < 4);
        var tiro = Assert.Single(Tiros);
        Assert.False(tiro.GetComponent<MeshRenderer>().enabled);
        Assert.Equal("Acerto", tiro.GetComponent<AudioSource>().played.Last().name);
        Exemplo.Rodar(1);
        Assert.Empty(Tiros);
    }

    [Fact]
    public void Sem_vida_o_jogo_para()
    {
        PlayerPerto();
        Exemplo.Rodar(0.02f);
        // Set only after the first frame, because GameManager.centralDados is assigned in Awake,
        // which runs at the first Step.
        GameManager.centralDados._vida = 0;
        Exemplo.Rodar(2.3f);
        Assert.Equal("0", Exemplo.vida.text);
        Assert.Equal(0, Time.timeScale);
        // With timeScale 0 each Step has deltaTime 0, so nothing moves and the clock that
        // scheduled removals wait on stands still; the shot stays.
        Exemplo.Rodar(2);
        Assert.Single(Tiros);
    }

    [Fact]
    public void Tiro_que_nao_acerta_some_em_2_s()
    {
        PlayerPerto();
        Exemplo.Rodar(2.04f);
        Exemplo.player.transform.position = new Vector3(100, 0, 100);
        Exemplo.Rodar(1.9f);
        Assert.Single(Tiros);
        Exemplo.Rodar(0.16f);
        Assert.Empty(Tiros);
    }

    [Fact]
    public void Trilha_troca_para_o_jogo()
    {
        Exemplo.Rodar(0.02f);
        Exemplo.trilha.TrocarSom();
        var som = Exemplo.trilha.GetComponent<AudioSource>();
        Assert.True(som.isPlaying);
        // The menu clip was played when the scene was built, so TrocarSom adds the game clip after
        // it.
        Assert.Equal(new[] { Exemplo.trilha._menu, Exemplo.trilha._jogo }, som.played);
    }

    [Fact]
    public void LookAt_segue_o_alvo_e_sem_alvo_fica()
    {
        var olhar = Exemplo.olhar.transform;
        Exemplo.Rodar(0.02f);
        var frente = Direcao(olhar.position, Exemplo.player.transform.position);
        Perto(frente, olhar.forward);
        Exemplo.olhar.Target = null;
        Exemplo.player.transform.position = new Vector3(50, 0, 0);
        Exemplo.Rodar(0.02f);
        Perto(frente, olhar.forward);
    }

    [Fact]
    public void LookAtCamera_gira_so_em_Y_e_sem_camera_fica()
    {
        var placa = Exemplo.placa;
        Exemplo.Rodar(0.02f);
        // The camera stands at (20, 10, 0), but the expected direction keeps the sign's own height
        // of 2, so the sign turns only about Y.
        var frente = Direcao(placa.position, new Vector3(20, 2, 0));
        Perto(frente, placa.forward);
        // An inactive camera is skipped by FindGameObjectsWithTag, so Camera.main gives null.
        Exemplo.camera.SetActive(false);
        placa.position = new Vector3(40, 2, 0);
        Exemplo.Rodar(0.02f);
        Perto(frente, placa.forward);
    }

    [Fact]
    public void Rotate_gira_graus_por_segundo()
    {
        Exemplo.Rodar(1);
        // Turning 90 degrees a second for 1 s takes forward from (0, 0, 1) to (1, 0, 0).
        Perto(new Vector3(1, 0, 0), Exemplo.girador.forward);
    }

    [Fact]
    public void Scroll_move_a_textura_mesmo_com_o_renderer_desligado()
    {
        var renderer = Exemplo.rolagem.GetComponent<Renderer>();
        Exemplo.Rodar(1);
        renderer.enabled = false;
        Exemplo.Rodar(0.5f);
        Assert.Equal(1, renderer.materials[0].GetTextureOffset("_MainTex").x, 0.01f);
        renderer.enabled = true;
        Exemplo.Rodar(0.02f);
        Assert.Equal(1.52f, renderer.materials[0].GetTextureOffset("_MainTex").x, 0.01f);
    }
}
