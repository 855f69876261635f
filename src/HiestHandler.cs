/*
 * On enable, plays a timed cut-scene for delayTime seconds. It shows the cut-scene camera and
 * dummy criminals with the cut-scene sound on. It then swaps in the real criminals, turns the
 * sound off and raises ShowLevelObjective so listeners can present the objective.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class HiestHandler : MonoBehaviour
{
    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;
    public GameObject cutSceneCam;
    public GameObject dummyCriminals;
    public GameObject realCriminals;

    public float delayTime;

    void OnEnable()
    {

        StartCoroutine(PoliceStationHandling());
    }

    IEnumerator PoliceStationHandling()
    {
        SetSound(true);
        realCriminals.SetActive(false);
        dummyCriminals.SetActive(true);
        cutSceneCam.SetActive(true);
        yield return new WaitForSeconds(delayTime);
        cutSceneCam.SetActive(false);
        dummyCriminals.SetActive(false);
        realCriminals.SetActive(true);
        SetSound(false);

        if (ShowLevelObjective != null)
        {
            ShowLevelObjective();
        }
    }

    void SetSound(bool check)
    {
        SoundManager.instance.SetCutScene1(check);
    }

   
}
