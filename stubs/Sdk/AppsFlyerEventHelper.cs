// Stands in for the studio's AppsFlyer bridge: stopping tracking is kept as a flag that MTHelper
// honours; nothing is sent anywhere. A host that starts the app again in one process (tests) calls ResetForStandIn:
// a new process tracks again.
using UnityEngine;

public static class AppsFlyerEventHelper
{
    public static bool IsTrackingStopped { get; private set; }

    public static void stopTracking()
    {
        IsTrackingStopped = true;
        Debug.Log("AppsFlyer: tracking stopped");
    }

    public static void ResetForStandIn()
    {
        IsTrackingStopped = false;
    }
}
