/*
 * Singleton driving building placement. ModoConstrucao arms placement if the player can afford the
 * chosen slot. A left click spawns a preview with the placement material and a guide line. While
 * the button is held the preview turns toward the cursor, and release calls Confirmar. Confirmar
 * either finalizes the building and charges its cost or cancels it if ConstrucaoInstance reported
 * clipping. ConstrucaoInstance calls InstanceIsClipping to swap the preview's material while
 * confirming.
 */
using System.Collections.Generic;
using Inv;
using UnityEngine;

public class Construcoes : MonoBehaviour
{
    public static Construcoes instance;
    public bool modoConstrucao;
    public bool modoConfirmar;
    GameObject instanceObject;
    public int construindo;
    public List<Construcao> construcoes;
    public LayerMask layers;
    public Material instancingMaterial;
    public Material instancingErrorMaterial;
    public Material originalMaterial;
    public bool instanceClipping;
    public GameObject linePrefab;
    public LineRenderer lineInstance;
    public AudioSource constructionSource;
    public bool loaded;

    private void Awake()
    {
        instance = this;
    }

    public void ModoConstrucao(int construcaoIndex)
    {
        
        // Affordability is checked here, but the cost is only deducted in Confirmar.
        if (PlayerStatus.instance.materials >= construcoes[construcaoIndex].custo)
        {
            modoConstrucao = true;
            construindo = construcaoIndex;
            instanceClipping = false;
        }

    }
    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < construcoes.Count; i++)
        {
            // Inventory slots are numbered from 1, so list index i takes the construction equipped
            // in slot i + 1; unequipped slots keep their default.
            if (Inventory.instance.GetEquipedConsruction((i+1), out ConstructionItem construcao))
            {
                construcoes[i] = construcao.construcao;
            }
        }
        loaded = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (modoConstrucao)
        {
            if (Input.GetMouseButtonDown(0))
            {
                instanceObject = Instantiate(construcoes[construindo].prefab);
                Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, 100, layers);
                instanceObject.transform.position = hit.point;
                // Only the first renderer's material is captured, and Confirmar puts it back on
                // every non-NonXray renderer.
                originalMaterial = instanceObject.GetComponentInChildren<Renderer>().material;
                foreach (Renderer renderer in instanceObject.GetComponentsInChildren<Renderer>()){
                    if (renderer.gameObject.tag != "NonXray") { renderer.material = instancingMaterial; }
                }
                modoConfirmar = true;
                modoConstrucao = false;
                lineInstance = Instantiate(linePrefab).GetComponent<LineRenderer>();
            }
        }
        else if (modoConfirmar)
        {
            Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, 100, layers);
            // Aims at the cursor point projected onto height 0, which sets the building's facing.
            instanceObject.transform.LookAt(new Vector3(hit.point.x, 0, hit.point.z));
            lineInstance.SetPosition(0, instanceObject.transform.position);
            // The line is drawn at the preview's height so it stays level.
            lineInstance.SetPosition(1, new Vector3(hit.point.x, instanceObject.transform.position.y, hit.point.z));
            if (Input.GetMouseButtonUp(0))
            {
                Confirmar();
            }
        }
    }

    public void Confirmar()
    {
        if (!instanceClipping)
        {
            // Charged only now, so a cancelled placement costs nothing.
            PlayerStatus.instance.materials -= construcoes[construindo].custo;
            modoConstrucao = false;
            modoConfirmar = false;
            foreach (Renderer renderer in instanceObject.GetComponentsInChildren<Renderer>())
            {
                if (renderer.gameObject.tag != "NonXray") { renderer.material = originalMaterial; }
            }
            try
            {
                // The component may be on the root or on a child; the catch falls back to
                // searching children when the root lookup throws.
                if (instanceObject.GetComponent<ConstrucaoInstance>().hasCollision == true)
                {
                    // Turns the placement trigger into a solid collider for buildings that block
                    // movement.
                    instanceObject.GetComponentInChildren<Collider>().isTrigger = false;
                }
            }
            catch
            {
                if (instanceObject.GetComponentInChildren<ConstrucaoInstance>().hasCollision == true)
                {
                    instanceObject.GetComponentInChildren<Collider>().isTrigger = false;
                }
            }
            constructionSource.clip = construcoes[construindo].construcaoClip;
            constructionSource.Play();
            // Leaving instancingMode stops clipping reports and lets the building's own behaviour,
            // such as BarbedWire damage, begin.
            try { instanceObject.GetComponentInChildren<ConstrucaoInstance>().instancingMode = false; }
            catch { Debug.Log("destruição de construção instance script mal sucedida"); }
            construindo = 0;
            instanceObject = null;
            Destroy(lineInstance.gameObject);
            lineInstance = null;
        }
        else
        {
            this.CancelarConstrucao();
        }
    }

    public void CancelarConstrucao()
    {
        modoConstrucao = false;
        construindo = 0;
        modoConfirmar = false;
        Destroy(instanceObject);
        // Assumes a guide line exists, i.e. cancelling happens after a preview was spawned.
        Destroy(lineInstance.gameObject);
        instanceObject = null;
        lineInstance = null;
    }

    public void InstanceIsClipping(bool value)
    {
        instanceClipping = value;
        if (modoConfirmar)
        {
            // Red error material while overlapping, normal placement material otherwise;
            // NonXray-tagged renderers keep theirs.
            if (value)
            {
                foreach (Renderer renderer in instanceObject.GetComponentsInChildren<Renderer>())
                {
                    if (renderer.gameObject.tag != "NonXray") { renderer.material = instancingErrorMaterial; }
                }
            }
            else
            {
                foreach (Renderer renderer in instanceObject.GetComponentsInChildren<Renderer>())
                {
                    if (renderer.gameObject.tag != "NonXray") { renderer.material = instancingMaterial; }
                }
            }
        }
    }
}
