using UnityEngine;

public class Cama : MonoBehaviour
{   
    public Calendario calendario;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Dormir(){
        // 480 minutes advances the clock eight hours; horasPassadas does not change, so plant
        // growth is unaffected.
        calendario.Avancar(480);
    }
}
