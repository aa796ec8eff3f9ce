/*
 * Wraps SceneManager calls in parameterless public methods so buttons and scripts can open and
 * close scenes by name. The mini menu, victory, defeat, exit, difficulty and tutorial screens load
 * additively over the current scene and close through UnloadSceneAsync with the same name. The
 * main menu, credits, tutorial scene and game replace the current scene. A few methods also set
 * Difficulty.ativo or Score.recolocarTams.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// Script para controlar a troca de cenas
public class TrocadorDeCena : MonoBehaviour {

    // Método para abrir o minimenu
    public void abreMiniMenu(){
        SceneManager.LoadScene("MiniMenu", LoadSceneMode.Additive);
    }

    // Método para fechar o minimenu
    public void fechaMiniMenu(){
        SceneManager.UnloadSceneAsync("MiniMenu");
    }

    // Método para abrir o MainMenu
    public void abreMainMenu(){
        SceneManager.LoadScene("MainMenu", LoadSceneMode.Single);
    }

    // Método para fechar o MainMenu
    public void fechaMainMenu(){
        SceneManager.UnloadSceneAsync("MainMenu");
    }

    // Método para abrir o mainMenu com delay
    public void abreMainMenuDelay(){
        // Invoke by name, so abreMainMenu runs 0.1 s later.
        Invoke("abreMainMenu", 0.1f);
    }

    // Método para abrir a cena des jogo
    public void abreJogo(){
        // Build index 1 + dif, the same index Score.abreProx fades to.
        SceneManager.LoadScene( 1 + Difficulty.dif);
    }

    // Método para fechar a cena do jogo
    public void fechaJogo(){
        SceneManager.UnloadSceneAsync("CenaA");
    }

    public void abreTelaVitoria(){
        SceneManager.LoadScene("TelaVitoria", LoadSceneMode.Additive);
    }

    public void fechaTelaVitoria(){
        SceneManager.UnloadSceneAsync("TelaVitoria");
    }

    public void abreTelaDerrota(){
        SceneManager.LoadScene("TelaDerrota", LoadSceneMode.Additive);
    }

    public void fechaTelaDerrota(){
        SceneManager.UnloadSceneAsync("TelaDerrota");
    }

    public void abreTelaSaida(){
        SceneManager.LoadScene("ConfirmaSaida", LoadSceneMode.Additive);
    }

    public void fechaTelaSaida(){
        SceneManager.UnloadSceneAsync("ConfirmaSaida");
    }

    public void abreTelaSelecDif(){
        SceneManager.LoadScene("TelaEscolheDif", LoadSceneMode.Additive);
    }

    public void fechaTelaSelecDif(){
        SceneManager.UnloadSceneAsync("TelaEscolheDif");
    }

    public void abreCenaTutorial()
    {
        SceneManager.LoadScene("CenaTutorial");
    }
    public void fechaCenaTutorial()
    {
        SceneManager.UnloadSceneAsync("CenaTutorial");
    }
    public void abreTelaTutorial()
    {
        SceneManager.LoadScene("TelaTutorial", LoadSceneMode.Additive);
        // Difficulty.ativo stays false while the tutorial screen is open; closing it sets it back
        // to true.
        Difficulty.ativo = false;
    }
    public void fechaTelaTutorial()
    {
        SceneManager.UnloadSceneAsync("TelaTutorial");
        Difficulty.ativo = true;
    }

    public void abreTelaCreditos(){
        SceneManager.LoadScene("TelaCreditos", LoadSceneMode.Single);
    }

    public void fechaTelaCreditos(){
        SceneManager.UnloadSceneAsync("TelaCreditos");
    }
    public void FechaAplicacao()
    {
        Application.Quit();
    }

    public void PreparaPraTutorial(){
        // Makes Score's next level-0 Awake keep the current faces and bar.
        Score.recolocarTams = true;
    }
}
