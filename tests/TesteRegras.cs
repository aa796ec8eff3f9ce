/*
 * Checks single rules by setting game statics or fields directly, then reading the result, instead
 * of playing through a level. The constructor restores launch state before each test.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using TMPro;
using Xunit;
using static Partida;

/// <summary>
/// The rules that play rests on: units, lives, refunds, options, tempo and the completion quad.
/// </summary>
public class TesteRegras
{
  public TesteRegras() => Comeca();

  [Theory]
  [InlineData(0, 0, ' ', "3 m", "3\u00A0m")]
  [InlineData(0, 0, 'k', "3 km", "3\u00A0km")]
  [InlineData(1, 4, ' ', "300 cm", "300\u00A0cm")]
  [InlineData(2, 4, 'k', "3000 m", "3000\u00A0m")]
  [InlineData(2, 4, 'c', "3 cm", "3\u00A0cm")]
  public void PecaMostraESomaNaUnidadeDaFase(int dif, int nivel, char unidade, string texto, string soma)
  {
    AbreNivel(0);
    Mede();
    (Difficulty.dif, Difficulty.level, Score.unidadeObj) = (dif, nivel, unidade);
    var peca = Em<Drag>("Trilho1");
    peca.mudarUnidade = true;
    peca.colocaTexto(3);
    Faz("arrasta Trilho1 -190 20");
    Assert.Equal(texto, Em<TMP_Text>("Trilho1").text);
    Assert.Equal("SOMA: " + soma, Em<TMP_Text>("Soma").text);
  }

  [Fact]
  public void PecaConvertidaNaFaseDeTrocaSomaComoEMostrada()
  {
    AbreNivel(2);
    Difficulty.level = 4;
    Faz("clica GestorDeJogo TrocadorDeCena.abreJogo", "espera 0.2");
    Mede();
    var peca = Em<LenghtsCreator>("GestorDeJogo").trilhos.First(t => t.GetComponent<Drag>().mudarUnidade);
    Faz($"arrasta {peca.name} -190 20");
    Assert.Equal("SOMA: " + peca.GetComponent<TMP_Text>().text.Replace(' ', '\u00A0'), Em<TMP_Text>("Soma").text);
  }

  [Fact]
  public void CadaMeiaVidaViraUmaCaraDaUltimaParaAPrimeira()
  {
    AbreNivel(0);
    Faz("clica GestorDeJogo Difficulty.pausa");
    var vistos = Enumerable.Range(0, 6).Select(_ =>
    {
      Faz("clica GestorDeJogo Score.retiraVida");
      return string.Join("", Score.disps);
    });
    // Each call advances one face state, working from the last face to the first, such as 001,
    // 002, 012.
    Assert.Equal(new[] { "001", "002", "012", "022", "122", "222" }, vistos);
  }

  [Fact]
  public void FaseLimpaDevolveUmTercoAteABarraCheiaEVagaoSoComMeiaBarra()
  {
    AbreNivel(0);
    // A clear refunds a third of the bar, capped at full, so 0.9 becomes 1 and 0.1 becomes about
    // 0.4333. Only the first clear adds a wagon, so the count stays at 1.
    foreach (var (vida, depois) in new[] { (0.9f, 1f), (0.1f, 0.4333f) })
    {
      Mede();
      Score.porcentagemDeVida = vida;
      Em<Score>("GestorDeJogo").total = Score.obj;
      Faz("clica GestorDeJogo Score.checaComplecao");
      Assert.Equal(depois, Score.porcentagemDeVida, 0.001f);
      Assert.Equal(1, Difficulty.vagoes);
      Faz("espera 3");
    }
  }

  [Fact]
  public void OpcoesTemOTamanhoCertoENenhumaVizinhaDeOutra()
  {
    AbreNivel(2);
    var medicao = Em<NewStuffHandler>("GestorDeJogo");
    for (int i = 0; i < 200; i++)
    {
      medicao.Invoke("StartaTudo", 0);
      Faz("espera 0.02");
      var opcoes = (int[])Campo(medicao, "tamsButtons");
      Assert.Contains(NewStuffHandler.tamsTrilhos[0], opcoes);
      // Single counts a itself, so no two options may be equal or differ by 1.
      Assert.All(opcoes, a => Assert.Single(opcoes, b => Math.Abs(a - b) <= 1));
    }
  }

  [Fact]
  public void TempoDaMusicaSobeComMenosVidas()
  {
    var saida = new StringWriter();
    var antes = Console.Out;
    Console.SetOut(saida);
    foreach (var vidas in new[] { 5, 4, 3, 2 })
      Em<SoundHandler>("Menu").updateTime(vidas);
    Console.SetOut(antes);
    // Each updateTime call writes one line. Lives 5, 4, 3 and 2 give 0, 1, 1 and 2.
    Assert.Equal("0 1 1 2", string.Join(" ", saida.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries)));
  }

  [Fact]
  public void QuadDeComplecaoSegueAComplecao()
  {
    AbreNivel(0);
    var mascara = Em<MeshMaskUI>("Completo");
    foreach (var (complecao, direita) in new[] { (0.5f, 0f), (1f, 500f) })
    {
      mascara.complecao = complecao;
      Faz("espera 0.02");
      // The left edge stays at −500. The right edge sits at 0 for a completion of 0.5 and at 500
      // for a completion of 1.
      Assert.Equal(new[] { -500f, -500f, direita, direita }, mascara.malha.vertices.Select(v => v.position.x));
    }
  }
}
