// Stand-in of the Unity engine: vectors, colours, maths, input, time and the application, just the
// members that src/ calls.
using System;

namespace UnityEngine
{
  public struct Vector2
  {
    public float x;
    public float y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public override string ToString() => $"({x:0.##}, {y:0.##})";
  }

  public struct Vector3
  {
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
  }

  public struct Rect
  {
    public float x;
    public float y;
    public float width;
    public float height;

    public Rect(float x, float y, float width, float height)
    {
      this.x = x; this.y = y; this.width = width; this.height = height;
    }
  }

  public struct Color
  {
    public float r;
    public float g;
    public float b;
    public float a;

    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public static Color white => new Color(1, 1, 1, 1);
    public static Color green => new Color(0, 1, 0, 1);
    public override string ToString() => $"({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
  }

  public struct Color32
  {
    public byte r;
    public byte g;
    public byte b;
    public byte a;

    public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
  }

  public static class Mathf
  {
    public static float Pow(float f, float p) => (float)Math.Pow(f, p);
    public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
  }

  public static class Random
  {
    static readonly System.Random gerador = new System.Random();

    /// <summary>
    /// An integer from min to max, max excluded.
    /// </summary>
    public static int Range(int min, int max) => gerador.Next(min, max);
  }

  public static class Debug
  {
    public static void Log(object message) => Console.WriteLine(message);
  }

  public static class Input
  {
    public static Vector3 mousePosition;
    internal static bool soltou;

    /// <summary>
    /// The stub reports a release only for button 0, and only when its internal soltou flag is set.
    /// Unity reports a release for any mouse button, on the frame that button is let go.
    /// </summary>
    public static bool GetMouseButtonUp(int button) => button == 0 && soltou;
  }

  public static class Time
  {
    /// <summary>
    /// The frame time is fixed at 0.02 seconds here, whereas in Unity deltaTime varies from frame
    /// to frame.
    /// </summary>
    public static float deltaTime { get; } = 0.02f;
    public static float time { get; internal set; }
  }

  public static class Application
  {
    /// <summary>
    /// The stub only raises the Motor.Encerrado flag and the process keeps running, while Unity's
    /// Quit closes the player.
    /// </summary>
    public static void Quit() => Motor.Encerrado = true;
  }

  public static class RectTransformUtility
  {
    /// <summary>
    /// Screen and world units are the same here, so the local point is the offset from the
    /// rectangle's position.
    /// </summary>
    public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
    {
      localPoint = screenPoint - rect.position;
      return true;
    }
  }
}
