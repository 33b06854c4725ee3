/*
 * Lets the player pick and preview top and bottom dress textures, unlock them, and apply them to
 * gameplay materials. The menu methods only change the preview materials and remember the chosen
 * ids in Set_Tid and Set_Bid; the gameplay methods set both the preview and the gameplay
 * materials. A finished rewarded video unlocks the remembered ids, and a successful purchase of
 * the product at SKUS[2] unlocks everything. Unlocks are saved in PlayerPrefs as keys s1–s4 and
 * b1–b4 plus unlockDresses, and OnEnable reads them back to hide the matching lock objects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class Dress_selection : MonoBehaviour, IGSSInAppPurchases
{
    /// <summary>
    /// Indexed from zero, while callers pass ids from one, so id 1 selects Tops[0].
    /// </summary>
    public Texture[] Tops;
    public Texture[] bottoms;

    public Texture Default_text;
    /// <summary>
    /// The Dummy_ materials show the preview; Top_GP and Bottom_GP are the ones changed only by the
    /// gameplay and default methods.
    /// </summary>
    public Material Dummy_Top;
    public Material Dummy_bottom;

    public Material Top_GP;
    public Material Bottom_GP;
    public GameObject Unlock_all_dresses;
    public GameObject Select;

    public GameObject watch_vid_btn;
    public GameObject Select_default;

    /// <summary>
    /// Tops use entries 0–3 (keys s1–s4) and bottoms use 4–7 (keys b1–b4), so at least eight
    /// entries are needed.
    /// </summary>
    public GameObject[] All_locks;
    public PELDERIXInAppPurchases pelderixInApp;

    /// <summary>
    /// Assigned in Start, so it stays null until this component has started once.
    /// </summary>
    public static Dress_selection dsh;
    /// <summary>
    /// Ids of the last previewed top and bottom, read by rewardedAdCompleted; 0 means none has been
    /// previewed yet.
    /// </summary>
    public int Set_Tid, Set_Bid;
    public int DressPrefUnlockValue;
    // Use this for initialization

    void Start()
    {
        Select_default.SetActive(true);
        dsh = this;
    }

    void OnEnable()
    {
        // On first run, writes every unlock key as 0 so that later reads find a stored value.
        if (PlayerPrefs.GetInt("dressSelectionFT", 0) == 0)
        {
            PlayerPrefs.SetInt("dressSelectionFT", 1);
            PlayerPrefs.SetInt("unlockDresses", 0);
            PlayerPrefs.SetInt("s1", 0);
            PlayerPrefs.SetInt("s2", 0);
            PlayerPrefs.SetInt("s3", 0);
            PlayerPrefs.SetInt("s4", 0);
            PlayerPrefs.SetInt("b1", 0);
            PlayerPrefs.SetInt("b2", 0);
            PlayerPrefs.SetInt("b3", 0);
            PlayerPrefs.SetInt("b4", 0);
        }

        // For i from 1 to 4, key s{i} maps to lock i-1 and b{i} to lock i+3, so b2 hides
        // All_locks[5].
        for (int i = 1; i < 5; i++)
        {
            string s = "s" + i;
            if (PlayerPrefs.GetInt(s, 0) == 1)
            {
                All_locks[i - 1].SetActive(false);
            }
            s = "b" + i;
            if (PlayerPrefs.GetInt(s, 0) == 1)
            {
                All_locks[i + 3].SetActive(false);
            }
        }
        Alldresscheck();
        // Paired with the removal in OnDisable, so ad rewards reach this object only while it is
        // enabled.
        ConsoliAds.onRewardedVideoAdShownEvent += rewardedAdCompleted;
    }

    void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdShownEvent -= rewardedAdCompleted;
    }

    //Unlock all dresses 
    public void Alldresscheck()
    {
        // Re-applies a saved unlock-all purchase, which PurchaseSuccessful stores as unlockDresses
        // = 1.
        if (PlayerPrefs.GetInt("unlockDresses", 0) == 1)
        {
            for (int i = 0; i < All_locks.Length; i++)
            {
                All_locks[i].SetActive(false);
            }
        }

    }

    // Select deafult top
    public void select_defaultTop()
    {
        Select_default.SetActive(true);
        Top_GP.mainTexture = Default_text;
        Dummy_Top.mainTexture = Default_text;
        watch_vid_btn.SetActive(false);
        Select.SetActive(false);
    }
    // Select deafult bottom
    public void select_defaultBottom()
    {
        Select_default.SetActive(true);
        Dummy_bottom.mainTexture = Default_text;
        Bottom_GP.mainTexture = Default_text;
        watch_vid_btn.SetActive(false);
        Select.SetActive(false);
    }

    //TOP-MENU
    public void setTopsMenu(int T_id)
    {
        // Preview only: the gameplay material keeps its texture, and watch_vid_btn is offered to
        // unlock this id.
        Select_default.SetActive(false);
        Dummy_Top.mainTexture = Tops[T_id - 1];
        Set_Tid = T_id;
        Select.SetActive(false);
        watch_vid_btn.SetActive(true);
        Select_default.SetActive(false);
    }

    //BOTTOM -MENU
    public void setBottomsMenu(int B_id)
    {
        Select_default.SetActive(false);
        Dummy_bottom.mainTexture = bottoms[B_id - 1];
        Set_Bid = B_id;
        Select.SetActive(false);
        watch_vid_btn.SetActive(true);

    }

    //TOP -GP
    public void setTopsGameplay(int T_id)
    {
        // Applies the choice to both materials and offers Select instead of the video button.
        Select_default.SetActive(false);
        Top_GP.mainTexture = Tops[T_id - 1];
        Dummy_Top.mainTexture = Tops[T_id - 1];
        Select.SetActive(true);
        watch_vid_btn.SetActive(false);
    }

    //BOTTOM -GP
    public void setBottomsGameplay(int B_id)
    {
        Select_default.SetActive(false);
        Dummy_bottom.mainTexture = bottoms[B_id - 1];
        Bottom_GP.mainTexture = bottoms[B_id - 1];
        Select.SetActive(true);
        watch_vid_btn.SetActive(false);
    }

    private void rewardedAdCompleted()
    {
        // Set_Tid is still 0 when no top has been previewed. Then only the bottom is unlocked and
        // saved.
        if (Set_Tid == 0)
        {
            // With Set_Bid 2, this saves b2 = 1 and hides All_locks[5]; if Set_Bid is still 0, the
            // key becomes b0 and the index 3.
            PlayerPrefs.SetInt("b" + Set_Bid, 1);
            All_locks[Set_Bid + 3].SetActive(false);
            Select.SetActive(true);
            Select_default.SetActive(false);
            watch_vid_btn.SetActive(false);
            // Asks for another rewarded video to be loaded after this one has been used.
            ConsoliAds.Instance.LoadRewarded(4);
        }
        else
        {
            // Saves the previewed top and, when one was previewed, the bottom, so one video unlocks
            // the pair.
            PlayerPrefs.SetInt("s" + Set_Tid, 1);
            All_locks[Set_Tid - 1].SetActive(false);
            if (Set_Bid != 0)
            {
                PlayerPrefs.SetInt("b" + Set_Bid, 1);
                All_locks[Set_Bid + 3].SetActive(false);
            }

            Select.SetActive(true);
            Select_default.SetActive(false);
            watch_vid_btn.SetActive(false);

            ConsoliAds.Instance.LoadRewarded(4);
        }
    }

    public void showRewardedAd_unlockDress()
    {
        ConsoliPELDERIXUtills.showRewardedVideo();
    }

    public void PurchaseFailed(string Id)
    {
        // Only failures for the unlock-all product at SKUS[2] are logged; other ids are ignored.
        if (pelderixInApp.SKUS[2].ID.Equals(Id))
        {
            Debug.Log("######################## UnlockAllDresses) InApp Canceled ###########################");
        }
    }

    public void PurchaseSuccessful(string Id)
    {
        // Saves the flag that Alldresscheck reads on later enables, and hides all locks straight
        // away.
        if (Id.Equals(pelderixInApp.SKUS[2].ID))
        {
            PlayerPrefs.SetInt("unlockDresses", 1);
            foreach (GameObject g in All_locks)
            {
                g.SetActive(false);
            }
        }
    }
    // Unlock All Dresses
    public void unlockAllButtonDresses()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        // The purchase result comes back through PurchaseSuccessful or PurchaseFailed, because
        // this object is passed as the listener.
        handlerIAPItem(pelderixInApp.SKUS[2].ID);
    }

    public void handlerIAPItem(string id)
    {
        PELDERIXInAppPurchases.PurchaseItem(id, this);
    }
}
