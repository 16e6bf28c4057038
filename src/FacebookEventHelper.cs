using UnityEngine;
using System.Collections.Generic;

public class FacebookEventHelper {

    private static IFacebookEvent sFacebookEvent = null;

    private static IFacebookEvent facebookEvent {
        get {
            if (sFacebookEvent == null) {
#if UNITY_ANDROID && !UNITY_EDITOR
                sFacebookEvent = new FacebookEventAndroidImpl();
#elif UNITY_IPHONE
                sFacebookEvent = new FacebookEventIosImpl();
#else
                sFacebookEvent = new FacebookEventStandaloneImpl();
#endif
            }

            return sFacebookEvent;
        }
    }

    public static void LogCustomEvent(string eventName, Dictionary<string, string> parameters) {

        string paramsStr = "";

        if (null != parameters) {
            foreach (var param in parameters) {
                paramsStr += string.Format("{0},{1},", param.Key, param.Value);
            }
            if (paramsStr != "") {
                paramsStr = paramsStr.Remove(paramsStr.Length - 1);
            }
        }
        facebookEvent.logCustomEvent(eventName, paramsStr);
    }

    public static void LogCustomEvent(string eventName, string key, string value) {
        Dictionary<string, string> parames = new Dictionary<string, string>(1);
        parames[key] = value;
        LogCustomEvent(eventName, parames);
    }

    public static void LogCustomEvent(string eventName) {
        LogCustomEvent(eventName, null);
    }

    public static void LogPurchaseEvent(string price, string currency) {
        facebookEvent.logPurchaseEvent(price, currency);
    }
}
