/*
 * Android backend for event logging: forwards purchase and custom events to static methods of a
 * Java bridge class.
 */
using UnityEngine;

public class FacebookEventAndroidImpl : IFacebookEvent {

    private static AndroidJavaClass sUBridgeJavaClass = null;

    private static AndroidJavaClass UBridgeJavaClass {
        get {
            // The Java class handle is created on first use, then cached and shared by all
            // instances.
            if (sUBridgeJavaClass == null) {
                sUBridgeJavaClass = new AndroidJavaClass("wj.utils.UBridge");
            }
            return sUBridgeJavaClass;
        }
    }

    public void logPurchaseEvent(string price, string currency) {
        UBridgeJavaClass.CallStatic("logFacebookPurchaseEvent", price, currency);
    }

    public void logCustomEvent(string eventName, string parameters) {
        UBridgeJavaClass.CallStatic("logFacebookEvent", eventName, parameters);
    }
}
