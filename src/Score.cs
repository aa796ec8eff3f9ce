/*
 * Runs one level's life bar and answer checking. While Difficulty reports active, the bar drains
 * every frame and face icons step down per half-life; at zero the defeat scene opens.
 * adicionaObjetivo sets the target obj, adicionaTrilho appends each rail length to the sum text
 * and fill images, and checaComplecao compares total with obj, either advancing Difficulty.level
 * through timed Invoke calls or resetting the rails and cutting the bar. Static fields carry the
 * bar value, chosen faces and objective unit across scene loads. Private methods are started
 * through Invoke by name, so renaming them silently breaks the sequence.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Score : MonoBehaviour
{
    [Header("Parâmetros:")]
    [SerializeField] private float[] tempoPorVidaPorDif;
    /// <summary>
    /// Twice the number of face displayers, since each face spends two half-lives going Up to Mid
    /// to Down; three faces give 6.
    /// </summary>
    private int vidasTotal;
    /// <summary>
    /// Seconds of drain per half-life; a full bar empties in vidasTotal * tempoPorVida seconds,
    /// e.g. 6 * 5 = 30 s.
    /// </summary>
    private float tempoPorVida;
    private int vidasAtual;


    [Header("Referencias:")]
    [SerializeField] private TMP_Text textoTotal;
    [SerializeField] private TMP_Text textoObjetivo;
    [SerializeField] private TMP_Text textoFase;
    [SerializeField] private GameObject controlaDrop;
    [SerializeField] private GameObject lvlChanger;
    [SerializeField] private GameObject trilhosQuebrados;
    [SerializeField] private GameObject trilhosInteiros;
    [SerializeField] private GameObject particleSystWin;
    [SerializeField] private GameObject fumacaBuild;

    [SerializeField] private Animator caixaDir;
    [SerializeField] private Animator botaoGo;

    [SerializeField] private Image barraDeVida;
    [SerializeField] private Image imgExcedente;
    [SerializeField] private Image trilhoComp;
    /// <summary>
    /// Awake and atribuiCaras address indices 0, 1 and 2 directly, so at least three displayers are
    /// required.
    /// </summary>
    [SerializeField] private Image[] displayersDeVida;
    /// <summary>
    /// Parallel to the Mid and Down arrays: one index picks the same face in its three states, so
    /// Mid and Down must be at least as long as Up.
    /// </summary>
    [SerializeField] private Sprite[] todasImgsVidaUp;
    [SerializeField] private Sprite[] todasImgsVidaMid;
    [SerializeField] private Sprite[] todasImgsVidaDown;
    [SerializeField] private Image[] contadorDeFase;
    /// <summary>
    /// Filled by atribuiCaras and read by Awake at indices 0 to 2, so atribuiCaras must have run at
    /// least once before any Awake that skips it.
    /// </summary>
    public static Sprite[] imgsVidaUp;
    public static Sprite[] imgsVidaMid;
    public static Sprite[] imgsVidaDown;

    // Animadores
    [SerializeField] private Animator animator;
    [SerializeField] private Animator trainAnimator;
    [SerializeField] private Animator reactionAnimator;
    [SerializeField] private Animator cameraAnimator;
    [SerializeField] private Animator barraVidaAnimator;
    [SerializeField] private Image reactionImage;


    [SerializeField] private bool isTutorial;


    [SerializeField] private Button buttonMenu;


    GameObject[] trilhos;
    /// <summary>
    /// Running sum of the raw tam values passed to adicionaTrilho, compared against obj.
    /// </summary>
    [HideInInspector] public int total;
    [HideInInspector] public static int[] disps;
    [HideInInspector] public static int[] selecionados;
    /// <summary>
    /// When true, a level-0 Awake keeps the current faces and bar instead of reshuffling and
    /// refilling them.
    /// </summary>
    [HideInInspector] public static bool recolocarTams = false;
    /// <summary>
    /// Fraction of the bar, shown clamped to 0..1; lastPorcentagemDeVida mirrors it so the next
    /// scene's Awake can restore it.
    /// </summary>
    public static float porcentagemDeVida = 1f;
    public static float lastPorcentagemDeVida = 1f;

    /// <summary>
    /// Keeps a correct answer from advancing the level more than once per scene.
    /// </summary>
    bool passou;

    /// <summary>
    /// Target length set by adicionaObjetivo; also the divisor of both fill images in
    /// adicionaTrilho.
    /// </summary>
    public static int obj;
    /// <summary>
    /// Written before "m" in the texts, so ' ', 'k' and 'c' display as m, km and cm.
    /// </summary>
    public static char unidadeObj;


    private void Awake()
    {
        passou = false;
        gameObject.GetComponent<Difficulty>().despausa();
        //Acessa o tempo de cada vida por dificuldade
        if (Difficulty.dif >= tempoPorVidaPorDif.Length)
        {
            // Out-of-range difficulty logs and uses 5 seconds per life.
            Debug.Log("ERRO NA LEITURA DA DIFULDADE - Score");
            tempoPorVida = 5;
        }else{
            tempoPorVida = tempoPorVidaPorDif[Difficulty.dif];
        }

        if (particleSystWin != null)
        {
            // Keeps the win particles stopped until particulasBuild or animaSucesso2 plays them.
            particleSystWin.GetComponent<ParticleSystem>().Stop();
        }
        if (Difficulty.level == 0 && recolocarTams == false)
        {
            // Only on the first level, and not when coming back from the tutorial, are faces
            // reshuffled and the bar refilled; later levels inherit both from the statics.
            atribuiCaras();
            lastPorcentagemDeVida = 1; //Para que a barra encha ao voltar para fase inicial
        }
        // Carries the bar over from the previous level, so what was left after the success bonus
        // continues here.
        porcentagemDeVida = lastPorcentagemDeVida;

        //Variações de como decidir a unidade a ser mapeada como objetivo
        if (Difficulty.dif == 1 && Difficulty.level == 4 || Difficulty.dif == 2 && Difficulty.level > 3)
        {
            // && binds before ||, so this branch covers dif 1 at level 4 or dif 2 past level 3;
            // there the unit is a coin flip between ' ' and 'k', and the tutorial always gets ' '.
            if (UnityEngine.Random.Range(0, 2) == 0 || isTutorial)
            {
                unidadeObj = ' ';
            }
            else
            {
                unidadeObj = 'k';

            }
        }else 
        {

            // Range(0, 3) on ints returns 0, 1 or 2, giving ' ', 'k' or 'c' with equal chance
            // unless the tutorial forces ' '.
            int decisao = UnityEngine.Random.Range(0, 3);
            if (decisao == 0 || isTutorial)
            {
                unidadeObj = ' ';
            }
            else if (decisao == 1)
            {
                unidadeObj = 'k';

            }
            else
            {
                unidadeObj = 'c';

            }

        }
        if(!isTutorial)
        {
            // level is zero-based, so level 0 shows "FASE 1 DE 5".
            textoFase.text = "FASE " + (Difficulty.level + 1) + " DE 5";
            Difficulty.ativo = true;
        }else 
        {
            // The tutorial leaves Difficulty.ativo false.
            Difficulty.ativo = false;
        }


        vidasTotal = displayersDeVida.Length * 2;
        // vidasAtual restarts full even when the bar carried over; decresceBarra then removes at
        // most one half-life per frame until faces match, e.g. at 0.5 with 6 lives it fires at
        // thresholds 0.8333 and 0.6667 and stops at 0.5.
        vidasAtual = vidasTotal;
        gameObject.GetComponent<SoundHandler>().updateTime(vidasAtual);
        trilhos = gameObject.GetComponent<LenghtsCreator>().trilhos;
        // Per-scene count of how many times each face changed state in retiraVida.
        disps = new int[displayersDeVida.Length];
        for(int i = 0; i < displayersDeVida.Length; i ++)
        {
            disps[i] = 0;
        }
        // Atualiza imagem para rosto regular no início
        displayersDeVida[0].sprite = imgsVidaUp[0];
        displayersDeVida[1].sprite = imgsVidaUp[1];
        displayersDeVida[2].sprite = imgsVidaUp[2];
        
        // Caso usuário tenha escolhido ver o tutorial, chama cena do tutorial
        if(Difficulty.showTutorial)
        {
            // The flag is cleared before loading so returning from the tutorial does not send the
            // player back into it.
            Difficulty.showTutorial = false;
            gameObject.GetComponent<TrocadorDeCena>().abreCenaTutorial();
        }

        if(contadorDeFase != null)
        {
            for(int i = 0; i < contadorDeFase.Length; i++)
            {
                // Markers up to the current level are fully opaque white; later ones are grey at
                // alpha 80 of 255.
                if(i <= Difficulty.level)
                {
                    contadorDeFase[i].color = new Color32(255, 255, 255, 255);
                }else
                {
                    contadorDeFase[i].color = new Color32(150, 150, 150, 80);
                }
            }
        }

    }
    void Update()
    {
        if (gameObject.GetComponent<Difficulty>().getAtivo())
        {
            decresceBarra();
            // Copied every active frame so a scene change keeps the current bar value.
            lastPorcentagemDeVida = porcentagemDeVida;
        }
    }

    // Atribui faces de aviso de vida para cada vida
    public void atribuiCaras()
    {
        // Picks three distinct indices by redrawing until they differ; the Up array needs at least
        // three sprites for the loops to finish.
        int regularIndex = UnityEngine.Random.Range(0, todasImgsVidaUp.Length);
        int regularIndex2;
        do
        {
            regularIndex2 = UnityEngine.Random.Range(0, todasImgsVidaUp.Length);
        } while (regularIndex == regularIndex2);

        int regularIndex3;
        do
        {
            regularIndex3 = UnityEngine.Random.Range(0, todasImgsVidaUp.Length);
        } while (regularIndex == regularIndex3 || regularIndex2 == regularIndex3);

        // Sized by the displayer count, but only slots 0 to 2 are filled.
        imgsVidaUp = new Sprite[displayersDeVida.Length];
        imgsVidaMid = new Sprite[displayersDeVida.Length];
        imgsVidaDown = new Sprite[displayersDeVida.Length];
        imgsVidaUp[0] = todasImgsVidaUp[regularIndex];
        imgsVidaUp[1] = todasImgsVidaUp[regularIndex2];
        imgsVidaUp[2] = todasImgsVidaUp[regularIndex3];

        imgsVidaMid[0] = todasImgsVidaMid[regularIndex];
        imgsVidaMid[1] = todasImgsVidaMid[regularIndex2];
        imgsVidaMid[2] = todasImgsVidaMid[regularIndex3];

        imgsVidaDown[0] = todasImgsVidaDown[regularIndex];
        imgsVidaDown[1] = todasImgsVidaDown[regularIndex2];
        imgsVidaDown[2] = todasImgsVidaDown[regularIndex3];
    }

    //Método que incrementa o complimento da soma na tela
    public void adicionaTrilho(int tam, char un)
    {
        //Acrescenta + caso já não seja o primeiro
        if (tam > 0)
        {
            // The " + " separator goes only after an earlier positive length; a tam of zero or
            // less adds no text but still reaches total and the fills below.
            if (total > 0)
            {
                textoTotal.text += " + ";
            }
        
        //se o objetivo é milimetros, soma os trilhos convertidos para milimetros
        if (unidadeObj == ' ')
        {
            // Metres goal: ' ' is written as is, 'c' multiplies by 100 and 'm' by 1000, e.g. tam 3
            // with un 'c' writes "300 cm"; any other un writes nothing here.
            if (un == ' ')
            {
                textoTotal.text += tam + "\u00A0m";
            }
            else if (un == 'c')
            {
                textoTotal.text += tam * 100 + "\u00A0" + un + "m";
            }
            else if (un == 'm')
            {
                textoTotal.text += tam * 1000 + "\u00A0" + un + "m";
            }
        }
        else if (unidadeObj == 'k')
        {
            // Km goal: ' ' is multiplied by 1000 and labelled m, 'k' is kept, 'c' is multiplied by
            // 100000, e.g. tam 2 with un ' ' writes "2000 m".
            if (un ==' ')
            {
                textoTotal.text += tam * 1000 + "\u00A0m";
            }
            else if (un == 'k')
            {
                textoTotal.text += tam + "\u00A0" + un + "m";
            }
            else if (un == 'c')
            {
                textoTotal.text += tam * 100000 + "\u00A0" + un + "m";
            }


        }
        else
        {
            // For the 'c' goal, every length is written as given with its own unit.
            textoTotal.text += tam + "\u00A0" + un + "m";
        }
        }
        // total takes the raw tam; the multiplied figures above affect only the text.
        total += tam;

        if (total > obj)
        {
            imgExcedente.enabled = true;
            // Overshoot shown ten times magnified: obj 20 and total 21 fill 0.5, total 22 or more
            // fill completely.
            imgExcedente.fillAmount = Mathf.Clamp((((float)total - obj) / obj) * 10f, 0f, 1f);
        }
        else
        {
            imgExcedente.enabled = false;
        }

        // Progress fill, e.g. total 15 of obj 20 fills 0.75, clamped at 1 once past the goal.
        trilhoComp.fillAmount = Mathf.Clamp((((float)total) / obj), 0f, 1f);
    }

    // Método para animar o trem saindo (Antigo - Sem animação específica de ReactionHead)
    public void animaSucesso1()
    {
        // Called by the tutorial when its last board is passed.
        trainAnimator.SetTrigger("Trem_Leave");
    }

    //Animação de reação na cara amarela

    public void animaReacao(int vidas)
    {
        // Picks a random face from the full pools: under 2 half-lives Down, 2 or 3 Mid, 4 or more
        // Up.
        if(vidas < 2)
        {
            reactionImage.sprite = todasImgsVidaDown[UnityEngine.Random.Range(0, todasImgsVidaDown.Length)];
        }else if (vidas < 4)
        {
            reactionImage.sprite = todasImgsVidaMid[UnityEngine.Random.Range(0, todasImgsVidaMid.Length)];
        }else
        {
            reactionImage.sprite = todasImgsVidaUp[UnityEngine.Random.Range(0, todasImgsVidaUp.Length)];
        }
        reactionAnimator.SetTrigger("react");
    }

    //Animação final no tutorial
    public void animaSucesso2()
    {
        // Tutorial ending: swaps broken rails for whole ones and bursts particles for 0.1 s.
        particleSystWin.GetComponent<ParticleSystem>().Play();
        trilhosQuebrados.SetActive(false);
        trilhosInteiros.SetActive(true);
        Invoke("paraParticulas", 0.1f);
    }

    // Método para animar o trem saindo (Nova versão)
    public void animaSucesso()
    {
        // Invoked about 0.667 s after a correct non-final answer.
        trainAnimator.SetTrigger("Trem_Leave");
        trilhosQuebrados.SetActive(false);
        trilhosInteiros.SetActive(true);
        ativaFumaca();
    }

    //Método que deve ser chamado pelo animador quando as animações terminarem
    public void animaFim() 
    {
        // Invoked 7 s after the final level is solved.
        gameObject.GetComponent<SoundHandler>().playVictory();
        gameObject.GetComponent<TrocadorDeCena>().abreTelaVitoria();
    }

    //Método que deve ser chamado pelo animador quando a segunda fase das animações começar
    private void abreProx()
    {
        // Build index 1 + dif, the same game scene abreJogo loads; its Awake then reads the
        // already incremented Difficulty.level.
        lvlChanger.GetComponent<LevelChanger>().FadeToLevel(1 + Difficulty.dif);
    }

    //Método que deve ser chamado pelo animador no momento que o trem desaparecer - Nova versão
    private void particulasBuild()
    {
        // Particles play for 0.1 s before paraParticulas stops them.
        particleSystWin.GetComponent<ParticleSystem>().Play();
        Invoke("paraParticulas", 0.1f);
    }

    //Método que deve ser chamado pelo animador no momento que o trem desaparecer - Antiga versão
    private void animaSucessoUltimo()
    {
        // Final-level variant, adding the camera trigger and a different train trigger.
        trilhosQuebrados.SetActive(false);
        trilhosInteiros.SetActive(true);
        cameraAnimator.SetTrigger("Cam_Fim");
        trainAnimator.SetTrigger("Trem_Leave_End");
        ativaFumaca();
    }

    private void buzina()
    {
    }

    private void ativaFumaca()
    {
        fumacaBuild.SetActive(true);
    }

    //Método para checar complecão da fase (chamado por drag.cs)
    public void checaComplecao()
    {
        // Only exact equality counts; any other total, over or under, takes the reset branch.
        if (total == obj)
        {
            buttonMenu.interactable = false;
            if (!passou)
            {
                // Set before anything else so repeated calls in this scene skip the success path.
                passou = true;

                // Incremented before the check, so solving level index 4 makes it 5 and takes the
                // final branch unless the tutorial is showing.
                Difficulty.level++;
                //Verifica o estado de jogo
                if (Difficulty.level < 5 || Difficulty.isShowingTutorial)
                {
                    // ------------------------- CASO AINDA NÃO TENHA FEITO TODAS -------------------------

                    animator.SetTrigger("End");

                    // --------------- Animação Nova - ReactionHead
                    Invoke("particulasBuild", (0.2f * 10) / 3);
                    // (0.2f * 10) / 3 is about 0.667 s, so particles and the train exit start
                    // together.
                    Invoke("animaSucesso", (0.2f * 10) / 3);
                    
                    // Success refills a third of the bar, clamped at 1, e.g. 0.5 becomes 0.8333,
                    // and copies it so the next scene starts there.
                    porcentagemDeVida = Mathf.Clamp(porcentagemDeVida + 0.3333f, 0f, 1f);
                    lastPorcentagemDeVida = porcentagemDeVida;

                    // The next level fades in 1.4 s later, after the exit animation has started.
                    Invoke("abreProx", 1.4f);

                    // Difficulty.vagoes is incremented only when the bar is at least half full
                    // after the bonus.
                    if (porcentagemDeVida >= 0.5f)
                    {
                        Difficulty.vagoes++;
                    }

                    Drag.travado = true;

                }
                else
                {
                    // ------------------------- CASO TENHA FEITO TODAS -------------------------


                    // --------------- Animação Nova - ReactionHead
                    Invoke("buzina", 1f);
                    Invoke("buzina", 1.4f);

                    // Final branch: panels slide out, the end sequence runs, and animaFim opens
                    // the victory scene 7 s later.
                    caixaDir.SetTrigger("Out");
                    botaoGo.SetTrigger("Out");
                    Invoke("particulasBuild", (0.2f * 10) / 3);

                    animator.SetTrigger("End");
                    Invoke("animaSucessoUltimo", (0.2f * 10) / 3);

                    Invoke("animaFim", 7f);

                    // Pausing Difficulty keeps the bar from draining through the end sequence.
                    gameObject.GetComponent<Difficulty>().pausa();

                    // Resets level and bar so the next run starts at level 0 with a full bar and
                    // reshuffled faces.
                    Difficulty.level = 0;
                    porcentagemDeVida = 1;
                }
            }
        }
        else
        {
            // Wrong sum: clears the sum text and sends every rail back before the error animation.
            reseta();

            // --------------- Animação Nova

            animator.SetTrigger("Erro");
            // Costs a ninth of the whole bar, about 0.111; any face change from this is picked up
            // by the next active decresceBarra.
            porcentagemDeVida -= 1f / 9;
        }
    }

    //Método que para o particle system
    private void paraParticulas()
    {
        particleSystWin.GetComponent<ParticleSystem>().Stop();
    }

    //Método que altera o texto objetivo (chamado por lenghtsCreator.cs)
    public void adicionaObjetivo(int tam)
    {
        // Must run before adicionaTrilho, since obj is its divisor; e.g. tam 20 with unit 'k'
        // shows "OBJETIVO: 20 km".
        textoObjetivo.text = "OBJETIVO: " + tam + " " + unidadeObj + "m";
        obj = tam;
    }

    //Método que diminui a quantidade de vidas ao retirar metade da barra (chamado em decresceBarra)
    public void retiraVida()
    {
        // With 6 half-lives: 5 is odd and turns face 2 to Mid; 4 is even and turns face 2 to Down.
        // Faces fall from the last to the first.
        vidasAtual -= 1;
        if (vidasAtual % 2 == 0)
        {
            // Even counts finish a face, so only here the bar shakes and the shake sound plays.
            displayersDeVida[vidasAtual / 2].sprite = imgsVidaDown[vidasAtual / 2];
            disps[vidasAtual / 2] ++;
            animaReacao(vidasAtual);
            barraVidaAnimator.SetTrigger("Shake");
            gameObject.GetComponent<SoundHandler>().playShake();
            gameObject.GetComponent<SoundHandler>().updateTime(vidasAtual);
        }
        else
        {
            // Odd counts half-finish face (vidasAtual - 1) / 2, with a reaction but no shake.
            displayersDeVida[(vidasAtual - 1) / 2].sprite = imgsVidaMid[(vidasAtual - 1) / 2];
            disps[(vidasAtual - 1) / 2] ++;
            animaReacao(vidasAtual);
        }
    }

    //Atualiza a barra de vida
    public void decresceBarra()
    {
        // Drains evenly over time: with 6 half-lives of 5 s, each second removes 1/30 of the bar.
        porcentagemDeVida -= Time.deltaTime / (vidasTotal * tempoPorVida);
        barraDeVida.fillAmount = Mathf.Clamp(porcentagemDeVida, 0f, 1f);

        // Chamada de telas de vitória e derrota
        if(porcentagemDeVida <= 0f){
            // At zero or below, plays the defeat sound, pauses Difficulty and adds the defeat
            // scene on top.
            gameObject.GetComponent<SoundHandler>().playDefeat();
            gameObject.GetComponent<Difficulty>().pausa();
            gameObject.GetComponent<TrocadorDeCena>().abreTelaDerrota();
        }

        // Threshold is one step below the half-lives already lost: with 6 total and 6 left it
        // fires under 0.8333, then under 0.6667 with 5 left.
        if (porcentagemDeVida < 1 - (1f / vidasTotal) * (vidasTotal - vidasAtual + 1f))
        {
            retiraVida();
        }
    }

    //Reseta os trilhos colocados na tela
    public void reseta()
    {
        // Resets only the label; each rail listed by LenghtsCreator is sent back through
        // Drag.retorna.
        textoTotal.text = "SOMA: ";
        foreach (GameObject trilho in gameObject.GetComponent<LenghtsCreator>().trilhos)
        {
            trilho.gameObject.GetComponent<Drag>().retorna();
        }
    }
}
