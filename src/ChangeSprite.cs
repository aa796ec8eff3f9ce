/*
 * Swaps an Image's sprite with a stored alternate on each change call; a static flag, shared by
 * all instances, reapplies the swap when a new instance starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeSprite : MonoBehaviour {
  [SerializeField]
  private Image img;
  [SerializeField]
  private Sprite A;

  static bool state;

  void Start() {
    if (state) {
      change();
      // change already flipped state, so flipping again leaves it true for the next instance that
      // starts.
      state = !state;
    }
  }

  public void change() {
      var spriteTemp = img.sprite;
      img.sprite = A;
      A = spriteTemp;
      state = !state;
  }
}
