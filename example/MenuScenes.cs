// The scenes around the play scene, in place of the project's scene files: "GuideScene" / "GuideScene_Ipad" (the
// tutorial: the play field with the guide's four discs, mask and tips, GuidStep1State first), "SkinScene" (the skin
// carousel), "GDPR" (the consent pages), with the prefabs they load by path (the guide's end dialog, the consent tips
// bar) and the consent parts the play and skin scenes hold (GDPRButton, GdprShowTips).
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static GamePrefabs;

public static class MenuScenes
{
    public static void Register()
    {
        StandIn.RegisterScene("GuideScene", BuildGuide);
        StandIn.RegisterScene("GuideScene_Ipad", BuildGuide);
        StandIn.RegisterScene("SkinScene", BuildSkinScene);
        StandIn.RegisterScene("GDPR", BuildGdpr);
        StandIn.RegisterAsset("UI/Prefab/Dialog/GuidDialog", GuidDialogPrefab());
        StandIn.RegisterAsset("UI/Prefab/Gdpr/gdpr_tips", GdprTipsPrefab());
    }

    // The consent parts of the play scene: "GdprShowTips" (makes the tips bar when the scene starts) and the
    // GDPR button (AddGdprButton).
    public static void AddGdprParts()
    {
        new GameObject("GdprShowTips").AddComponent<GdprShowTips>();
        AddGdprButton();
    }

