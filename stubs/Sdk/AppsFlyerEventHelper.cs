// Stands in for the studio's AppsFlyer bridge: stopping tracking is kept as a flag that MTHelper
// honours; nothing is sent anywhere.
using UnityEngine;

public static class AppsFlyerEventHelper
{
    public static bool IsTrackingStopped { get; private set; }

    public static void stopTracking()
    {
        IsTrackingStopped = true;
        Debug.Log("AppsFlyer: tracking stopped");
    }
}
