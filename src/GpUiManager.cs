/*
 * Runs the in-game HUD: it turns UI button presses into static events that other objects subscribe
 * to, and it drains the timer and stamina bars each frame. It also shows or hides control groups
 * by level type and opens the complete, fail, pause and rate-us dialogues. The isGamePaused flag
 * gates all per-frame bar changes. It starts true, so nothing drains until ShowControls clears it.
 * GameConstants.levelFailed and levelComplete are reset on enable and make sure only the first
 * end-of-level outcome runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GpUiManager : MonoBehaviour
{
   
    public delegate void FlyPressed();
    public static event FlyPressed OnFlyPressed; 

    public delegate void RobotTransfrom();
    public static event RobotTransfrom OnRobotTransfrom;

    public delegate void FirePressed(bool check);
    public static event FirePressed OnFirePressed;

    public delegate void EquipWeaponPressed();
    public static event EquipWeaponPressed OnEquipWeaponPressed;

    public delegate void RocketFirePressed();
    public static event RocketFirePressed OnRocketFirePressed;

    public delegate void PickUpPressed();
    public static event PickUpPressed OnPickUpPressed;

    public delegate void JoyStickManager();
    public static event JoyStickManager DisableJoyStick; 

    public delegate void StopFlying();
    public static event StopFlying StopRobotFlying;

    public delegate void PunchPressed();
    public static event PunchPressed OnPunchPressed;

    public delegate void KickPressed();
    public static event KickPressed OnKickPressed;

    public delegate void SwitchTexturePressed();
    public static event SwitchTexturePressed OnSwitchTexturePressed;

    /// <summary>
    /// Starts paused, so the timer and stamina do not move during loading or the objective dialogue
    /// until ShowControls sets this to false.
    /// </summary>
    private bool isGamePaused = true;
    private bool isShootingLevel = false;
    private bool isRescueLevel = false;
    private bool inPickingPosition = false;

    public Button rocketLauncherButton;
    public GameObject[] commonControls;
    public GameObject[] shootingControls;
    public GameObject[] rescueControls;
    public GameObject map;
    public Image healthBarFiller;
    public Image timerFiller;
    public Image staminaFiller;
    public Text StaminaText;
    public Text TimeText;
    public Text HealthText;

    public Text criminalCount;
    
    public GameObject objectiveDialogue;
    public GameObject levelCompleteDialogue;
    public GameObject pauseDialogue;
    public GameObject levelFailDialogue;
    public GameObject watchVideoToUnlock;
    public GameObject dummyLoading;

    public RectTransform joyStickPosition;
    public RectTransform joystickBase;
    public GameObject switchButton;
    public GameObject rateUsDialogue;

    private bool isFlying = false;
    public float timeDecreaseAmount = 0.0f;
    public float staminaIncreaseAmount = 0.0f;
    public float staminaDecreaseAmount = 0.0f;
    private bool once;

    void OnEnable()
    {
        // Clears the shared end-of-level flags so that ShowLevelCompleteDialogue and
        // ShowLevelFailDialogue can run again for this level.
        GameConstants.levelFailed = false;
        GameConstants.levelComplete = false;
        StartCoroutine(ShowRealLoading());
        
        if (PlayerPrefs.GetInt(MyPlayerPrefs.doubleTime, 0) == 1)
        {
            // Halving the drain rate doubles how long the timer lasts. For example, 0.01 per
            // second becomes 0.005, so a full bar empties in 200 seconds instead of 100.
            timeDecreaseAmount /= 2;
        }

        if (PlayerPrefs.GetInt(MyPlayerPrefs.doubleStamina, 0) == 1)
        {
            staminaDecreaseAmount /= 2;
        }

    }

    IEnumerator ShowRealLoading ()
    {
        this.ShowLoading();
        SoundManager.instance.SetGp(false);
        dummyLoading.SetActive(true);
        // WaitForSeconds uses scaled time, so this overlay stays up for seven seconds of game
        // time.
        yield return new WaitForSeconds(7.0f);
        dummyLoading.SetActive(false);

    }

    private void Update()
    {
        if (!isGamePaused)
        {
            // The fill runs from 1 down to 0, so timeDecreaseAmount is the fraction of the whole
            // bar lost per second.
            timerFiller.fillAmount -= timeDecreaseAmount * Time.deltaTime;

            // The cast to int truncates, so a fill of 0.456 shows as "45%".
            TimeText.text = ((int)(timerFiller.fillAmount * 100)).ToString() + "%";

            if (timerFiller.fillAmount <= 0.0f)
            {
                this.timerFiller.fillAmount = 0.0f;
                // Setting the pause flag stops further draining, so the fail dialogue is requested
                // from this branch only once.
                isGamePaused = true;
                ShowLevelFailDialogue();
            }
        }

        if (!isFlying && !isGamePaused)
        {
            // Snapping to 1 near the top keeps the fill from overshooting.
            if (staminaFiller.fillAmount >= 0.99f)
            {
                this.staminaFiller.fillAmount = 1.0f;
            }
            else
            {
                staminaFiller.fillAmount += staminaIncreaseAmount * Time.deltaTime;

            }
            StaminaText.text = ((int)(staminaFiller.fillAmount * 100)).ToString() + "%";
              

        }
        
        if (isFlying && !isGamePaused)
        {
            // Stamina only drains while SetFlying(true) is in effect. At zero, flying is cleared
            // here and StopRobotFlying asks subscribers to end the flight.
            staminaFiller.fillAmount -= staminaDecreaseAmount * Time.deltaTime;
            StaminaText.text = ((int)(staminaFiller.fillAmount * 100)).ToString() + "%";


            if (staminaFiller.fillAmount <= 0.0f)
            {
                staminaFiller.fillAmount = 0.0f;
                isFlying = false;
                if(StopRobotFlying != null)
                {
                    StopRobotFlying();
                }
            }
        }
    }

    public void setRocketLauncherButton(bool check)
    {
        // Passing true also resets the sound manager's rocket sound flag, so the next rocket can
        // play its sound again.
        rocketLauncherButton.interactable = check;
        if(check == true)
        {
            SoundManager.instance.playRocketSoundOnce = false;
        }
    }

    public void SwitchToHeroPressed()
    {
        if (OnRobotTransfrom != null)
        {
            OnRobotTransfrom();
        }
        // The switch button is hidden after the transform event fires, so it cannot be pressed a
        // second time until SetSwitchButton(true).
        SetSwitchButton(false);
    }

    public void flyButtonPressed()
    {
        if (OnFlyPressed != null)
        {
            OnFlyPressed();
        }
    }

    public void KickButtonPressed()
    {
        if(OnKickPressed != null)
        {
            OnKickPressed();
        }
    }

    public void SwitchToTexturePressed()
    {
        if(OnSwitchTexturePressed != null)
        {
            OnSwitchTexturePressed();
        }
    }

    public void PunchButtonPressed()
    {
        if (OnPunchPressed != null)
        {
            OnPunchPressed();
        }
    }

    public void fireButtonPressed(bool check)
    {
        if (OnFirePressed != null)
        {
            OnFirePressed(check);
        }
    }

    public void equipWeaponButtonPressed()
    {
        if (OnEquipWeaponPressed != null)
        {
            OnEquipWeaponPressed();
        }
    }

    public void rocketFireButtonPressed()
    {
        if (OnRocketFirePressed != null)
        {
            OnRocketFirePressed();
        }
    }

    public void pickUpButtonPressed()
    {
        if (OnPickUpPressed != null)
        {
            OnPickUpPressed();

        }
        // rescueControls[0] is the pick-up control: ManagePickUp shows it, and it is hidden again
        // once pressed.
        rescueControls[0].SetActive(false);
    }

    public void SetLevelType(int type)
    {
        // A type of 1 marks a shooting level and 2 a rescue level; any other value leaves both
        // false. Nothing in this class sets these flags back to false.
        if(type == 1)
        {
            isShootingLevel = true;
        }
        else if(type == 2)
        {
            isRescueLevel = true;
        }
    }

    public void ShowControls(GameObject dialogueReference)
    {
        SoundManager.instance.SetGp(true);
        // The argument may be null. When present, the dialogue that called this is closed before
        // play resumes.
        if (dialogueReference)
            dialogueReference.SetActive(false);

        isGamePaused = false;
        for(int counter = 0; counter < commonControls.Length; counter++)
        {
            commonControls[counter].SetActive(true);
        }

        if(isShootingLevel)
        {
            for (int counter = 0; counter < shootingControls.Length; counter++)
            {
                shootingControls[counter].SetActive(true);
            }

        }
        if (isRescueLevel)
        {
            for (int counter = 0; counter < rescueControls.Length; counter++)
            {
                rescueControls[counter].SetActive(true);
            }
            // Outside picking position the pick-up control stays hidden even though the rest of
            // the rescue group is shown.
            if (!inPickingPosition)
            {
                rescueControls[0].SetActive(false);
            }
        }
        map.SetActive(true);
    }

    public void HideControls()
    {
        isGamePaused = true;
        SoundManager.instance.SetGp(false);
        for (int counter = 0; counter < commonControls.Length; counter++)
        {
            commonControls[counter].SetActive(false);
        }

        if (isShootingLevel)
        {
            for (int counter = 0; counter < shootingControls.Length; counter++)
            {
                shootingControls[counter].SetActive(false);
            }

        }
        if (isRescueLevel)
        {
            for (int counter = 0; counter < rescueControls.Length; counter++)
            {
                rescueControls[counter].SetActive(false);
            }
        }

        map.SetActive(false);
    }

    public void ShowObjectiveDialogue(string objectiveText)
    {
        objectiveDialogue.SetActive(true);
        objectiveDialogue.GetComponent<ObjectiveDialogueHandler>().SetObjectiveText(objectiveText);
    }

    /// <summary>
    /// Requires at least three commonControls and one rescueControls entry. The first common
    /// control must carry a SimpleJoystick.
    /// </summary>
    public void ManagePickUp()
    {
        this.inPickingPosition = true;
        commonControls[0].SetActive(false);
        commonControls[1].SetActive(false);
        commonControls[2].SetActive(false);
        // Releasing the joystick after hiding it makes sure a held stick is not left pushing the
        // hero. The base is then snapped back to its rest position.
        commonControls[0].GetComponent<CnControls.SimpleJoystick>().OnPointerUp();

        rescueControls[0].SetActive(true);
        joystickBase.position = joyStickPosition.position;
        if(DisableJoyStick != null)
        {
            
            DisableJoyStick();
        }
        // Picking someone up also ends any flight, through the same event the stamina drain uses.
        if (StopRobotFlying != null)
        {
            StopRobotFlying();
        }

    }

    public void HasPickedUp()
    {
        this.inPickingPosition = false;
        commonControls[0].SetActive(true);
        commonControls[1].SetActive(true);
        commonControls[2].SetActive(true);
    }



    public void ShowLevelCompleteDialogue()
    {
        if (!GameConstants.levelFailed && !GameConstants.levelComplete)
        {
            GameConstants.levelComplete = true;
            
            // The next level unlocks only when the current level is the furthest one unlocked and
            // is not the last. For example, with LevelsUnlocked 3, current level 3 and 12 levels
            // in total, LevelsUnlocked becomes 4.
            if (PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0) == GameConstants.currentLevel && GameConstants.currentLevel != GameConstants.TotalLevels)
            {
                PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, GameConstants.currentLevel + 1);
            }
            SoundManager.instance.levelCompleted = true;
            // Level 0 keeps its controls. For other levels, ManagePickUp is reused to stop the
            // joystick and flight, and then the pick-up control it just showed is hidden again.
            if (GameConstants.currentLevel != 0)
            {
                HideControls();
                ManagePickUp();
                rescueControls[0].SetActive(false);
            }
            SoundManager.instance.PlayLevelCompleteSound();
            string LevelNumber = GameConstants.currentLevel.ToString();
            // Achievements are tied to completing levels 0, 2, 5, 8 and 11.
            if (GameConstants.currentLevel == 0)
            {
                Debug.Log("tutorial achievement unlocked");
                GooglePlayCenterWrapper.unlockAchievement(GameConstants.tutorialAchievement);
            }
            else if (GameConstants.currentLevel == 2)
            {
                Debug.Log("achievement 1 unlocked");
                GooglePlayCenterWrapper.unlockAchievement(GameConstants.achievement1);
            }
            else if (GameConstants.currentLevel == 5)
            {
                Debug.Log("achievement 2 unlocked");
                GooglePlayCenterWrapper.unlockAchievement(GameConstants.achievement2);
            }
            else if (GameConstants.currentLevel == 8)
            {
                Debug.Log("achievement 3 unlocked");
                GooglePlayCenterWrapper.unlockAchievement(GameConstants.achievement3);
            }
            else if (GameConstants.currentLevel == 11)
            {
                Debug.Log("achievement 4 unlocked");
                GooglePlayCenterWrapper.unlockAchievement(GameConstants.achievement4);
            }
            ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + "Level " + LevelNumber + " Completed.");
            levelCompleteDialogue.SetActive(true);
            // The ad and the rate-us check each run one second after the dialogue opens. Each
            // completion also adds 50 coins to the stored total.
            StartCoroutine(CallAd(2));
            StartCoroutine(rateUs());
            PlayerPrefs.SetInt(MyPlayerPrefs.coins, PlayerPrefs.GetInt(MyPlayerPrefs.coins,0) + 50);
        }
    }

    IEnumerator rateUs()
    {
        yield return new WaitForSeconds(1.0f);
        
        ShowRateUsDialogue();

    }

    IEnumerator CallAd(int adNumber)
    {
     
        yield return new WaitForSeconds(1.0f);
        ConsoliGSSUtills.showAd(adNumber);

    }

    public void UpdateEnemyBar(string enemiesKilledSoFar)
    {
        this.criminalCount.text = enemiesKilledSoFar;
    }

    


    /// <summary>
    /// healthLeft is used directly as the bar fill, so callers pass health already scaled to 0 to
    /// 1.
    /// </summary>
    public void UpdateHealthBar(float healthLeft)
    {

        SoundManager.instance.PlayAttackSound();
        if (healthLeft <= 0.0f)
        {
            healthLeft = 0.0f;
            SoundManager.instance.PlayHumanDeathSound();
            // Invoke looks the method up by name, so renaming ShowLevelFailDialogue breaks this
            // call. The three-second delay leaves time for the death sound first.
            Invoke("ShowLevelFailDialogue", 3.0f);
        }
        else
        {
            SoundManager.instance.PlayHitSound();
        }
        healthBarFiller.fillAmount = healthLeft;
        this.HealthText.text = ((int)(healthBarFiller.fillAmount * 100)).ToString() + "%";
    }

    public void ShowLoading()
    {
        SoundManager.instance.SetGp(false);
    }

    public void ShowLevelFailDialogue()
    {
        // This guard matches the one in ShowLevelCompleteDialogue, so whichever outcome comes
        // first wins and the other is ignored.
        if (!GameConstants.levelFailed && !GameConstants.levelComplete)
        {
            GameConstants.levelFailed = true;
            SoundManager.instance.playerDied = true;
            SoundManager.instance.levelCompleted = true;
            this.HideControls();
            this.ManagePickUp();
            rescueControls[0].SetActive(false);
            SoundManager.instance.PlayLevelFailSound();
            string LevelNumber = GameConstants.currentLevel.ToString();
            ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + "Level "+LevelNumber+" Failed.");
          
            // The count lives in GameConstants rather than in this component. Every second
            // failure, for example when it goes from 1 to 2, offers the video unlock if this level
            // is the furthest unlocked and not the last.
            GameConstants.levelFailCount++;
            //...................UnLock next level by watching video ad.................
            if (GameConstants.levelFailCount % 2 == 0 && PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0) == GameConstants.currentLevel && GameConstants.currentLevel != GameConstants.TotalLevels)
            {
                watchVideoToUnlock.SetActive(true);
            }
            levelFailDialogue.SetActive(true);
            StartCoroutine(CallAd(2));
        }
    }

    public void SetGamePaused(bool check)
    {
        this.isGamePaused = check;
    }

    public void SetFlying(bool check)
    {
        this.isFlying = check;
    }

    public void ShowPauseDialogue()
    {
        // Time scale drops almost to zero instead of exactly zero, and the timer and stamina are
        // also stopped through the pause flag.
        Time.timeScale = 0.00001f;
        isGamePaused = true;
        pauseDialogue.SetActive(true);
        ConsoliGSSUtills.showAd(3);
    }

    public void SetSwitchButton(bool val)
    {
        switchButton.SetActive(val);
    }

    /// <summary>
    /// Shows the prompt only when RateUs is 0 and the stored count is a multiple of 4. The count
    /// starts at 1 and is read before it goes up, so the fourth, eighth and every later fourth
    /// completion match.
    /// </summary>
    private void ShowRateUsDialogue()
    {
        if(PlayerPrefs.GetInt("RateUs",0) == 0)
        {
            if(PlayerPrefs.GetInt("RateLevelComplete",1)%4 == 0)
            {
                rateUsDialogue.SetActive(true);
            }
        }
        PlayerPrefs.SetInt("RateLevelComplete", PlayerPrefs.GetInt("RateLevelComplete",1)+1);
    }
}
