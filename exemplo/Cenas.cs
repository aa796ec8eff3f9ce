/*
 * Builds each scene's objects in code and registers one builder per scene name with SceneManager,
 * which runs the builder when that name is loaded at the end of a frame. Objects made while a
 * builder runs record that scene's name, so UnloadSceneAsync can later remove them by name. Objeto
 * creates each object with its position, size, parent and active flag. Poe adds a component and
 * fills its fields from alternating name and value arguments. Scripts are wired to each other by
 * passing the same objects and components to several Poe calls. Fase builds the levels and the
 * tutorial, and TelaFinal builds the end screens.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The scenes of the game, built in code in place of the engine's scene files: every serialized
/// field that a script reads is set by reflection, as a scene file would. Sprites and clips are blank
/// placeholders with names. Screen units: 1280 by 720, origin at the centre, as
/// a canvas's anchored positions are.
/// </summary>
public static class Cenas
{
  /// <summary>
  /// Covers public and private instance fields, so private serialized fields of scripts can be set;
  /// static fields never match.
  /// </summary>
  const BindingFlags Campos = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

  /// <summary>
  /// Registers the build list (0 MainMenu, 1 CenaA, 2 CenaB, 3 CenaC), then the scenes loaded by
  /// name. The other names the scripts load have no builder and load empty.
  /// </summary>
  public static void Registra()
  {
    // Call order sets the build index that LoadScene(int) reads, so reordering these lines changes
    // what an index loads; the last three get indices 4 to 6.
    SceneManager.Registra("MainMenu", MainMenu);
    SceneManager.Registra("CenaA", () => Fase(5, false));
    SceneManager.Registra("CenaB", () => Fase(6, false));
    SceneManager.Registra("CenaC", () => Fase(6, false));
    // The tutorial needs at least two pieces, since its branch reads pecas[0] and pecas[1].
    SceneManager.Registra("CenaTutorial", () => Fase(2, true));
    SceneManager.Registra("TelaVitoria", () => TelaFinal(true));
    SceneManager.Registra("TelaDerrota", () => TelaFinal(false));
  }

  static void MainMenu()
  {
    var menu = Objeto("Menu", 0, 0, 0, 0);
    Poe<Difficulty>(menu);
    Poe<TrocadorDeCena>(menu);
    Sons(menu, false);
    var botaoSom = Objeto("BotaoSom", 580, 300, 80, 80);
    // ChangeSprite gets this same Image in img and the second sprite in A.
    var icone = Poe<Image>(botaoSom, "sprite", Figura("somLigado"));
    Poe<ChangeSprite>(botaoSom, "img", icone, "A", Figura("somDesligado"));
    var musica = Objeto("Musica", 0, 0, 0, 0);
    // Programa.Tela reports playing or stopped only for an AudioSource on an object tagged
    // gameMusic.
    musica.tag = "gameMusic";
    Poe<AudioSource>(musica);
  }

  /// <summary>
  /// CenaA, CenaB, CenaC and CenaTutorial. A level has the panels Prompt, Medicao and Jogo; the
  /// tutorial has its 11 panels, and its real pieces stay hidden until destrava.
  /// </summary>
  static void Fase(int numeroDePecas, bool tutorial)
  {
    var camera = Objeto("Camera", 0, 0, 0, 0);
    // Centred at the origin and 1280 by 720, the canvas covers the whole screen for RaycastAll
    // hits.
    var canvas = Objeto("Canvas", 0, 0, 1280, 720);
    Poe<Canvas>(canvas, "worldCamera", Poe<Camera>(camera));
    var gestor = Objeto("GestorDeJogo", 0, 0, 0, 0);

    // Children inherit inactivity through activeInHierarchy, and Motor wakes only active
    // behaviours. While Jogo is hidden, its pieces' Awake and Start wait until a script shows it.
    var prompt = Objeto("Prompt", 0, 0, 600, 300, canvas, !tutorial);
    var medicao = Objeto("Medicao", 0, 0, 1280, 500, canvas, false);
    // The tutorial has no Jogo panel, so its game objects hang directly under the canvas.
    var jogo = tutorial ? canvas : Objeto("Jogo", 0, 0, 1280, 720, canvas, false);

    var objetivo = Texto(Objeto("Objetivo", 0, 330, 400, 40, canvas), "");
    var fase = Texto(Objeto("Fase", 0, 290, 300, 30, canvas), "");
    var barraDeVida = Objeto("BarraDeVida", -440, 330, 300, 30, canvas);
    // For i from 1 to 3, the faces sit at x -580, -490 and -400.
    var rostos = Enumerable.Range(1, 3).Select(i => Poe<Image>(Objeto("Rosto" + i, -580 + 90 * (i - 1), 260, 80, 80, canvas))).ToArray();
    // For i from 1 to 5, the marks sit at x -80, -20, 40, 100 and 160.
    var marcas = Enumerable.Range(1, 5).Select(i => Poe<Image>(Objeto("MarcaFase" + i, -140 + 60 * i, 250, 40, 40, canvas))).ToArray();
    var botaoMenu = Objeto("BotaoMenu", 590, 330, 60, 40, canvas);
    var reacao = Objeto("Reacao", 540, 200, 100, 100, canvas);
    var personagem = Objeto("Personagem", -560, 90, 100, 150, canvas);
    var trem = Objeto("Trem", -490, -260, 250, 80, canvas);
    // With no parent, LevelChanger and Particulas stay active whichever panel is shown.
    var levelChanger = Objeto("LevelChanger", 0, 0, 0, 0);
    var particulas = Objeto("Particulas", -190, -160, 0, 0);
    var quebrados = Objeto("TrilhosQuebrados", -190, -160, 700, 40, jogo);
    var inteiros = Objeto("TrilhosInteiros", -190, -160, 700, 40, jogo, false);
    var fumaca = Objeto("Fumaca", -190, -100, 200, 100, jogo, false);
    var mascara = Objeto("Completo", 0, -320, 0, 0, canvas);

    var bluePrint = Objeto("BluePrint", -190, 20, 700, 250, jogo);
    // FindGameObjectsWithTag filters on activeInHierarchy, so it returns this only while Jogo, its
    // parent, is active.
    bluePrint.tag = "BluePrint";
    Poe<Image>(bluePrint, "sprite", Figura("bluePrint"));
    var textoMover = Objeto("TextoMover", -190, 170, 400, 30, jogo);
    Texto(textoMover, "ARRASTE OS TRILHOS ATÉ A PLANTA");
    var soma = Texto(Objeto("Soma", -190, 200, 700, 30, jogo), "SOMA: ");
    // Starts empty and disabled, so Tela prints it as hidden until something enables it.
    var excedente = Poe<Image>(Objeto("Excedente", -190, -120, 700, 20, jogo), "fillAmount", 0f, "enabled", false);
    var trilhoCompleto = Poe<Image>(Objeto("TrilhoCompleto", -190, -140, 700, 20, jogo), "fillAmount", 0f);
    var caixaDir = Objeto("CaixaDir", 460, 10, 180, 600, jogo);
    var botaoGo = Objeto("BotaoGo", 260, -300, 150, 60, jogo, !tutorial);
    Poe<Image>(botaoGo, "sprite", Figura("go"));
    Poe<Button>(botaoGo);
    // Pieces stack in a column at x 460, with y = 280 - 90i: 190, 100, 10, -80, -170, -260 for six
    // pieces. They start inactive in the tutorial.
    var pecas = Enumerable.Range(1, numeroDePecas).Select(i => Objeto("Trilho" + i, 460, 280 - 90 * i, 120, 60, jogo, !tutorial)).ToArray();
    foreach (var peca in pecas)
    {
      Poe<Image>(peca, "sprite", Figura("trilho"));
      // The label is a TMP_Text on the piece itself, added before Drag so it can be handed in.
      Poe<Drag>(peca, "textoDoTamanho", Texto(peca, ""), "canvas", canvas.GetComponent<Canvas>(), "gestorDeJogo", gestor);
    }

    Poe<Difficulty>(gestor);
    // Each name must match a Score field exactly (see Poe). The three-entry arrays and the
    // four-frame face sets are built here.
    Poe<Score>(gestor,
      "tempoPorVidaPorDif", new[] { 6f, 5f, 4f },
      "textoTotal", soma, "textoObjetivo", objetivo, "textoFase", fase,
      "lvlChanger", levelChanger, "trilhosQuebrados", quebrados, "trilhosInteiros", inteiros,
      "particleSystWin", particulas, "fumacaBuild", fumaca,
      "caixaDir", Poe<Animator>(caixaDir), "botaoGo", Poe<Animator>(botaoGo),
      "barraDeVida", Poe<Image>(barraDeVida), "imgExcedente", excedente, "trilhoComp", trilhoCompleto,
      "displayersDeVida", rostos,
      "todasImgsVidaUp", Figuras("rostoCima", 4), "todasImgsVidaMid", Figuras("rostoMeio", 4), "todasImgsVidaDown", Figuras("rostoBaixo", 4),
      "contadorDeFase", marcas,
      "animator", Poe<Animator>(personagem), "trainAnimator", Poe<Animator>(trem), "reactionAnimator", Poe<Animator>(reacao),
      "cameraAnimator", Poe<Animator>(camera), "barraVidaAnimator", Poe<Animator>(barraDeVida), "reactionImage", Poe<Image>(reacao),
      "isTutorial", tutorial, "buttonMenu", Poe<Button>(botaoMenu));
    // Reads Dados/tamanhos0.txt to tamanhos2.txt beside the executable; a missing file throws
    // while the scene builds.
    Poe<LenghtsCreator>(gestor, "trilhos", pecas, "difs", new[] { 15, 25, 34 }, "isTutorial", tutorial,
      "texts", Enumerable.Range(0, 3).Select(i => new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Dados", $"tamanhos{i}.txt")))).ToArray());
    // Levels get isInTransition true, the tutorial false.
    Sons(gestor, !tutorial);
    Poe<TrocadorDeCena>(gestor);

    Poe<Image>(quebrados, "sprite", Figura("trilhosQuebrados"));
    Poe<Image>(inteiros, "sprite", Figura("trilhosInteiros"));
    Poe<ParticleSystem>(particulas);
    // Cicler swaps its own Image among fumaca1 to fumaca3 with 0.25 as tempoPorimg.
    Poe<Cicler>(fumaca, "tempoPorimg", 0.25f, "imgFumaca", Poe<Image>(fumaca), "imgsFumaca", Figuras("fumaca", 3));
    Poe<MeshMaskUI>(mascara);
    Poe<SoundHelper>(trem, "buildSound", new AudioClip { name = "buildSound" });
    Poe<AudioSource>(trem);
    // When Trem_Leave is set, Motor sends playBuild to the train's behaviours, including
    // SoundHelper, half a second of game time later.
    trem.GetComponent<Animator>().AdicionaEvento("Trem_Leave", "playBuild", 0.5f);
    Poe<LevelChanger>(levelChanger, "animator", Poe<Animator>(levelChanger));
    // When FadeOut is set, LevelChanger's behaviours receive OnFadeComplete one second later.
    levelChanger.GetComponent<Animator>().AdicionaEvento("FadeOut", "OnFadeComplete", 1f);

    if (tutorial)
    {
      // Quadro0 to Quadro10, with only Quadro0 active at first.
      var quadros = Enumerable.Range(0, 11).Select(i => Objeto("Quadro" + i, 0, -240, 600, 150, canvas, i == 0)).ToArray();
      foreach (var quadro in quadros)
        Texto(quadro, "Painel " + quadro.name.Substring(6));
      // Each fake copies its piece's y, and stays active under the canvas while the real piece is
      // hidden.
      var falsos = pecas.Select(p => Objeto(p.name + "Falso", 460, p.transform.position.y, 120, 60, canvas)).ToArray();
      Poe<TutorialHandler>(gestor,
        "quadros", quadros, "trilhos_plate", Objeto("PlacaTrilhos", 460, 10, 180, 600, canvas, false),
        "imagem1", Objeto("Imagem1", -340, -240, 200, 150, canvas, false), "imagem2", Objeto("Imagem2", 340, -240, 200, 150, canvas, false),
        "trilho1", pecas[0], "trilho2", pecas[1], "trilho1fk", falsos[0], "trilho2fk", falsos[1],
        "botao", Objeto("BotaoProximo", 360, -300, 150, 60, canvas), "botaoGo", botaoGo, "lvlChanger", levelChanger,
        "anim", Poe<Animator>(bluePrint));
      // The tutorial stops here, so Prompt and Medicao stay empty and NewStuffHandler is never
      // added.
      return;
    }

    Texto(prompt, "MEÇA OS TRILHOS");
    var regua = Objeto("Regua", 0, 80, 400, 40, medicao);
    Poe<Image>(regua, "sprite", Figura("regua"));
    Poe<DragMedicao>(regua, "gestorDeJogo", gestor, "canvas", canvas.GetComponent<Canvas>());
    // Options sit at x -300, -100, 100 and 300.
    var opcoes = Enumerable.Range(1, 4).Select(i => Objeto("Opcao" + i, -300 + 200 * (i - 1), -180, 150, 60, medicao)).ToArray();
    // This adds an Animator to every piece and to the blueprint, and passes each option's new text
    // and Animator in matching order.
    Poe<NewStuffHandler>(gestor,
      "jogo", jogo, "medicao", medicao, "prompt", prompt,
      "trilhosPiscaveis", pecas.Select(p => Poe<Animator>(p)).ToArray(), "trilhoBlueprint", Poe<Animator>(bluePrint),
      "regua", regua, "trilho", Poe<Image>(Objeto("TrilhoMedido", 0, -30, 100, 40, medicao), "sprite", Figura("trilho")).gameObject,
      "textoMover", textoMover, "texto", opcoes.Select(o => Texto(o, "")).ToArray(), "trilhos", pecas,
      "escala", Texto(Objeto("Escala", 200, 110, 100, 30, medicao), ""),
      "buttonImages", opcoes.Select(o => Poe<Animator>(o)).ToArray(), "medicaoAnim", Poe<Animator>(medicao));
  }

  /// <summary>
  /// TelaVitoria and TelaDerrota, loaded beside the level: the faces, and on victory the train with
  /// five hidden wagons.
  /// </summary>
  static void TelaFinal(bool vitoria)
  {
    var resultado = Objeto("Resultado", 0, 0, 0, 0);
    // Faces sit at x -100, 0 and 100, with no canvas parent.
    var rostos = Enumerable.Range(1, 3).Select(i => Poe<Image>(Objeto("RostoFinal" + i, -200 + 100 * i, 140, 80, 80))).ToArray();
    Poe<ResultShower>(resultado, "displayersDeVida", rostos);
    if (!vitoria)
      return;
    // The five wagons sit at x -220, -100, 20, 140 and 260, start hidden and have no parent.
    var vagoes = Enumerable.Range(1, 5).Select(i => Objeto("Vagao" + i, -340 + 120 * i, -110, 110, 60, null, false)).ToArray();
    Poe<CutTrain>(Objeto("TremFinal", -340, -110, 120, 60),
      "vagao1", vagoes[0], "vagao2", vagoes[1], "vagao3", vagoes[2], "vagao4", vagoes[3], "vagao5", vagoes[4]);
  }

  static GameObject Objeto(string nome, float x, float y, float largura, float altura, GameObject pai = null, bool ativo = true)
  {
    var objeto = new GameObject(nome);
    // RectTransform's anchoredPosition reads this same position. Parents don't offset children, so
    // x and y stay screen coordinates.
    objeto.transform.position = new Vector3(x, y, 0);
    ((RectTransform)objeto.transform).sizeDelta = new Vector2(largura, altura);
    objeto.transform.parent = pai?.transform;
    objeto.SetActive(ativo);
    return objeto;
  }

  /// <summary>
  /// Adds the component and sets its fields from name and value pairs.
  /// </summary>
  static T Poe<T>(GameObject objeto, params object[] campos) where T : Component, new()
  {
    var componente = objeto.AddComponent<T>();
    for (int i = 0; i < campos.Length; i += 2)
      typeof(T).GetField((string)campos[i], Campos).SetValue(componente, campos[i + 1]);
    return componente;
  }

  static TMP_Text Texto(GameObject objeto, string texto) => Poe<TMP_Text>(objeto, "text", texto);

  /// <summary>
  /// Adds the AudioSource before SoundHandler. Every AudioClip field, private ones too, gets a clip
  /// named after the field, which is the name Tela lists as played.
  /// </summary>
  static void Sons(GameObject objeto, bool emTransicao)
  {
    Poe<AudioSource>(objeto);
    var sons = Poe<SoundHandler>(objeto, "isInTransition", emTransicao);
    foreach (var campo in typeof(SoundHandler).GetFields(Campos).Where(c => c.FieldType == typeof(AudioClip)))
      campo.SetValue(sons, new AudioClip { name = campo.Name });
  }

  /// <summary>
  /// Each call makes a new Sprite, so two calls with one name give distinct objects.
  /// </summary>
  static Sprite Figura(string nome) => new Sprite { name = nome };

  /// <summary>
  /// Numbering starts at 1: Figuras("fumaca", 3) gives fumaca1, fumaca2 and fumaca3.
  /// </summary>
  static Sprite[] Figuras(string nome, int quantas) => Enumerable.Range(1, quantas).Select(i => Figura(nome + i)).ToArray();
}
