using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TesteCicler
{
  [Fact]
  public void MostraAProximaImagemACadaIntervaloEVoltaAoInicio()
  {
    Motor.Reinicia();
    var sprites = new[] { new Sprite { name = "a" }, new Sprite { name = "b" }, new Sprite { name = "c" } };
    var fumaca = new GameObject("Fumaca");
    var imagem = fumaca.AddComponent<Image>();
    var cicler = fumaca.AddComponent<Cicler>();
    foreach (var (campo, valor) in new (string, object)[] { ("tempoPorimg", 0.5f), ("imgFumaca", imagem), ("imgsFumaca", sprites) })
      typeof(Cicler).GetField(campo, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cicler, valor);

    Motor.Quadro();
    Motor.Espera(0.5f);
    Assert.Equal("b", imagem.sprite.name);
    Motor.Espera(1f);
    Assert.Equal("a", imagem.sprite.name);
  }
}
