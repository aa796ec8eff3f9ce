using UnityEngine;

/// <summary>
/// Plays interface sounds on this object's AudioSource and keeps a single background music object
/// alive across scenes.
/// </summary>
public class SoundHandler : MonoBehaviour
{
    public static bool isMuted = false;
    public static bool first = true;
    private AudioSource audioSource;
    private static AudioSource audioSourceMusica;
    [SerializeField] private AudioClip musicaPrincipal;
    [SerializeField] private AudioClip buttonGoSound;
    [SerializeField] private AudioClip buttonBackSound;
    [SerializeField] private AudioClip buttonHoverSound;
    [SerializeField] private AudioClip transitionSound;
    [SerializeField] private AudioClip transitionOutSound;
    [SerializeField] private AudioClip shakeSound;
    [SerializeField] private AudioClip botaoSound;
    [SerializeField] private AudioClip grabSound;
    [SerializeField] private AudioClip dropSound;
    [SerializeField] private AudioClip victorySound;
    [SerializeField] private AudioClip defeatSound;

    /// <summary>
    /// Set on scenes entered through a transition, which play the closing transition sound on
    /// start.
    /// </summary>
    [SerializeField] private bool isInTransition;
    [SerializeField] private bool isEndCard;

    private AudioSource[] allAudioSources;
    
    void Start()
    {
        audioSource = gameObject.GetComponent<AudioSource>();

        if(isInTransition)
        {
            audioSource.PlayOneShot(transitionOutSound);
        }

        if(isMuted)
        {
            AudioListener.volume = 0;
        }else
        {
            AudioListener.volume = 1;
        }

        GameObject[] gameMusics = GameObject.FindGameObjectsWithTag("gameMusic");
        // Keeps only one object tagged "gameMusic", the persistent one once there is one, moved to
        // index 0, so reloading a scene never stacks music; at least one must exist, since index 0
        // is read unchecked.
        if (audioSourceMusica != null)
        {
            gameMusics[System.Array.IndexOf(gameMusics, audioSourceMusica.gameObject)] = gameMusics[0];
            gameMusics[0] = audioSourceMusica.gameObject;
        }
        for (int i = 1; i < gameMusics.Length; i++)
        {
            Destroy(gameMusics[i]);
        }
        if (!gameMusics[0].GetComponent<AudioSource>().isPlaying && !isMuted && !isEndCard)
        {
            gameMusics[0].GetComponent<AudioSource>().Play();
        }
        // Only the first Start ever marks the music object persistent and caches its source;
        // static first keeps later scenes from doing it again.
        if (first)
                {
                    DontDestroyOnLoad(gameMusics[0]);
                    audioSourceMusica = gameMusics[0].GetComponent<AudioSource>();
                 }
        first = false;
    }
    /// <summary>
    /// Toggles the global listener volume, so every source, including music, is silenced together.
    /// </summary>
    public static void muteSounds()
    {
        isMuted = !isMuted;
        if (isMuted)
        {
            AudioListener.volume = 0;
        }else
        {
            AudioListener.volume = 1;
        }
    }


    //Métodos para tocar sons de botões
    public void playButtonGo()
    {
        if (!isMuted)
        {
            audioSource.PlayOneShot(buttonGoSound);
        }
    }
    //----------------------
    public void playButtonBack()
    {
        if (!isMuted)
        {
            audioSource.PlayOneShot(buttonBackSound);
        }
    }
    //----------------------
    public void playButtonHover()
    {
        if (!isMuted)
        {
            audioSource.PlayOneShot(buttonHoverSound);
        }
    }
    //Método para tocar sons de saída de telas
    public void playTransition()
    {
        if (!isMuted)
        {
            audioSource.PlayOneShot(transitionSound);
        }
    }
    //Método para tocar shake quando a barra de vida perde uma vida
    public void playShake()
    {
        if (!isMuted)
        {
            audioSource.PlayOneShot(shakeSound);
        }
    }
    //Método para tocar o sons de apertar botão no miniMenu
    public void playBotao()
    {
        if (!isMuted)
        {
            audioSource.PlayOneShot(botaoSound);
        }
    }
    //Métodos para tocar os sons ao clicar, soltar e atualizar o valor de um trilho
    public void playGrab()
    {
        if (!isMuted)
        {
            audioSource.PlayOneShot(grabSound);
        }
    }
    public void playDrop()
    {
        if (!isMuted)
        {
            audioSource.PlayOneShot(dropSound);
        }
    }
    //Método para tocar o som de vitória
    public void playVictory()
    {
        if (!isMuted)
        {
            audioSourceMusica.Stop();
        }
        if (!isMuted)
        {
            audioSource.PlayOneShot(victorySound);
        }
        // Music comes back after nine seconds, about when the victory jingle has ended.
        Invoke("restartMusic", 9f);
    }

    //Método para reiniciar a música ao início
    public void reseta()
    {
        restartMusic();
    }
    //Método para tocar o som de derrota
    public void playDefeat()
    {
        if (!isMuted)
        {
            audioSourceMusica.Stop();
            audioSource.PlayOneShot(defeatSound);
            Invoke("restartMusic", 9f);
        }

    }
    /// <summary>
    /// Maps remaining lives to a music tempo step: 0 above 4, 1 at 3 or 4, 2 at 2 or fewer.
    /// </summary>
    public void updateTime(int vidas)
    {
        float time = 0;
        if (vidas <= 4)
        {
          time = 1;
        }
        if (vidas <= 2)
        {
          time = 2;
        }

        Debug.Log(time);
    } 
    void restartMusic()
    {
        GameObject.FindGameObjectsWithTag("gameMusic")[0].GetComponent<AudioSource>().Play();
    }
}
