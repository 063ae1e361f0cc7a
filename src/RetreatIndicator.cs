/*
 * Shows a marker while Ordas reports a retreat and hides it otherwise. A free marker turns bussola
 * toward the current level's transform each frame and copies only its yaw onto itself; a fixed
 * marker is shown only when forLevel equals the current level index.
 */
using UnityEngine;

public class RetreatIndicator : MonoBehaviour
{
    public bool fixo;
    public MeshRenderer mesh;
    public int forLevel;
    public Transform bussola;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Ordas.instance.retreating)
        {
            if (!fixo)
            {
                mesh.enabled = true;
                bussola.transform.LookAt(Ordas.instance.LevelAtual().transform);
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, bussola.transform.eulerAngles.y, transform.eulerAngles.z);
            }
            else
            {
                if(forLevel == Ordas.instance.levelAtual)
                {
                    mesh.enabled = true;
                }
            }
        }
        else
        {
            mesh.enabled = false;
        }
    }
}
