/*
 * Draws a green UI quad over a fixed 1000 by 400 area, filled from the left in proportion to
 * complecao, and rebuilds the mesh every frame so changes show at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class MeshMaskUI : MaskableGraphic
{

  public float complecao;
 
  protected override void OnPopulateMesh(VertexHelper vertexHelper) 
  {
    vertexHelper.Clear();
 
    Vector3 point0 = new Vector3(-500, -200, 0);
    Vector3 point1 = new Vector3(-500, 200, 0);
    // The right edge runs from x -500 at complecao 0 to 500 at 1; for example, 0.25 gives
    // 500*0.5-500 = -250.
    Vector3 point2 = new Vector3(500*complecao*2-500, -200, 0);
    Vector3 point3 = new Vector3(500*complecao*2-500, 200, 0);
 
    // The vertex order 0, 1, 3, 2 goes around the rectangle so the quad's two triangles cover it.
    vertexHelper.AddUIVertexQuad(new UIVertex[]
    {
      new UIVertex() { position = point0, color = Color.green },
      new UIVertex() { position = point1, color = Color.green },
      new UIVertex() { position = point3, color = Color.green },
      new UIVertex() { position = point2, color = Color.green }
    });
  }

  void Update() {
    SetVerticesDirty();
  }
}
