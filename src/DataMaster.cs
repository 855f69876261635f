using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text;


/// <summary>
/// Accumulates play time across sessions in PlayerPrefs and raises OnClaimReward once a full day
/// has been accumulated, and also on the very first launch.
/// </summary>
public class DataMaster : MonoBehaviour
{
	public delegate void ClaimReward();
	public static event ClaimReward OnClaimReward;
    private DateTime currentDate;
    private DateTime oldDate;

    void Awake()
    {



		if(PlayerPrefs.GetInt(MyPlayerPrefs.playingForTheFirstTime,0) == 0)
		{
			PlayerPrefs.SetInt(MyPlayerPrefs.playingForTheFirstTime,1);
			StartCoroutine(ShowDailyAward());
		}


        // Records the session start and reads the saved total only once per process, so reloading a
        // scene that contains this object neither restarts the session timer nor adds the saved
        // total and the gap again, which would claim the reward again.
        if (!GameConstants.adjustTimer)
        {
            GameConstants.adjustTimer = true;
            GameConstants.gameStartTime = DateTime.Now.ToBinary();
        }
        else
        {
            return;
        }
        currentDate = System.DateTime.Now;
        // With no saved key, this defaults to now, giving a zero gap on first run.
        oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("sysString", System.DateTime.Now.ToBinary().ToString())));


        System.TimeSpan difference = currentDate.Subtract(oldDate);

        // The stored total already counts time played up to the last quit. Adding the gap since
        // that quit means time away also counts toward the day.
        TimeSpan timeDifference = TimeSpan.Parse(PlayerPrefs.GetString("differnce", difference.ToString()));



        GameConstants.difference = timeDifference;
        GameConstants.difference += difference;
        Debug.Log("Difference: " + GameConstants.difference);
		if(GameConstants.difference.Days > 0)
		{
			Debug.Log("Claim Reward");
			ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + " Daily Reward Claimed ");
			// Condition satisfies to claim reward
			GameConstants.difference -= GameConstants.difference;
			StartCoroutine(ShowDailyAward());
		}
	}

	/// <summary>
	/// Adds this session's length to the total and saves it with the quit time, so Awake can add
	/// the offline gap next launch.
	/// </summary>
	void OnApplicationQuit()
	{
        currentDate = System.DateTime.Now;
        oldDate = DateTime.FromBinary(GameConstants.gameStartTime);
        TimeSpan difference = currentDate.Subtract(oldDate);
        GameConstants.difference += difference;
        Debug.Log(GameConstants.difference);

        PlayerPrefs.SetString("sysString", System.DateTime.Now.ToBinary().ToString());
        PlayerPrefs.SetString("differnce", GameConstants.difference.ToString());
    }

    /// <summary>
    /// The one-second delay gives listeners time to subscribe in their own Awake/Start before the
    /// event fires.
    /// </summary>
    private IEnumerator ShowDailyAward()
    {
       
        yield return new WaitForSeconds(1f);
        if (OnClaimReward != null)
        {
            OnClaimReward();
        }
    }
}
