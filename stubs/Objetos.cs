// Stand-in of the Unity engine: objects, components and behaviours, just the members that src/
// calls. Not the engine; it lets the scripts run on the loop in Motor.cs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  /// <summary>
  /// Base of every engine object: a name, destruction and survival across scene loads.
  /// </summary>
  public class Object
  {
    public string name;
    internal bool destruido;

    public static void Destroy(Object obj) => Motor.Destroi(obj);

    public static void DontDestroyOnLoad(Object obj) => ((GameObject)obj).preservado = true;
  }

  /// <summary>
  /// An object of a scene: always has a RectTransform, holds components, and is active in
  /// hierarchy when it and every parent are active.
  /// </summary>
  public sealed class GameObject : Object
  {
    public string tag = "Untagged";
    internal bool ativo = true;
    internal bool preservado;
    internal readonly string cena;
    internal readonly List<Component> componentes = new List<Component>();

    public GameObject(string name)
    {
      this.name = name;
      cena = SceneManagement.SceneManager.CenaDeNovosObjetos();
      transform = AddComponent<RectTransform>();
      Motor.objetos.Add(this);
    }

    public Transform transform { get; }
    public GameObject gameObject => this;
    public bool activeSelf => ativo;
    public bool activeInHierarchy => ativo && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value) => ativo = value;

    public T AddComponent<T>() where T : Component, new()
    {
      var componente = new T { name = name, gameObject = this };
      componentes.Add(componente);
      return componente;
    }

    public T GetComponent<T>() => componentes.OfType<T>().FirstOrDefault();

    public T[] GetComponents<T>() => componentes.OfType<T>().ToArray();

    /// <summary>
    /// Active objects with the tag, in creation order.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) =>
      Motor.objetos.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

    /// <summary>
    /// Calls the method of that name, private ones too, on every behaviour of this object.
    /// </summary>
    public void SendMessage(string methodName)
    {
      foreach (var comportamento in componentes.OfType<MonoBehaviour>().ToList())
        Motor.Chama(comportamento, methodName);
    }
  }

  public class Component : Object
  {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
  }

  /// <summary>
  /// Position in screen units; children keep their own positions.
  /// </summary>
  public class Transform : Component
  {
    public Vector3 position;
    Transform pai;
    readonly List<Transform> filhos = new List<Transform>();

    public Transform parent
    {
      get => pai;
      set { pai?.filhos.Remove(this); pai = value; value?.filhos.Add(this); }
    }

    internal IEnumerable<Transform> Filhos => filhos;

    public Vector3 TransformPoint(Vector3 position) => this.position + position;

    public void SetSiblingIndex(int index)
    {
      pai.filhos.Remove(this);
      pai.filhos.Insert(index, this);
    }
  }

  /// <summary>
  /// The rectangle is sizeDelta wide and high, centred on the position.
  /// </summary>
  public class RectTransform : Transform
  {
    public Vector2 sizeDelta;

    public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

    public Vector2 anchoredPosition
    {
      get => position;
      set => position = new Vector3(value.x, value.y, position.z);
    }
  }

  public class Behaviour : Component
  {
    public bool enabled = true;
  }

  /// <summary>
  /// Awake, Start and Update are found by name and called by Motor.
  /// </summary>
  public class MonoBehaviour : Behaviour
  {
    internal bool acordado;
    internal bool iniciado;

    public void Invoke(string methodName, float time) =>
      Motor.Agenda(this, () => Motor.Chama(this, methodName), time);
  }

  public class ScriptableObject : Object { }

  public class TextAsset : Object
  {
    public TextAsset(string text) { this.text = text; }

    public string text { get; }
  }

  public class Sprite : Object { }

  public class Texture2D : Object { }

  public class AudioClip : Object { }

  public class Camera : Behaviour { }

  public class Canvas : Behaviour
  {
    public Camera worldCamera;
  }

  [AttributeUsage(AttributeTargets.Field)]
  public class SerializeField : Attribute { }

  [AttributeUsage(AttributeTargets.Field)]
  public class HideInInspector : Attribute { }

  [AttributeUsage(AttributeTargets.Field)]
  public class HeaderAttribute : Attribute
  {
    public HeaderAttribute(string header) { }
  }
}
