/*
 * Handles main-menu actions: quitting, loading scenes by build index and showing one panel at a
 * time. While a panel is open, scene loads and other panel opens are ignored until Escape or
 * ClosePanel hides it.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Scrpts.Game_Level;




public class MenuUIController : MonoBehaviour
{
    [SerializeField] private GameObject activePanel;

    private void Awake()
    {
        // Clears any panel assigned in the Inspector, so the menu starts with nothing blocking
        // scene loads.
        activePanel = null;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) { ClosePanel(); }
    }

    public void ExitGame()
    {
        Application.Quit(); // Does not work with Editor
    }
    public void ContinueLastGame(int sceneBuildIndex)
    {
        OpenScene(sceneBuildIndex);
    }

    public void SartGame(int sceneBuildIndex)
    {
        // Unlike ContinueLastGame, this resets LastLevel to 0 before loading.
        Player.Instance.Data.LastLevel = 0;
        OpenScene(sceneBuildIndex);
    }

    public void OpenScene(int sceneBuildIndex)
    {
        if(activePanel != null) { return; }
        SceneManager.LoadSceneAsync(sceneBuildIndex);
    }

    public void OpenPanel(GameObject panel)
    {
        if (activePanel != null) { return; }

        activePanel = panel;
        activePanel.SetActive(true);
    }

    public void ClosePanel()
    {
        if (activePanel == null) { return; }

        activePanel.SetActive(false);
        activePanel = null;
    }
}
