/*
 * Holds a level barricade's hp, its world-space health bar, and what happens when it breaks. Hit
 * subtracts damage and plays a hit sound. At zero hp the barricade removes itself from its level's
 * list in Ordas and destroys itself. Breaking a barricade of the current level also calls
 * MatchController.GameOver.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BarricadaDeFase : MonoBehaviour
{
    public AudioSource hitSource;
    public float hp = 100;
    public bool dinamitavel;
    private int frameCounter;
    /// <summary>
    /// The bar fill is refreshed only once frameCounter exceeds this, i.e. every hpFrameRate + 1
    /// frames.
    /// </summary>
    public int hpFrameRate = 20;
    private float initialHp;
    public GameObject hpBar;
    public Image hpBarhp;

    void Awake()
    {
    }
    // Start is called before the first frame update
    void Start()
    {
        initialHp = hp;
    }
    void Update()
    {
        frameCounter++;
        if (Player.instance != null)
        {

            if (hpBar != null)
            {
                // Keeps the bar facing the main camera every frame, even between fill refreshes.
                hpBar.transform.LookAt(Camera.main.transform);
            }
            if (frameCounter > hpFrameRate && hpBar != null)
            {
                // Fraction of starting hp captured in Start, e.g. 50 of 100 gives a half-filled
                // bar.
                hpBarhp.fillAmount = (hp / initialHp);
                frameCounter = 0;
            }
        }
    }

    public void Hit(float damage, Transform infringidor)
    {
        hp -= damage;
        hitSource.Play();
        if (hp <= 0)
        {
            // Clamped so the bar never shows a negative fill.
            hp = 0;
            // Only the current level's barricades end the match; otherwise it is assumed to belong
            // to the previous level and is simply dropped from that list.
            if (Ordas.instance.LevelAtual().barricadas.Contains(this))
            {
                Ordas.instance.LevelAtual().barricadas.Remove(this);
                Debug.Log("Barricada Destruida !!!");
                MatchController.instance.GameOver(1, infringidor);
            }
            else
            {
                Ordas.instance.LevelAnterior().barricadas.Remove(this);
            }
            Destroy(this.gameObject);
        }
    }
}
