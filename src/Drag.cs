/*
 * Makes a UI track piece draggable onto a blueprint area. While dragging, the piece follows the
 * pointer in canvas space. Dropping an unplaced piece over a hit tagged BluePrint adds its length
 * to Score and hides it. Dropping a placed piece elsewhere restores it and subtracts the length
 * again. The home position is recorded just after start, and any drop that misses uses it. The
 * static travado flag, shared by every piece, freezes dragging and returning.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class Drag : MonoBehaviour {
  /// <summary>
  /// True while the piece is still in the tray; false once its length has been added to Score.
  /// </summary>
  bool colocavel = true;
  private Vector2 origin;
  
  public int tamanho;
  public char unidade;
  public bool mudarUnidade;

  [HideInInspector]
  public static bool travado = false;

  [SerializeField]
  private TMP_Text textoDoTamanho;
  [SerializeField]
  private Canvas canvas;
  [SerializeField]
  private GameObject gestorDeJogo;

  void Start(){

    // Delayed so the layout has placed the piece before its home position is recorded.
    Invoke("start2", 0.01f);
  }

  void start2(){
    origin = transform.position;
    travado = false;
  }
  void Update() {
    // On any left-button release, an unplaced piece that is not over the blueprint goes back to
    // its home position.
    if (Input.GetMouseButtonUp(0)) {
      if(colocavel && !IsOverBluePrint()){
        transform.position = origin;
      }
    }
  }

  bool IsOverBluePrint(){
    var pointer = new PointerEventData(EventSystem.current);
    pointer.position = Input.mousePosition;
    
    var raycastResults = new System.Collections.Generic.List<RaycastResult>();
    
    EventSystem.current.RaycastAll(pointer, raycastResults);
    // Pointers that are not at least one piece width left of home are rejected; for example,
    // origin.x 800 and width 100 require x at or below 700.
    if(pointer.position.x > origin.x - GetComponent<RectTransform>().rect.width) return false;
    for (int i = 0; i < raycastResults.Count; i++) {
      if (raycastResults[i].gameObject.tag == "BluePrint") {
        return true;
      }
    }
    return false;
  }

  public void DragHandler(BaseEventData data) {
    if(!travado){
      PointerEventData pointerData = (PointerEventData)data;

      Vector2 posicao;
      RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)canvas.transform, pointerData.position, canvas.worldCamera, out posicao);

      transform.position = canvas.transform.TransformPoint(posicao);
    }
  }

  /// <summary>
  /// Tutorial progress is reported before the length is added. The sign of the length passed to
  /// adicionaTrilho keeps Score's total in step with which pieces are placed.
  /// </summary>
  public void DropHandler(){
    if(!travado){

      if (colocavel){

        if (!IsOverBluePrint()){
          transform.position = origin;
          return;
        }

        //Coloca um pedaço de tamanho = tamanho no jogo
        if (Difficulty.isShowingTutorial){
          gestorDeJogo.GetComponent<TutorialHandler>().NextState();
        }
        gestorDeJogo.GetComponent<Score>().adicionaTrilho(tamanho, unidade);
        colocavel = false;
        GetComponent<Image>().enabled = false;
        textoDoTamanho.enabled = false;
        gestorDeJogo.GetComponent<SoundHandler>().playDrop();
      }
      else{
        if (!IsOverBluePrint()){
          GetComponent<Image>().enabled = true;
          textoDoTamanho.enabled = true;
          transform.position = origin;
          gestorDeJogo.GetComponent<Score>().adicionaTrilho(-tamanho, unidade);
          colocavel = true;
        }
      }
    }
  }

  /// <summary>
  /// Does nothing for unplaced pieces or while travado is set, so a length is never subtracted
  /// without a matching placement.
  /// </summary>
  public void retorna(){
    if(!colocavel && !travado){
        GetComponent<Image>().enabled = true;
        textoDoTamanho.enabled = true;
        transform.position = origin;
        gestorDeJogo.GetComponent<Score>().adicionaTrilho(-tamanho, unidade);
        colocavel = true;
    }
  }

  /// <summary>
  /// True only for pieces flagged mudarUnidade at difficulty 1 level 4, or at difficulty 2 on
  /// levels above 3.
  /// </summary>
  bool check(){
    return mudarUnidade && ((Difficulty.dif == 1 && Difficulty.level == 4) || (Difficulty.dif == 2 && Difficulty.level > 3));
  }

  /// <summary>
  /// Score.unidadeObj ' ' means metres, 'k' kilometres and 'c' centimetres. For pieces where check
  /// passes, the unit is converted down: 7 m shows as "700 cm" with unidade 'c', and 2 km shows as
  /// "2000 m" with unidade ' '. tamanho keeps the raw number either way.
  /// </summary>
  public void colocaTexto(int num){
    tamanho = num;
    Debug.Log("Colocando: " + num);
    unidade = Score.unidadeObj;
    if(unidade == ' '){
      if(check()){
        unidade = 'c';
        textoDoTamanho.text = (num*100) + " " + unidade + "m";
      }
      else
        textoDoTamanho.text = num + " m";
    }
    else if(unidade == 'k'){
      if(check()){
        unidade = ' ';
        textoDoTamanho.text = (num*1000) + " m";
      }
      else
        textoDoTamanho.text = num + " " + unidade + "m";
    }
    else if(unidade == 'c'){
      unidade = 'c';
      textoDoTamanho.text = num + " cm";
    }
    else Debug.Log("ERRO SEM UNIDADE");
  }

  /// <summary>
  /// Changes only the stored unit; the shown text stays as it is until colocaTexto runs again.
  /// </summary>
  public void mudaUnidade(char uni){
    unidade = uni;
  }
}
