/*
 * Maps cross-platform input buttons to the game UI found at Start. Pause toggles the time scale
 * between 1 and 0 and shows or hides the pause window, and four buttons select weapons or open the
 * weapon and construction wheels.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PcInputListener : MonoBehaviour
{   
    public GameUI ui;
    // Start is called before the first frame update
    void Start()
    {
        ui = FindObjectOfType<GameUI>();
    }

    // Update is called once per frame
    void Update()
    {
        if (CrossPlatformInputManager.GetButtonDown("Pause"))
        {
            // Any other time scale leaves the pause button without effect.
            if (Time.timeScale == 1){
                ui.PauseGame();
                ui.pauseWindow.SetActive(true);
            }
            else if(Time.timeScale == 0){
                ui.UnPauseGame();
                 ui.pauseWindow.SetActive(false);
            }
        }
        if (CrossPlatformInputManager.GetButtonDown("Weapon 1"))
        {
           ui.SelecionarArmaPrimaria();
        }
        if (CrossPlatformInputManager.GetButtonDown("Weapon 2"))
        {
           ui.SelecionarArmaSecundaria();
        }
        if (CrossPlatformInputManager.GetButtonDown("Weapon wheel"))
        {
           ui.ArmasWheelClick();
        }

        if (CrossPlatformInputManager.GetButtonDown("Construction wheel"))
        {
           ui.ConstrucoesWheelClick();
        }
    }
}
