/*
 * At startup logs the saved "Scene" string, then shows the in-app panel when
 * QuestManager.IsFirstBuy is set, otherwise the main menu; each goto method shows one panel and
 * hides the other.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class gameStartPoint : MonoBehaviour
{
    public GameObject MainMenu;
    public GameObject InApp;
    private void Start()
    {
        print(PlayerPrefs.GetString("Scene"));
        if (QuestManager.IsFirstBuy)
        {
           gotoInApp();
        }
        else
        {
            gotoMainMenu();
        }
    }
    public void gotoMainMenu()
    {
        InApp.SetActive(false);
        MainMenu.SetActive(true);

    }
    public void gotoInApp()
    {
        MainMenu.SetActive(false);
        InApp.SetActive(true);
    }
}
