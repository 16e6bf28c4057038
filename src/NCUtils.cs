/*
 * Shares an image with text through WJUtils.SharePhoto, appending url to text after a space when
 * url is given.
 */
using UnityEngine;
using System.Runtime.InteropServices;


public class NCUtils : MonoBehaviour
{

    [DllImport("__Internal")]
    private static extern void _shareMore(string text, string url, string imagePath);

    public static void ShareMore(string text = null, string url = null, string imagePath = null)
    {
		WJUtils.SharePhoto(imagePath, url == null ? text : text + " " + url, "YOUR_FACEBOOK_APP_ID");
    }

}
