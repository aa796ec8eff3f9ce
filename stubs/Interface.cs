// Stand-in of the Unity engine's UI, event system and scene manager, and of TextMeshPro's text:
// just the members that src/ calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public struct UIVertex
  {
    public Vector3 position;
    public Color color;
  }
}

namespace UnityEngine.UI
{
  /// <summary>
  /// A graphic marked dirty is rebuilt through OnPopulateMesh at the end of the frame.
  /// </summary>
  public class Graphic : MonoBehaviour
  {
    public Color color = Color.white;
    internal bool sujo;

    /// <summary>
    /// The vertices of the last rebuild.
    /// </summary>
    public VertexHelper malha { get; } = new VertexHelper();

    protected virtual void OnPopulateMesh(VertexHelper vh) => vh.Clear();

    public void SetVerticesDirty() => sujo = true;

    internal void Reconstroi()
    {
      sujo = false;
      OnPopulateMesh(malha);
    }
  }

  public class MaskableGraphic : Graphic { }

  public class Image : MaskableGraphic
  {
    public Sprite sprite;
    public float fillAmount = 1;
  }

  public class Button : Behaviour
  {
    public bool interactable = true;
  }

  public class VertexHelper
  {
    public readonly List<UIVertex> vertices = new List<UIVertex>();

    public void Clear() => vertices.Clear();
    public void AddUIVertexQuad(UIVertex[] verts) => vertices.AddRange(verts);
  }
}

namespace TMPro
{
  public class TMP_Text : UnityEngine.UI.MaskableGraphic
  {
    public string text;
  }
}

namespace UnityEngine.EventSystems
{
  public class EventSystem
  {
    public static EventSystem current { get; } = new EventSystem();

    /// <summary>
    /// Every active object whose rectangle, centred on its position, holds the point.
    /// </summary>
    public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
    {
      raycastResults.Clear();
      foreach (var objeto in Motor.objetos.Where(o => o.activeInHierarchy))
      {
        var centro = objeto.transform.position;
        var tamanho = ((RectTransform)objeto.transform).sizeDelta;
        if (Math.Abs(eventData.position.x - centro.x) <= tamanho.x / 2 && Math.Abs(eventData.position.y - centro.y) <= tamanho.y / 2)
          raycastResults.Add(new RaycastResult { gameObject = objeto });
      }
    }
  }

  public class BaseEventData
  {
    public BaseEventData(EventSystem eventSystem) { }
  }

  public class PointerEventData : BaseEventData
  {
    public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

    public Vector2 position;
  }

  public struct RaycastResult
  {
    public GameObject gameObject;
  }
}

namespace UnityEngine.SceneManagement
{
  public enum LoadSceneMode { Single, Additive }

  /// <summary>
  /// Holds the build list and, per name, the builder registered in place of the scene file. Loads
  /// and unloads happen at the end of the frame; a name with no builder loads empty.
  /// </summary>
  public static class SceneManager
  {
    static readonly List<string> build = new List<string>();
    static readonly Dictionary<string, Action> construtores = new Dictionary<string, Action>();
    static readonly List<string> carregadas = new List<string>();
    static readonly List<Action> pendentes = new List<Action>();
    static string emConstrucao;

    /// <summary>
    /// The loaded scenes, in load order.
    /// </summary>
    public static IReadOnlyList<string> Carregadas => carregadas;

    /// <summary>
    /// Adds the scene to the build list, at the next index, with the builder of its objects.
    /// </summary>
    public static void Registra(string nome, Action constroi)
    {
      build.Add(nome);
      construtores[nome] = constroi;
    }

    public static void LoadScene(int sceneBuildIndex) => LoadScene(build[sceneBuildIndex]);

    public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => pendentes.Add(() =>
    {
      if (mode == LoadSceneMode.Single)
      {
        foreach (var objeto in Motor.objetos.Where(o => !o.preservado).ToList())
          Motor.Destroi(objeto);
        carregadas.Clear();
      }
      carregadas.Add(sceneName);
      emConstrucao = sceneName;
      if (construtores.TryGetValue(sceneName, out var constroi))
        constroi();
      emConstrucao = null;
    });

    public static void UnloadSceneAsync(string sceneName) => pendentes.Add(() =>
    {
      foreach (var objeto in Motor.objetos.Where(o => o.cena == sceneName && !o.preservado).ToList())
        Motor.Destroi(objeto);
      carregadas.Remove(sceneName);
    });

    internal static string CenaDeNovosObjetos() => emConstrucao ?? carregadas.FirstOrDefault();

    internal static void ProcessaPendentes()
    {
      var agora = pendentes.ToList();
      pendentes.Clear();
      foreach (var operacao in agora)
        operacao();
    }

    internal static void Reinicia()
    {
      build.Clear();
      construtores.Clear();
      carregadas.Clear();
      pendentes.Clear();
    }
  }
}
