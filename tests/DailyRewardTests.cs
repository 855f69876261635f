/*
 * Checks the daily reward bookkeeping that DataMaster keeps in PlayerPrefs, and the claim on the
 * reward panel. Quitting stores the current time and the gap carried so far. The next launch adds
 * the hours since that time to the gap and raises OnClaimReward when the total is large enough.
 */
using System;
using UnityEngine;
using Xunit;

public class DailyRewardTests : SceneTest
{
    [Fact]
    public void FirstLaunchRaisesClaimRewardAfterOneSecondAndQuitSavesTheTime()
    {
        int claimed = 0;
        DataMaster.OnClaimReward += () => claimed++;
        Make("DataMaster").AddComponent<DataMaster>();
        // The claim comes one second after start, not at 0.96 s.
        Host.Run(0.96f);
        Assert.Equal(0, claimed);
        Host.Run(0.04f);
        Assert.Equal(1, claimed);

        Host.Quit();
        Assert.True(TimeSpan.Parse(PlayerPrefs.GetString("differnce")) < TimeSpan.FromMinutes(1));
        Assert.True(DateTime.Now - DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("sysString"))) < TimeSpan.FromMinutes(1));
    }

    [Theory]
    [InlineData(23, false)]
    [InlineData(24, true)]
    public void NextLaunchAddsTheGapAndClaimsOnceADayIsReached(int hoursAway, bool claims)
    {
        PlayerPrefs.SetInt(MyPlayerPrefs.playingForTheFirstTime, 1);
        // 23 hours plus the stored 30 minutes gives 23.5, so there is no claim and the gap stays
        // 23.5; 24 hours gives 24.5, which claims once and resets the gap to 0.
        PlayerPrefs.SetString("sysString", DateTime.Now.AddHours(-hoursAway).ToBinary().ToString());
        PlayerPrefs.SetString("differnce", TimeSpan.FromMinutes(30).ToString());
        int claimed = 0;
        DataMaster.OnClaimReward += () => claimed++;
        Make("DataMaster").AddComponent<DataMaster>();
        Host.Run(2f);
        // The scene is loaded again in the same session.
        Make("DataMaster").AddComponent<DataMaster>();
        Host.Run(2f);

        // The second DataMaster in the session neither claims again nor adds the gap a second
        // time.
        Assert.Equal(claims ? 1 : 0, claimed);
        Assert.Equal(claims, Log.Contains("ConsoliAds LogScreen: Game Daily Reward Claimed \n"));
        Assert.Equal(claims ? 0 : hoursAway + 0.5, Math.Round(GameConstants.difference.TotalHours, 2));
    }

    [Fact]
    public void ClaimAwardAddsFiftyCoinsAndHidesThePanel()
    {
        Program.Sound(Make("Scene"));
        GameObject panel = Make("Panel");
        DailyAwardHandler handler = panel.AddComponent<DailyAwardHandler>();
        handler.ClaimAwardClicked();
        handler.playStampSound();
        handler.playScrollSound();

        Assert.Equal(50, PlayerPrefs.GetInt(MyPlayerPrefs.coins));
        Assert.False(panel.activeSelf);
        Assert.Contains("PlayOneShot claimRewardSound\nAudioSource SoundManager: PlayOneShot stampSound\nAudioSource SoundManager: PlayOneShot scrollSound", Log);
    }
}
