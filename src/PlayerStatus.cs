/*
 * Keeps the player's health, materials and coins on a static instance set in Awake. Dano plays the
 * hit sound and subtracts damage, ending the match when health reaches zero and raising onPhit
 * otherwise; isLoaded is true only when Player, Armas and Construcoes all report loaded.
 */
using UnityEngine;

public class PlayerStatus : MonoBehaviour
{

    public static PlayerStatus instance;

    public delegate void PlayerHit();
    public static event PlayerHit onPhit;

    public AudioSource hitSource;

    public float hp;
    public int materials = 1000;
    public int coins;

    public bool isAlive = true;

    private void Awake()
    {
        instance = this;
    }

    public void Dano(float amount, Transform infringidor)
    {
        if (isAlive)
        {
            hitSource.Play();
            hp -= amount;

            if (hp <= 0)
            {

                hp = 0;

                // Clearing this makes later calls of Dano do nothing, so GameOver is reached once.
                isAlive = false;

                MatchController.instance.GameOver(0, infringidor);

            }
            else
            {
                onPhit.Invoke();
            }

        }
    }

    public bool isLoaded()
    {
        if (Player.instance.loaded && Armas.instance.loaded && Construcoes.instance.loaded)
        {
            return true;
        }
        return false;
    }
}
