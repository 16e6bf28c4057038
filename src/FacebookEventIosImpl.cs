/*
 * iOS backend that passes purchase and custom events to native functions linked into the app
 * binary.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class FacebookEventIosImpl : IFacebookEvent {

    [DllImport("__Internal")]
    private static extern void _logCustomEvent(string eventName, string parameters);

    [DllImport("__Internal")]
    private static extern void _logPurchaseEvent(string price, string currency);

    public void logPurchaseEvent(string price, string currency) {
        _logPurchaseEvent(price, currency);
    }

    public void logCustomEvent(string eventName, string parameters) {
        // An empty parameter string is sent as null, so the native side receives no parameters.
        _logCustomEvent(eventName, parameters == "" ? null : parameters);
    }
}
