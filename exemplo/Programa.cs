using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The example program: does the engine's part on the stand-in. Loads MainMenu, then runs one
/// command a line from standard input, until the input ends or the game quits, and prints the
/// screen after each.
/// </summary>
public static class Programa
{
  public static void Main()
  {
    Console.WriteLine(Comeca());
    string linha;
    while (!Motor.Encerrado && (linha = Console.ReadLine()) != null)
      if (linha.Trim() != "")
        Console.WriteLine(Executa(linha));
  }

  /// <summary>
  /// Registers the scenes, loads MainMenu and runs its first frame; returns the screen.
  /// </summary>
  public static string Comeca()
  {
    Cenas.Registra();
    SceneManager.LoadScene("MainMenu");
    Motor.Quadro();
    Motor.Quadro();
    return Tela();
  }

  /// <summary>
  /// Runs one command: "clica OBJETO Componente.metodo [valor]", "arrasta OBJETO X Y" or
  /// "espera S". Returns the screen, or one line saying what was wrong.
  /// </summary>
  public static string Executa(string linha)
  {
    var partes = linha.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    var comando = partes[0];
    if (comando == "espera" && partes.Length == 2 && float.TryParse(partes[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var segundos))
    {
      Motor.Espera(segundos);
      return Tela();
    }
    if (comando != "clica" && comando != "arrasta" || partes.Length < 3)
      return "Comando inválido: " + linha;
    var objeto = Acha(partes[1]);
    if (objeto == null)
      return "Objeto não encontrado: " + partes[1];
    return comando == "clica" ? Clica(objeto, partes) : Arrasta(objeto, partes);
  }

  public static GameObject Acha(string nome) => Motor.Objetos.FirstOrDefault(o => o.name == nome && o.activeInHierarchy);

  static string Clica(GameObject objeto, string[] partes)
  {
    var nomes = partes[2].Split('.');
    var componente = objeto.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == nomes[0]);
    if (componente == null || nomes.Length != 2)
      return "Componente não encontrado: " + partes[2];
    var metodo = componente.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
      .FirstOrDefault(m => m.Name == nomes[1] && m.GetParameters().Length == partes.Length - 3);
    if (metodo == null)
      return "Método não encontrado: " + partes[2];
    object[] valores;
    try
    {
      valores = metodo.GetParameters().Select((p, i) => Convert.ChangeType(partes[3 + i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
    }
    catch (FormatException)
    {
      return "Valor inválido: " + partes[3];
    }
    Chama(() => metodo.Invoke(metodo.IsStatic ? null : componente, valores));
    Motor.Quadro();
    return Tela();
  }

  /// <summary>
  /// Press on the object, drag to (X, Y) and release there, as an event trigger does: OnClick at the
  /// press, DragHandler at (X, Y), DropHandler at the release with the mouse there.
  /// </summary>
  static string Arrasta(GameObject objeto, string[] partes)
  {
    if (partes.Length != 4 || !float.TryParse(partes[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
      || !float.TryParse(partes[3], NumberStyles.Float, CultureInfo.InvariantCulture, out var y))
      return "Comando inválido: " + string.Join(" ", partes);
    var dados = new PointerEventData(EventSystem.current) { position = objeto.transform.position };
    Input.mousePosition = dados.position;
    Evento(objeto, "OnClick", dados);
    dados.position = new Vector2(x, y);
    Input.mousePosition = dados.position;
    Evento(objeto, "DragHandler", dados);
    Evento(objeto, "DropHandler");
    Motor.Solta(dados.position);
    Motor.Quadro();
    return Tela();
  }

  static void Evento(GameObject objeto, string nome, params object[] valores)
  {
    foreach (var componente in objeto.GetComponents<MonoBehaviour>())
    {
      var metodo = componente.GetType().GetMethod(nome, BindingFlags.Public | BindingFlags.Instance);
      if (metodo != null && metodo.GetParameters().Length == valores.Length)
        Chama(() => metodo.Invoke(componente, valores));
    }
  }

  /// <summary>
  /// An exception of a script is logged, as the engine does.
  /// </summary>
  static void Chama(Action acao)
  {
    try
    {
      acao();
    }
    catch (TargetInvocationException e)
    {
      Console.WriteLine("Exceção: " + e.InnerException);
    }
  }

  /// <summary>
  /// The loaded scenes, then each active object with its position, size and what it shows; the
  /// triggers, sounds and particles set off since the last screen; the volume.
  /// </summary>
  public static string Tela()
  {
    var tela = new StringBuilder("Cenas: " + string.Join(", ", SceneManager.Carregadas) + "\n");
    foreach (var objeto in Motor.Objetos.Where(o => o.activeInHierarchy))
    {
      var rect = (RectTransform)objeto.transform;
      tela.Append($"{objeto.name} {rect.anchoredPosition} {rect.sizeDelta.x}x{rect.sizeDelta.y}");
      foreach (var componente in objeto.GetComponents<Component>())
        tela.Append(Mostra(componente));
      tela.Append('\n');
    }
    return tela.Append("Volume " + AudioListener.volume).ToString();
  }

  static string Mostra(Component componente)
  {
    switch (componente)
    {
      case TMP_Text texto:
        return $" | \"{texto.text}\"" + (texto.enabled ? "" : " oculto");
      case MeshMaskUI mascara:
        var xs = mascara.malha.vertices.Select(v => v.position.x).DefaultIfEmpty().ToArray();
        return $" | quad x {xs.Min()} a {xs.Max()}";
      case Image imagem:
        return $" | imagem {imagem.sprite?.name}" + (imagem.enabled ? "" : " oculta") + $" fill {imagem.fillAmount:0.###} cor {imagem.color}";
      case Button botao:
        return botao.interactable ? " | botão" : " | botão inativo";
      case Animator animador when animador.gatilhos.Count > 0:
        var gatilhos = " | gatilhos " + string.Join(", ", animador.gatilhos);
        animador.gatilhos.Clear();
        return gatilhos;
      case AudioSource fonte:
        var sons = fonte.tocados.Count > 0 ? " | sons " + string.Join(", ", fonte.tocados.Select(c => c.name)) : "";
        fonte.tocados.Clear();
        return sons + (fonte.gameObject.tag == "gameMusic" ? (fonte.isPlaying ? " | música tocando" : " | música parada") : "");
      case ParticleSystem particulas when particulas.disparos > 0:
        particulas.disparos = 0;
        return " | partículas";
      default:
        return "";
    }
  }
}
