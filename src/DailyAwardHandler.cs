/*
 * Runs the daily award panel: claiming plays a sound, adds 50 to the saved coin total and hides
 * the panel, while the other two methods only play sounds.
 */
using UnityEngine;

public class DailyAwardHandler : MonoBehaviour {

    public void ClaimAwardClicked()
    {
        SoundManager.instance.PlayClaimRewardSound();
        PlayerPrefs.SetInt(MyPlayerPrefs.coins, PlayerPrefs.GetInt(MyPlayerPrefs.coins, 0) + 50);
        this.gameObject.SetActive(false);
    }

    public void playStampSound()
    {
        SoundManager.instance.PlayStampSound();
    }

    public void playScrollSound()
    {
        SoundManager.instance.PlayScrollSound();
    }
   

}
