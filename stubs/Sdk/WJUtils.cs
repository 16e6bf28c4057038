// Stand-in for the studio's native bridge WJUtils (Unity side of its iOS/Android plugin): the object helpers do the
// real work (instantiate a prefab, find by name, parent, throttle clicks); native features (share, mail, URL, rating,
// screenshots, more games, Game Center, native actions, banner) only log what they were asked; more games are enabled
// once their data has been given.
// Other parts of WJUtils live in other files of this folder (partial class).
using System.Collections.Generic;
using UnityEngine;

public static partial class WJUtils
{
    static void Native(string call) { Debug.Log("WJUtils." + call); }

    #region object helpers
    /// <summary>Loads the prefab at the Resources path, instantiates it and puts it under parent (keeping its local
    /// position, rotation and scale, taking the parent's layer).</summary>
    public static GameObject InstantiatePrefab(string prefabPath, GameObject parent)
    {
        var go = (GameObject)Object.Instantiate(Resources.Load<GameObject>(prefabPath));
        AddChild(parent, go, true);
        return go;
    }

    /// <summary>As above, then places it at the given local position and rotation under parent.</summary>
    public static GameObject InstantiatePrefab(string prefabPath, Vector3 localPosition, Quaternion localRotation, GameObject parent)
    {
        GameObject go = InstantiatePrefab(prefabPath, parent);
        go.transform.localPosition = localPosition;
        go.transform.localRotation = localRotation;
        return go;
    }

    /// <summary>Puts child under parent keeping its local transform values; with changeLayer the child's tree takes
    /// the parent's layer. A null parent leaves the child where it is.</summary>
    public static void AddChild(GameObject parent, GameObject child, bool changeLayer)
    {
        if (parent == null) return;
        child.transform.SetParent(parent.transform, false);
        if (changeLayer) SetLayer(child.transform, parent.layer);
    }

    static void SetLayer(Transform t, int layer)
    {
        t.gameObject.layer = layer;
        for (int i = 0; i < t.childCount; i++) SetLayer(t.GetChild(i), layer);
    }

    /// <summary>The first object so named in root's tree (root included), active or not, depth first.</summary>
    public static GameObject FindGameObjectByName(GameObject root, string name)
    {
        if (root == null) return null;
        return root.name == name ? root : FindGameObjectByNameInAllChildren(root, name);
    }

    /// <summary>The first object so named among all of root's descendants, active or not, depth first.</summary>
    public static GameObject FindGameObjectByNameInAllChildren(GameObject root, string name)
    {
        if (root == null) return null;
        Transform t = root.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject found = FindGameObjectByName(t.GetChild(i).gameObject, name);
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>The T on the object so named in root's tree, or null.</summary>
    public static T FindComponent<T>(GameObject root, string name) where T : Component
    {
        GameObject go = FindGameObjectByName(root, name);
        return go == null ? null : go.GetComponent<T>();
    }

    /// <summary>Density-independent pixels to pixels; the density is the short screen side over 320 dp
    /// (2 on the 640 x 1136 screen, as on that iPhone).</summary>
    public static Vector2 Dp2Pixel(Vector2 dp)
    {
        float density = Mathf.Min(Screen.width, Screen.height) / 320f;
        return dp * density;
    }

    static readonly Dictionary<string, float> sLastClick = new Dictionary<string, float>();
    static GameObject sClickClock;   // kept object; gone after an engine reset, which forgets the clicks

    /// <summary>False if the same key was let through less than `seconds` ago (game time), else true (and noted).</summary>
    public static bool CanClick(string key, float seconds)
    {
        if (sClickClock == null)
        {
            sLastClick.Clear();
            sClickClock = new GameObject("[WJUtils]");
            Object.DontDestroyOnLoad(sClickClock);
        }
        float now = Time.time;
        if (sLastClick.TryGetValue(key, out float last) && now - last < seconds) return false;
        sLastClick[key] = now;
        return true;
    }
    #endregion

    #region native features (logged)
    static bool sAdsVisible;

    public static void ShowAds(int position) { sAdsVisible = true; Native("ShowAds(" + position + ")"); }
    public static void HideAds() { sAdsVisible = false; Native("HideAds()"); }
    public static bool IsAdsVisible() { return sAdsVisible; }

    public static void CallAction_Void(int action, string param) { Native("CallAction_Void(" + action + ", \"" + param + "\")"); }
    public static void OpenURL(string url) { Native("OpenURL(" + url + ")"); }
    public static void SendEMail(string mail) { Native("SendEMail(" + mail + ")"); }
    public static string GetThisAppVerName() { return "1.0"; }
    public static void PromptForRating(string title, string message, string url, bool force) { Native("PromptForRating(" + message + ", " + url + ")"); }
    public static void SharePhoto(string imagePath, string text, string appId) { Native("SharePhoto(" + imagePath + ", " + text + ", " + appId + ")"); }

    /// <summary>Path where the last screenshot is saved (nothing is captured here).</summary>
    public static string SaveLastScreenshot(bool withAlpha)
    {
        string path = Application.persistentDataPath + "/LastScreenshot.png";
        Native("SaveLastScreenshot(" + withAlpha + ") -> " + path);
        return path;
    }

    public static void SaveLastScreenshotToSystemAlbum(string album) { Native("SaveLastScreenshotToSystemAlbum(" + album + ")"); }
    public static bool IsMoreGameEnabled() { return sMoreGameId != null; }
    public static void ShowMoreGameDialog(string appId, string url) { Native("ShowMoreGameDialog(" + appId + ", " + url + ")"); }
    public static void GameCenterShowLeaderBoard() { Native("GameCenterShowLeaderBoard()"); }
    #endregion
}