    // The EventSystem UGUI buttons need and "GDPRButton" on the left, below the tips bar and clear of the NGUI
    // buttons (GDPRButton: shown while TopGdprTips.ButtonShow; a tap opens consent page 4).
    static void AddGdprButton()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        UiButton(null, "GDPRButton", new Vector2(60f, Screen.height - 260f), new Vector2(90f, 90f)).AddComponent<GDPRButton>();
    }

    // A UGUI element: placed in screen pixels by its transform, hit through its RectTransform's size.
    static GameObject UiElement(GameObject parent, string name, Vector2 screenPos, Vector2 size)
    {
        GameObject go = parent != null ? Child(parent, name, Vector3.zero) : new GameObject(name);
        go.transform.position = screenPos;
        go.AddComponent<RectTransform>().sizeDelta = size;
        return go;
    }

    static Text UiText(GameObject parent, string name, Vector2 screenPos, string text = "")
    {
        Text t = UiElement(parent, name, screenPos, new Vector2(Screen.width - 40f, 60f)).AddComponent<Text>();
        t.text = text;
        return t;
    }

    // A UGUI button: Image and Button.
    static GameObject UiButton(GameObject parent, string name, Vector2 screenPos, Vector2 size)
    {
        GameObject go = UiElement(parent, name, screenPos, size);
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        return go;
    }

    // A page button named after the Gdpr method it calls, with its "@" text.
    static void PageButton(GameObject page, Gdpr gdpr, string method, string textKey, float x, float y)
    {
        GameObject go = UiButton(page, method, new Vector2(x, y), new Vector2(260f, 90f));
        go.GetComponent<Button>().onClick.AddListener(() => gdpr.SendMessage(method));
        UiText(go, textKey, new Vector2(x, y));
    }

    // GDPR: "Gdpr" (Gdpr) over the full-screen "bg" and its four pages, each shown by Gdpr: FirstPage (about,
    // accept / learn more, the privacy policy link "LineText"), SecondPage (how data is used, accept / manage),
    // ThirdPage (the switches "Switch_Analytics" and "Switch_Advertising", save / back), FourthPage (are you sure,
    // back / confirm). Texts are named by their GDPRTemplate keys, which Gdpr fills in; buttons by the page method
    // they call.
    static void BuildGdpr()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        float w = Screen.width, h = Screen.height, cx = w / 2f, left = w / 4f, right = w * 3f / 4f, low = h * 0.15f;
        GameObject root = new GameObject("Gdpr");
        Gdpr gdpr = root.AddComponent<Gdpr>();
        GameObject Page(string name)
        {
            GameObject page = Child(root, name, Vector3.zero);
            page.SetActive(false);
            return page;
        }
        gdpr.bg = UiElement(root, "bg", new Vector2(cx, h / 2f), new Vector2(w, h));
        gdpr.bg.AddComponent<Image>();
        gdpr.bg.SetActive(false);

        gdpr.firstPage = Page("FirstPage");
        gdpr.firsttitle = UiText(gdpr.firstPage, "@2001", new Vector2(cx, h * 0.8f)).GetComponent<RectTransform>();
        UiText(gdpr.firstPage, "@2002", new Vector2(cx, h * 0.6f));
        PageButton(gdpr.firstPage, gdpr, "FirstPageAccept", "@2003", right, low);
        PageButton(gdpr.firstPage, gdpr, "FirstPageNext", "@2004", left, low);
        gdpr.LineText = UiElement(gdpr.firstPage, "LineText", new Vector2(cx, h * 0.3f), new Vector2(300f, 60f));
        UiText(gdpr.LineText, "@2018", new Vector2(cx, h * 0.3f));

        gdpr.secondPage = Page("SecondPage");
        gdpr.secondtitle = UiText(gdpr.secondPage, "@2005", new Vector2(cx, h * 0.8f)).GetComponent<RectTransform>();
        UiText(gdpr.secondPage, "@2006", new Vector2(cx, h * 0.6f));
        PageButton(gdpr.secondPage, gdpr, "SecondPageAccept", "@2003", right, low);
        PageButton(gdpr.secondPage, gdpr, "SecondPageNext", "@2007", left, low);

        gdpr.thirdPage = Page("ThirdPage");
        gdpr.thirdtitle = UiText(gdpr.thirdPage, "@2008", new Vector2(cx, h * 0.85f)).GetComponent<RectTransform>();
        UiText(gdpr.thirdPage, "@2009", new Vector2(cx, h * 0.7f));
        UiText(gdpr.thirdPage, "@2010", new Vector2(cx, h * 0.65f));
        gdpr.switchbutton1 = UiButton(gdpr.thirdPage, "Switch_Analytics", new Vector2(right, h * 0.7f), new Vector2(120f, 60f)).AddComponent<SwitchButton>();
        UiText(gdpr.thirdPage, "@2011", new Vector2(cx, h * 0.5f));
        UiText(gdpr.thirdPage, "@2012", new Vector2(cx, h * 0.45f));
        gdpr.switchbutton2 = UiButton(gdpr.thirdPage, "Switch_Advertising", new Vector2(right, h * 0.5f), new Vector2(120f, 60f)).AddComponent<SwitchButton>();
        PageButton(gdpr.thirdPage, gdpr, "ThirdPageAccept", "@2013", right, low);
        PageButton(gdpr.thirdPage, gdpr, "ThirdPageNext", "@2016", left, low);

        gdpr.fourthPage = Page("FourthPage");
        UiText(gdpr.fourthPage, "@2014", new Vector2(cx, h * 0.8f));
        UiText(gdpr.fourthPage, "@2015", new Vector2(cx, h * 0.6f));
        PageButton(gdpr.fourthPage, gdpr, "FourthPageAccept", "@2016", left, low);
        PageButton(gdpr.fourthPage, gdpr, "FourthPageNext", "@2017", right, low);
    }

    // UI/Prefab/Gdpr/gdpr_tips: the consent tips bar across the top of the screen, below the pause button
    // (GdprTipsScript, a Button over its Image, the text "TipsText"); TopGdprTips.Create makes it and keeps it.
    static GameObject GdprTipsPrefab()
    {
        GameObject bar = StandIn.NewPrefab("gdpr_tips");
        bar.transform.position = new Vector2(Screen.width / 2f, Screen.height - 180f);
        bar.AddComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, 80f);
        bar.AddComponent<Image>();
        bar.AddComponent<Button>();
        bar.AddComponent<GdprTipsScript>();
        GameObject text = Child(bar, "TipsText", Vector3.zero);
        text.AddComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, 80f);
        text.AddComponent<Text>().text = GDPRTemplate.Tem("@2008").text;
        return bar;
    }

    // GuideScene: the play field; "Guid_Mask" and the step tips "@1020".."@1023" (shown and hidden by the steps by
    // moving them, so they wait off screen); the discs Cube_First..Cube_Fourth at the ball's height minus 10, 16
    // units apart: a bounce (40 up, 16 right, gravity 60) reaches the next disc's x one second later, 10 units above
    // it, where the step pauses the ball for the next tap. Cube_Fourth bounces.
    static void BuildGuide()
    {
        GameObject root = BuildPlayField();
        UISprite mask = Child(root, "Guid_Mask", new Vector3(-9000f, 0f, 0f)).AddComponent<UISprite>();
        mask.width = 2000;
        mask.height = 2000;
        mask.depth = 30;
        mask.alpha = 0.5f;
        for (int i = 20; i <= 23; i++)
            Label(root, "@10" + i, new Vector3(-9000f, 0f, 0f), Text("@10" + i), 31);
        SetUiLayer(root);
        string[] names = { "Cube_First", "Cube_Second", "Cube_Third", "Cube_Fourth" };
        for (int i = 0; i < names.Length; i++)
        {
            string key = i < 3 ? "Cube003" : "Cube004";
            var disc = (GameObject)Object.Instantiate(Resources.Load("Entities/Item/Prefab/" + CubeTemplate.Tem(key).prefab));
            disc.name = names[i];
            disc.transform.position = new Vector3(-0.5f + 16f * i, 7f, 0f);
            CubeScript cube = disc.GetComponent<CubeScript>();
            cube.isAutoDelete = false;
            cube.isBounce = CubeTemplate.Tem(key).bounce;
        }
        AddState<GuidStep1State>();
    }

    // UI/Prefab/Dialog/GuidDialog: a popup (panel over "Content") with the guide's end picture.
    static GameObject GuidDialogPrefab()
    {
        GameObject root = StandIn.NewPrefab("GuidDialog");
        GameObject content = Child(root, "Content", Vector3.zero);
        root.AddComponent<UIPanel>().depth = 100;
        Child(content, "GuidEnd", Vector3.zero).AddComponent<UISprite>().depth = 12;
        root.AddComponent<GuidDialog>();
        return root;
    }

    // SkinScene: a camera on the carousel "ScrollRoot" (the skins are added to it at start), the NGUI root with the
    // full-screen drag area "TouchEvent" (NGUIEventDelegate only), the "SelectButton", the locked skin's
    // "UnlockLabel" and the "ReturnButton"; SkinSceneManager bound to them.
    static void BuildSkinScene()
    {
        var camGo = new GameObject("Main Camera") { tag = "MainCamera" };
        camGo.transform.position = new Vector3(0f, 0f, -10f);
        camGo.AddComponent<Camera>().cullingMask = ~(1 << UiLayer);
        ScrollRoot scroll = new GameObject("ScrollRoot").AddComponent<ScrollRoot>();

        GameObject root = NguiRoot.Build();
        root.GetComponentInChildren<Camera>().cullingMask = 1 << UiLayer;
        GameObject touch = Child(root, "TouchEvent", Vector3.zero);
        touch.AddComponent<UIWidget>().depth = 0;
        touch.AddComponent<BoxCollider>().size = new Vector3(2000f, 2000f, 0f);
        touch.AddComponent<NGUIEventDelegate>();
        UISprite select = Touchable(root, "SelectButton", new Vector3(0f, -350f, 0f), 300, 100);
        Label(select.gameObject, "@1017", Vector3.zero, Text("@1017"), 11);
        UILabel unlock = Label(root, "UnlockLabel", new Vector3(0f, -350f, 0f), "");
        UISprite back = Touchable(root, "ReturnButton", new Vector3(-250f, 480f, 0f), 90, 90);
        SetUiLayer(root);

        SkinSceneManager manager = new GameObject("SkinSceneManager").AddComponent<SkinSceneManager>();
        manager.m_ScrollRoot = scroll;
        manager.mUnlcokLabel = unlock;
        manager.mSelectButton = select.gameObject.AddComponent<UIButton>();
        manager.mSelectButton.onClick.Add(new EventDelegate(manager, "OnClickSelectButton"));
        back.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(manager, "OnClickReturnButton"));
        AddGdprButton();
    }
}
