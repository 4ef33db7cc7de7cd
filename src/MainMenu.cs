/*
 * Drives the main menu panels and stores the player's choices in PlayerPrefs so later scenes can
 * read them. Awake keeps a static instance, syncs locked character buttons with saved flags and
 * starts the ConsoliAds SDK. Button handlers switch panels: main menu, then character choice, then
 * game choice, and then `gameStartPoint.gotoInApp` on the object found in Awake. The Escape key
 * and the rate and exit buttons form a loop between the rate prompt, the exit prompt and the main
 * panel. The demo path skips `gotoInApp` and loads the "Loading" scene directly with fixed
 * PlayerPrefs values.
 */
using System.Collections;
using System.Collections.Generic;
using ControlFreak2;
using SIS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public static MainMenu instance;

    public GameObject MainPanel;
    public GameObject Rate;
    public GameObject chooseGame;
    public GameObject Exit;
    public GameObject ChoosePlayerPnl;
    public GameObject getBonusPnl;
    public GameObject NamePnl;
    public Text PlayerName;
    public Text PlayerNameInApp;

    public Button volumeBtn;
    public Button Player2Btn;
    public Button Player3Btn;

    public Sprite[] playerImage;

    public static bool purchase;

    public Text msg;
    

    public Button SelectGameBtn;

    public Sprite[] volImg;

    public AudioSource sound;

    gameStartPoint start;

    void Awake()
    {
        // A second instance returns here and skips all setup, but it is not destroyed.
        if (instance == null)
            instance = this;
        else
            return;

        // Clears the demo flag that `playDemo` sets, so coming back to the menu always leaves demo
        // mode.
        PlayerPrefs.SetInt("demo", 0);
        Screen.orientation = ScreenOrientation.LandscapeLeft;

        sound = this.GetComponent<AudioSource>();
        Time.timeScale = 1;

        start = FindObjectOfType<gameStartPoint>();

        ConsoliAds.Instance.initialize(true);



        // `GetInt` returns 0 for a missing key, so characters 2 and 3 stay locked until something
        // stores 1.
        if (PlayerPrefs.GetInt("activeP2") == 1)
        {
            Player2Btn.interactable = true;
        }
        else
        {
            Player2Btn.interactable = false;
        }

        if (PlayerPrefs.GetInt("activeP3") == 1)
        {
            Player3Btn.interactable = true;
        }
        else
        {
            Player3Btn.interactable = false;
        }
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(5);

        if (!purchase)
        {
            purchase = true;
        }
    }

    public void Purchasedclose()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (CF2Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape opens the rate prompt, not the exit prompt; `Ratelater` then goes on to the
            // exit prompt.
            ExitWindow();
        }
    }

    //BUTTON EVENTS

    
    public void play()
    {
        Rate.SetActive(false);
        Exit.SetActive(false);
        MainPanel.SetActive(false);

        ChoosePlayerPnl.SetActive(true);

    }


    IEnumerator playTheGame()
    {

        yield return new WaitForSeconds(2);
        SceneManager.LoadScene("Loading");
    }

    public void rateUrl()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.simulator");
    }

    public void moregames()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }


    public void ExitWindow()
    {
        Exit.SetActive(false);
        Rate.SetActive(true);
        MainPanel.SetActive(false);

    }

    public void Exityes()
    {
        Application.Quit();
    }
    public void ExitNo()
    {
        MainPanel.SetActive(true);
        Exit.SetActive(false);
    }

    public void RateNow()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.simulator");
        MainPanel.SetActive(true);
        Rate.SetActive(false);
        Exit.SetActive(false);
    }

    public void Ratelater()
    {
        Rate.SetActive(false);
        Exit.SetActive(true);
        MainPanel.SetActive(false);
    }
    public void triggerAudio()
    {
        // Any volume above 0 counts as on, so the toggle always mutes or restores to full (1).
        // `volImg[0]` is the muted sprite.
        if (AudioListener.volume > 0)
        {
            AudioListener.volume = 0;
            volumeBtn.GetComponent<Image>().sprite = volImg[0];
        }
        else
        {
            AudioListener.volume = 1;
            volumeBtn.GetComponent<Image>().sprite = volImg[1];

        }
    }


    public void YesToBonus()
    {
        start.gotoInApp();

        getBonusPnl.SetActive(false);
    }

    public void NoToBonus()
    {
        start.gotoInApp();
        getBonusPnl.SetActive(false);
    }

    public void ExitPnl()
    {
        getBonusPnl.SetActive(false);
        MainPanel.SetActive(true);
    }

    

    public void ChoosePlayer1()
    {
        // The stored index (0, 1 or 2) also picks the sprite from `playerImage`, which needs at
        // least three entries.
        PlayerPrefs.SetInt("Player", 0);
        SelectGameBtn.GetComponent<Image>().sprite = playerImage[0];
        ChoosePlayerPnl.SetActive(false);
        chooseGame.SetActive(true);
    }

    public void ChoosePlayer2()
    {
        PlayerPrefs.SetInt("Player", 1);
        SelectGameBtn.GetComponent<Image>().sprite = playerImage[1];
        ChoosePlayerPnl.SetActive(false);
        chooseGame.SetActive(true);
    }

    public void ChoosePlayer3()
    {
        PlayerPrefs.SetInt("Player", 2);
        SelectGameBtn.GetComponent<Image>().sprite = playerImage[2];
        ChoosePlayerPnl.SetActive(false);
        chooseGame.SetActive(true);
    }

    public void PlayGame()
    {
        start.gotoInApp();
        // The interstitial is skipped only when the "no_ads" product is recorded as purchased.
        if (!DBManager.isPurchased("no_ads"))
        {
            ConsoliAds.Instance.ShowInterstitial(0);
        }
    }

    public void PlayFreeMode()
    {
        start.gotoInApp();
    }

    public void playDemo()
    {
        PlayerPrefs.SetInt("demo", 1);
        // Demo always uses character 0 and texture 0, whatever the player chose before.
        PlayerPrefs.SetInt("Player", 0);
        PlayerPrefs.SetInt("setTexture", 0);
        SceneManager.LoadScene("Loading");
    }

    public void ChangeName()
    {
        NamePnl.SetActive(true);
        PlayerName.text = PlayerPrefs.GetString("PlayerName");
    }

    public void SaveName()
    {
        string n = PlayerName.text;
        PlayerPrefs.SetString("PlayerName", n);
        PlayerNameInApp.text = n;
        // A missing "Started" key reads as 0, so the first save on a fresh install marks the game
        // started and goes straight into the game flow. Later saves only close the panel.
        if (PlayerPrefs.GetInt("Started") == 0)
        {
            PlayerPrefs.SetInt("Started", 1);
            NamePnl.SetActive(false);
           
            start.gotoInApp();
        }
        else
        {
            NamePnl.SetActive(false);
        }
    }


}
