/*
 * Drives the main menu through a chain of panels: Play, then choose player, then choose game.
 * Escape opens the rate prompt, then the exit prompt, then quits. It also unlocks player slots
 * from saved flags, toggles global audio, saves the player name and starts the demo or the Loading
 * scene. The first instance becomes the static instance. A later one keeps its component but skips
 * all Awake setup. Several buttons hand off to the gameStartPoint found in Awake, so they need one
 * in the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour{

    public static MainMenu instance;
    public GameObject MainPanel,Rate,chooseGame,Exit,ChoosePlayerPnl,getBonusPnl, NamePnl;
    public Text PlayerName,PlayerNameInApp;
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
        if (instance == null)
        {
            instance = this;
        }
        else
            return;
        // Every menu visit clears the demo flag, so only playDemo can turn it on.
        PlayerPrefs.SetInt("demo",0);
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        sound = GetComponent<AudioSource>();
        // This puts the time scale back to 1 in case the game scene was left paused.
        Time.timeScale = 1;
        start = FindObjectOfType(typeof(gameStartPoint)) as gameStartPoint;

        // An unset key reads as 0, so a slot stays locked until its flag is exactly 1.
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
		yield return new WaitForSeconds (5f);
		if (!purchase) {
			purchase = true;
		}
	}



    public void Purchasedclose()
    {

    }

    void Update()
    {
        // The input goes through the ControlFreak2 wrapper, so touch-mapped back keys arrive here
        // as Escape.
        if (ControlFreak2.CF2Input.GetKeyUp(KeyCode.Escape))
        {
            ExitWindow();
        }
    }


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
        Application.LoadLevel("Loading");

    }

    public void rateUrl()
    {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.lorletor.angry.anaconda.city.attack.rampage");
    }
    public void moregames()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");


    }

    /// <summary>
    /// Despite its name, this shows the rate panel first. Ratelater then moves on to the exit
    /// panel.
    /// </summary>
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
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.lorletor.angry.anaconda.city.attack.rampage");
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
        // Any volume above zero counts as on. For example, 0.5 goes to 0 with volImg[0], and 0
        // goes to 1 with volImg[1].
        if (AudioListener.volume > 0) {
            AudioListener.volume = 0;
            volumeBtn.GetComponent<Image>().sprite = volImg[0];
        } else {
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

    /// <summary>
    /// The three choosers store slot indices 0, 1 and 2 under "Player" and use the same index into
    /// playerImage, so playerImage needs at least three sprites.
    /// </summary>
    public void ChoosePlayer1()
    {
        PlayerPrefs.SetInt("Player", 0);
		SelectGameBtn.GetComponent<Image> ().sprite = playerImage [0];
        ChoosePlayerPnl.SetActive(false);
        chooseGame.SetActive(true);
        
    }

    public void ChoosePlayer2()
    {
        PlayerPrefs.SetInt("Player", 1);
		SelectGameBtn.GetComponent<Image> ().sprite = playerImage [1];
        ChoosePlayerPnl.SetActive(false);
        chooseGame.SetActive(true);
    }

    public void ChoosePlayer3()
    {
        PlayerPrefs.SetInt("Player", 2);
		SelectGameBtn.GetComponent<Image> ().sprite = playerImage [2];
        ChoosePlayerPnl.SetActive(false);
        chooseGame.SetActive(true);
    }




    public void PlayGame()
    {
        // The interstitial is requested and the scene load starts right away, without waiting for
        // the ad to close.
        ConsoliAds.Instance.ShowInterstitial(1);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
    }

    public void PlayFreeMode()
    {
        start.gotoInApp();
    }

    public void playDemo()
    {
        // The demo always runs with player slot 0 and texture 0, whatever was chosen before.
        PlayerPrefs.SetInt("demo", 1);
        PlayerPrefs.SetInt("Player",0);
        PlayerPrefs.SetInt("setTexture", 0);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
    }



    public void ChangeName()
    {
        NamePnl.SetActive(true);
        // The field is filled with the saved name, which is an empty string on first run.
        PlayerName.text = PlayerPrefs.GetString("PlayerName");
    }
    public void SaveName()
    {
        string s = PlayerName.text;
        PlayerPrefs.SetString("PlayerName", s);
        PlayerNameInApp.text = s;
        // On first run, saving the name also sets Started to 1 and goes straight to the in-app
        // screen. Later saves only close the panel.
        if (PlayerPrefs.GetInt("Started") == 0) {
            PlayerPrefs.SetInt("Started",1);
            NamePnl.SetActive(false);
            start.gotoInApp();
        } else {
            NamePnl.SetActive(false);
        }
    }
}
