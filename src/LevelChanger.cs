/*
 * Starts a fade-out animation and remembers the scene index, then loads that scene when the
 * animation calls OnFadeComplete.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelChanger : MonoBehaviour
{

  public Animator animator;

  private int levelToLoad;

  public void FadeToLevel(int levelIndex)
  {
    levelToLoad = levelIndex;
    animator.SetTrigger("FadeOut");
  }

  public void OnFadeComplete()
  {
    SceneManager.LoadScene(levelToLoad);
  }

}
