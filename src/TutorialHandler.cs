using UnityEngine;

/// <summary>
/// Steps through the tutorial panels; state indexes quadros, and states 5 to 9 also reveal or
/// enable parts of the real game UI.
/// </summary>
public class TutorialHandler : MonoBehaviour
{
    //pranchetas uma por uma
    [SerializeField] private GameObject[] quadros;
    //plataforma de trilho
    [SerializeField] private GameObject trilhos_plate;
    [SerializeField] private GameObject imagem1;
    [SerializeField] private GameObject imagem2;
    [SerializeField] private GameObject trilho1;
    [SerializeField] private GameObject trilho2;
    [SerializeField] private GameObject trilho1fk;
    [SerializeField] private GameObject trilho2fk;
    [SerializeField] private GameObject botao;
    [SerializeField] private GameObject botaoGo;
    [SerializeField] private GameObject lvlChanger;
    [SerializeField] private Animator anim;

    //variavel pra saber em qual quadro tutorial esta
    [HideInInspector] public int state;

    // Start is called before the first frame update
    void Start()
    {
        //a primera chamada pro ativar o state do quadro
        NextState();
        Difficulty.isShowingTutorial = true;
        // Pieces stay locked until destrava runs during the track explanation.
        Drag.travado = true;
    }
    //variavel pra saber qual quadro ficará ativo depois do clique no boptão
    //state foi a variavel escolhida, que no meu entendimento, marca o estado tutorial
    public void NextState()
    {
        // On the last panel the game scene opens and the tutorial flag is cleared so later level
        // counts end normally.
        if (state + 1 == quadros.Length)
        {
            //caso o tutorial ja tenha terminado (ultimu quadro) o jogador sera levado para a cena jogo 
            lvlChanger.GetComponent<LevelChanger>().FadeToLevel(1 + Difficulty.dif);
            Difficulty.isShowingTutorial = false;

            // --------------- Animação Antiga - Usada com buzina (Trem_Leave)
            gameObject.GetComponent<Score>().animaSucesso1();
        }
        else
        {
            //cenario pra expicaç]çao catraca 
            if (state < 5 || state > 9)
            {
                HideCurrentState();       
                ShowNextState();
            }
            //cenario para a explicaçao de trilhos 
            else if (state == 5)
            {    
                HideCurrentState();
                ShowNextState();
                trilhos_plate.SetActive(true);
                imagem1.SetActive(true);
                imagem2.SetActive(true);
                botao.SetActive(false);
                // Short delay before pieces can be dragged, giving the panel time to show.
                Invoke("destrava", 0.8f);
            }
            //cenario para a criação de trilhos
            else if (state == 6)
            {
                
                HideCurrentState();
                ShowNextState();
                imagem1.SetActive(true);
                botao.SetActive(true);

            }
            //cenario para a selecção de trilhos
            else if(state == 7)
            {
                HideCurrentState();
                ShowNextState();
                imagem1.transform.SetSiblingIndex(0);
                imagem2.transform.SetSiblingIndex(1);
                botao.SetActive(false);
                anim.SetTrigger("StartPulse");
            }
            //cenario para a explicaçao do botao go
            else if(state == 8)
            {
                HideCurrentState();
                ShowNextState();
                botaoGo.SetActive(true);
            }
            //cenario final para uma animação
            else if(state == 9)
            {
                HideCurrentState();
                ShowNextState();
                botao.SetActive(true);
                imagem1.SetActive(false);

                // --------------- Animação Nova

                gameObject.GetComponent<Score>().animaSucesso2();

            }
            
        }
        // Advances after the switch so the branches above read the panel being left.
        state++;
    }
    public void SkipTutorial()
    {
        lvlChanger.GetComponent<LevelChanger>().FadeToLevel(1 + Difficulty.dif);
        Difficulty.isShowingTutorial = false;
    }
    /// <summary>
    /// Swaps the placeholder pieces for the draggable ones and unlocks dragging.
    /// </summary>
    private void destrava()
    {
        Drag.travado = false;
        trilho1.SetActive(true);
        trilho1fk.SetActive(false);
        trilho2.SetActive(true);
        trilho2fk.SetActive(false);
    }
    private void HideCurrentState()
    {
        if (state < quadros.Length)
        {
            quadros[state].SetActive(false);
        }
        else
        {
            Debug.Log("Tentativa de acesso a state maior que o limite - Hide");
        }
    }
    private void ShowNextState()
    {
        if (state + 1 < quadros.Length)
        {
            quadros[state + 1].SetActive(true);
        }
        else
        {
            Debug.Log("Tentativa de acesso a state maior que o limite - Show");
        }
    }
}
