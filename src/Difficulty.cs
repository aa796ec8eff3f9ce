/*
 * Holds game-wide state in static fields, such as difficulty, level, wagon count, the pause flag
 * and the tutorial flags, which the other scripts read directly; the instance methods let UI
 * events change them.
 */
using UnityEngine;

public class Difficulty : MonoBehaviour {

  public static int dif = 0;
  public static int phase = 0;
  public static int level = 0;
  public static int vagoes = 0;

  public static bool ativo = true;

  public static bool showTutorial = true;
  public static bool isShowingTutorial = false;

  public void setDif(int d) {
      dif = d;
      Debug.Log("Dificuldade: " + dif);
  }

  public void nextLevel() {
    level++;
  }

  public void pausa() {
      ativo = false;
  }

  public void despausa() {
      ativo = true;
  }

  public bool getAtivo() {
      return ativo;
  }

  /// <summary>
  /// Starts a new run by zeroing the level and wagon count and restoring Score's life fraction to
  /// full.
  /// </summary>
  public void resetaFase() {
      level = 0;
      Score.porcentagemDeVida = 1f;
      vagoes = 0;
  }
}
