/*
 * Lets a measuring object be dragged across a canvas, moving it to the pointer's canvas-space
 * point on each drag event.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragMedicao : MonoBehaviour {
  Vector2 offset;

  [SerializeField]
  private GameObject gestorDeJogo;
  [SerializeField]
  private Canvas canvas;

  [HideInInspector]
  public static bool travado = false;

  public void OnClick(BaseEventData data) {
    PointerEventData pointerData = (PointerEventData)data;

    Vector2 posicao;
    RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)canvas.transform, pointerData.position, canvas.worldCamera, out posicao);
    // The offset is stored here, but DragHandler places the object at the pointer's point directly
    // without using it.
    offset = GetComponent<RectTransform>().anchoredPosition - pointerData.position;
  }

  public void DragHandler(BaseEventData data) {
    PointerEventData pointerData = (PointerEventData)data;

    Vector2 posicao;
    // The screen point is converted to the canvas rect's local space and then back to world space,
    // which keeps the position correct for camera-rendered canvases.
    RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)canvas.transform, pointerData.position, canvas.worldCamera, out posicao);
    transform.position = canvas.transform.TransformPoint(posicao);
  }
}
