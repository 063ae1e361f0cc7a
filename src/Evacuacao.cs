/*
 * Keeps the timeline object active only while Ordas' current level equals level, switching it on
 * or off as the level changes.
 */
using UnityEngine;

public class Evacuacao : MonoBehaviour
{
    public int level;
    public GameObject timeline;

    // Update is called once per frame
    void Update()
    {
        if (Ordas.instance.levelAtual == level && timeline.activeSelf == false)
        {
            timeline.SetActive(true);
        }
        if (timeline.activeSelf && Ordas.instance.levelAtual != level)
        {
            timeline.SetActive(false);
        }
    }
}
