/*
 * Runs the Gameplay scene at a chosen quest and checks the quest flow that QuestManager.instance
 * drives. The tests cover the intro and objective, winning and the rewards that are saved, the
 * conditions needed to win, and the last quest's reset. They also check pause, failure and retry,
 * and saving or restoring position. Time matters here: several steps happen only after a set
 * number of seconds, and some states freeze Time.timeScale. Tests that go on after a freeze set
 * timeScale back to 1 themselves.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuestTests : Scene
{
    /// <summary>
    /// QuestManager.instance is read fresh each time because a retry replaces the manager.
    /// </summary>
    static QuestManager QM => QuestManager.instance;

    /// <summary>
    /// Loads the quest and presses start after the one-second intro, which is when the objective is
    /// fully shown.
    /// </summary>
    static void Started(int quest)
    {
        Quest(quest);
        Run("wait 1", "QuestManager.StartGame");
    }

    [Fact]
    public void IntroPlacesThePlayerInTheChosenSkinTypesTheObjectiveAndStartsTheQuest()
    {
        PlayerPrefs.SetInt("setTexture", 2);
        Quest(3);
        // Quest 3 starts the player at x = -13 and uses the skin numbered by setTexture, here 2.
        Assert.Equal(-13, Obj("Player").transform.position.x);
        Assert.Equal("Skin2", Get<Renderer>("Player").material.name);
        // The objective is typed out: right after loading only its first letter shows and the OK
        // button is hidden; after one second the full text and OK appear.
        Assert.Equal("G", Text("Objective"));
        Assert.False(Shown("OK"));
        Run("wait 1");
        Assert.Equal("Get 100 points.", Text("Objective"));
        Assert.True(Shown("OK"));

        // Health is lowered first so the test can prove StartGame refills it to 100.
        Get<StatusC>("Player").health = 5;
        Assert.Contains("Ad: interstitial 1 asked for", Printed("QuestManager.StartGame"));
        Assert.True(Shown("Quest3"));
        Assert.Equal("Get 100 points.", Text("QuestPnlInfo"));
        Assert.False(Shown("InstructionPanel"));
        Assert.Equal(100, Get<StatusC>("Player").health);
    }

    [Fact]
    public void WinShowsTheBonusSavesTheShownTotalAndNextQuestLoadsTheNextOne()
    {
        // The saved 1000 is the starting total that the barrel's points and the win bonus add to.
        PlayerPrefs.SetInt("Score", 1000);
        Started(0);
        // The success panel appears between 2.4 and 2.5 seconds after the win.
        Run("Barrel.explode", "wait 2.4");
        Assert.False(Shown("SuccessPanel"));
        Run("wait 0.1");
        Assert.True(Shown("SuccessPanel"));
        int total = int.Parse(Text("scoreOnSuccess"));
        // A range is accepted rather than one value, and the number shown must equal the saved
        // Score.
        Assert.InRange(total, 1200, 1349);
        Assert.Equal(total, PlayerPrefs.GetInt("Score"));
        // Each win adds 10 HP and 5 MP to the saved prefs.
        Assert.Equal(10, PlayerPrefs.GetInt("HP"));
        Assert.Equal(5, PlayerPrefs.GetInt("MP"));
        // Time keeps running for another 1.8 seconds and freezes at 1.9, after which next level
        // can be pressed.
        Run("wait 1.8");
        Assert.Equal(1, Time.timeScale);
        Run("wait 0.1");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Get<Button>("nextLevelBtn").interactable);

        Run("QuestManager.NextQuest");
        Assert.Equal("Loading", SceneName);
        // NextQuest moves currentQuest from 0 to 1 and loads Loading without changing the saved
        // score; one second later the new manager is on quest 1.
        Assert.Equal(1, PlayerPrefs.GetInt("currentQuest"));
        Assert.Equal(total, PlayerPrefs.GetInt("Score"));
        Run("wait 1");
        Assert.Equal(1, QM.currentQuest);
    }

    [Fact]
    public void QuestIsWonOnlyWhenEveryThresholdIsMetAndNotWhileItHasFailed()
    {
        Quest(0);
        // Quest 0 is given one required kill and one checkpoint, so each step below leaves out one
        // condition and the panel must stay hidden.
        QM.KillsInLevel[0] = QM.CheckPointsInLevel[0] = 1;
        Run("wait 1", "QuestManager.StartGame", "Player.CheckPoint = 1", "QuestManager.enemyDead = 1", "wait 3");
        Assert.False(Shown("SuccessPanel"));
        Run("Player.CheckPoint = 0", "Barrel.explode", "wait 3");
        Assert.False(Shown("SuccessPanel"));
        Run("QuestManager.enemyDead = 0", "Player.CheckPoint = 1", "wait 3");
        Assert.False(Shown("SuccessPanel"));
        // After a failure, meeting every condition still does not win.
        Run("QuestManager.QuestFail", "QuestManager.enemyDead = 1", "wait 3");
        Assert.False(Shown("SuccessPanel"));
        // The failure froze time; it is set back to 1 so that only hiding the failure panel
        // changes before the win check.
        Time.timeScale = 1;
        Run("FailurePanel.SetActive false", "wait 3");
        Assert.True(Shown("SuccessPanel"));
    }

    [Fact]
    public void QuestIsWonOncePerStartGame()
    {
        Started(0);
        // Time is unfrozen after the win so the following wait runs; HP staying at 10 shows no
        // second win was counted.
        Run("Barrel.explode", "wait 5");
        Time.timeScale = 1;
        Run("wait 3");
        Assert.Equal(10, PlayerPrefs.GetInt("HP"));
        // Starting again allows one more win, so HP goes from 10 to 20.
        Run("QuestManager.StartGame", "wait 3");
        Assert.Equal(20, PlayerPrefs.GetInt("HP"));
    }

    [Fact]
    public void LastQuestShowsTheEndPanelAddsAThousandAndWipesThePrefsButTheScore()
    {
        // The saved 700 score and 30 HP show what the final quest keeps: HP and currentQuest drop
        // to 0 and Score becomes 1110.
        PlayerPrefs.SetInt("Score", 700);
        PlayerPrefs.SetInt("HP", 30);
        Started(13);
        Run("Hydrant.damage 100", "wait 3");
        Assert.True(Shown("QuestEndPanel"));
        Assert.False(Shown("SuccessPanel"));
        Assert.Equal(1110, PlayerPrefs.GetInt("Score"));
        Assert.Equal(0, PlayerPrefs.GetInt("HP"));
        Assert.Equal(0, PlayerPrefs.GetInt("currentQuest"));
    }

    [Fact]
    public void PauseFreezesTimeOnlyAfterASecondAndResumeLetsItRun()
    {
        Started(0);
        // The pause panel shows at once, but time freezes only when a full second has passed.
        Run("QuestManager.Pause", "wait 0.9");
        Assert.True(Shown("pausePanel"));
        Assert.False(Shown("GameBtns"));
        Assert.Equal(1, Time.timeScale);
        Run("wait 0.1");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Get<Button>("resumeBtn").interactable);
        // Resume sets timeScale back to 1 at once; the pause panel takes 1.5 seconds to go away,
        // and then the pause button works again.
        Run("QuestManager.Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("GameBtns"));
        Run("wait 1.5");
        Assert.False(Shown("pausePanel"));
        Assert.True(Get<Button>("pauseBtn").interactable);
    }

    [Fact]
    public void FailureFreezesAndRetryReloadsWhileHomeOpensTheMenu()
    {
        Quest(0);
        // A failure freezes time within one second.
        Run("QuestManager.QuestFail", "wait 1");
        Assert.True(Shown("FailurePanel"));
        Assert.Equal(0, Time.timeScale);
        QuestManager failed = QM;
        // Retry reloads the scene, so time runs again and QuestManager.instance is a different
        // object.
        Run("QuestManager.RetryQuest");
        Assert.Equal(1, Time.timeScale);
        Assert.NotSame(failed, QM);
        Assert.False(Shown("FailurePanel"));

        // Each call flips the QuestPanel animator's open flag.
        Run("QuestManager.SlideInOutQuestPanel");
        Assert.True(Get<Animator>("QuestPanel").GetBool("open"));
        Run("QuestManager.SlideInOutQuestPanel");
        Assert.False(Get<Animator>("QuestPanel").GetBool("open"));
        Run("QuestManager.GotoHome");
        Assert.Equal("MainMenu", SceneName);
    }

    [Fact]
    public void SaveDataStoresQuestScoreAndPlaceThatSetDataRestores()
    {
        Quest(2);
        // With nothing saved, SetData places the player at quest 2's fixed starting point.
        Run("QuestManager.SetData");
        Assert.Equal(new Vector3(525.8f, 20.63f, 523f), Obj("Player").transform.position);

        Quest(2);
        // saveData stores quest 2 and the 100 points from the barrel; SetData then puts the player
        // at (-12, 0, 0) no matter where it was moved.
        Run("Barrel.explode", "QuestManager.saveData");
        Assert.Equal(2, PlayerPrefs.GetInt("currentQuest"));
        Assert.Equal(100, PlayerPrefs.GetInt("Score"));
        Obj("Player").transform.position = new Vector3(1, 2, 3);
        Run("QuestManager.SetData");
        Assert.Equal(new Vector3(-12, 0, 0), Obj("Player").transform.position);
    }
}
