// Stand-in of the Unity engine: the frame loop that the engine runs, the stand-in's own, for
// exemplo/ and the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
  /// <summary>
  /// Runs frames: Awake of every new behaviour on an object active in hierarchy, Start once before
  /// its first Update, Update, the Invokes that are due, scene loads, then dirty graphics rebuilt.
  /// </summary>
  public static class Motor
  {
    internal static readonly List<GameObject> objetos = new List<GameObject>();
    static readonly List<(Object dono, Action acao, float quando)> agenda = new List<(Object, Action, float)>();
    static int quadros;
    static readonly Dictionary<(Type, string), MethodInfo> metodos = new Dictionary<(Type, string), MethodInfo>();

    /// <summary>
    /// Every object not yet destroyed, in creation order.
    /// </summary>
    public static IReadOnlyList<GameObject> Objetos => objetos;

    /// <summary>
    /// Set by Application.Quit.
    /// </summary>
    public static bool Encerrado { get; internal set; }

    /// <summary>
    /// Runs one frame of Time.deltaTime seconds.
    /// </summary>
    public static void Quadro()
    {
      Time.time = ++quadros * Time.deltaTime;
      foreach (var comportamento in Ativos().Where(c => !c.acordado).ToList())
      {
        comportamento.acordado = true;
        Chama(comportamento, "Awake");
      }
      foreach (var comportamento in Ativos().Where(c => c.acordado && !c.iniciado && c.enabled).ToList())
      {
        comportamento.iniciado = true;
        Chama(comportamento, "Start");
      }
      foreach (var comportamento in Ativos().Where(c => c.iniciado && c.enabled).ToList())
        if (!comportamento.destruido && comportamento.gameObject.activeInHierarchy)
          Chama(comportamento, "Update");
      foreach (var item in agenda.Where(a => a.quando <= Time.time + 0.001f).OrderBy(a => a.quando).ToList())
      {
        agenda.Remove(item);
        if (!item.dono.destruido)
          item.acao();
      }
      SceneManager.ProcessaPendentes();
      foreach (var grafico in Ativos().OfType<Graphic>().Where(g => g.sujo).ToList())
        grafico.Reconstroi();
      Input.soltou = false;
    }

    /// <summary>
    /// Runs frames for that many seconds of game time, at least one.
    /// </summary>
    public static void Espera(float segundos)
    {
      var vezes = Math.Max(1, (int)Math.Round(segundos / Time.deltaTime));
      for (int i = 0; i < vezes; i++)
        Quadro();
    }

    /// <summary>
    /// Releases the mouse button at that point: GetMouseButtonUp(0) is true in the next frame only.
    /// </summary>
    public static void Solta(Vector2 onde)
    {
      Input.mousePosition = onde;
      Input.soltou = true;
    }

    /// <summary>
    /// Forgets every object, pending call, scene and time, for a new test.
    /// </summary>
    public static void Reinicia()
    {
      objetos.Clear();
      agenda.Clear();
      SceneManager.Reinicia();
      quadros = 0;
      Time.time = 0;
      Input.mousePosition = default;
      Input.soltou = false;
      AudioListener.volume = 1;
      Encerrado = false;
    }

    /// <summary>
    /// Calls the method of that name with no parameters, private ones too; an exception is logged,
    /// as the engine does, and the frame goes on.
    /// </summary>
    internal static void Chama(MonoBehaviour comportamento, string nome)
    {
      var tipo = comportamento.GetType();
      if (!metodos.TryGetValue((tipo, nome), out var metodo))
      {
        for (var t = tipo; t != null && metodo == null; t = t.BaseType)
          metodo = t.GetMethod(nome, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
        metodos[(tipo, nome)] = metodo;
      }
      try
      {
        metodo?.Invoke(comportamento, null);
      }
      catch (TargetInvocationException e)
      {
        Console.WriteLine($"Exceção em {tipo.Name}.{nome}: {e.InnerException}");
      }
    }

    internal static void Agenda(Object dono, Action acao, float atraso) =>
      agenda.Add((dono, acao, Time.time + atraso));

    internal static void Destroi(Object alvo)
    {
      if (alvo is GameObject objeto)
      {
        foreach (var filho in objeto.transform.Filhos.ToList())
          Destroi(filho.gameObject);
        objeto.destruido = true;
        foreach (var componente in objeto.componentes)
          componente.destruido = true;
        objetos.Remove(objeto);
      }
      else if (alvo is Component componente)
      {
        componente.destruido = true;
        componente.gameObject.componentes.Remove(componente);
      }
    }

    static IEnumerable<MonoBehaviour> Ativos() =>
      objetos.Where(o => o.activeInHierarchy).SelectMany(o => o.componentes.OfType<MonoBehaviour>());
  }
}
