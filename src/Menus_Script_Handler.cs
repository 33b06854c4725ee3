/*
 * Runs the main menu scene: the loading screen, the main menu, the dress and level selection
 * screens, the about and settings dialogs, the store-specific privacy link, ads and in-app
 * purchases. Awake chooses the privacy link and sprite from the store flags and collects the level
 * cards from levelParent's children. Start starts the music and the loading screen, binds the
 * volume sliders and hides lock overlays. Level progress is shared through the PlayerPrefs key
 * "unlockLevel", the count of open cards from the first one. The rewarded-ad callback and the
 * unlock-all purchase write it, and levelCheck reads it. Awake must fill level before any code
 * that indexes it runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
/// <summary>
/// The class passes itself as the IGSSInAppPurchases argument to purchase and restore calls.
/// PurchaseSuccessful and PurchaseFailed compare the ID they receive against SKUS[0] (remove ads)
/// and SKUS[1] (unlock all).
/// </summary>
public class Menus_Script_Handler : MonoBehaviour , IGSSInAppPurchases
{

    [Header("######### Main Menu Screen Stuff #########")]
    public GameObject PlayButton, loadingScreenObject, main_menu_screen, level_selection;                                                // Play Button, Loading,Main Menu and level selection screen objects
    public GameObject unlockAllButton, RemoveAdsButton, restore, rewardedAdsButton,privacyButton,inAppSheet;                                                                               // Main Menu Buttons Objects
    [Header("######### About Us Screen Stuff #########")]
    public GameObject aboutUs_Dialoug,aboutUsButton,Dress_selection;                                                                                                                          // About us Button and Screen Assignment
    public string aboutUs_text;
    public Text aboutUs_Text_UI;                                                                                                                                          // About Us String and Text Assignment
    public GameObject[] aboutUsDialoug_InteractiveButtons;                                                                                                              // Social Media Buttons Status Assignment
    [Header("######### Settings Screen Stuff #########")]
    public GameObject settings_Dialoug;
    public Image lowButton, mediumButton, highButton;                                                                                                                   // Settings Screen  and Buttons Assignments
    public Sprite lowButton_ON,mediumButton_ON,highButton_ON;                                                                                                           // ON and OFF (Light Up) Sprites Assignment
    public Sprite lowButton_OFF, mediumButton_OFF, highButton_OFF;
    public string fb_Link, youTube_Link, gPlus_Link,twitterLink;                                                                                                       // Social Media Links
    [Header("######### Level Selection Screen Stuff #########")]
    [Header("-- No need to assign automatically assigned from Levels Parent --")]
    [SerializeField]
    GameObject[] level;
    public GameObject levelParent;                                                                                                                                      // Level(s) Parent Object
    /// <summary>
    /// Holds the count that levelCheck last read, while currentUnlockValue holds the count that
    /// unlockLevelCards read.
    /// </summary>
    public int playerPrefUnlockValue;
    [Header("######### Other Important Variables Stuff #########")]

    public  bool inLevelSelection;
    /// <summary>
    /// The store flags are tested in the order vital, pelderix, titan, whiplash, bravaren, and the
    /// first true one wins. privacyLinks and privacyImages need an entry at that store's index,
    /// from 0 for vital to 4 for bravaren. If no flag is set, currentPrivacyLink and
    /// showSocialMediaButtons keep their inspector values.
    /// </summary>
    public  bool vitalStore;
    public  bool pelderixStore, titanStore, whiplashStore,bravarenStore;
    public PELDERIXInAppPurchases pelderixInApp;
    public Slider volumeSilder_ref;                                                                                                                                    // Sound Sliders Ref
    public Slider musicSilder_ref;
    public bool showSocialMediaButtons;                                                                                                                                 // Social Media Buttons Status Variable
    public string currentPrivacyLink;
    public string[] privacyLinks;
    public Sprite[] privacyImages;
    [Header("######### CLEAR ALL DATA (EDITOR ONLY) #########")]
    public bool clearData;

    public GameObject ConsoliAdsobject;

    void Awake()
    {
        ConsoliAdsobject.SetActive(true);
        // WaitForSeconds in loadScreenDisplay and delay_Slider runs on scaled time. With a time
        // scale of 0 left from an earlier scene, the loading screen would never close.
        Time.timeScale = 1;
        if (vitalStore)
        {
            currentPrivacyLink = privacyLinks[0];
            privacyButton.GetComponent<Image>().sprite = privacyImages[0];
            showSocialMediaButtons = false;
        }
        else if (pelderixStore)
        {
            currentPrivacyLink = privacyLinks[1];
            privacyButton.GetComponent<Image>().sprite = privacyImages[1];
            showSocialMediaButtons = true;
        }
        else if (titanStore)
        {
            currentPrivacyLink = privacyLinks[2];
            privacyButton.GetComponent<Image>().sprite = privacyImages[2];
            showSocialMediaButtons = true;
        }

        else if (whiplashStore)
        {
            currentPrivacyLink = privacyLinks[3];
            privacyButton.GetComponent<Image>().sprite = privacyImages[3];
            showSocialMediaButtons = true;
        }

        else if (bravarenStore)
        {
            currentPrivacyLink = privacyLinks[4];
            privacyButton.GetComponent<Image>().sprite = privacyImages[4];
            showSocialMediaButtons = true;
        }
        // SetNativeSize resizes the button to the pixel size of the sprite just chosen, so each
        // store's image keeps its own dimensions.
        if (privacyButton.GetComponent<Image>() != null)
        {
            privacyButton.GetComponent<Image>().SetNativeSize();
        }
       
        // Only the vital branch sets this to false. The other stores keep the social buttons as
        // they are in the scene.
        if (showSocialMediaButtons == false)
        {
            for (int i = 0; i < aboutUsDialoug_InteractiveButtons.Length; i++)
            {
                aboutUsDialoug_InteractiveButtons[i].SetActive(false);
            }
        }
        // A stored RemoveAds of 1 hides the button. Any other value, including a missing key (read
        // as 0), shows it.
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 1)
        {
            RemoveAdsButton.SetActive(false);
        }
        else
        {
            RemoveAdsButton.SetActive(true);
        }
        // The card count equals levelParent's child count, and any serialized contents of level
        // are replaced.
        level = new GameObject[levelParent.transform.childCount];
        for (int i = 0; i < levelParent.transform.childCount; i++)
        {
            level[i] = levelParent.transform.GetChild(i).gameObject;
        }
    }

    void OnEnable()
    {
        // ConsoliAds raises this static event, so the handler is added here and removed in
        // OnDisable. This keeps a disabled or destroyed menu from being called and stops handlers
        // from stacking when the object is enabled again.
        ConsoliAds.onRewardedVideoAdShownEvent += rewardedAdCompleted;
    }

    void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdShownEvent -= rewardedAdCompleted;
       
    }

    public void privacyButton_Click()
    {
        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();

        Application.OpenURL(currentPrivacyLink);
        // Opening the above privacy link of the desired marketplace, checked by condition.
    }

    void Start()
    {
        SoundManager_Script._instance.playMusic_Sound(SoundManager_Script._instance.mmSound);
        StartCoroutine(loadScreenDisplay());

        // GetString returns an empty string when the key is missing, so only a stored "Yes"
        // counts. In that case the menu skips straight to dress selection and the key is removed
        // so the jump happens once.
        if (PlayerPrefs.GetString("Coming_From_GP").Equals("Yes"))     //coming from game play
        {
            playButton();
            PlayerPrefs.DeleteKey("Coming_From_GP");
            PlayerPrefs.SetInt("ChartBoastPart", 1);
        }

        showMainMenuAds();
        SoundManager_Script._instance.playMusic_Sound(SoundManager_Script._instance.mmSound);
        // The sound manager gets this scene's sliders before the saved volumes are applied. Both
        // volumes default to 1 when nothing was saved.
        SoundManager_Script._instance.volumeSilder = volumeSilder_ref;
        SoundManager_Script._instance.musicSilder = musicSilder_ref;
        SoundManager_Script._instance.set_AudioListinerVolume(PlayerPrefs.GetFloat("savedVolume", 1f));
        SoundManager_Script._instance.set_AudioListinerMusic(PlayerPrefs.GetFloat("savedMusicVolume", 1f));
        // This hides lock overlays only. It does not make the card Buttons interactable;
        // levelCheck does that when level selection opens.
        unlockLevelCards();
    }

   public void showRewardedAd()
    {

        // The level reward is not granted here. rewardedAdCompleted runs when ConsoliAds raises
        // onRewardedVideoAdShownEvent.
        ConsoliPELDERIXUtills.showRewardedVideo();


    }



    private void unlockLevelCards()
    {
         // The "unlockLevel" count is used as an exclusive bound into level[]; it is never stored
         // above level.Length.
         currentUnlockValue = PlayerPrefs.GetInt("unlockLevel", 0);
        for (int i = 0; i < currentUnlockValue; i++)
        {
            level[i].transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    private void rewardedAdCompleted()
    {

        // Each completed rewarded video opens exactly one more level card while some are locked; with
        // 10 levels and a stored 3, the count becomes 4 and levelCheck then clears the locks on
        // level[0] through level[3]. The count stops at the number of cards.
        PlayerPrefs.SetInt("unlockLevel", System.Math.Min(PlayerPrefs.GetInt("unlockLevel", 0) + 1, level.Length));
        CustomAnalytics.logDesignEvent("User Unlocked Level No: " + PlayerPrefs.GetInt("unlockLevel", 0) + " from Rewarded Ad");
        // Once every card is open, both unlock offers are hidden, because neither has anything
        // left to unlock.
        if (PlayerPrefs.GetInt("unlockLevel") >= level.Length)
        {
            unlockAllButton.SetActive(false);
            rewardedAdsButton.SetActive(false);

        }
        // levelCheck reads the count just saved, so the new card shows unlocked and clickable
        // without reopening the screen.
        levelCheck();
        ConsoliAds.Instance.LoadRewarded(4);



    }

    void showMainMenuAds()
    {
      

        // The flag lasts a single pass. A stored 1 is cleared here and set again only when
        // Coming_From_GP is still "Yes". That key is then deleted so the next call does not repeat
        // this.
        if (PlayerPrefs.GetInt("ChartBoastPart") == 1)
        {
            PlayerPrefs.SetInt("ChartBoastPart", 0);
        }

        if (PlayerPrefs.GetString("Coming_From_GP").Equals("Yes"))     //coming from game play
        {
            PlayerPrefs.DeleteKey("Coming_From_GP");
            PlayerPrefs.SetInt("ChartBoastPart", 1);
        }
    }

    IEnumerator loadScreenDisplay()
    {
        Debug.Log("Banner Call Sent Now Show Ad = Banner");
        
        // The banner is requested before the loading screen appears, so it can load while the
        // screen is up.
        ConsoliPELDERIXUtills.showBanner();
        
            loadingScreenObject.SetActive(true);

            // The loading screen stays up for a fixed four seconds; the fill bar starts with it.
        StartCoroutine(delay_Slider());
            yield return new WaitForSeconds(4);

        loadingScreenObject.SetActive(false);
        // Runs the menu ad flag handling again once the loading screen is gone.
        showMainMenuAds();
      
    }
    /// <summary>
    /// Must carry an Image component, whose fillAmount delay_Slider drives as a progress bar.
    /// </summary>
    public GameObject loading_Slider;
    public int currentUnlockValue;

    IEnumerator delay_Slider()
    {
        while (true)
        {
            // The fill rises by a tenth every 0.2 seconds, so the bar fills in roughly two
            // seconds, inside the four-second loading screen.
            loading_Slider.GetComponent<Image>().fillAmount += 0.1f;
            yield return new WaitForSeconds(0.2f);
            if(loading_Slider.GetComponent<Image>().fillAmount == 1)
            {
                // The bar is reset to empty before the coroutine ends, so the next loading screen
                // starts from zero.
                loading_Slider.GetComponent<Image>().fillAmount = 0;
                yield break;
            }
        }
    }

    void Update()
    {
        // On Android, Unity reports the back button as Escape. Outside level selection (main menu
        // and dress screen), back asks for the exit ad. Inside level selection, back returns to
        // the main menu.
        if (inLevelSelection == false)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Debug.Log("Interstitial Call Sent Now Show Ad = AppExit Interstitial");
              
                ConsoliPELDERIXUtills.showExitAd();
            }
        }

        else if (inLevelSelection == true)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                backButton();
            }
        }
    }

    public void aboutUsDialoug(bool show)
    {

        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();

        // A true value opens the dialog and false closes it. The click sound plays in both cases.
        if (show == true)
        {
            aboutUs_Dialoug.SetActive(true);


        }

        else if (show == false)
        {
            aboutUs_Dialoug.SetActive(false);

        }


    }

    public void settingsDialoug(bool show)
    {

        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();

        // Opens or closes the settings dialog in the same way as aboutUsDialoug.
        if (show == true)
        {
            settings_Dialoug.SetActive(true);
        }

        else if (show == false)
        {
            settings_Dialoug.SetActive(false);
        }
    }
    public void Select_Dress_btn()
    {
        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();


        // Only closes the dress panel. Unlike Select_Dress_btn_default, it opens no other screen
        // and leaves inLevelSelection unchanged.
        Dress_selection.SetActive(false);
        
    }
    public void Select_Dress_btn_default()
    {
        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();


        Dress_selection.SetActive(false);
        level_selection.SetActive(true);
        // The flag is set before the screen is initialised, so Escape from this point on goes to
        // backButton rather than the exit ad.
        inLevelSelection = true;
        level_selection_initaliztion();
    }
    public void backButton_dress()
    {

        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();

        main_menu_screen.SetActive(true);

        Dress_selection.SetActive(false);
    }

    public void backButton_levels()
    {
        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();
        // Returns from level selection to the dress screen and clears inLevelSelection, so Escape
        // once more triggers the exit ad.
        Dress_selection.SetActive(true);
        level_selection.SetActive(false);
        inLevelSelection = false;

    }

    public void rateUSButton()
    {
        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();

      CustomAnalytics.logDesignEvent("User Rated from Main Menu Button");
        // Opens the rate-us address that ConsoliAds provides, after logging the analytics event.
        Application.OpenURL(ConsoliAds.Instance.RateUsURL());





    }

    public void moreAppsButton()
    {
        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();

        CustomAnalytics.logDesignEvent("User Rated from Main Menu Button");

        Application.OpenURL(ConsoliAds.Instance.MoreFunURL());


    }


    public void visitFacebook()
    {
        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();

        Application.OpenURL(fb_Link);

    }
    public void visitYoutube()
    {
        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();

        Application.OpenURL(youTube_Link);

    }
    public void visitTwitter()
    {
        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();

        Application.OpenURL(twitterLink);

    }

    public void visitGooglePlus()
    {

        Application.OpenURL(gPlus_Link);

    }

    public void playButton()
    {

        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();

        // Play goes from the main menu to dress selection. inLevelSelection stays false until a
        // dress choice opens the level screen.
        main_menu_screen.SetActive(false);
        Dress_selection.SetActive(true);

        


    }


    public void changeQuality_Settings(int quality)
    {
        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();

        // Button 1 selects quality index 1, button 2 selects index 3 and button 3 selects index 5
        // in the project's quality list. Passing false skips the expensive changes SetQualityLevel
        // would otherwise apply. V-sync is turned off in every case, and the matching button
        // sprite is lit. Any other value changes nothing.
        switch (quality)
        {
            case 1:
                QualitySettings.SetQualityLevel(1, false);
                QualitySettings.vSyncCount = 0;
                QualitySettings.antiAliasing = 0;
                lowButton.sprite = lowButton_ON;
                mediumButton.sprite = mediumButton_OFF;
                highButton.sprite = highButton_OFF;
                break;

            case 2:
                QualitySettings.SetQualityLevel(3, false);
                QualitySettings.vSyncCount = 0;
                QualitySettings.antiAliasing = 0;
                lowButton.sprite = lowButton_OFF;
                mediumButton.sprite = mediumButton_ON;
                highButton.sprite = highButton_OFF;
                break;

            case 3:
                QualitySettings.SetQualityLevel(5, false);
                QualitySettings.vSyncCount = 0;
                QualitySettings.antiAliasing = 1;
                lowButton.sprite = lowButton_OFF;
                mediumButton.sprite = mediumButton_OFF;
                highButton.sprite = highButton_ON;
                break;

        }

    }

    public void RestoreButtonClick()
    {
        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();

        // Starts a restore with this menu as the purchase listener.
        PELDERIXInAppPurchases.restorePurchases(this);
    }


    public void level_selection_initaliztion()
    {

        Time.timeScale = 1;

        // A missing key reads as 0, so the offers stay visible until every card is unlocked.
        if (PlayerPrefs.GetInt("unlockLevel") >= level.Length)
        {
            unlockAllButton.SetActive(false);
            rewardedAdsButton.SetActive(false);

        }
        CustomAnalytics.logDesignEvent("Showing Level Selection Screen");
        levelCheck();
        

    }

    public static Menus_Script_Handler msh = null;
    
    // Updating the LevelStatus 
    public void levelCheck()
    {

        // Opens the first playerPrefUnlockValue cards by hiding each lock overlay and enabling its
        // Button. For example, a stored 3 opens level[0] to level[2]. Cards past the count keep
        // their scene state.
        playerPrefUnlockValue = PlayerPrefs.GetInt("unlockLevel", 0);
        print("playerPrefUnlockValue is " + playerPrefUnlockValue);

        for (int i = 0; i < playerPrefUnlockValue; i++)
        {
            level[i].transform.GetChild(0).gameObject.SetActive(false);

            level[i].transform.GetComponent<Button>().interactable = true;
        }
    }

    //Level Loading.
   public static int levelAd;

    public void PlayLevel(int levelNumber)
    {
        // Tutorials is written before the lock check, so it changes even when the chosen card is
        // locked.
        PlayerPrefs.SetInt("Tutorials", levelNumber);
        // Every press counts, locked cards included, and odd counts show the ad. So the 1st, 3rd
        // and 5th presses show one, and the 2nd and 4th do not.
        levelAd++;
        if(levelAd % 2 == 1)
        {
            ConsoliPELDERIXUtills.showAd(5);
        }


        // An inactive overlay means the card is unlocked. Only then are the loading screen shown,
        // the chosen level saved and scene 2 in the build settings loaded.
        if (level[levelNumber].transform.GetChild(0).gameObject.activeSelf == false)
        {
            if (SoundManager_Script._instance != null)
                SoundManager_Script._instance.buttonClickSound();

            loadingScreenObject.SetActive(true);

            PlayerPrefs.SetInt("Selected_level", levelNumber);
            SceneManager.LoadScene(2);

        }
    }
    /// <summary>
    /// Loads the same gameplay scene as PlayLevel but writes only Tutorials, so Selected_level
    /// keeps its last stored value.
    /// </summary>
    public void Tutorial_show(int Tutorials)
    {

        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();

       

        loadingScreenObject.SetActive(true);
        
        PlayerPrefs.SetInt("Tutorials", Tutorials);
        SceneManager.LoadScene(2);
    }
    //Go back to main menu from level screen.
    public void backButton()
    {
        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();

        // Shows the main menu and hides level selection, so Escape goes back to the exit ad.
        main_menu_screen.SetActive(true);
        level_selection.SetActive(false);
        inLevelSelection = false;

        showMainMenuAds();
        
    }
    public void unlockAllButtonPressed()
    {
        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();

         // pelderixInApp.SKUS needs at least two entries: index 1 is unlock all and index 0 is
         // remove ads.
         handlerIAPItem(pelderixInApp.SKUS[1].ID);
    }

    public void RemoveAdsButtonPressed()
    {
        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();

        handlerIAPItem(pelderixInApp.SKUS[0].ID);


    }

    public void handlerIAPItem(string id)
    {
        PELDERIXInAppPurchases.PurchaseItem(id, this);
    }

    public void PurchaseFailed(string Id)
    {
        // The two checks are separate. An ID that matches neither SKU logs nothing.
        if (pelderixInApp.SKUS[0].ID.Equals(Id))
        {
            Debug.Log("######################## Remove Ads InApp Canceled ###########################");
        }
        if (pelderixInApp.SKUS[1].ID.Equals(Id))
        {
            Debug.Log("######################## Unlock All(Levels) InApp Canceled ###########################");
        }
    }

    public void PurchaseSuccessful(string Id)
    {
        if (Id.Equals(pelderixInApp.SKUS[0].ID))
        {
            CustomAnalytics.logDesignEvent("Remove Ads In Apps Purchased Successfully");
            // Ad removal is passed to ConsoliPELDERIXUtills, and the button is hidden at once for
            // this session.
            ConsoliPELDERIXUtills.removeAds();
            RemoveAdsButton.SetActive(false);
        }
        if (Id.Equals(pelderixInApp.SKUS[1].ID))
        {


            // Writing the card count marks every level open. level_selection_initaliztion then
            // hides both unlock offers and clears every lock, even if the level screen is not
            // showing.
            PlayerPrefs.SetInt("unlockLevel", level.Length);
            level_selection_initaliztion();

        }

    }
}
