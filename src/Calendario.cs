/*
 * Runs a game clock in which one in-game day lasts diaTamanho real minutes, advancing both an hour
 * counter and a DateTime every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class Calendario : MonoBehaviour
{   
    public float diaTamanho = 30;
    public float horasPassadas;
    public Text horaUI;

    public Text diaUI;
    public DateTime date;
    void Start()
    {

    }

    void Update()
    {
        horasPassadas += (24 * Time.deltaTime) / (diaTamanho*60);
        // With diaTamanho 30, a day spans 1800 real seconds, so each real second adds 48 game
        // seconds.
        date = date.AddSeconds(86400 * Time.deltaTime / (diaTamanho * 60));
        diaUI.text = date.DayOfYear.ToString();
        horaUI.text = date.Hour.ToString("D2") + ":" + date.Minute.ToString("D2");
    }
    public void Avancar(float timeInMinutes){
        date = date.AddMinutes(timeInMinutes);
        Debug.Log("Dormir");
    }
}
