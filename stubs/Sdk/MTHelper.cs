// Stands in for the studio's analytics bridge (MT SDK with AppsFlyer and Facebook events): it sends
// nothing, it logs each event it would send and keeps it in Sent. AppsFlyer events stop once
// AppsFlyerEventHelper.stopTracking was called.
using System.Collections.Generic;
using UnityEngine;

public static class MTHelper
{
    public enum ADS_FAILED
    {
        None,
        UserCancel
    }

    /// <summary>
    /// The events logged, oldest first, as "name" or "name: values" (AppsFlyer and Facebook
    /// events as "AF+FB: name" or "FB: name").
    /// </summary>
    public static readonly List<string> Sent = new List<string>();

    public static void Init(string appId, string appKey)
    {
        Debug.Log("MTHelper.Init " + appId);
    }

    public static void Track(string name, int value)
    {
        Log(name + ": " + value);
    }

    public static void Track(string name, object[] values)
    {
        Log(name + ": " + string.Join(", ", values));
    }

    public static void TrackAppsflyerAndFacebook(string name)
    {
        Log((AppsFlyerEventHelper.IsTrackingStopped ? "FB: " : "AF+FB: ") + name);
    }

    public static void TrackADS(int action, int adsType, ADS_FAILED failed)
    {
        Log("ads: " + action + ", " + adsType + ", " + failed);
    }

    private static void Log(string evt)
    {
        Sent.Add(evt);
        Debug.Log("MTHelper " + evt);
    }
}
