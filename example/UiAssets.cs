// The host's part for the UI pieces: the prefabs and scenes that src/'s UI code loads by name, each with just the
// named children and components its callers look up (MessageBox, InfoDialog, the button click clip, the loading scenes).
using UnityEngine;

public static class UiAssets
{
    public static void Register()
    {
        StandIn.RegisterAsset("UI/MessageBox", MessageBoxPrefab());
        StandIn.RegisterAsset("UI/InfoDialog", InfoDialogPrefab());
        StandIn.RegisterAsset("Animation/Button", new AnimationClip { name = "Button" });
        StandIn.RegisterScene("LoadingScene", BuildLoadingScene);
        StandIn.RegisterScene("LoadingBlankScene", () => new GameObject("LoadingBlankScene").AddComponent<LoadingBlankScene>());
    }

    static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    /// <summary>A popup root: a panel (its alpha fades) with the "Content" child that PopupBoxBase scales.</summary>
    static GameObject PopupPrefab(string name, out GameObject content)
    {
        GameObject root = StandIn.NewPrefab(name);
        content = Child(root, "Content", Vector3.zero);
        root.AddComponent<UIPanel>().depth = 100;
        return root;
    }

    /// <summary>A 200 x 80 button sprite with its collider.</summary>
    static UIButton Button(GameObject parent, string name, float x, float y)
    {
        GameObject go = Child(parent, name, new Vector3(x, y, 0f));
        UISprite sprite = go.AddComponent<UISprite>();
        sprite.width = 200;
        sprite.height = 80;
        sprite.depth = 10;
        go.AddComponent<BoxCollider>().size = new Vector3(200f, 80f, 0f);
        return go.AddComponent<UIButton>();
    }

    /// <summary>UI/MessageBox: "Description" label and the "Yes", "No", "Ok" buttons (MessageBox is added by Popup).</summary>
    static GameObject MessageBoxPrefab()
    {
        GameObject root = PopupPrefab("MessageBox", out GameObject content);
        Child(content, "Description", new Vector3(0f, 60f, 0f)).AddComponent<UILabel>().depth = 10;
        Button(content, "Yes", -220f, -80f);
        Button(content, "No", 220f, -80f);
        Button(content, "Ok", 0f, -80f);
        return root;
    }

    /// <summary>UI/InfoDialog: InfoDialog with its four buttons calling InfoDialog.OnButtonClick.</summary>
    static GameObject InfoDialogPrefab()
    {
        GameObject root = PopupPrefab("InfoDialog", out GameObject content);
        string[] names = { "ButtonClose", "ButtonFacebook", "ButtonEmail", "ButtonRate" };
        var buttons = new UIButton[names.Length];
        for (int i = 0; i < names.Length; i++)
            buttons[i] = Button(content, names[i], 0f, 200f - 120f * i);
        InfoDialog dialog = root.AddComponent<InfoDialog>();
        foreach (UIButton b in buttons)
            b.onClick.Add(new EventDelegate(dialog, "OnButtonClick"));
        return root;
    }

    /// <summary>LoadingScene (loaded additively): LoadingScene with LoadingFade01 and the fading "Widget".</summary>
    static void BuildLoadingScene()
    {
        var go = new GameObject("LoadingScene");
        Child(go, "Widget", Vector3.zero).AddComponent<UIWidget>();
        go.AddComponent<LoadingFade01>();
        go.AddComponent<LoadingScene>();
    }
}
