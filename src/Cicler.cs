/*
 * Cycles an Image through a sprite array, advancing one step every tempoPorimg seconds by having
 * CicleNext schedule itself again with Invoke.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cicler : MonoBehaviour {
  [SerializeField]
  private float tempoPorimg;
  [SerializeField]
  private Image imgFumaca;
  [SerializeField]
  private Sprite[] imgsFumaca;
  int current;

  void Start() {
    current = 0;

    Invoke("CicleNext", tempoPorimg);
  }

  void CicleNext() {
    // The modulo wraps the index, so with 3 sprites it goes 1, 2, 0, 1.
    current = (current + 1) % imgsFumaca.Length;
    imgFumaca.sprite = imgsFumaca[current];

    Invoke("CicleNext", tempoPorimg);
  }
}
