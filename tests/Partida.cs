using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game from a fresh launch through the scenes and commands of exemplo/.
/// </summary>
static class Partida
{
  /// <summary>
  /// The game's statics as at launch, read before any game code runs.
  /// </summary>
  static readonly (FieldInfo campo, object valor)[] inicio = typeof(Score).Assembly.GetTypes()
    .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
    .Where(c => !c.IsInitOnly && !c.IsLiteral).Select(c => (c, c.GetValue(null))).ToArray();

  /// <summary>
  /// Puts the game's statics back as at launch, forgets the stand-in's state and loads MainMenu.
  /// </summary>
  public static void Comeca()
  {
    foreach (var (campo, valor) in inicio)
      campo.SetValue(null, valor);
    Motor.Reinicia();
    Programa.Comeca();
  }

  /// <summary>
  /// Runs the commands; returns the last screen.
  /// </summary>
  public static string Faz(params string[] comandos)
  {
    string tela = null;
    foreach (var comando in comandos)
      tela = Programa.Executa(comando);
    return tela;
  }

  public static T Em<T>(string objeto) => Programa.Acha(objeto).GetComponent<T>();

  public static object Campo(object alvo, string nome) =>
    alvo.GetType().GetField(nome, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(alvo);

  /// <summary>
  /// Chooses the difficulty and opens its first level, skipping the tutorial.
  /// </summary>
  public static void AbreNivel(int dif) =>
    Faz($"clica Menu Difficulty.setDif {dif}", "clica Menu TrocadorDeCena.abreJogo", "espera 0.1",
      "clica GestorDeJogo TutorialHandler.SkipTutorial", "espera 1.2");

  /// <summary>
  /// The option button that holds the length of the piece being measured.
  /// </summary>
  public static int IndiceCerto()
  {
    var medicao = Em<NewStuffHandler>("GestorDeJogo");
    return Array.IndexOf((int[])Campo(medicao, "tamsButtons"), NewStuffHandler.tamsTrilhos[(int)Campo(medicao, "atual")]);
  }

  /// <summary>
  /// Measures the three pieces with the right answers; the game panel shows.
  /// </summary>
  public static void Mede()
  {
    Faz("clica GestorDeJogo NewStuffHandler.ChamaMedicao", "espera 0.2");
    for (int i = 0; i < 3; i++)
      Faz($"clica GestorDeJogo NewStuffHandler.ChecaMedicao {IndiceCerto()}", "espera 1");
  }

  /// <summary>
  /// Drops on the blueprint the pieces whose lengths add up to the target.
  /// </summary>
  public static void ColocaSolucao()
  {
    var pecas = Em<LenghtsCreator>("GestorDeJogo").trilhos;
    var escolha = Enumerable.Range(1, (1 << pecas.Length) - 1)
      .Select(m => Enumerable.Range(0, pecas.Length).Where(i => (m >> i & 1) == 1).ToArray())
      .First(c => c.Sum(i => pecas[i].GetComponent<Drag>().tamanho) == Score.obj);
    foreach (var i in escolha)
      Faz($"arrasta {pecas[i].name} -190 20");
  }

  /// <summary>
  /// Measures, lays the right pieces, presses Go and waits for the next level.
  /// </summary>
  public static void PassaNivel()
  {
    Mede();
    ColocaSolucao();
    Faz("clica GestorDeJogo Score.checaComplecao", "espera 3");
  }
}
