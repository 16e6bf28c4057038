// The launch scene and the play scene, in place of the project's scene files: "ApplicationScene" (ApplicationScene
// with the kept AdsManager and GameManagers and its inspector values) and "P001" / "P001_Ipad" (the play field,
// GameStartState, the bonus banner), with the dialogs the play scene opens by path (UI/Prefab/Dialog/...).
using UnityEngine;
using static GamePrefabs;

public static class GameScenes
{
    public static void Register()
    {
        StandIn.RegisterScene(Registry.LaunchScene, BuildLaunch);
        StandIn.RegisterScene("P001", BuildP001);
        StandIn.RegisterScene("P001_Ipad", BuildP001);
        StandIn.RegisterAsset("UI/Prefab/Dialog/SuccessDialog", SuccessDialogPrefab());
        StandIn.RegisterAsset("UI/Prefab/Dialog/FailedDialog", FailedDialogPrefab());
        StandIn.RegisterAsset("UI/Prefab/Dialog/NewSkinUnlock", SkinDialogPrefab());
    }

    // One kept object (WJApplication keeps its own object) holding ApplicationScene, GameManagers and AdsManager. As a
    // root, GameManagers parents its disc pool to no object, so each play scene's pool goes with that scene.
    // GameManagers' values: a tap dives at 60 units/s, a hit bounces up at 40 (50 after three middle hits, 70 off a
    // bouncing disc) against a gravity of 60 units/s², while the ball moves right at 16 units/s (a disc column every
    // 0.625 s, 10 units apart).
    static void BuildLaunch()
    {
        var app = new GameObject("ApplicationScene");
        GameManagers gm = app.AddComponent<GameManagers>();
        gm.VX = 16f;
        gm.V0 = -60f;
        gm.V1 = 40f;
        gm.V2 = 50f;
        gm.V3 = 70f;
        gm.velocityDrag = -60f;
        gm.FractForce = 8f;
        gm.PauseMove = true;
        app.AddComponent<AdsManager>();
        app.AddComponent<ApplicationScene>();
    }

    // P001: the play field, "BonusLevel" (shown on bonus cards), the consent parts (MenuScenes) and GameStartState.
    static void BuildP001()
    {
        GameObject root = BuildPlayField();
        GameObject top = root.transform.Find("Screen_Top").gameObject;
        Label(top, "BonusLevel", new Vector3(-9999f, 0f, 0f), Text("@1008"));
        SetUiLayer(root);
        MenuScenes.AddGdprParts();
        AddState<GameStartState>();
    }

    // A popup root: a panel (its alpha fades) over the "Content" child that PopupBoxBase scales.
    static GameObject Popup(string name, out GameObject content)
    {
        GameObject root = StandIn.NewPrefab(name);
        content = Child(root, "Content", Vector3.zero);
        root.AddComponent<UIPanel>().depth = 100;
        return root;
    }

    // A button calling method on the dialog when clicked, with a label named after its string key.
    static void Button(GameObject parent, string name, Vector3 localPosition, MonoBehaviour dialog, string method, string key)
    {
        UISprite sprite = Touchable(parent, name, localPosition, 360, 100, 12);
        sprite.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(dialog, method));
        Label(sprite.gameObject, key, Vector3.zero, Text(key), 13);
    }

    // SuccessDialog: the "@1019" label ("Level N complete!").
    static GameObject SuccessDialogPrefab()
    {
        GameObject root = Popup("SuccessDialog", out GameObject content);
        Label(content, "@1019", new Vector3(0f, 150f, 0f), Text("@1019"), 12);
        root.AddComponent<SuccessDialog>();
        return root;
    }

    // FailedDialog: "@1010" (its text is the "N% completed" format), the revive "Button" with "@1012" and the
    // countdown sprite "Time", and the full-width "ResetEvent" ("@1011", tap to restart).
    static GameObject FailedDialogPrefab()
    {
        GameObject root = Popup("FailedDialog", out GameObject content);
        Label(content, "@1010", new Vector3(0f, 250f, 0f), Text("@1010"), 12);
        Label(content, "@1012", new Vector3(0f, 110f, 0f), Text("@1012"), 12);
        UISprite time = Child(content, "Time", new Vector3(0f, -80f, 0f)).AddComponent<UISprite>();
        time.depth = 12;
        Touchable(content, "ResetEvent", new Vector3(0f, -300f, 0f), 640, 200, 11);
        Label(content.transform.Find("ResetEvent").gameObject, "@1011", Vector3.zero, Text("@1011"), 12);
        FailedDialog dialog = root.AddComponent<FailedDialog>();
        UISprite revive = Touchable(content, "Button", new Vector3(0f, 20f, 0f), 360, 100, 12);
        revive.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(dialog, "OnClickReviveButton"));
        return root;
    }

    // NewSkinUnlock (SkinDialog): "@1016", the skin sprite "NewSkin", "@1015" (login days), "Use" and "Later"
    // buttons and the close corner "CanceltEvent".
    static GameObject SkinDialogPrefab()
    {
        GameObject root = Popup("NewSkinUnlock", out GameObject content);
        Label(content, "@1016", new Vector3(0f, 300f, 0f), Text("@1016"), 12);
        Child(content, "NewSkin", new Vector3(0f, 120f, 0f)).AddComponent<UISprite>().depth = 12;
        Label(content, "@1015", new Vector3(0f, -20f, 0f), "", 12);
        Touchable(content, "CanceltEvent", new Vector3(250f, 380f, 0f), 80, 80, 12);
        SkinDialog dialog = root.AddComponent<SkinDialog>();
        Button(content, "Use", new Vector3(0f, -160f, 0f), dialog, "OnClickSelectSkinButton", "@1017");
        Button(content, "Later", new Vector3(0f, -290f, 0f), dialog, "onClickCancelButton", "@1018");
        return root;
    }
}
