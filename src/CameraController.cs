/*
 * Moves the camera sideways or vertically in its own space with the arrow keys, one direction per
 * frame, and keeps it aimed at the player, so moving circles around them.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{   
    public Transform player;
    public float rotacao = 1f;
    void Start()
    {
        
    }


    void Update()
    {
        if(Input.GetKey(KeyCode.LeftArrow)){
            transform.Translate(new Vector3(-(Time.deltaTime*rotacao),0,0),Space.Self);
        }
        else if(Input.GetKey(KeyCode.RightArrow)){
             transform.Translate(new Vector3(Time.deltaTime*rotacao,0,0),Space.Self);
        }
        else if(Input.GetKey(KeyCode.UpArrow)){
             transform.Translate(new Vector3(0, Time.deltaTime*rotacao,0),Space.Self);
        }
        else if(Input.GetKey(KeyCode.DownArrow)){
            transform.Translate(new Vector3(0,-(Time.deltaTime*rotacao),0),Space.Self);
        }
        // Re-aiming after each move turns straight translation into circling.
        transform.LookAt(player);
    }
}
