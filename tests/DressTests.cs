/*
 * Exercises the outfit screen: each test opens it through Outfits with chosen saved preferences,
 * calls the screen's button methods and checks the eight padlocks, the preview and gameplay
 * materials, the shown buttons and the PlayerPrefs keys written. Tops s1 to s4 map to padlocks 0
 * to 3 and bottoms b1 to b4 to padlocks 4 to 7, so s2 is padlock 1 and b3 is padlock 6. Purchases
 * go through the StoreBilling stub, which only succeeds after SetPaid(true).
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class DressTests
{
    // The outfit screen, opened with Play as the player does.
    static Dress_selection Outfits(params (string key, object value)[] saved)
    {
        Play.Menu(saved).playButton();
        Engine.Frame();
        return Play.Find<Dress_selection>();
    }

    [Fact]
    public void LocksOnEnableFollowFirstTimeKeysSavedUnlocksAndUnlockAll()
    {
        // Without dressSelectionFT the visit counts as the first. The saved s2 is overwritten with
        // 0, b4 is written as 0 (not the -1 fallback, so the key now exists) and every padlock
        // stays on.
        Dress_selection dress = Outfits(("s2", 1));
        Assert.Equal(1, PlayerPrefs.GetInt("dressSelectionFT"));
        Assert.Equal(0, PlayerPrefs.GetInt("s2", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("b4", -1));
        Assert.All(dress.All_locks, padlock => Assert.True(padlock.activeSelf));

        // On a later visit only the saved unlocks open: s2 clears padlock 1 and b3 clears padlock
        // 6, and the other six stay locked.
        dress = Outfits(("dressSelectionFT", 1), ("s2", 1), ("b3", 1));
        for (int i = 0; i < 8; i++)
        {
            Assert.Equal(i != 1 && i != 6, dress.All_locks[i].activeSelf);
        }

        dress = Outfits(("dressSelectionFT", 1), ("unlockDresses", 1));
        Assert.All(dress.All_locks, padlock => Assert.False(padlock.activeSelf));
    }

    [Fact]
    public void PreviewChangesOnlyTheDummyAndDefaultsDressBoth()
    {
        Dress_selection dress = Outfits();
        Assert.True(dress.Select_default.activeSelf);
        // The menu methods take 1-based numbers: top 2 shows Tops[1] and bottom 3 shows
        // bottoms[2], on the preview materials only.
        dress.setTopsMenu(2);
        dress.setBottomsMenu(3);
        Assert.Same(dress.Tops[1], dress.Dummy_Top.mainTexture);
        Assert.Same(dress.bottoms[2], dress.Dummy_bottom.mainTexture);
        Assert.Null(dress.Top_GP.mainTexture);
        Assert.Null(dress.Bottom_GP.mainTexture);
        Assert.True(dress.watch_vid_btn.activeSelf);
        Assert.False(dress.Select.activeSelf || dress.Select_default.activeSelf);

        dress.select_defaultTop();
        dress.select_defaultBottom();
        foreach (Material material in new[] { dress.Dummy_Top, dress.Dummy_bottom, dress.Top_GP, dress.Bottom_GP })
        {
            Assert.Same(dress.Default_text, material.mainTexture);
        }
        Assert.True(dress.Select_default.activeSelf);
        Assert.False(dress.watch_vid_btn.activeSelf);
    }

    [Fact]
    public void ApplyingDressesGameplayAndPreview()
    {
        Dress_selection dress = Outfits();
        dress.setTopsGameplay(2);
        dress.setBottomsGameplay(1);
        Assert.Same(dress.Tops[1], dress.Top_GP.mainTexture);
        Assert.Same(dress.Tops[1], dress.Dummy_Top.mainTexture);
        Assert.Same(dress.bottoms[0], dress.Bottom_GP.mainTexture);
        Assert.Same(dress.bottoms[0], dress.Dummy_bottom.mainTexture);
        Assert.True(dress.Select.activeSelf);
        Assert.False(dress.watch_vid_btn.activeSelf);
    }

    [Fact]
    public void RewardedVideoUnlocksThePreviewedOutfitAndSavesIt()
    {
        Dress_selection dress = Outfits();
        dress.setTopsMenu(2);
        dress.setBottomsMenu(3);
        // The video unlocks what is previewed: top 2 and bottom 3 save s2 and b3 as 1 and clear
        // padlocks 1 and 6.
        dress.showRewardedAd_unlockDress();
        Assert.False(dress.All_locks[1].activeSelf || dress.All_locks[6].activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("s2"));
        Assert.Equal(1, PlayerPrefs.GetInt("b3"));
        Assert.True(dress.Select.activeSelf);

        dress = Outfits();
        dress.setBottomsMenu(4);
        dress.showRewardedAd_unlockDress();
        Assert.False(dress.All_locks[7].activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("b4"));
    }

    [Fact]
    public void RewardedVideoWithEveryLevelCardOpenStillUnlocksTheTop()
    {
        // With unlockLevel at 8 the reward still saves s3 and clears padlock 2. unlockLevel stays
        // 8, padlock 3 stays locked and, with no bottom previewed, no bottom key turns 1.
        Dress_selection dress = Outfits(("unlockLevel", 8));
        dress.setTopsMenu(3);
        dress.showRewardedAd_unlockDress();
        Assert.False(dress.All_locks[2].activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("s3"));
        Assert.Equal(8, PlayerPrefs.GetInt("unlockLevel"));
        Assert.True(dress.All_locks[3].activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("b0"));
    }

    [Fact]
    public void BuyingAllOutfitsOnlyUnlocksOnAPaidStore()
    {
        Dress_selection dress = Outfits();
        // On the default unpaid store the purchase is cancelled and logged, so padlock 0 stays on
        // and unlockDresses stays 0.
        dress.unlockAllButtonDresses();
        Assert.True(dress.All_locks[0].activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("unlockDresses"));
        Assert.Contains("UnlockAllDresses) InApp Canceled", Play.Output);

        StoreBilling.SetPaid(true);
        dress.unlockAllButtonDresses();
        Assert.All(dress.All_locks, padlock => Assert.False(padlock.activeSelf));
        Assert.Equal(1, PlayerPrefs.GetInt("unlockDresses"));
    }
}
