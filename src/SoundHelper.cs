/*
 * Plays the build clip once on this object's AudioSource when called.
 */
using UnityEngine;

public class SoundHelper : MonoBehaviour
{
    [SerializeField] private AudioClip buildSound;
    public void playBuild()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(buildSound);
    }
}
