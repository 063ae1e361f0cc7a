/*
 * Grows a plant through four visual stages by comparing the game hours since planting, read from
 * the calendar, against three thresholds; the last stage marks it ready to harvest.
 */
using UnityEngine;

public class Planta : MonoBehaviour
{   
    public GameObject fase1;
    public GameObject fase2;
    public GameObject fase3;
    public GameObject fase4;
    public float horasPraFase2;
    public float horasPraFase3;
    public float horasPraFase4;
    public Calendario calendario;
    public float horaPlantio;
    public bool crescida = false;

    void Start()
    {
        calendario = FindObjectOfType<Calendario>();
        horaPlantio = calendario.horasPassadas;
    }

    void Update()
    {
        if((calendario.horasPassadas - horaPlantio) > horasPraFase3 )
        {
            fase1.SetActive(false);
            fase2.SetActive(false);
            fase3.SetActive(true);
            fase4.SetActive(false);
        }
        else if((calendario.horasPassadas - horaPlantio) > horasPraFase2 )
        {
            fase1.SetActive(false);
            fase2.SetActive(true);
            fase3.SetActive(false);
            fase4.SetActive(false);
        }
        // Checked separately after the other stages, so stage four overrides them once its
        // threshold passes: with thresholds 10, 20 and 30, at 35 hours stage three is set and then
        // replaced by stage four.
        if((calendario.horasPassadas - horaPlantio) > horasPraFase4 )
        {
            fase1.SetActive(false);
            fase2.SetActive(false);
            fase3.SetActive(false);
            fase4.SetActive(true);
            crescida = true;
        }
    }
}
