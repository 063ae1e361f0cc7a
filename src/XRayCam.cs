/*
 * Swaps the material of whatever object on the given layers blocks the camera's line to the head
 * or feet, and puts it back when the view clears. Only one object is hidden at a time: hiding a
 * new one first restores the previous one, using the material saved in hiddenObjectMaterial.
 */
using UnityEngine;

public class XRayCam : MonoBehaviour
{
    public Transform cam;
    public Transform foot;
    public Transform head;

    public GameObject hiddenObject;
    public Material hiddenObjectMaterial;
    public Material xRayMaterial;

    public LayerMask layers;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;
        // The head line is tested first; the foot line runs only when the head is clear, and hit
        // then holds whichever hit was found.
        if (Physics.Linecast(cam.position, head.position, out hit, layers) || Physics.Linecast(cam.position, foot.position, out hit, layers))
        {
            Renderer renderer;
            if(hit.transform.gameObject != hiddenObject)
            if (hit.transform.TryGetComponent(out renderer) )
            {
                if(hiddenObject != null)
                {
                    UnhideObject(hiddenObject.GetComponent<Renderer>());
                }
                
                hiddenObject = hit.transform.gameObject;
                hiddenObjectMaterial = hiddenObject.GetComponent<Renderer>().material;
                HideObject(renderer);
            }
        }
        else
        {
            if(hiddenObject != null)
            {
                UnhideObject(hiddenObject.GetComponent<Renderer>());
            }
        }
    }

    public void HideObject(Renderer renderer)
    {
        renderer.material = xRayMaterial;
    }

    public void UnhideObject(Renderer renderer)
    {
        hiddenObject = null;
        renderer.material = hiddenObjectMaterial;
    }
}
