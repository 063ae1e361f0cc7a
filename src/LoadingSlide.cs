/*
 * Shows one randomly chosen sprite from imagens as the background on Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingSlide : MonoBehaviour
{

    public Image background;
    public Sprite[] imagens;
    void Start()
    {
        // The int overload of Random.Range excludes the upper bound, so the index always falls
        // within imagens. An empty array still fails at the indexing step.
        int random = Random.Range(0, imagens.Length);
        background.sprite = imagens[random];
    }

}
