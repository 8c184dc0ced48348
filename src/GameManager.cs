using UnityEngine;

/// <summary>
/// Central data that every script reaches: the player's lives. With none left the game is over.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager centralDados;

    public int _vida = 3;

    private void Awake()
    {
        centralDados = this;
    }

    public void tomarDano(int dano)
    {
        Debug.Log("Dano tomado: " + dano);
        if (_vida <= 0)
        {
            Time.timeScale = 0; //Fim de jogo, para tudo
        }
    }
}
