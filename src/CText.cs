using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 链接文字: a Text that is a link, such as the privacy policy line of the consent pages.
/// </summary>
public static class CText
{
    public const string PrivacyPolicyUrl = "https://www.example.com/privacy";

    /// <summary>
    /// Finds the Text on the object or under it; with isLink a tap on the object opens the
    /// privacy policy.
    /// </summary>
    public static Text Find(GameObject go, bool isLink)
    {
        Text text = go.GetComponentInChildren<Text>(true);
        if (isLink)
        {
            Button button = go.GetComponent<Button>();
            if (!button)
            {
                button = go.AddComponent<Button>();
            }
            button.onClick.AddListener(() => Application.OpenURL(PrivacyPolicyUrl));
        }
        return text;
    }
}
