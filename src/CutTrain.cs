/*
 * Activates the first Difficulty.vagoes wagon objects at start, in order; for example, vagoes = 3
 * enables vagao1 to vagao3, and any value above 4 enables all five.
 */
using UnityEngine;

public class CutTrain : MonoBehaviour {
  [SerializeField]
  private GameObject vagao1;
  [SerializeField]
  private GameObject vagao2;
  [SerializeField]
  private GameObject vagao3;
  [SerializeField]
  private GameObject vagao4;
  [SerializeField]
  private GameObject vagao5;

  void Start() {
    var num = Difficulty.vagoes;

    if (num > 0) { vagao1.SetActive(true); }
    if (num > 1) { vagao2.SetActive(true); }
    if (num > 2) { vagao3.SetActive(true); }
    if (num > 3) { vagao4.SetActive(true); }
    if (num > 4) { vagao5.SetActive(true); }
  }
}
