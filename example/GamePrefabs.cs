// What the play scenes (P001, GuideScene) share, in place of the project's prefab and scene files: the prefabs src/
// loads by path (discs, start blocks, fractured discs, score labels, trails, sphere skins) and the scene parts both
// scenes hold (camera, ball, background, HUD), each with just the named children and components src/ looks up.
// Art (drops, clouds, materials, meshes) is left to Resources' blank placeholders.
using UnityEngine;

public static class GamePrefabs
{
    public const int UiLayer = 5, BounceLayer = 11;

    public static void Register()
    {
        foreach (CubeTemplate cube in CubeTemplate.Dic().Values)
        {
            StandIn.RegisterAsset("Entities/Item/Prefab/" + cube.prefab, Disc(cube.key, StandIn.NewPrefab(cube.prefab), true));
            GameObject fractured = StandIn.NewPrefab(cube.key + "_Fractured");
            fractured.AddComponent<FracturedObject>();
            StandIn.RegisterAsset("UI/Prefab/Fractured/" + cube.key + "_Fractured", fractured);
            Trail(cube.trail2);
        }
        // StartBlockNN goes with Background_00N, whose first disc is Cube(4N-3).
        for (int n = 1; n <= 6; n++)
        {
            GameObject block = StandIn.NewPrefab(string.Format("StartBlock{0:D2}", n));
            Disc(string.Format("Cube{0:D3}", 4 * n - 3), Child(block, "Cube_First", Vector3.zero), false);
            StandIn.RegisterAsset("UI/Prefab/Cube/" + block.name, block);
        }
        foreach (string name in new[] { "AddScore", "ScoreEffect", "New Record" })
        {
            GameObject label = StandIn.NewPrefab(name);
            label.AddComponent<UILabel>().depth = 20;
            StandIn.RegisterAsset("UI/Prefab/Label/" + name, label);
        }
        for (int i = 1; i <= 4; i++)
        {
            Trail("trail" + i);
            GameObject skin = StandIn.NewPrefab(string.Format("Sphere_{0:D2}", i));
            skin.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = skin.name };
            skin.AddComponent<MeshRenderer>();
            StandIn.RegisterAsset("Entities/Character/Prefab/" + skin.name, skin);
        }
    }

    public static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    // A disc: 8 x 1 x 1 box (the columns are 10 units apart, so a dive mostly finds one below) with CubeScript and its
    // middle zone "<key>_Check" (a 2-wide trigger) as a child.
    static GameObject Disc(string key, GameObject go, bool autoDelete)
    {
        BoxCollider middle = Child(go, key + "_Check", Vector3.zero).AddComponent<BoxCollider>();
        middle.isTrigger = true;
        middle.size = new Vector3(2f, 1f, 1f);
        go.AddComponent<MeshFilter>();
        go.AddComponent<MeshRenderer>();
        go.AddComponent<BoxCollider>().size = new Vector3(8f, 1f, 1f);
        CubeScript cube = go.AddComponent<CubeScript>();
        cube.CubeKey = key;
        cube.isAutoDelete = autoDelete;
        return go;
    }

    static void Trail(string name)
    {
        GameObject trail = StandIn.NewPrefab(name);
        trail.AddComponent<TrailRenderer>();
        StandIn.RegisterAsset("UI/Prefab/Trail/" + name, trail);
    }

    // The play field (without "GameState" and its first state, see AddState): main camera, "BackGround",
    // "BounceEffect" (layer 11), "Art" (discs and effects go under it) holding "Sphere" (SphereMove, FollowSphere) resting
    // at (-0.5, 17, -2) - a new round puts it 10 units above the start disc at the origin, 2 units nearer the camera
    // than the discs so only a dive (a tap) reaches them - and the UI (see BuildHud, BuildButtons). Returns "UI Root".
    public static GameObject BuildPlayField()
    {
        var camGo = new GameObject("Main Camera") { tag = "MainCamera" };
        camGo.transform.position = new Vector3(0f, 12f, -40f);
        Camera cam = camGo.AddComponent<Camera>();
        cam.cullingMask = ~(1 << UiLayer);
        var bg = new GameObject("BackGround");
        bg.transform.position = new Vector3(0f, 12f, 30f);
        bg.AddComponent<MeshFilter>();
        bg.AddComponent<MeshRenderer>();
        var bounce = new GameObject("BounceEffect") { layer = BounceLayer };
        bounce.transform.position = new Vector3(0f, 12f, 0f);
        var sphere = Child(new GameObject("Art"), "Sphere", Vector3.zero);
        sphere.transform.position = new Vector3(-0.5f, 17f, -2f);
        sphere.AddComponent<MeshFilter>();
        sphere.AddComponent<MeshRenderer>();
        sphere.AddComponent<SphereCollider>();
        Rigidbody body = sphere.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
        sphere.AddComponent<SphereMove>();
        sphere.AddComponent<FollowSphere>();
        GameObject root = BuildHud();
        BuildButtons(root);
        SetUiLayer(root);
        return root;
    }

    // "GameState" with the scene's first state on its child "state" (PUtils.setGameState replaces that child).
    public static T AddState<T>() where T : StateBase
    {
        return Child(new GameObject("GameState"), "state", Vector3.zero).AddComponent<T>();
    }

    // A label widget (its text may be a StringsTemplate key's text).
    public static UILabel Label(GameObject parent, string name, Vector3 localPosition, string text, int depth = 10)
    {
        UILabel label = Child(parent, name, localPosition).AddComponent<UILabel>();
        label.text = text;
        label.depth = depth;
        return label;
    }

    // A touchable sprite: UISprite with a box collider of its size and an NGUIEventDelegate.
    public static UISprite Touchable(GameObject parent, string name, Vector3 localPosition, int width, int height, int depth = 10)
    {
        UISprite sprite = Child(parent, name, localPosition).AddComponent<UISprite>();
        sprite.width = width;
        sprite.height = height;
        sprite.depth = depth;
        sprite.gameObject.AddComponent<BoxCollider>().size = new Vector3(width, height, 0f);
        sprite.gameObject.AddComponent<NGUIEventDelegate>();
        return sprite;
    }

    public static string Text(string key) => StringsTemplate.Tem(key).text;

    // The UI both play scenes hold: "UI Root" with its camera (UI layer only), the full-screen TouchEvent area behind
    // everything, under "Screen_Top" the "Score" and "Best" labels, "GameLevel" (level, target height, progress bar,
    // height tip) and the effect anchors "ComboEffect", "ScoreEffect", "New Record"; "Target" (TargetScript) on the
    // right edge; "taptodrop" in the 3D world. SetUiLayer(root) puts what a scene adds under it on the UI layer.
    static GameObject BuildHud()
    {
        GameObject root = NguiRoot.Build();
        root.GetComponentInChildren<Camera>().cullingMask = 1 << UiLayer;
        Transform top = root.transform.Find("Screen_Top");
        top.localPosition = new Vector3(0f, 568f, 0f);
        GameObject topGo = top.gameObject;

        GameObject touch = Child(root, "TouchEvent", Vector3.zero);
        touch.AddComponent<UIWidget>().depth = 0;
        touch.AddComponent<BoxCollider>().size = new Vector3(2000f, 2000f, 0f);
        touch.AddComponent<NGUIEventDelegate>();
        touch.AddComponent<TouchEvent>();

        Label(topGo, "Score", new Vector3(0f, -190f, 0f), "0");
        Label(topGo, "Best", new Vector3(0f, -250f, 0f), "");
        Child(topGo, "ComboEffect", new Vector3(0f, -320f, 0f));
        Child(topGo, "ScoreEffect", new Vector3(0f, -380f, 0f));
        Child(topGo, "New Record", new Vector3(0f, -440f, 0f));

        GameObject target = Child(root, "Target", new Vector3(300f, 0f, 0f));
        target.AddComponent<UISprite>().depth = 5;
        TargetScript targetScript = target.AddComponent<TargetScript>();

        GameObject level = Child(topGo, "GameLevel", new Vector3(0f, -80f, 0f));
        Label(level, "Label_Level", new Vector3(-230f, 0f, 0f), "");
        Label(level, "Label_Pass_Height", new Vector3(230f, 0f, 0f), "");
        Child(level, "Pass_Level_bg", new Vector3(230f, 0f, 0f)).AddComponent<UISprite>().depth = 9;
        UISprite bar = Child(level, "bar", Vector3.zero).AddComponent<UISprite>();
        bar.width = 300;
        bar.gameObject.AddComponent<UIProgressBar>();
        UIWidget layer = Child(level, "HeightTipsLayer", new Vector3(-150f, -40f, 0f)).AddComponent<UIWidget>();
        layer.width = 300;
        GameObject tip = Child(layer.gameObject, "heightTip", Vector3.zero);
        tip.AddComponent<UIButton>();
        Label(tip, "HeightTipsLabel", Vector3.zero, "");
        level.AddComponent<GameLevel>().targetScript = targetScript;

        var tap = new GameObject("taptodrop");
        tap.transform.position = new Vector3(-2000f, 0f, 0f);
        tap.AddComponent<UILabel>().text = Text("@1002");
        return root;
    }

    // "Bottm_Buttons" (ButtonEvent): the row Set, Rank, Skin (with its new-skin "Mark"), Challenge and, above it, the
    // settings Sound, Music, Vibration, Gdpr; "PauseButton" (PauseEvent); the "Pause" panel (PauseDialog) whose
    // full-screen "ResetEvent" resumes.
    static void BuildButtons(GameObject root)
    {
        GameObject row = Child(root, "Bottm_Buttons", new Vector3(0f, -450f, 0f));
        UISprite set = Touchable(row, "Set", new Vector3(-240f, 0f, 0f), 100, 100);
        Label(set.gameObject, "@1009", new Vector3(0f, -70f, 0f), "", 11);
        UISprite rank = Touchable(row, "Rank", new Vector3(-80f, 0f, 0f), 100, 100);
        UISprite skin = Touchable(row, "Skin", new Vector3(80f, 0f, 0f), 100, 100);
        Child(skin.gameObject, "Mark", new Vector3(-27.2f, -1000f, 0f)).AddComponent<UISprite>().depth = 11;
        UISprite challenge = Touchable(row, "Challenge", new Vector3(240f, 0f, 0f), 100, 100);
        UISprite sound = Touchable(row, "Sound", new Vector3(-240f, 130f, 0f), 100, 100);
        UISprite music = Touchable(row, "Music", new Vector3(-80f, 130f, 0f), 100, 100);
        UISprite vibration = Touchable(row, "Vibration", new Vector3(80f, 130f, 0f), 100, 100);
        UISprite gdpr = Touchable(row, "Gdpr", new Vector3(240f, 130f, 0f), 100, 100);
        ButtonEvent buttons = row.AddComponent<ButtonEvent>();
        buttons.ButtonSet = set;
        buttons.ButtonRank = rank;
        buttons.ButtonSkin = skin;
        buttons.ButtonChallenge = challenge;
        buttons.ButtonSound = sound;
        buttons.ButtonMusic = music;
        buttons.ButtonVibration = vibration;
        buttons.ButtonGdpr = gdpr;

        Touchable(root, "PauseButton", new Vector3(250f, 480f, 0f), 90, 90).gameObject.AddComponent<PauseEvent>();

        GameObject pause = Child(root, "Pause", Vector3.zero);
        pause.AddComponent<UIPanel>().depth = 50;
        Touchable(pause, "ResetEvent", Vector3.zero, 2000, 2000);
        Label(pause, "Paused", new Vector3(0f, 100f, 0f), "Paused", 11);
        pause.AddComponent<PauseDialog>();
    }

    public static void SetUiLayer(GameObject go)
    {
        go.layer = UiLayer;
        foreach (Transform child in go.transform) SetUiLayer(child.gameObject);
    }
}
