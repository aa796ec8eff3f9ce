/*
 * At start, picks a random line from the text asset for the current difficulty. Its first number
 * is the target length and the rest are piece lengths. The pieces are shuffled and handed to each
 * track piece's Drag and to NewStuffHandler. The target and order are saved in Score.selecionados,
 * so a run with Score.recolocarTams set restores the same set instead of drawing a new one.
 * Tutorial mode fixes target 5 with pieces 2 and 3.
 */
using UnityEngine;
using System;

public class LenghtsCreator : MonoBehaviour {
  [SerializeField]
  public GameObject[] trilhos;
  [SerializeField]
  private int[] difs;
  [SerializeField]
  private TextAsset[] texts;

  [SerializeField]
  private bool isTutorial;

  private string path;
  private int maxTam;

  System.Collections.Generic.List<System.Collections.Generic.List<int>> binarios = new System.Collections.Generic.List<System.Collections.Generic.List<int>>();

  void Start() {
    var tam = trilhos.Length;

    // Fills binarios with one bit list for each of the 2^tam patterns; 5 pieces give 32 lists.
    getBins(new System.Collections.Generic.List<int>(), (int) Mathf.Pow(2, tam));

    // Falls back to 15 when the difficulty index is past the end of difs.
    if (Difficulty.dif >= difs.Length) {
        Debug.Log("ERRO NA LEITURA DA DIFULDADE - LC");
        maxTam = 15;
    }
    else
        maxTam = difs[Difficulty.dif];


    string[] lines = new string[1] {""};

    if (Difficulty.dif == 0)
        lines = texts[0].text.Split(new string[] { "\n" }, StringSplitOptions.None);

    if (Difficulty.dif == 1)
        lines = texts[1].text.Split(new string[] { "\n" }, StringSplitOptions.None);

    if (Difficulty.dif == 2)
        lines = texts[2].text.Split(new string[] { "\n" }, StringSplitOptions.None);

    // Each line holds space-separated integers, and one line is chosen uniformly at random.
    string[] options = lines[UnityEngine.Random.Range(0, lines.Length)].Split(' ');

    //Escolhe o objetivo
    int objetivo = int.Parse(options[0]);

    //Cria as opções
    int[] opc = new int[5];
    // Difficulty 0 has 5 piece slots; difficulties 1 and 2 have 6. The options after the target
    // fill these slots in order.
    if (Difficulty.dif == 1)
      opc = new int[6];

    if (Difficulty.dif == 2)
      opc = new int[6];

    if (isTutorial)
    {
        objetivo = 5;
        opc = new int[2];
        opc[0] = 2;
        opc[1] = 3;
    }
    else{
      // Restores the saved target and piece order, then clears the flag so the next start draws
      // again.
      if(Score.recolocarTams){
        Debug.Log("refeito");
        objetivo = Score.selecionados[0];
        for (int i = 1; i < options.Length; i++)
            opc[i-1] = Score.selecionados[i];
        Score.recolocarTams = false;
      }
      else{

        // Index 0 holds the target and the following indices hold the shuffled pieces.
        Score.selecionados = new int[10];
        Score.selecionados[0] = objetivo;

        for (int i = 1; i < options.Length; i++)
          opc[i-1] = int.Parse(options[i]);

        //Embaralha
        opc = embaralha(opc, opc.Length);

        for (int i = 1; i < options.Length; i++)
          Score.selecionados[i] = opc[i-1];
      }
    }

    //Armazenando o que saiu
    GetComponent<Score>().adicionaObjetivo(objetivo);

    // Three to five random picks flag pieces for unit conversion; picks can repeat, so fewer
    // distinct pieces may end up flagged.
    trilhos[UnityEngine.Random.Range(0, tam)].GetComponent<Drag>().mudarUnidade = true;
    trilhos[UnityEngine.Random.Range(0, tam)].GetComponent<Drag>().mudarUnidade = true;
    trilhos[UnityEngine.Random.Range(0, tam)].GetComponent<Drag>().mudarUnidade = true;

    if(tam > 5) trilhos[UnityEngine.Random.Range(0, tam)].GetComponent<Drag>().mudarUnidade = true;

    if(tam > 6) trilhos[UnityEngine.Random.Range(0, tam)].GetComponent<Drag>().mudarUnidade = true;


    //Embaralha os text e aplica nos quadrados
    for (int i = 0; i < tam; i++){
        // Piece i receives opc[i], so opc must have at least as many entries as trilhos.
        trilhos[i].GetComponent<Drag>().colocaTexto(opc[i]);
    }

    // NewStuffHandler keeps a reference to this same array for its measurement phase.
    NewStuffHandler.tamsTrilhos = opc;
}

  /// <summary>
  /// Swaps each position with a random index in place and returns the same array.
  /// </summary>
  int[] embaralha(int[] arr, int tamanho) {

    for (int i = 0; i < tamanho; i++) {
      int newIndex = UnityEngine.Random.Range(0, tamanho);

      int temp = arr[newIndex];
      arr[newIndex] = arr[i];
      arr[i] = temp;
    }

    return arr;
  }

  void getBins(System.Collections.Generic.List<int> bina, int digitsLeft) {

    //1. Faz um loop contar até 2^(numero de quadrados)
    for (int i = 0; i < digitsLeft; i++) {

      //2. Converte i para binário
      var bin = new System.Collections.Generic.List<int>();
      // The binary string is read as a decimal number so its digits can be peeled off; i = 5 gives
      // "101", read as 101.
      int n = Int32.Parse(Convert.ToString(i, 2));

      //3. Guarda o binário numa lista
      for (int j = 0; j < trilhos.Length; j++) {
        // Digits are stored least significant first, so 101 with 5 pieces becomes [1, 0, 1, 0, 0].
        bin.Add(n % 10);
        n /= 10;
      }

      //4. Guarda a lista numa matriz
      binarios.Add(bin);
    }
  }
}
