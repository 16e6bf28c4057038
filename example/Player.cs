// What a player does, as the example's commands and the tests use it: touches at screen points or on named objects,
// time passing, focus and the back key; each runs the frames it takes.
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Player
{
    const int DragFrames = 5;
    // A click is followed by the time a popup takes to open or close (PopupBoxBase), so the screen shows its outcome.
    const float ClickSettle = 0.3f;

    public static Vector2 Centre => new Vector2(Screen.width / 2f, Screen.height / 2f);

    public static void Tap(Vector2 at)
    {
        StandIn.SetTouches(StandIn.MakeTouch(0, at, TouchPhase.Began));
        StandIn.Frame();
        StandIn.SetTouches(StandIn.MakeTouch(0, at, TouchPhase.Ended));
        StandIn.Frame();
    }

    public static void Drag(Vector2 from, Vector2 by)
    {
        StandIn.SetTouches(StandIn.MakeTouch(0, from, TouchPhase.Began));
        StandIn.Frame();
        Vector2 step = by / DragFrames, at = from;
        for (int i = 0; i < DragFrames; i++)
        {
            at += step;
            StandIn.SetTouches(StandIn.MakeTouch(0, at, TouchPhase.Moved));
            StandIn.Frame();
        }
        StandIn.SetTouches(StandIn.MakeTouch(0, at, TouchPhase.Ended));
        StandIn.Frame();
    }

    // The app going to the background (focus lost, then paused) or coming back (resumed, then focused).
    public static void Focus(bool on)
    {
        if (on) { StandIn.SendPause(false); StandIn.SendFocus(true); }
        else { StandIn.SendFocus(false); StandIn.SendPause(true); }
        StandIn.Frame();
    }

    // Where an active object named so shows on the screen, through the camera that renders its layer: the first such
    // object on the screen (a hidden panel's namesake is moved off it), else null.
    public static Vector2? ScreenPointOf(string name)
    {
        foreach (Transform t in StandIn.AllLive<Transform>())
        {
            if (t.name != name || !t.gameObject.activeInHierarchy) continue;
            Vector3? p = OnScreen(t.gameObject);
            if (p != null) return p.Value;
        }
        return null;
    }

    // UGUI objects (with a RectTransform) are placed in screen pixels by their position; others through a camera.
    static Vector3? OnScreen(GameObject go)
    {
        if (go.GetComponent<RectTransform>() != null) return Within(go.transform.position);
        Camera cam = Camera.main;
        if (cam == null || (cam.cullingMask & (1 << go.layer)) == 0)
            foreach (Camera c in Camera.allCameras)
                if ((c.cullingMask & (1 << go.layer)) != 0) { cam = c; break; }
        if (cam == null) return null;
        return Within(cam.WorldToScreenPoint(go.transform.position));
    }

    static Vector3? Within(Vector3 p)
    {
        return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height && p.z >= 0 ? p : null;
    }

    // Runs one command line; returns an error text, or null when it ran.
    public static string Run(string line)
    {
        string[] w = line.Trim().Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        Vector2? at = w.Length > 1 ? ScreenPointOf(w[1]) : null;
        float dx = 0, dy = 0;
        switch (w[0])
        {
            case "tap" when w.Length == 1: Tap(Centre); return null;
            case "click" when w.Length == 2:
                if (at == null) return "no object " + w[1];
                Tap(at.Value);
                StandIn.Frames(ClickSettle);
                return null;
            case "drag" when w.Length == 4 && Num(w[2], out dx) && Num(w[3], out dy):
                if (at == null) return "no object " + w[1];
                Drag(at.Value, new Vector2(dx, dy));
                return null;
            case "wait" when w.Length == 2 && Num(w[1], out float seconds): StandIn.Frames(seconds); return null;
            case "focus" when w.Length == 2 && (w[1] == "on" || w[1] == "off"): Focus(w[1] == "on"); return null;
            case "key" when w.Length == 2 && w[1] == "escape": StandIn.SetKeyUp(KeyCode.Escape); StandIn.Frame(); return null;
            default: return "unknown command: " + line;
        }
    }

    static bool Num(string s, out float v) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);

    // What the screen shows after a command: the scene, the game state and every visible label (NGUI UILabel, UGUI
    // Text) as "name: text".
    public static string Describe()
    {
        var sb = new StringBuilder("scene: " + SceneManager.GetActiveScene().name);
        GameObject states = GameObject.Find("GameState");
        StateBase state = states != null ? states.GetComponentInChildren<StateBase>() : null;
        if (state != null) sb.Append("\nstate: " + state.GetGameStateType());
        foreach (UILabel label in StandIn.AllLive<UILabel>())
            if (Visible(label)) sb.Append("\n" + label.name + ": " + label.text);
        foreach (UnityEngine.UI.Text text in StandIn.AllLive<UnityEngine.UI.Text>())
            if (text.isActiveAndEnabled && text.text.Length > 0 && OnScreen(text.gameObject) != null)
                sb.Append("\n" + text.name + ": " + text.text);
        return sb.ToString();
    }

    static bool Visible(UILabel label)
    {
        if (!label.enabled || !label.gameObject.activeInHierarchy || label.text.Length == 0 || label.alpha <= 0.01f) return false;
        for (Transform t = label.transform; t != null; t = t.parent)
        {
            UIPanel panel = t.GetComponent<UIPanel>();
            if (panel != null && panel.alpha <= 0.01f) return false;
        }
        return OnScreen(label.gameObject) != null;
    }
}
