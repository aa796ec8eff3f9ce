/*
 * Plays the game from MainMenu, one scenario per test, using Partida's command strings. Each test
 * then checks the loaded scenes, the game statics and the component values. xUnit builds a new
 * instance for every test, and the constructor restores the launch statics, so no test sees
 * another's state. The assembly turns off test parallelization, which these shared statics need.
 * Faz returns only the output of its last command, so sound and trigger checks look at the final
 * step.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Xunit;
using static Partida;

/// <summary>
/// One test for each part of play, played from MainMenu.
/// </summary>
public class TesteJogos
{
  /// <summary>
  /// Comeca runs before every test, which starts each one at MainMenu.
  /// </summary>
  public TesteJogos() => Comeca();

  [Fact]
  public void EscolheADificuldadeEAbreOTutorialSoNaPrimeiraVez()
  {
    Faz("clica Menu Difficulty.setDif 2", "clica Menu TrocadorDeCena.abreJogo", "espera 0.1");
    // With a fresh launch, the test expects opening the game to load only the tutorial scene.
    Assert.Equal(new[] { "CenaTutorial" }, SceneManager.Carregadas);
    Faz("clica GestorDeJogo TutorialHandler.SkipTutorial", "espera 1.2");
    Assert.Equal(new[] { "CenaC" }, SceneManager.Carregadas);
    // Returning to the menu and opening the game again skips the tutorial. Difficulty 2 leads to
    // CenaC, as difficulty 0 leads to CenaA and 1 to CenaB in the other tests.
    Faz("clica GestorDeJogo TrocadorDeCena.abreMainMenu", "clica Menu TrocadorDeCena.abreJogo", "espera 0.1");
    Assert.Equal(new[] { "CenaC" }, SceneManager.Carregadas);
  }

  [Fact]
  public void MontaAFaseComUmaLinhaDoArquivoDaDificuldade()
  {
    AbreNivel(0);
    // Each line holds a target followed by piece lengths, separated by single spaces. For example,
    // "7 2 5 3" means a target of 7 with pieces 2, 5 and 3. A blank line or a doubled space makes
    // int.Parse throw.
    var linhas = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Dados", "tamanhos0.txt")).Select(l => l.Split(' ').Select(int.Parse).ToArray());
    var pecas = Em<LenghtsCreator>("GestorDeJogo").trilhos.Select(t => t.GetComponent<Drag>().tamanho).ToArray();
    Assert.Contains(linhas, l => l[0] == Score.obj && l.Skip(1).OrderBy(t => t).SequenceEqual(pecas.OrderBy(t => t)));
    Assert.Equal(pecas, NewStuffHandler.tamsTrilhos);
    Assert.Equal($"OBJETIVO: {Score.obj} {Score.unidadeObj}m", Em<TMP_Text>("Objetivo").text);
    Assert.Equal("FASE 1 DE 5", Em<TMP_Text>("Fase").text);
    // Alpha is scaled to 0–255 and rounded so float error cannot fail the check. The current level
    // mark is opaque, and the others are at 80/255, about 0.31.
    Assert.Equal(new[] { 255, 80, 80, 80, 80 }, Enumerable.Range(1, 5).Select(i => (int)Math.Round(Em<Image>("MarcaFase" + i).color.a * 255)));
    var rostos = Enumerable.Range(1, 3).Select(i => Em<Image>("Rosto" + i).sprite.name).ToArray();
    // Distinct plus StartsWith means the three faces are three different rostoCima sprites.
    Assert.Equal(3, rostos.Distinct().Count(n => n.StartsWith("rostoCima")));
  }

  [Fact]
  public void MedeTresPecasComAReguaEUmaRespostaErradaNaoAvanca()
  {
    AbreNivel(1);
    Faz("clica GestorDeJogo NewStuffHandler.ChamaMedicao", "espera 0.2", "arrasta Regua 175 -30");
    Assert.Equal(175, Programa.Acha("Regua").transform.position.x);
    // The measured piece is drawn at 10 units per length unit, so a length of 4 gives a width of
    // 40.
    Assert.Equal(10f * NewStuffHandler.tamsTrilhos[0], ((RectTransform)Programa.Acha("TrilhoMedido").transform).sizeDelta.x);
    // (right + 1) % 4 picks a wrong button among four, wrapping from index 3 to 0. The answer
    // should play the back sound and leave atual at the first piece.
    var tela = Faz($"clica GestorDeJogo NewStuffHandler.ChecaMedicao {(IndiceCerto() + 1) % 4}");
    Assert.Contains("sons buttonBackSound", tela);
    Assert.Equal(0, Campo(Em<NewStuffHandler>("GestorDeJogo"), "atual"));
    Assert.Null(Programa.Acha("Jogo"));
    // Mede starts the measuring over and answers all three pieces correctly. After that the game
    // panel replaces the measuring one and play is active.
    Mede();
    Assert.NotNull(Programa.Acha("Jogo"));
    Assert.Null(Programa.Acha("Medicao"));
    Assert.True(Difficulty.ativo);
  }

  [Fact]
  public void PecaNaPlantaSomaForaDelaVoltaETravadaNaoSeMove()
  {
    AbreNivel(0);
    Mede();
    // x = 300 is off the blueprint, so the piece goes back to its start x of 460. x = -190 is on
    // it.
    Faz("arrasta Trilho2 300 20");
    Assert.Equal(460, Programa.Acha("Trilho2").transform.position.x);
    Faz("arrasta Trilho1 -190 20");
    var tamanho = Em<Drag>("Trilho1").tamanho;
    Assert.Equal($"SOMA: {tamanho}\u00A0{(Score.unidadeObj + "m").Trim()}", Em<TMP_Text>("Soma").text);
    // The fill is the sum over the target, for example 3 / 10 = 0.3, compared to three decimals.
    Assert.Equal((float)tamanho / Score.obj, Em<Image>("TrilhoCompleto").fillAmount, 3);
    Assert.False(Em<Image>("Trilho1").enabled);
    foreach (var peca in new[] { 2, 3, 4, 5 })
      Faz($"arrasta Trilho{peca} -190 20");
    var total = Em<Score>("GestorDeJogo").total;
    Assert.True(Em<Image>("Excedente").enabled);
    // Placing all five pieces exceeds the target. The excess bar is (total − obj) × 10 / obj,
    // clamped to 0..1, so 21 against 20 gives 0.5 and anything from 22 up is full.
    Assert.Equal(Mathf.Clamp((total - Score.obj) * 10f / Score.obj, 0, 1), Em<Image>("Excedente").fillAmount, 3);
    // retorna sends the piece back to 460 and takes its length out of the total.
    Faz("clica Trilho1 Drag.retorna");
    Assert.Equal(460, Programa.Acha("Trilho1").transform.position.x);
    Assert.Equal(total - tamanho, Em<Score>("GestorDeJogo").total);
    // The travado flag is static, so it locks every piece. Comeca clears it before the next test.
    Drag.travado = true;
    Faz("arrasta Trilho1 -190 20");
    Assert.Equal(460, Programa.Acha("Trilho1").transform.position.x);
    Assert.Equal(total - tamanho, Em<Score>("GestorDeJogo").total);
  }

  [Fact]
  public void GoComASomaErradaCustaUmNonoEComACertaPassaDeFase()
  {
    AbreNivel(0);
    Mede();
    Faz("arrasta Trilho1 -190 20");
    var vida = Score.porcentagemDeVida;
    Faz("clica GestorDeJogo Score.checaComplecao");
    // A wrong Go removes one ninth of the bar. The range allows at most 0.001 more than that.
    Assert.InRange(Score.porcentagemDeVida, vida - 1f / 9 - 0.001f, vida - 1f / 9);
    // The wrong answer also empties the sum and sends the pieces back.
    Assert.Equal("SOMA: ", Em<TMP_Text>("Soma").text);
    Assert.Equal(460, Programa.Acha("Trilho1").transform.position.x);
    ColocaSolucao();
    // After a right Go, the next level appears within 3 seconds in the same scene.
    Faz("clica GestorDeJogo Score.checaComplecao", "espera 3");
    Assert.Equal(new[] { "CenaA" }, SceneManager.Carregadas);
    Assert.Equal("FASE 2 DE 5", Em<TMP_Text>("Fase").text);
  }

  [Fact]
  public void BarraVaziaViraAsCarasEPerde()
  {
    AbreNivel(0);
    Mede();
    // Seven seconds into play, the third face turns to rostoMeio. Six more seconds turn it to
    // rostoBaixo, and that step plays the shake sound and trigger.
    Faz("espera 7");
    Assert.StartsWith("rostoMeio", Em<Image>("Rosto3").sprite.name);
    var tela = Faz("espera 6");
    Assert.StartsWith("rostoBaixo", Em<Image>("Rosto3").sprite.name);
    Assert.Contains("sons shakeSound", tela);
    Assert.Contains("gatilhos Shake", tela);
    // Once the bar empties, the defeat scene is loaded over CenaA with every final face at
    // rostoBaixo.
    tela = Faz("espera 30");
    Assert.Contains("defeatSound", tela);
    Assert.Equal(new[] { "CenaA", "TelaDerrota" }, SceneManager.Carregadas);
    Assert.All(Enumerable.Range(1, 3), i => Assert.StartsWith("rostoBaixo", Em<Image>("RostoFinal" + i).sprite.name));
  }

  [Fact]
  public void CincoFasesVencemComOsVagoesEAMusicaVolta()
  {
    AbreNivel(0);
    for (int i = 0; i < 4; i++)
      PassaNivel();
    Mede();
    ColocaSolucao();
    // On the fifth right Go, level and life reset at once, and the victory scene comes 7.2 seconds
    // later.
    Faz("clica GestorDeJogo Score.checaComplecao");
    Assert.Equal(0, Difficulty.level);
    Assert.Equal(1f, Score.porcentagemDeVida);
    var tela = Faz("espera 7.2");
    Assert.Equal(new[] { "CenaA", "TelaVitoria" }, SceneManager.Carregadas);
    Assert.Contains("victorySound", tela);
    Assert.Equal(4, Difficulty.vagoes);
    // Four of the five wagon objects exist, matching Difficulty.vagoes. The final faces are the
    // level's rostoCima sprites.
    Assert.Equal(4, Enumerable.Range(1, 5).Count(i => Programa.Acha("Vagao" + i) != null));
    Assert.Equal(Score.imgsVidaUp, Enumerable.Range(1, 3).Select(i => Em<Image>("RostoFinal" + i).sprite));
    // The music is stopped during the victory screen and is playing again 9 seconds later.
    Assert.False(Em<AudioSource>("Musica").isPlaying);
    Faz("espera 9");
    Assert.True(Em<AudioSource>("Musica").isPlaying);
  }

  [Fact]
  public void TutorialNoMeioGuardaAFaseEResetaFaseRecomeca()
  {
    AbreNivel(0);
    Mede();
    // Ten seconds of drain give a life and faces that differ from launch, so the restore check
    // below means something.
    Faz("espera 10");
    var pecas = NewStuffHandler.tamsTrilhos;
    var (objetivo, rostos, vida) = (Score.obj, Score.imgsVidaUp, Score.porcentagemDeVida);
    // PreparaPraTutorial is called before the tutorial scene is opened, and the level should
    // survive the round trip. The faces array must be the same instance, and life may differ by
    // 0.005.
    Faz("clica GestorDeJogo TrocadorDeCena.PreparaPraTutorial", "clica GestorDeJogo TrocadorDeCena.abreCenaTutorial", "espera 0.1");
    Assert.Equal(new[] { "CenaTutorial" }, SceneManager.Carregadas);
    Faz("clica GestorDeJogo TutorialHandler.SkipTutorial", "espera 1.2");
    Assert.Equal(objetivo, Score.obj);
    Assert.Equal(pecas, NewStuffHandler.tamsTrilhos);
    Assert.Same(rostos, Score.imgsVidaUp);
    Assert.Equal(vida, Score.porcentagemDeVida, 0.005f);
    PassaNivel();
    Assert.Equal("FASE 2 DE 5", Em<TMP_Text>("Fase").text);
    // resetaFase followed by abreJogo goes back to level 1 with a full bar and no wagons.
    Faz("clica GestorDeJogo Difficulty.resetaFase", "clica GestorDeJogo TrocadorDeCena.abreJogo", "espera 0.2");
    Assert.Equal("FASE 1 DE 5", Em<TMP_Text>("Fase").text);
    Assert.Equal(1f, Score.porcentagemDeVida, 0.005f);
    Assert.Equal(0, Difficulty.vagoes);
  }

  [Fact]
  public void TutorialPassaOsPaineisLiberaAsPecasEAbreAFase()
  {
    Faz("clica Menu Difficulty.setDif 1", "clica Menu TrocadorDeCena.abreJogo", "espera 0.1");
    // Five NextState clicks reach panel 6. At that point the real pieces do not exist yet and the
    // next button is hidden.
    for (int i = 0; i < 5; i++)
      Faz("clica GestorDeJogo TutorialHandler.NextState");
    Assert.NotNull(Programa.Acha("Quadro6"));
    Assert.All(new[] { "PlacaTrilhos", "Imagem1", "Imagem2" }, nome => Assert.NotNull(Programa.Acha(nome)));
    Assert.Null(Programa.Acha("BotaoProximo"));
    Assert.Null(Programa.Acha("Trilho1"));
    // After one second the fake piece is gone and Trilho1 can be dragged, which advances to panel
    // 7.
    Faz("espera 1");
    Assert.Null(Programa.Acha("Trilho1Falso"));
    Faz("arrasta Trilho1 -190 20");
    Assert.NotNull(Programa.Acha("Quadro7"));
    Assert.NotNull(Programa.Acha("BotaoProximo"));
    var tela = Faz("arrasta Trilho2 -190 20");
    Assert.NotNull(Programa.Acha("Quadro8"));
    Assert.Null(Programa.Acha("BotaoProximo"));
    Assert.Contains("gatilhos StartPulse", tela);
    // The tutorial sum lists each placed piece joined by " + " instead of adding them.
    Assert.Equal("SOMA: 2\u00A0m + 3\u00A0m", Em<TMP_Text>("Soma").text);
    Faz("clica GestorDeJogo TutorialHandler.NextState");
    Assert.NotNull(Programa.Acha("BotaoGo"));
    Faz("clica GestorDeJogo TutorialHandler.NextState");
    Assert.NotNull(Programa.Acha("TrilhosInteiros"));
    Assert.Null(Programa.Acha("Imagem1"));
    // The last NextState plus 1.2 seconds opens difficulty 1's scene and ends the tutorial flag.
    Faz("clica GestorDeJogo TutorialHandler.NextState", "espera 1.2");
    Assert.Equal(new[] { "CenaB" }, SceneManager.Carregadas);
    Assert.False(Difficulty.isShowingTutorial);
  }

  [Fact]
  public void TrocaDeTelasPausaNaTelaDoTutorialESai()
  {
    AbreNivel(0);
    Mede();
    Faz("clica GestorDeJogo TrocadorDeCena.abreMiniMenu");
    // The mini menu loads over CenaA. The tutorial screen pauses play, and closing it resumes
    // play.
    Assert.Equal(new[] { "CenaA", "MiniMenu" }, SceneManager.Carregadas);
    Faz("clica GestorDeJogo TrocadorDeCena.fechaMiniMenu", "clica GestorDeJogo TrocadorDeCena.abreTelaTutorial");
    Assert.Equal(new[] { "CenaA", "TelaTutorial" }, SceneManager.Carregadas);
    Assert.False(Difficulty.ativo);
    Faz("clica GestorDeJogo TrocadorDeCena.fechaTelaTutorial");
    Assert.Equal(new[] { "CenaA" }, SceneManager.Carregadas);
    Assert.True(Difficulty.ativo);
    // FechaAplicacao ends by calling Application.Quit, which the test observes as Motor.Encerrado.
    Faz("clica GestorDeJogo TrocadorDeCena.abreMainMenu", "clica Menu TrocadorDeCena.abreTelaSaida", "clica Menu TrocadorDeCena.FechaAplicacao");
    Assert.Equal(new[] { "MainMenu", "ConfirmaSaida" }, SceneManager.Carregadas);
    Assert.True(Motor.Encerrado);
  }

  [Fact]
  public void PausaParaABarraEDespausaRetoma()
  {
    AbreNivel(0);
    Mede();
    Faz("clica GestorDeJogo Difficulty.pausa");
    var vida = Score.porcentagemDeVida;
    Faz("espera 2");
    // While paused, two seconds leave the bar exactly unchanged. Resuming drains it again.
    Assert.Equal(vida, Score.porcentagemDeVida);
    Faz("clica GestorDeJogo Difficulty.despausa", "espera 2");
    Assert.True(Score.porcentagemDeVida < vida);
  }

  [Fact]
  public void UmaSoMusicaEMudoComOIconeGuardadoAoRecarregar()
  {
    // Muting the sound and changing the icon are separate clicks, so the test makes both.
    Faz("clica Menu SoundHandler.muteSounds", "clica BotaoSom ChangeSprite.change");
    Assert.Equal(0, AudioListener.volume);
    AbreNivel(0);
    // Reloading the menu from inside the menu must leave exactly one gameMusic object, with the
    // mute icon and the zero volume kept.
    Faz("clica GestorDeJogo TrocadorDeCena.abreMainMenu", "clica Menu TrocadorDeCena.abreMainMenu", "espera 0.1");
    Assert.Single(GameObject.FindGameObjectsWithTag("gameMusic"));
    Assert.Equal("somDesligado", Em<Image>("BotaoSom").sprite.name);
    Assert.Equal(0, AudioListener.volume);
    Faz("clica Menu SoundHandler.muteSounds", "clica BotaoSom ChangeSprite.change");
    Assert.Equal(1, AudioListener.volume);
    Assert.Equal("somLigado", Em<Image>("BotaoSom").sprite.name);
    Assert.True(Em<AudioSource>("Musica").isPlaying);
  }

  [Fact]
  public void FaseLimpaFazFumacaCiclarETocaOSomDaObra()
  {
    AbreNivel(0);
    Mede();
    ColocaSolucao();
    // Starting 0.75 seconds after a right Go, the smoke advances one sprite every 0.25 seconds,
    // cycling 2, 3, 1. The build sound falls in the second step, at 1.25 seconds.
    Faz("clica GestorDeJogo Score.checaComplecao", "espera 0.75");
    var fumaca = Em<Image>("Fumaca");
    var vistas = Enumerable.Range(0, 3).Select(_ => (Faz("espera 0.25"), fumaca.sprite.name)).ToArray();
    Assert.Equal(new[] { "fumaca2", "fumaca3", "fumaca1" }, vistas.Select(v => v.Item2));
    Assert.Contains("sons buildSound", vistas[1].Item1);
  }
}
