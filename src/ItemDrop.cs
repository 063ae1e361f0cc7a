/*
 * Moves a pickup each frame and removes it after lifeTime seconds. When the player touches it, it
 * adds coins or materials to PlayerStatus and plays clip on a spawned copy of source.
 */
using UnityEngine;

public class ItemDrop : MonoBehaviour
{
    public enum TipoItem{
        moeda,
        material
    }   
    public TipoItem tipo;
    public int quantidade;
    public float lifeTime;
    public float lifeTimer;
    public GameObject source;
    public AudioClip clip;
    public Transform aim;

    void Update(){
        aim.LookAt(Player.instance.transform.position);
        // Moves 20 units per second along aim's forward, after aim was turned toward the player.
        transform.Translate(aim.forward*Time.deltaTime*20);
        if(lifeTimer>lifeTime)
        {
            Destroy(this.gameObject);
        }
        // The timer is incremented after the check, so the object is destroyed on the first frame
        // after lifeTimer exceeds lifeTime.
        lifeTimer+=Time.deltaTime;
    }

    void OnTriggerEnter(Collider collision){
        // Only the player collects the drop.
        if(collision.tag != "Player") return;
        if(tipo==TipoItem.moeda)
        {
            // Coins are doubled: a quantidade of 5 adds 10.
            PlayerStatus.instance.coins+=quantidade*2;
            Destroy(this.gameObject);
        }
        else if(tipo==TipoItem.material)
        {
            PlayerStatus.instance.materials+=quantidade;
            Destroy(this.gameObject);
        }

        // The sound plays on a separate instance because this object is being destroyed; that copy
        // is removed after clip.length seconds.
        GameObject audio= Instantiate(source);
        audio.GetComponent<AudioSource>().clip = clip;
        audio.GetComponent<AudioSource>().Play();
        Destroy(audio,clip.length);
    }
}
