/*
 * Runs a measuring step before play. For each of the first three lengths in tamsTrilhos, it sizes
 * a track bar against a ruler and offers answer buttons, one correct and the others random. A
 * right answer advances atual; after the third, the panel animates out and ChamaGame starts play.
 * A wrong answer only plays feedback. Difficulty.ativo stays false until ChamaGame sets it true.
 */
using UnityEngine;
using TMPro;

public class NewStuffHandler : MonoBehaviour
{    
    [SerializeField]
    private GameObject jogo;
    [SerializeField]
    private GameObject medicao;
    [SerializeField]
    private GameObject prompt;
    [SerializeField]
    private Animator[] trilhosPiscaveis;
    [SerializeField]
    private Animator trilhoBlueprint;
    
    [SerializeField]
    private GameObject regua;
    [SerializeField]
    private GameObject trilho;
    [SerializeField]
    private GameObject textoMover;
    [SerializeField]
    private TMP_Text[] texto;
    [SerializeField]
    public GameObject[] trilhos;
    [SerializeField]
    private TMP_Text escala;
    [SerializeField]
    private Animator[] buttonImages;
    [SerializeField]
    private Animator medicaoAnim;

    private int[] tamsButtons;
    public static int[] tamsTrilhos;

    private int atual = 0;

    private float yOriginal;

    void Start(){
        // StartaTudo is delayed by 0.1 s, and tamsTrilhos must hold lengths by then.
        Invoke("StartaTudo", 0.1f);
        // Each new track bar is put back at this height.
        yOriginal = trilho.GetComponent<RectTransform>().anchoredPosition.y;
        Difficulty.ativo = false;
    }

    void StartaTudo(){

        Difficulty.ativo = false;

        StartaOpcoes();
        StartaTrilho();

        if(Score.unidadeObj == 'k')
          escala.text = "5 km";

        else if(Score.unidadeObj == 'c')
          escala.text = "5 cm";

        else escala.text = "5 m";
    }

    public void ChamaMedicao(){
      Difficulty.ativo = false;
      prompt.SetActive(false);
      medicao.SetActive(true);

      for (int i = 0; i < trilhosPiscaveis.Length; i++){
        trilhosPiscaveis[i].SetTrigger("Para");
      }
    }

    public void ChamaGame(){
      Difficulty.ativo = true;
      prompt.SetActive(false);
      medicao.SetActive(false);
      jogo.SetActive(true);
    }

    void StartaTrilho(){
      var tr = trilho.GetComponent<RectTransform>();
      
      // The ruler's width spans 40 units; for example, a ruler 800 wide and length 5 give a bar
      // 100 wide.
      tr.sizeDelta = new Vector2(regua.GetComponent<RectTransform>().rect.width/40*tamsTrilhos[atual], tr.rect.height);
      tr.anchoredPosition = new Vector2(0, yOriginal);
    }

    /// <summary>
    /// True if the value at max equals, or is within 1 of, any earlier value; an earlier 12 rejects
    /// 11, 12 and 13. Index 0 holds the answer, so no distractor lands next to it.
    /// </summary>
    bool repetido(int max){
      for (int i = 0; i < max; i++){
        if(tamsButtons[i] == tamsButtons[max] || tamsButtons[i] == tamsButtons[max] + 1 || tamsButtons[i] == tamsButtons[max] - 1)
          return true;
      }
      return false;
    }

    public void paraDePiscar(){
      trilhoBlueprint.SetTrigger("para");
      textoMover.SetActive(false);
    }

    void StartaOpcoes(){
      tamsButtons = new int[texto.Length];
      tamsButtons[0] = tamsTrilhos[atual];
      
      for (int i = 1; i < tamsButtons.Length; i++){
        do{
          // The integer upper bound is exclusive, so the values run from 1 to 34, redrawn until
          // they are not repeated.
          tamsButtons[i] = Random.Range(1, 35);
        } while(repetido(i));
      }

      //Embaralha
      tamsButtons = embaralha(tamsButtons, tamsButtons.Length);
      // After shuffling, the correct answer sits at a random button; each label gets the unit from
      // Score.unidadeObj.
      for (int i = 0; i < texto.Length; i++){
        texto[i].text = tamsButtons[i].ToString();

        if(Score.unidadeObj == 'k'){
          texto[i].text += " km";
        }
        else if(Score.unidadeObj == 'c'){
          texto[i].text += " cm";
        }
        else texto[i].text += " m";
      }
    }

    int[] embaralha(int[] arr, int tamanho) {

      for (int i = 0; i < tamanho; i++) {
        int newIndex = Random.Range(0, tamanho);

        int temp = arr[newIndex];
        arr[newIndex] = arr[i];
        arr[i] = temp;
      }

      return arr;
    }

    public void ChecaMedicao(int indice){
      // Because no distractor can equal the answer, exactly one button matches.
      if(tamsButtons[indice] == tamsTrilhos[atual]){       
        gameObject.GetComponent<SoundHandler>().playButtonGo();
        
        atual++;
        trilhoBlueprint.SetTrigger("new");

        // Three correct answers end the step, so tamsTrilhos needs at least three entries.
        if (atual == 3){
          medicaoAnim.SetTrigger("out");
          Invoke("ChamaGame", 0.8f);
        }
        else {
          Invoke("StartaTudo", 0.5f);
        }
        buttonImages[indice].SetTrigger("Acerto");
      }
      else{
        gameObject.GetComponent<SoundHandler>().playButtonBack();
        buttonImages[indice].SetTrigger("Erro");
      }
    }

    /// <summary>
    /// Reapplies the lengths so each piece recomputes its text with the current unit.
    /// </summary>
    public void atualizaTextos(){

      for (int i = 0; i < trilhos.Length; i++){
        trilhos[i].GetComponent<Drag>().colocaTexto(tamsTrilhos[i]);
      }

    }
}
