/*
 * Exercises the gameplay HUD built by the shared Hud fixture: its button handlers and their static
 * events, the loading screen, the time and stamina bars, the switching of control groups, and the
 * level complete, fail, pause and objective dialogs. Results are read from the HUD's objects, from
 * PlayerPrefs and GameConstants as shared state, and from log lines of sound, ad and achievement
 * calls.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class HudTests : SceneTest
{
    [Fact]
    public void ButtonsRaiseTheirEvents()
    {
        GpUiManager ui = Hud();
        List<string> raised = new List<string>();
        GpUiManager.OnFlyPressed += () => raised.Add("fly");
        GpUiManager.OnRobotTransfrom += () => raised.Add("hero");
        GpUiManager.OnFirePressed += check => raised.Add("fire " + check);
        GpUiManager.OnEquipWeaponPressed += () => raised.Add("equip");
        GpUiManager.OnRocketFirePressed += () => raised.Add("rocket");
        GpUiManager.OnPickUpPressed += () => raised.Add("pickup");
        GpUiManager.OnPunchPressed += () => raised.Add("punch");
        GpUiManager.OnKickPressed += () => raised.Add("kick");
        GpUiManager.OnSwitchTexturePressed += () => raised.Add("texture");
        ui.flyButtonPressed();
        ui.SwitchToHeroPressed();
        ui.fireButtonPressed(true);
        ui.equipWeaponButtonPressed();
        ui.rocketFireButtonPressed();
        ui.pickUpButtonPressed();
        ui.PunchButtonPressed();
        ui.KickButtonPressed();
        ui.SwitchToTexturePressed();

        Assert.Equal("fly hero fire True equip rocket pickup punch kick texture", string.Join(" ", raised));
        Assert.False(ui.switchButton.activeSelf);
        Assert.False(ui.rescueControls[0].activeSelf);
        // Disabling the rocket button keeps playRocketSoundOnce as it was; enabling the button
        // clears the flag.
        SoundManager.instance.playRocketSoundOnce = true;
        ui.setRocketLauncherButton(false);
        Assert.False(ui.rocketLauncherButton.interactable);
        Assert.True(SoundManager.instance.playRocketSoundOnce);
        ui.setRocketLauncherButton(true);
        Assert.True(ui.rocketLauncherButton.interactable);
        Assert.False(SoundManager.instance.playRocketSoundOnce);
    }

    [Fact]
    public void LoadingThenTimerAndStaminaDrainUntilTheFailDialog()
    {
        GpUiManager ui = Hud();
        // A refill of 0.4975 per second stays just under 1 after two seconds, so the bar reads 99%
        // there and reaches 100% a quarter second later.
        ui.staminaIncreaseAmount = 0.4975f;
        int stops = 0;
        GpUiManager.StopRobotFlying += () => stops++;
        // The loading screen is still up at 6.75 s and gone at 7 s, with the timer full.
        Host.Run(6.75f, 0.25f);
        Assert.True(ui.dummyLoading.activeSelf);
        Host.Run(0.25f, 0.25f);
        Assert.False(ui.dummyLoading.activeSelf);
        Assert.Equal(1f, ui.timerFiller.fillAmount);

        ui.ShowControls(null);
        // The timer drops 25% per second, so it shows 75% after one second. Flying empties the
        // stamina within that second, which raises StopRobotFlying once, and the stamina then
        // refills: 2 × 0.4975 = 0.995 shows as 99%, and the next quarter second passes 1, which
        // the filler holds at 1.
        ui.SetFlying(true);
        Host.Run(1f, 0.25f);
        Assert.Equal("75%", ui.TimeText.text);
        Assert.Equal("0%", ui.StaminaText.text);
        Assert.Equal(1, stops);
        Host.Run(2f, 0.25f);
        Assert.Equal("99%", ui.StaminaText.text);
        Host.Run(0.25f, 0.25f);
        Assert.Equal(1f, ui.staminaFiller.fillAmount);
        Assert.Equal("100%", ui.StaminaText.text);

        Assert.False(ui.levelFailDialogue.activeSelf);
        // After 3.25 s of play the timer is at 18.75%; it empties at 4 s, and the empty timer
        // opens the fail dialog.
        Host.Run(0.75f, 0.25f);
        Assert.Equal("0%", ui.TimeText.text);
        Assert.True(ui.levelFailDialogue.activeSelf);
    }

    [Fact]
    public void DoubleTimeAndDoubleStaminaPerksHalveTheDrains()
    {
        PlayerPrefs.SetInt(MyPlayerPrefs.doubleTime, 1);
        PlayerPrefs.SetInt(MyPlayerPrefs.doubleStamina, 1);
        GpUiManager ui = Hud();
        // With both perks, time drains 0.125 per second, half the 25% per second of the previous
        // test, and stamina drains and refills at 0.5.
        Assert.Equal(0.125f, ui.timeDecreaseAmount);
        Assert.Equal(0.5f, ui.staminaDecreaseAmount);
        Assert.Equal(0.5f, ui.staminaIncreaseAmount);
    }

    [Fact]
    public void ControlsShowHideAndPickUp()
    {
        GpUiManager ui = Hud();
        GameObject dialogue = Make("Dialogue");
        int disabled = 0, stops = 0;
        GpUiManager.DisableJoyStick += () => disabled++;
        GpUiManager.StopRobotFlying += () => stops++;
        // With level types 1 and 2 both set, ShowControls hides the dialog it is given and shows
        // the common and shooting controls and the map, but only the second rescue control.
        ui.SetLevelType(1);
        ui.SetLevelType(2);
        ui.HideControls();
        ui.ShowControls(dialogue);
        Assert.False(dialogue.activeSelf);
        Assert.True(ui.commonControls.Concat(ui.shootingControls).All(c => c.activeSelf) && ui.map.activeSelf);
        Assert.Equal(new[] { false, true }, ui.rescueControls.Select(c => c.activeSelf));

        ui.HideControls();
        Assert.False(ui.commonControls.Concat(ui.shootingControls).Concat(ui.rescueControls).Any(c => c.activeSelf) || ui.map.activeSelf);

        ui.ShowControls(null);
        // ManagePickUp leaves only the fourth common control on, releases the joystick, moves its
        // base back to joyStickPosition, and raises DisableJoyStick and StopRobotFlying once each.
        ui.ManagePickUp();
        Assert.Equal(new[] { false, false, false, true }, ui.commonControls.Select(c => c.activeSelf));
        Assert.Contains("SimpleJoystick released", Log);
        Assert.Equal(ui.joyStickPosition.position.x, ui.joystickBase.position.x);
        Assert.Equal(ui.joyStickPosition.position.y, ui.joystickBase.position.y);
        Assert.Equal(1, disabled);
        Assert.Equal(1, stops);
        // While the pick-up is pending, ShowControls shows the first rescue control; after
        // HasPickedUp restores the common controls, it no longer does.
        ui.ShowControls(null);
        Assert.True(ui.rescueControls[0].activeSelf);

        ui.HasPickedUp();
        Assert.True(ui.commonControls.All(c => c.activeSelf));
        ui.ShowControls(null);
        Assert.False(ui.rescueControls[0].activeSelf);
    }

    [Fact]
    public void LevelCompleteUnlocksRewardsAndRunsOnce()
    {
        GpUiManager ui = Hud();
        GameConstants.currentLevel = 2;
        PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, 2);
        ui.ShowControls(null);
        ui.ShowLevelCompleteDialogue();
        // The second call changes nothing: the unlocked count stays 3 and the coins stay 50.
        ui.ShowLevelCompleteDialogue();

        Assert.Equal(3, PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked));
        Assert.False(ui.map.activeSelf || ui.rescueControls[0].activeSelf);
        Assert.Contains("PlayOneShot levelCompleteSound\nachievement 1 unlocked\nGooglePlayCenterWrapper unlockAchievement: achievement_1\nConsoliAds LogScreen: GameLevel 2 Completed.\n", Log);
        Assert.True(ui.levelCompleteDialogue.activeSelf);
        Assert.Equal(50, PlayerPrefs.GetInt(MyPlayerPrefs.coins));
        Assert.DoesNotContain("showAd", Log);
        Host.Run(1f);
        Assert.Contains("ConsoliGSSUtills showAd: 2", Log);
        Assert.False(ui.rateUsDialogue.activeSelf);
        // The rate-us counter ends at 2 here and the dialog stays hidden; the next test shows the
        // dialog when the counter moves from 4 to 5.
        Assert.Equal(2, PlayerPrefs.GetInt("RateLevelComplete"));
    }

    /// <summary>
    /// Level 0 with none unlocked unlocks level 1, keeps the map shown and unlocks only the
    /// tutorial achievement; level 3, below the furthest unlocked 5, and level 12 at 12 unlock
    /// nothing, hide the map and unlock no achievement.
    /// </summary>
    [Theory]
    [InlineData(0, 0, 1, true)]
    [InlineData(3, 5, 5, false)]
    [InlineData(12, 12, 12, false)]
    public void LevelCompleteUnlocksOnlyAtTheFurthestLevelBeforeTheLast(int level, int unlocked, int unlockedAfter, bool keepsControls)
    {
        GpUiManager ui = Hud();
        GameConstants.currentLevel = level;
        PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, unlocked);
        ui.ShowControls(null);
        ui.ShowLevelCompleteDialogue();
        Assert.Equal(unlockedAfter, PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked));
        Assert.Equal(keepsControls, ui.map.activeSelf);
        Assert.Equal(level == 0, Log.Contains("unlockAchievement: achievement_tutorial"));
        Assert.DoesNotContain("unlockAchievement: achievement_", Log.Replace("achievement_tutorial", ""));
    }

    [Fact]
    public void CompleteAndFailExcludeEachOther()
    {
        GpUiManager ui = Hud();
        ui.ShowLevelFailDialogue();
        // A failed level blocks completion, so no dialog opens and no coins are added.
        ui.ShowLevelCompleteDialogue();
        Assert.False(ui.levelCompleteDialogue.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt(MyPlayerPrefs.coins));

        // The fail flag lives in GameConstants and must be cleared by hand before completion is
        // possible again.
        GameConstants.levelFailed = false;
        ui.levelFailDialogue.SetActive(false);
        ui.ShowLevelCompleteDialogue();
        ui.ShowLevelFailDialogue();
        Assert.False(ui.levelFailDialogue.activeSelf);
        // A fail after completion shows nothing and is not counted; the count of 1 comes from the
        // first fail.
        Assert.Equal(1, GameConstants.levelFailCount);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void RateUsShowsOnEveryFourthCompletionUnlessRated(int rated, bool shown)
    {
        GpUiManager ui = Hud();
        PlayerPrefs.SetInt("RateUs", rated);
        PlayerPrefs.SetInt("RateLevelComplete", 4);
        ui.ShowLevelCompleteDialogue();
        Host.Run(1f);
        Assert.Equal(shown, ui.rateUsDialogue.activeSelf);
        Assert.Equal(5, PlayerPrefs.GetInt("RateLevelComplete"));
    }

    /// <summary>
    /// A first fail does not offer the video unlock; with one earlier fail this one is the second,
    /// and it does.
    /// </summary>
    [Theory]
    [InlineData(0, false)]
    [InlineData(1, true)]
    public void LevelFailOffersTheVideoUnlockOnEverySecondFail(int earlierFails, bool offered)
    {
        GpUiManager ui = Hud();
        GameConstants.currentLevel = 3;
        GameConstants.levelFailCount = earlierFails;
        PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, 3);
        ui.ShowControls(null);
        ui.ShowLevelFailDialogue();

        Assert.Equal(offered, ui.watchVideoToUnlock.activeSelf);
        Assert.Equal(earlierFails + 1, GameConstants.levelFailCount);
        Assert.True(SoundManager.instance.playerDied && SoundManager.instance.levelCompleted);
        Assert.False(ui.map.activeSelf || ui.rescueControls[0].activeSelf);
        Assert.Contains("PlayOneShot levelFailSound\nConsoliAds LogScreen: GameLevel 3 Failed.\n", Log);
        Assert.True(ui.levelFailDialogue.activeSelf);
        Host.Run(1f);
        Assert.Contains("ConsoliGSSUtills showAd: 2", Log);
    }

    [Fact]
    public void HealthBarShowsTheValueAndOpensTheFailDialogThreeSecondsAfterZero()
    {
        GpUiManager ui = Hud();
        // A hit at half health plays the attack sound and then the hit sound; at zero the death
        // sound takes the place of the hit sound.
        ui.UpdateHealthBar(0.5f);
        Assert.Equal("50%", ui.HealthText.text);
        Assert.Equal(0.5f, ui.healthBarFiller.fillAmount);
        Assert.Contains("PlayOneShot attackSound\nAudioSource SoundManager: PlayOneShot hitSound\n", Log);

        ui.UpdateHealthBar(0f);
        Assert.Equal("0%", ui.HealthText.text);
        Assert.Contains("PlayOneShot attackSound\nAudioSource SoundManager: PlayOneShot humanDeathSound\n", Log);
        // The fail dialog opens three seconds after health reaches zero, not at 2.75 s.
        Host.Run(2.75f, 0.25f);
        Assert.False(ui.levelFailDialogue.activeSelf);
        Host.Run(0.25f, 0.25f);
        Assert.True(ui.levelFailDialogue.activeSelf);
    }

    [Fact]
    public void PauseAlmostStopsTimeAndTheClock()
    {
        GpUiManager ui = Hud();
        ui.ShowControls(null);
        ui.ShowPauseDialogue();
        Host.Run(1f);
        // With time scaled to 0.00001, a second of running leaves the timer full; pausing also
        // shows ad 3.
        Assert.Equal(0.00001f, Time.timeScale);
        Assert.Equal(1f, ui.timerFiller.fillAmount);
        Assert.True(ui.pauseDialogue.activeSelf);
        Assert.Contains("ConsoliGSSUtills showAd: 3", Log);
    }

    [Fact]
    public void ObjectiveDialogAndCriminalCountShowTheirTexts()
    {
        GpUiManager ui = Hud();
        ui.ShowObjectiveDialogue("Catch the thieves");
        ui.UpdateEnemyBar("2/5");
        Assert.True(ui.objectiveDialogue.activeSelf);
        Assert.Equal("Catch the thieves", ui.objectiveDialogue.GetComponent<ObjectiveDialogueHandler>().objectiveText.text);
        Assert.Equal("2/5", ui.criminalCount.text);
    }
}
