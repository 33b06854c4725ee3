/*
 * xUnit checks of the main menu and its store, ads, settings and level cards. Each test first
 * calls Play.Menu, which resets the engine and store, seeds the given PlayerPrefs, captures
 * console output and starts the program. Only then does it drive time with Engine.Run and
 * Engine.Frame, press keys or call menu handlers. Results are read from active flags, sprites,
 * PlayerPrefs, audio state and the text in Play.Output. These statics are shared across tests, so
 * tests in the same assembly are not run in parallel.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// The loading bar is checked mid-load after Engine.Run(1). It is checked again after a further
    /// Engine.Run(3.1f), by which point the menu, banner, music and the first privacy link must all
    /// be in place.
    /// </summary>
    [Fact]
    public void StartUpShowsTheLoadingBarFillingThenTheMenuAsSaved()
    {
        Menus_Script_Handler menu = Play.Menu(("unlockLevel", 2));
        Engine.Run(1);
        Assert.True(menu.loadingScreenObject.activeSelf);
        Assert.True(menu.loading_Slider.GetComponent<Image>().fillAmount > 0.5f);
        Engine.Run(3.1f);
        Assert.False(menu.loadingScreenObject.activeSelf);
        Assert.Contains("banner shown", Play.Output);
        AudioSource music = SoundManager_Script._instance.musicSource;
        Assert.True(music.isPlaying && music.loop);
        Assert.Same(SoundManager_Script._instance.mmSound, music.clip);
        Assert.Equal(menu.privacyLinks[0], menu.currentPrivacyLink);
        Assert.Same(menu.privacyImages[0], menu.privacyButton.GetComponent<Image>().sprite);
        Assert.All(menu.aboutUsDialoug_InteractiveButtons, button => Assert.False(button.activeSelf));
        Assert.True(menu.RemoveAdsButton.activeSelf);
        // Cards are indexed from 0, so with unlockLevel 2, cards 0 and 1 are open and card 2 is
        // the first locked one.
        Assert.False(Play.Lock(menu, 1).activeSelf);
        Assert.True(Play.Lock(menu, 2).activeSelf);
    }

    [Fact]
    public void RemovedAdsHideTheButtonAndEveryAdButTheRewardedVideo()
    {
        // With RemoveAds saved as 1, the test drives every ad path: a level pick, Escape on the
        // main menu, and a rewarded video.
        Menus_Script_Handler menu = Play.Menu(("RemoveAds", 1));
        Assert.False(menu.RemoveAdsButton.activeSelf);
        menu.PlayLevel(3);
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        menu.showRewardedAd();
        // An unset unlockLevel reads as 0, so 1 shows the rewarded video still ran and opened one
        // card.
        Assert.Equal(1, PlayerPrefs.GetInt("unlockLevel"));
        Assert.DoesNotContain("banner shown", Play.Output);
        Assert.DoesNotContain("interstitial shown", Play.Output);
        Assert.DoesNotContain("exit ad shown", Play.Output);
    }

    [Fact]
    public void ScreensFollowTheirButtonsAndEscape()
    {
        // Screen order is main menu, then outfit, then levels; each back button steps one screen
        // toward the main menu.
        Menus_Script_Handler menu = Play.Menu();
        menu.playButton();
        Assert.False(menu.main_menu_screen.activeSelf);
        Assert.True(menu.Dress_selection.activeSelf);
        menu.Select_Dress_btn_default();
        Assert.True(menu.level_selection.activeSelf && menu.inLevelSelection);
        Assert.False(menu.Dress_selection.activeSelf);
        menu.backButton_levels();
        Assert.True(menu.Dress_selection.activeSelf);
        Assert.False(menu.level_selection.activeSelf || menu.inLevelSelection);
        menu.backButton_dress();
        Assert.True(menu.main_menu_screen.activeSelf);
        Assert.False(menu.Dress_selection.activeSelf);

        menu.playButton();
        menu.Select_Dress_btn_default();
        // A key press is only handled on the next Engine.Frame, so each PressKey is followed by a
        // frame. The first Escape leaves the levels screen; only the second, on the main menu,
        // shows the exit ad.
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.True(menu.main_menu_screen.activeSelf);
        Assert.False(menu.level_selection.activeSelf);
        Assert.DoesNotContain("exit ad shown", Play.Output);
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Contains("exit ad shown", Play.Output);
    }

    [Fact]
    public void AboutUsAndSettingsOpenAndClose()
    {
        Menus_Script_Handler menu = Play.Menu();
        // The two dialogs are independent; opening one leaves the other as it is.
        menu.aboutUsDialoug(true);
        menu.settingsDialoug(true);
        Assert.True(menu.aboutUs_Dialoug.activeSelf && menu.settings_Dialoug.activeSelf);
        menu.aboutUsDialoug(false);
        menu.settingsDialoug(false);
        Assert.False(menu.aboutUs_Dialoug.activeSelf || menu.settings_Dialoug.activeSelf);
    }

    [Fact]
    public void EachQualityButtonSetsItsLevelAndLightsOnlyItself()
    {
        Menus_Script_Handler menu = Play.Menu();
        // Options 1 to 3 map to quality levels 1, 3 and 5. For example, option 2 gives levels[1] =
        // 3, antiAliasing 0, and only the medium button's ON sprite.
        int[] levels = { 1, 3, 5 };
        for (int option = 1; option <= 3; option++)
        {
            menu.changeQuality_Settings(option);
            Assert.Equal(levels[option - 1], QualitySettings.GetQualityLevel());
            Assert.Equal(0, QualitySettings.vSyncCount);
            Assert.Equal(option == 3 ? 1 : 0, QualitySettings.antiAliasing);
            Assert.Same(option == 1 ? menu.lowButton_ON : menu.lowButton_OFF, menu.lowButton.sprite);
            Assert.Same(option == 2 ? menu.mediumButton_ON : menu.mediumButton_OFF, menu.mediumButton.sprite);
            Assert.Same(option == 3 ? menu.highButton_ON : menu.highButton_OFF, menu.highButton.sprite);
        }
    }

    [Fact]
    public void MovedSlidersAreAppliedSavedAndRestoredAtTheNextStart()
    {
        Menus_Script_Handler menu = Play.Menu();
        // With no saved volume, the slider starts at 1.
        Assert.Equal(1f, menu.volumeSilder_ref.value);
        menu.volumeSilder_ref.value = 0.4f;
        menu.musicSilder_ref.value = 0.2f;
        // Slider changes are only applied and saved after a frame runs.
        Engine.Frame();
        Assert.Equal(0.4f, AudioListener.volume);
        Assert.Equal(0.2f, SoundManager_Script._instance.musicSource.volume);
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("savedVolume"));
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("savedMusicVolume"));

        // A second Play.Menu stands for the next start. The saved values must come back both on
        // the sliders and on the live audio.
        menu = Play.Menu(("savedVolume", 0.3f), ("savedMusicVolume", 0.6f));
        Assert.Equal(0.3f, menu.volumeSilder_ref.value);
        Assert.Equal(0.3f, AudioListener.volume);
        Assert.Equal(0.6f, menu.musicSilder_ref.value);
        Assert.Equal(0.6f, SoundManager_Script._instance.musicSource.volume);
    }

    [Fact]
    public void OutsideLinksOpen()
    {
        Menus_Script_Handler menu = Play.Menu();
        menu.privacyButton_Click();
        menu.rateUSButton();
        menu.moreAppsButton();
        menu.visitFacebook();
        menu.visitYoutube();
        menu.visitTwitter();
        menu.visitGooglePlus();
        ConsoliAds ads = ConsoliAds.Instance;
        // The trailing newline makes each match a whole OpenURL line, not just a prefix of a
        // longer URL.
        foreach (string url in new[] { menu.privacyLinks[0], ads.rateUsURL, ads.moreFunURL, menu.fb_Link, menu.youTube_Link, menu.twitterLink, menu.gPlus_Link })
        {
            Assert.Contains("OpenURL " + url + "\n", Play.Output);
        }
    }

    [Fact]
    public void LevelScreenOpensCardsBelowTheSavedCountAndHidesUnlockButtonsOnceAllAre()
    {
        // There are 8 cards. With unlockLevel 3, cards 0 to 2 are open and clickable, and cards 3
        // to 7 are locked and not interactable.
        Menus_Script_Handler menu = Play.Menu(("unlockLevel", 3));
        menu.Select_Dress_btn_default();
        for (int card = 0; card < 8; card++)
        {
            Assert.Equal(card >= 3, Play.Lock(menu, card).activeSelf);
            Assert.Equal(card < 3, Play.Child(menu.levelParent, card).GetComponent<Button>().interactable);
        }
        Assert.True(menu.unlockAllButton.activeSelf && menu.rewardedAdsButton.activeSelf);

        // Once unlockLevel reaches 8, every card is open and both unlock buttons are hidden.
        menu = Play.Menu(("unlockLevel", 8));
        menu.Select_Dress_btn_default();
        Assert.False(menu.unlockAllButton.activeSelf || menu.rewardedAdsButton.activeSelf);
    }

    [Fact]
    public void AnUnlockedCardLoadsItsLevelALockedOneNothingWithAnAdOnOddPicks()
    {
        Menus_Script_Handler menu = Play.Menu(("unlockLevel", 2));
        // The loading screen is waited out first, so its state after a pick reflects only that
        // pick.
        Engine.Run(4.1f);
        // Card 5 is locked at unlockLevel 2, so nothing loads and scene 1 stays active.
        menu.PlayLevel(5);
        Engine.Frame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.False(menu.loadingScreenObject.activeSelf);
        menu.PlayLevel(1);
        Assert.True(menu.loadingScreenObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Selected_level"));
        // Play.Menu resets levelAd to 0, so this count reflects the picks made in this test alone.
        Assert.Equal(1, Play.Count("interstitial shown for scene 5"));
        Engine.Frame();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);

        // A fresh session is started here. Tutorial_show(1) alone loads scene 2 and records
        // Tutorials as 1.
        Play.Menu().Tutorial_show(1);
        Engine.Frame();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorials"));
    }

    [Fact]
    public void RewardedVideoOpensOneMoreCardAndTheLastHidesTheUnlockButtons()
    {
        // With unlockLevel 7, only the last card (index 7) is still locked.
        Menus_Script_Handler menu = Play.Menu(("unlockLevel", 7));
        menu.Select_Dress_btn_default();
        Assert.True(Play.Lock(menu, 7).activeSelf && menu.rewardedAdsButton.activeSelf);
        menu.showRewardedAd();
        Assert.Equal(8, PlayerPrefs.GetInt("unlockLevel"));
        Assert.False(Play.Lock(menu, 7).activeSelf);
        Assert.False(menu.unlockAllButton.activeSelf || menu.rewardedAdsButton.activeSelf);
        // This output line shows that a rewarded video is loaded again after one is shown.
        Assert.Contains("rewarded video loaded for scene 4", Play.Output);
    }

    [Fact]
    public void PurchasesOnTheUnpaidStoreFailAndRestoreNothing()
    {
        // Play.Menu sets the store to unpaid, so both purchases are cancelled and the restore
        // saves nothing.
        Menus_Script_Handler menu = Play.Menu();
        menu.Select_Dress_btn_default();
        menu.unlockAllButtonPressed();
        menu.RemoveAdsButtonPressed();
        menu.RestoreButtonClick();
        Assert.Equal(0, PlayerPrefs.GetInt("unlockLevel"));
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
        Assert.True(menu.RemoveAdsButton.activeSelf && Play.Lock(menu, 0).activeSelf);
        Assert.Contains("Unlock All(Levels) InApp Canceled", Play.Output);
        Assert.Contains("Remove Ads InApp Canceled", Play.Output);
    }

    [Fact]
    public void PaidPurchasesUnlockAllLevelsRemoveAdsAndAreRestored()
    {
        Menus_Script_Handler menu = Play.Menu();
        // SetPaid must come after Play.Menu, because Play.Menu sets it back to false.
        StoreBilling.SetPaid(true);
        menu.Select_Dress_btn_default();
        menu.unlockAllButtonPressed();
        Assert.Equal(8, PlayerPrefs.GetInt("unlockLevel"));
        Assert.False(Play.Lock(menu, 7).activeSelf || menu.unlockAllButton.activeSelf);
        menu.RemoveAdsButtonPressed();
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
        Assert.False(menu.RemoveAdsButton.activeSelf);
        Assert.Contains("banner hidden", Play.Output);

        // DeleteAll clears the saved results of the purchases, so the values checked afterward can
        // only have come from the restore.
        PlayerPrefs.DeleteAll();
        menu.RestoreButtonClick();
        Assert.Equal(8, PlayerPrefs.GetInt("unlockLevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
    }

    [Fact]
    public void NextAfterTheLastLevelReturnsToTheOutfitScreen()
    {
        // Play.Level opens all 8 cards, marks the intro as seen and plays level 7, the last one.
        // Pressing Next from there goes back to the outfit screen, not the main menu.
        Play.Level(7).next_button_pressed();
        Engine.Frame();
        Menus_Script_Handler menu = Play.Find<Menus_Script_Handler>();
        Assert.True(menu.Dress_selection.activeSelf);
        Assert.False(menu.main_menu_screen.activeSelf);
        Assert.Equal("", PlayerPrefs.GetString("Coming_From_GP"));
    }
}
