/*
 * Exercises the main menu and shop scenes through the shared Scene helpers. Each test starts from
 * cleared prefs, loads MainMenu, and replays button handlers as text commands. It then checks
 * which panels are shown, what was written to PlayerPrefs, and which scene ends up active.
 * Together the tests cover character choice and unlocking, the back-key rate and exit chain,
 * sound, renaming, starting games, and buying skins with coins or a rewarded video.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Scene
{
    /// <summary>
    /// Reads the name of the sprite an Image currently shows, so a test can tell which picture a
    /// button displays.
    /// </summary>
    static string Picture(string name) => Get<Image>(name).sprite.name;

    [Fact]
    public void ChoosingACharacterStoresItShowsItsPictureAndOpensTheGameChoice()
    {
        Load("MainMenu");
        Run("MainMenu.play");
        Assert.True(Shown("ChoosePlayerPnl"));
        Assert.False(Shown("MainPanel"));
        // The third character button stores index 2 and shows the Player2 picture, so the stored
        // value is zero-based.
        Run("MainMenu.ChoosePlayer3");
        Assert.Equal(2, PlayerPrefs.GetInt("Player"));
        Assert.Equal("Player2", Picture("SelectGameBtn"));
        Assert.True(Shown("chooseGame"));
        Assert.False(Shown("ChoosePlayerPnl"));
    }

    [Fact]
    public void CharactersTwoAndThreeStayLockedUntilTheirPrefsAreOne()
    {
        Load("MainMenu");
        Assert.False(Get<Button>("Player2Btn").interactable);
        Assert.False(Get<Button>("Player3Btn").interactable);
        // Only the third character's flag is set, so the reload below checks that each button
        // reads its own pref and the other stays locked.
        PlayerPrefs.SetInt("activeP3", 1);
        // The scene is loaded again because the lock state is only checked when the menu loads.
        Load("MainMenu");
        Assert.False(Get<Button>("Player2Btn").interactable);
        Assert.True(Get<Button>("Player3Btn").interactable);
    }

    [Fact]
    public void BackOpensRateThenExitWhichQuitsOrReturns()
    {
        Load("MainMenu");
        // Escape leads to the Rate panel first; Exit only follows after Ratelater.
        Run("key Escape");
        Assert.True(Shown("Rate"));
        Assert.False(Shown("MainPanel"));
        Run("MainMenu.Ratelater");
        Assert.True(Shown("Exit"));
        Assert.False(Shown("Rate"));
        Run("MainMenu.ExitNo");
        Assert.True(Shown("MainPanel"));
        Assert.False(Shown("Exit"));
        // Printed captures console output, so confirming the exit is checked by its logged Quit
        // line.
        Assert.Contains("Quit", Printed("MainMenu.Exityes"));
        Run("key Escape");
        // Each of the three rate and more-games commands must print one "Open page: " line, and
        // afterwards the main panel is back and Rate is hidden.
        Assert.Equal(3, Printed("MainMenu.RateNow", "MainMenu.rateUrl", "MainMenu.moregames").Count(l => l.StartsWith("Open page: ")));
        Assert.True(Shown("MainPanel"));
        Assert.False(Shown("Rate"));
    }

    [Fact]
    public void SoundButtonMutesAndUnmutesWithItsPicture()
    {
        Load("MainMenu");
        // The first toggle mutes the listener from its default of 1; the second toggle restores
        // it, and the button sprite follows the volume.
        Run("MainMenu.triggerAudio");
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("Sound0", Picture("volumeBtn"));
        Run("MainMenu.triggerAudio");
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal("Sound1", Picture("volumeBtn"));
    }

    [Fact]
    public void OnlyTheFirstSavedNameGoesOnToTheShop()
    {
        // A name saved beforehand must prefill the input field when the name panel opens.
        PlayerPrefs.SetString("PlayerName", "Ann");
        Load("MainMenu");
        Run("MainMenu.ChangeName");
        Assert.True(Shown("NamePnl"));
        Assert.Equal("Ann", Text("PlayerName"));
        // Setting the field's text and then saving stands in for typing a name and pressing save.
        Run("PlayerName.text = Bob", "MainMenu.SaveName");
        Assert.Equal("Bob", PlayerPrefs.GetString("PlayerName"));
        Assert.Equal("Bob", Text("PlayerNameInApp"));
        Assert.True(Shown("Shop"));
        Assert.False(Shown("MainMenu"));

        // A second rename, made after returning home from the shop, stores the name but stays on
        // the main panel instead of reopening the shop.
        Run("Shop.GotoHome", "MainMenu.ChangeName", "PlayerName.text = Cy", "MainMenu.SaveName");
        Assert.Equal("Cy", PlayerPrefs.GetString("PlayerName"));
        Assert.False(Shown("NamePnl"));
        Assert.False(Shown("Shop"));
        Assert.True(Shown("MainPanel"));
    }

    [Fact]
    public void GamesStartAfterAnAdOrAsADemoOrThroughTheShop()
    {
        Load("MainMenu");
        // PlayGame must request an interstitial ad and still move on to the Loading scene.
        Assert.Contains("Ad: interstitial 1 asked for", Printed("MainMenu.PlayGame"));
        Assert.Equal("Loading", SceneName);

        // A non-zero texture is set first so the test can show that starting the demo clears it
        // back to 0.
        PlayerPrefs.SetInt("setTexture", 2);
        Load("MainMenu");
        Run("MainMenu.playDemo");
        Assert.Equal("Loading", SceneName);
        Assert.Equal(1, PlayerPrefs.GetInt("demo"));
        Assert.Equal(0, PlayerPrefs.GetInt("setTexture"));

        Load("MainMenu");
        // Reloading the menu resets the demo flag that playDemo set to 1.
        Assert.Equal(0, PlayerPrefs.GetInt("demo"));
        // The bonus panel is switched on by hand because the test does not wait for whatever
        // normally shows it.
        Run("getBonusPnl.SetActive true", "MainMenu.ExitPnl");
        Assert.False(Shown("getBonusPnl"));
        Assert.True(Shown("MainPanel"));
        Run("getBonusPnl.SetActive true", "MainMenu.YesToBonus");
        // activeSelf checks the panel's own flag, so it is off itself and not merely hidden by a
        // parent.
        Assert.False(Obj("getBonusPnl").activeSelf);
        Assert.True(Shown("Shop"));
    }

    [Fact]
    public void ShopShowsSavedCoinsAndSellsASkinThenOffersToPlayIt()
    {
        // 1500 coins cover the 600 price of skin 1, leaving 900 after the purchase below.
        PlayerPrefs.SetInt("Score", 1500);
        Load("MainMenu");
        Run("MainMenu.PlayFreeMode");
        Assert.Equal("1500", Text("Coins"));
        // Entering the shop marks the first skin of character 0 as owned with no purchase.
        Assert.Equal(1, PlayerPrefs.GetInt("Player0Skin0"));
        Assert.Equal("Player0Skin0", Get<Renderer>("ShopPlayer").material.mainTexture.name);

        Run("Shop.ChooseTexture 1");
        Assert.Equal("600", Text("Price"));
        Assert.Equal("Player0Skin1", Get<Renderer>("ShopPlayer").material.mainTexture.name);
        Assert.True(Shown("buyy"));
        Assert.False(Shown("playbtn"));
        // BuyLater closes the buy panel without spending coins.
        Run("Shop.openBuyPnl", "Shop.BuyLater");
        Assert.False(Shown("BuyPnl"));
        // Confirming the purchase takes 600 from 1500, leaving 900, records the skin as owned and
        // closes the panel.
        Run("Shop.openBuyPnl", "Shop.openbuyy");
        Assert.Equal("900", Text("Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("Player0Skin1"));
        Assert.False(Shown("BuyPnl"));

        // Choosing another skin, closing and choosing skin 1 again shows that an owned skin offers
        // play instead of buy and becomes the selected texture.
        Run("Shop.ChooseTexture 0", "Shop.close", "Shop.ChooseTexture 1");
        Assert.True(Shown("playbtn"));
        Assert.False(Shown("buyy"));
        Assert.Equal(1, PlayerPrefs.GetInt("setTexture"));
        Run("Shop.play");
        Assert.Equal("Loading", SceneName);
    }

    [Fact]
    public void WithoutEnoughCoinsTheShopOffersAVideoWorthAThousand()
    {
        // 500 coins fall short of the 600 price, so confirming opens the video offer and neither
        // coins nor ownership change.
        PlayerPrefs.SetInt("Score", 500);
        Load("MainMenu");
        Run("MainMenu.PlayFreeMode", "Shop.ChooseTexture 1", "Shop.openBuyPnl", "Shop.openbuyy");
        Assert.True(Shown("watchVideoPanel"));
        Assert.False(Shown("BuyPnl"));
        Assert.Equal(500, PlayerPrefs.GetInt("Score"));
        Assert.Equal(0, PlayerPrefs.GetInt("Player0Skin1"));

        Run("Shop.NowatchVideo");
        Assert.False(Shown("watchVideoPanel"));
        Assert.True(Shown("buyy"));
        // Watching the video adds 1000, so 500 becomes 1500; buying then takes 600 and leaves 900.
        Run("Shop.getCoins", "Shop.watchVideo");
        Assert.False(Shown("watchVideoPanel"));
        Assert.Equal("1500", Text("Coins"));
        Run("Shop.openbuyy");
        Assert.Equal("900", Text("Coins"));
    }

    [Fact]
    public void AfterTheGameEndsTheShopResetsCoinsQuestAndEverySkinButTheFirst()
    {
        // gameEnd set to 1 makes the shop reset on entry: coins and quest go to 0, extra skins on
        // any character are cleared, skin 0 of character 0 stays owned, and gameEnd itself returns
        // to 0.
        PlayerPrefs.SetInt("gameEnd", 1);
        PlayerPrefs.SetInt("Score", 5000);
        PlayerPrefs.SetInt("currentQuest", 5);
        PlayerPrefs.SetInt("Player0Skin2", 1);
        PlayerPrefs.SetInt("Player2Skin3", 1);
        Load("MainMenu");
        Run("MainMenu.PlayFreeMode");
        Assert.Equal("0", Text("Coins"));
        Assert.Equal(0, PlayerPrefs.GetInt("currentQuest"));
        Assert.Equal(0, PlayerPrefs.GetInt("Player0Skin2"));
        Assert.Equal(0, PlayerPrefs.GetInt("Player2Skin3"));
        Assert.Equal(1, PlayerPrefs.GetInt("Player0Skin0"));
        Assert.Equal(0, PlayerPrefs.GetInt("gameEnd"));
    }
}
