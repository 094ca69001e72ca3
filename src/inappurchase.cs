/*
 * Skin shop screen. When the "gameEnd" flag is set, Start clears the owned flags of every
 * non-default texture and the quest progress. On the first Update frame it applies texture 0 of
 * playerData[p] and marks it as owned. After that, every frame it shows the saved Score and writes
 * the selected index to "setTexture" for the game scene to read. ChooseTexture previews a texture
 * and switches between the buy and play buttons by an owned flag stored under the texture's name.
 * openbuyy takes the price from the score when it is enough, and otherwise opens the
 * rewarded-video panel, whose callback adds 1000.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class inappurchase : MonoBehaviour
{
    public GameObject buyy, BuyPnl, playbtn;

    
    public GameObject InAppCamera;
    
    public Text scoretxt, Playerprice, nameInInApp;
    public int textureNo;
   
    public GameObject watchVideoPanel;
    string setTexture;
    gameStartPoint start;
    /// <summary>
    /// Index into playerData, set to 0 on the first frame; every preview and purchase goes through
    /// playerData[p].
    /// </summary>
    int p;
    int scorecount;
    
    public Transform[] camPos;
    bool initialized;
	public static int set;
	public static int count = 0;

    /// <summary>
    /// prices[i] is the cost of playerTexture[i]; ownership is a PlayerPrefs flag keyed by the
    /// texture's name.
    /// </summary>
    [System.Serializable]
    public class playerSetting
    {
        public Texture[] playerTexture;
        public int[] prices;
        public Renderer PlayerBody;

    }
    public playerSetting[] playerData = new playerSetting[3];


    void Start()
    {
        initialized = false;
        playbtn.SetActive(true);
        start = (gameStartPoint)FindObjectOfType(typeof(gameStartPoint));
        nameInInApp.text = PlayerPrefs.GetString("PlayerName");

        if (PlayerPrefs.GetInt("gameEnd") == 1)
        {
            PlayerPrefs.SetInt("Score", 0);
            for (int i = 0; i < playerData.Length; i++)
            {
                // Starts at 1, so texture 0 keeps its owned flag as the free default.
                for (int j = 1; j < playerData[i].playerTexture.Length; j++)
                {
                    PlayerPrefs.SetInt(playerData[i].playerTexture[j].name, 0);
                }
            }
            PlayerPrefs.SetInt("currentQuest", 0);
            PlayerPrefs.SetInt("gameEnd", 0);
        }

    }
    void Update()
    {
        // Runs once, on the first frame rather than in Start.
        if (initialized == false)
        {
            buyy.SetActive(false);
            p = 0;
            scorecount = PlayerPrefs.GetInt("Score");
            scoretxt.text = scorecount.ToString();
            count = 0;
            textureNo = 0;
            playerData[p].PlayerBody.material.mainTexture = playerData[p].playerTexture[textureNo];//setting texture to body
            // Marks the default texture as owned so that it never shows a buy button.
            PlayerPrefs.SetInt(playerData[p].playerTexture[textureNo].name, 1);
            initialized = true;
        }

        
        scorecount = PlayerPrefs.GetInt("Score");
        scoretxt.text = scorecount.ToString();
        // Written every frame, so the game scene loads whichever index was selected last.
        PlayerPrefs.SetInt("setTexture", textureNo);
        PlayerPrefs.GetInt("setTexture");
    }




    public void buy()
    {
        playbtn.SetActive(true);
        buyy.SetActive(false);
        BuyPnl.SetActive(false);

        PlayerPrefs.SetInt(playerData[p].playerTexture[textureNo].name, 1);//bought by setting dat texture to 1
        // Example: with a score of 1200 and a price of 500, the saved Score becomes 700.
        scorecount = scorecount - playerData[p].prices[textureNo];//deducting the cost
        PlayerPrefs.SetInt("Score", scorecount);


    }


    public void play()
    {
        SceneManager.LoadScene("Loading");
    }

    public void openbuyy()
    {
        // A score equal to the price is enough to buy.
        if (scorecount >= playerData[p].prices[textureNo])
        {
            buy();
        }
        else
        {
            watchVideoPanel.SetActive(true);
            BuyPnl.SetActive(false);
        }
    }
    public void close()
    {
        buyy.SetActive(true);
        playbtn.SetActive(false);
    }
    public void getCoins()
    {
        watchVideoPanel.SetActive(true);
    }
    public void ifVideoNotWatched()
    {
        buyy.SetActive(true);
        playbtn.SetActive(false);
    }
    public void watchVideo()
    {
        // ifVideoWatched is handed to the ad SDK as the reward callback.
        ConsoliAds.Instance.ShowRewardedVideo(ifVideoWatched);
    }
    void ifVideoWatched()
    {
        buyy.SetActive(true);
        playbtn.SetActive(false);
        watchVideoPanel.SetActive(false);
        
            // The reward is a flat 1000 added to the saved total.
            scorecount = scorecount + 1000;
            PlayerPrefs.SetInt("Score", scorecount);
        
       
    }
    public void NowatchVideo()
    {
        watchVideoPanel.SetActive(false);
        buyy.SetActive(true);
        playbtn.SetActive(false);
    }

    public void GotoHome()
    {
        SceneManager.LoadScene("MainMenu");
    }
    public void openBuyPnl()
    {
        BuyPnl.SetActive(true);
    }
    public void BuyLater()
    {
        BuyPnl.SetActive(false);
        buyy.SetActive(true);
    }



    /// <summary>
    /// x must be a valid index into both playerTexture and prices; a name with no saved flag reads
    /// as 0, so it shows as not bought.
    /// </summary>
    public void ChooseTexture(int x)
    {
        textureNo = x;
        playerData[p].PlayerBody.material.mainTexture = playerData[p].playerTexture[textureNo];
        playerData[p].PlayerBody.material.mainTexture = playerData[p].playerTexture[textureNo];
        Playerprice.text = playerData[p].prices[textureNo].ToString();
        if (PlayerPrefs.GetInt(playerData[p].playerTexture[textureNo].name) == 0)//if bought it will be 0 or 1
        {
            buyy.SetActive(true);
            playbtn.SetActive(false);

        }
        else if (PlayerPrefs.GetInt(playerData[p].playerTexture[textureNo].name) == 1)//if bought it will be 0 or 1
        {
            buyy.SetActive(false);
            playbtn.SetActive(true);

        }

    }

}
