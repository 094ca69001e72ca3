/*
 * Runs one quest per scene load. Awake reads the saved quest index and skin index from
 * PlayerPrefs, resets the shared counters, and types the quest objective into the instruction
 * panel one letter at a time. StartGame is called after that panel; it activates the quest object
 * and clears the completion flags. From then on, Update compares the checkpoint, kill and score
 * thresholds for the current index every frame, and when all are met it awards points, saves
 * progress and shows a success or end panel. Pause, resume, retry and next-quest handlers switch
 * Time.timeScale and reload scenes, and NextQuest stores the incremented index for the next load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class QuestManager : MonoBehaviour {
	private GamePlay game;
	public static QuestManager instance;
	public GameObject Player;
	public GameObject[] Quest;
	public string[] QuestObjective;
	public Transform[] activePlayerAt;
	public int[] EatsInLevel;
	public int[] PointsInLevel;
	public int[] CheckPointsInLevel;
	public int[] KillsInLevel;

	private StatusC status;
	public SkinnedMeshRenderer rend;
	public Material[] PlayerMat;
	public GameObject ActivePlayer;
	bl_MiniMap MiniMap;

	public Animator questAnim, panelAnim;
	public Text QuestPnlInfo,InstructionalDiscription, Level, score, scoreOnFail, scoreOnSuccess, GameEndScore, CurrentScore;
	public Button pauseBtn, resumeBtn, nextLevelBtn;
	public GameObject mapPnl, SuccessPanel, QuestEndPanel, Joystick, pausePanel, FailurePanel,GameBtns, WinParticles, QuestPanel, InstructionPanel;
	public AudioSource sound;
	public int currentQuest;
	public int enemyDead;
	int i;
	/// <summary>
	/// Gate for the completion check in Update. It is true from Awake until StartGame clears it,
	/// and is set back to true as soon as the check passes.
	/// </summary>
	public bool temp = false;
	/// <summary>
	/// Lets waitAndComplete award the quest only once, even if it is started again.
	/// </summary>
	public bool isCompleted;
	public int currentPlayer;
	/// <summary>
	/// Static score earned in this scene only, reset to zero in every Awake; the saved total lives
	/// under the "Score" key.
	/// </summary>
	public static int currentScore;
	public int objectDestroyed;
	int isPlayed = 1;
	float sec;
    public int textureValue;
	bool Active;
    public bool OkPressed;


	void Awake () {
		instance = this;
		sound = GetComponent<AudioSource> ();
        

        
        // The shop screen writes "setTexture" every frame with its selected index, which must be a
        // valid index into PlayerMat.
        textureValue = PlayerPrefs.GetInt ("setTexture");
        rend.material = PlayerMat [textureValue];
        MiniMap = (bl_MiniMap)FindObjectOfType(typeof(bl_MiniMap));
        currentScore = 0;
		currentQuest = PlayerPrefs.GetInt ("currentQuest");
		
		QuestEndPanel.SetActive (false);
		GamePlay.EatCount = 0;
		GamePlay.CheckPoint = 0;
		objectDestroyed = 0;
		enemyDead = 0;
		// Blocks Update's completion check until StartGame has run.
		temp = true;
		Player.SetActive(true);
		StartCoroutine (loadQuest (currentQuest));
	}
	void Update () {
		
		
		CurrentScore.text = currentScore.ToString ();
		scoreOnFail.text = currentScore.ToString ();
	

		 // Example: with CheckPointsInLevel 3, KillsInLevel 2 and PointsInLevel 500 at this index,
		 // the quest completes only after 3 checkpoints, 2 kills and 500 points, and only while
		 // the failure panel is hidden. The length test keeps the arrays from being indexed past
		 // the last quest.
		 if (currentQuest < Quest.Length && temp == false && GamePlay.CheckPoint >= CheckPointsInLevel[currentQuest] && enemyDead >= KillsInLevel[currentQuest] && currentScore >= PointsInLevel[currentQuest] && temp == false && FailurePanel.activeSelf == false) {
			// Set before starting the coroutine so it is not started again on every frame of the
			// 2.5 s wait.
			temp = true;
			StartCoroutine (waitAndComplete (2.5f));
		}
	}
	public void QuestCompleted () {
		if (currentQuest == Quest.Length - 1) {
			QuestEndPanel.SetActive (true);		
			currentScore += 1000;
            print("Completed2");
			currentQuest = 0;
			scoreOnSuccess.text = (PlayerPrefs.GetInt ("Score") + currentScore).ToString ();
			PlayerPrefs.DeleteAll ();
			Screen.lockCursor = false;
		
		} else {
			SuccessPanel.SetActive (true);
			pauseBtn.interactable = false;
			
				
			// The integer Range excludes its upper bound, so the bonus is 100 to 249.
			currentScore += Random.Range (100, 250);
			print("Completed");
			scoreOnSuccess.text = (PlayerPrefs.GetInt ("Score")+currentScore).ToString ();
			// Stores the current index, not the next one; NextQuest does the increment.
			PlayerPrefs.SetInt ("currentQuest", currentQuest);
			PlayerPrefs.SetInt ("HP", PlayerPrefs.GetInt("HP") + 10);
			PlayerPrefs.SetInt ("MP", PlayerPrefs.GetInt("MP") + 5);
			Screen.lockCursor = false;
			nextLevelBtn.interactable = false;
			

		}
		PlayerPrefs.SetInt ("Score", PlayerPrefs.GetInt ("Score") + currentScore);
		// After 2 s, waitForAnimation enables the next button and freezes time, because the
		// success panel is active.
		StartCoroutine (waitForAnimation (2f));
	}

	public void RetryQuest () {
        
        ConsoliAds.Instance.ShowInterstitial(3);
        Time.timeScale = 1;
		SceneManager.LoadScene (SceneManager.GetActiveScene ().name);

	}
	IEnumerator loadQuest (int i) {
        
		// The index is read from PlayerPrefs again rather than taken from the parameter.
		currentQuest = PlayerPrefs.GetInt ("currentQuest");
		QuestPanel.SetActive (false);

		currentPlayer = PlayerPrefs.GetInt ("Player");
		// activePlayerAt needs one spawn point for each quest index.
		Player.transform.position = activePlayerAt [currentQuest].position;
		ActivePlayer = Player;
				game = ActivePlayer.GetComponent<GamePlay> ();
				status = ActivePlayer.GetComponent<StatusC> ();
		pauseBtn.interactable = false;
		GameBtns.SetActive(false);
		Time.timeScale = 1f;
		

		InstructionPanel.SetActive (true);
		if (InstructionPanel.activeSelf) {
			InstructionPanel.GetComponentInChildren<Transform>().GetChild(0).gameObject.SetActive(false);
				
				InstructionalDiscription.text = string.Empty;
				// One letter every 0.05 s, so a 40-letter objective takes about 2 s.
				foreach (char letter in QuestObjective[currentQuest].ToCharArray()) {
				InstructionalDiscription.text += letter;
				InstructionalDiscription.gameObject.GetComponent<AudioSource>().Play();
					yield return new WaitForSeconds (0.05f);
				}	
			InstructionPanel.GetComponentInChildren<Transform>().GetChild(0).gameObject.SetActive(true);
			}
    }
	public void saveData () {
		if (ActivePlayer != null) {
			PlayerPrefs.SetInt ("currentQuest", currentQuest);
			// Overwrites the saved total with this scene's score instead of adding to it.
			PlayerPrefs.SetInt ("Score", currentScore);
			PlayerPrefs.SetFloat ("PlayerPositionX", ActivePlayer.transform.position.x);
			PlayerPrefs.SetFloat ("PlayerPositionY", ActivePlayer.transform.position.y);
			PlayerPrefs.SetFloat ("PlayerPositionZ", ActivePlayer.transform.position.z);
		}
	}

	public void NextQuest () {
        ConsoliAds.Instance.ShowInterstitial(2);
        currentQuest += 1;
        OkPressed = false;
        PlayerPrefs.SetInt ("currentQuest",currentQuest);
		SuccessPanel.SetActive (false);
		temp = false;
		Time.timeScale = 1;
		SceneManager.LoadScene ("Loading");
	}

	public void GotoHome () {
		Time.timeScale = 1;
		SceneManager.LoadScene ("MainMenu");
	}


	public void Pause () {
		
		pausePanel.SetActive (true);
		GameBtns.SetActive (false);
		pauseBtn.interactable = false;
		resumeBtn.interactable = false;
		// Time is frozen only after 1 s, so the pause panel can animate first; the resume button
		// is enabled at the same moment.
		StartCoroutine (waitForAnimation (1f));
	}
	public void Resume () {
		// Time must run again before pauseToResume starts, because its scaled 1.5 s wait never
		// ends while timeScale is 0.
		Time.timeScale = 1;
		panelAnim.Play("popupAnim1");
		GameBtns.SetActive (true);
	 	StartCoroutine ( pauseToResume());

	}

    
    public void SetData () {
		// The fallback coordinates apply when no position has been saved.
		Vector3 playerPos = new Vector3 ( PlayerPrefs.GetFloat ("PlayerPositionX", 525.8f), PlayerPrefs.GetFloat ("PlayerPositionY", 20.63f), PlayerPrefs.GetFloat ("PlayerPositionZ", 523f));
		ActivePlayer.transform.position = playerPos;
	}

  
	/// <summary>
	/// Used by both Pause and QuestCompleted; whichever panel is active decides which button is
	/// enabled before time stops.
	/// </summary>
	private IEnumerator waitForAnimation (float seconds) {
		yield return new WaitForSeconds (seconds);
		if (pausePanel.activeSelf == true) {
			resumeBtn.interactable = true;
			Time.timeScale = 0;
		}
		if (SuccessPanel.activeSelf == true) {
            print("success");
            nextLevelBtn.interactable = true;
			Time.timeScale = 0;
		
		}
	}

	/// <summary>
	/// If isCompleted is already true, the award is skipped, but the particles and the game.Action
	/// reset still happen.
	/// </summary>
	private IEnumerator waitAndComplete (float delay) {
		
		GameBtns.SetActive (false);
		if (isCompleted == false) {
			isCompleted = true;

			yield return new WaitForSeconds (delay);
			QuestCompleted ();
			// Counters are cleared only after QuestCompleted has read them.
			GamePlay.CheckPoint = 0;
			GamePlay.EatCount = 0;
			enemyDead = 0;
		}	
		if (WinParticles) {
			Instantiate (WinParticles, ActivePlayer.transform.position, WinParticles.transform.rotation);
		}
		yield return new WaitForSeconds (1.5f);
		game.Action = false;
	}
	IEnumerator waitAndFreeze () {
		yield return new WaitForSeconds (1f);
		Time.timeScale = 0;
	}

	IEnumerator pauseToResume () {
		yield return new WaitForSeconds (1.5f);
		pauseBtn.interactable = true;
		pausePanel.SetActive (false);
	}
	public void QuestFail () {
		FailurePanel.SetActive (true);
		pauseBtn.interactable = false;
		GameBtns.SetActive (false);
		mapPnl.SetActive (false);
	
		// The failure panel stays visible, which also keeps Update from completing the quest.
		StartCoroutine (waitAndFreeze ());

	}
	public void SlideInOutQuestPanel (){
	bool open = QuestPanel.GetComponent<Animator> ().GetBool ("open");
        open = !open;
		QuestPanel.GetComponent<Animator> ().SetBool ("open", open);
	}
	/// <summary>
	/// Restores full health and mana and clears both completion gates, which arms the check in
	/// Update.
	/// </summary>
	public void StartGame(){
        ConsoliAds.Instance.ShowInterstitial(1);
        InstructionPanel.SetActive (false);
		pauseBtn.interactable = true;
		Quest [currentQuest].SetActive (true);
		if (QuestPnlInfo) {
			QuestPanel.SetActive (true);
			QuestPnlInfo.text = QuestObjective [currentQuest];
		}
		GameBtns.SetActive (true);
		game.picked = false;
		status.health = status.maxHealth;
		status.mana = status.maxMana;
		isCompleted = false;
		temp = false;
        enemyDead = 0;
		GamePlay.CheckPoint = 0;
		if (mapPnl) {
			mapPnl.SetActive (true);
		}
		if (GameBtns) {
			GameBtns.SetActive (true);
        }
		OkPressed = true;
        pauseBtn.interactable = true;
    }
}
