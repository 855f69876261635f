// Stand-ins for the ad and analytics SDK (ConsoliAds, ConsoliGSSUtills), Google Play Games
// achievements (GooglePlayCenterWrapper) and two asset-store plug-ins (bl_MiniMapItem, the minimap;
// CnControls.SimpleJoystick, the on-screen joystick). They show no ad, reach no network and unlock
// nothing: each logs what the game asked for.
using UnityEngine;

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();
    public string productName;

    public void LogScreen(string screenName)
    {
        Debug.Log("ConsoliAds LogScreen: " + screenName);
    }
}

public static class ConsoliGSSUtills
{
    public static void showAd(int placement)
    {
        Debug.Log("ConsoliGSSUtills showAd: " + placement);
    }

    public static void logScreen(string screenName)
    {
        Debug.Log("ConsoliGSSUtills logScreen: " + screenName);
    }
}

public static class GooglePlayCenterWrapper
{
    public static void unlockAchievement(string id)
    {
        Debug.Log("GooglePlayCenterWrapper unlockAchievement: " + id);
    }
}

public class bl_MiniMapItem : MonoBehaviour
{
    public void DestroyItem(bool immediate)
    {
        Debug.Log("bl_MiniMapItem " + gameObject.name + " removed from the minimap");
        Destroy(this);
    }
}

namespace CnControls
{
    public class SimpleJoystick : MonoBehaviour
    {
        public void OnPointerUp()
        {
            Debug.Log("SimpleJoystick released");
        }
    }
}
