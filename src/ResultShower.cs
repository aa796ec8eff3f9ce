/*
 * On start, sets each life display image to one of Score's sprites, chosen by Score.disps: 0 picks
 * the up sprite, 1 the mid sprite and any other value the down sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultShower : MonoBehaviour
{
    [SerializeField]
    private Image[] displayersDeVida;
    [SerializeField]
    private Sprite[] imgsVidaUp;
    [SerializeField]
    private Sprite[] imgsVidaMid;
    [SerializeField]
    private Sprite[] imgsVidaDown;

    private void mostraImgs(){
        var disps = Score.disps;
        // Score.disps and Score's sprite arrays must have at least as many entries as
        // displayersDeVida.
        for (int i = 0; i < displayersDeVida.Length; i++){
            if (disps[i] == 0)
                displayersDeVida[i].sprite = Score.imgsVidaUp[i];
            else if (disps[i] == 1)
                displayersDeVida[i].sprite = Score.imgsVidaMid[i];
            else displayersDeVida[i].sprite = Score.imgsVidaDown[i];
        }
    }

    void Start(){
        mostraImgs();
    }
}
