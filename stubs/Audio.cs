// Stand-in of the Unity engine: sound, animation and particles, which keep what was asked of them
// instead of playing it.
using System.Collections.Generic;

namespace UnityEngine
{
  public class AudioSource : Behaviour
  {
    /// <summary>
    /// Every clip played with PlayOneShot, in order.
    /// </summary>
    public readonly List<AudioClip> tocados = new List<AudioClip>();

    public bool isPlaying { get; private set; }

    public void PlayOneShot(AudioClip clip) => tocados.Add(clip);
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
  }

  public static class AudioListener
  {
    public static float volume = 1;
  }

  /// <summary>
  /// Keeps the triggers it was given. A scene may attach to a trigger the message that the clip's
  /// animation event sends to this object after a delay.
  /// </summary>
  public class Animator : Behaviour
  {
    public readonly List<string> gatilhos = new List<string>();
    readonly Dictionary<string, (string mensagem, float atraso)> eventos = new Dictionary<string, (string, float)>();

    public void SetTrigger(string name)
    {
      gatilhos.Add(name);
      if (eventos.TryGetValue(name, out var evento))
        Motor.Agenda(this, () => gameObject.SendMessage(evento.mensagem), evento.atraso);
    }

    public void AdicionaEvento(string gatilho, string mensagem, float atraso) => eventos[gatilho] = (mensagem, atraso);
  }

  public class ParticleSystem : Component
  {
    /// <summary>
    /// How many times Play was called.
    /// </summary>
    public int disparos;

    public bool isPlaying { get; private set; }

    public void Play() { isPlaying = true; disparos++; }
    public void Stop() => isPlaying = false;
  }
}
