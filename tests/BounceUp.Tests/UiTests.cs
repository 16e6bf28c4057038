/*
 * Tests for the game's UI components, each driving a built scene frame by frame. Each test builds
 * a scene with LoadUiScene, then moves time forward with StandIn.Frame or StandIn.Frames and taps
 * screen points through Player. It then checks scene objects, component state, and the text that
 * native-facing calls write to Console. The constructor resets the engine and static flags and
 * sends Console into a private buffer. Dispose puts Console back, and xUnit creates a new instance
 * for each test, so no test sees another's output or leftover loading state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// UI jobs U1-U6, U10, U13: loading transition, page base, popups, menus, snapshot panel, jumpy number, small behaviours.
public class UiTests : IDisposable
{
    /// <summary>
    /// Keeps the process-wide writer so Dispose can restore it; otherwise later output would keep
    /// landing in this test's buffer.
    /// </summary>
    readonly TextWriter console = Console.Out;
    /// <summary>
    /// Collects everything written to Console during one test, which the Contains checks search.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public UiTests()
    {
        // Resets engine state before any scene is built, because scenes and objects from an
        // earlier test would otherwise still be found by GameObject.Find.
        Engine.Fresh();
        // IsLoading is static and a test may leave it true, which would block input masking and
        // Escape handling in the next test.
        LoadingScene.IsLoading = false;
        // Starts every test with ads hidden so U2 can see PBase turn them on.
        WJUtils.HideAds();
        // Redirected last, so nothing written during the reset above ends up in the log.
        Console.SetOut(log);
    }

    public void Dispose() { Console.SetOut(console); }

    /// <summary>
    /// A fresh snapshot on each read, so a check sees every line written up to that moment.
    /// </summary>
    string Log => log.ToString();

    // A page scene as the game's own hold it: the NGUI root plus what the test adds.
    static void LoadUiScene(string name, Action<GameObject> more = null)
    {
        // The builder runs when the scene loads, so objects the caller adds sit beside the NGUI
        // root that the UI code looks for.
        StandIn.RegisterScene(name, () => { GameObject root = NguiRoot.Build(); more?.Invoke(root); });
        StandIn.LoadFirstScene(name);
        // One frame so the new scene's components have run once before the test acts on them.
        StandIn.Frame();
    }

    /// <summary>
    /// Taps the screen point the named object resolves to, so the click goes through the same input
    /// path a touch takes rather than calling handlers directly.
    /// </summary>
    static void Click(string name) { Player.Tap(Player.ScreenPointOf(name).Value); }

    static GameObject Child(GameObject parent, string name, float x = 0f, float y = 0f)
    {
        var go = new GameObject(name);
        // worldPositionStays false makes the following localPosition relative to the parent.
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    // An NGUI button as a prefab holds one: sprite, collider of its size, UIButton.
    static GameObject Button(GameObject parent, string name, float x = 0f, float y = 0f)
    {
        // Depth 5 and the 100×60 collider give the tap a hit area that the UIButton can react to.
        GameObject go = Child(parent, name, x, y);
        go.AddComponent<UISprite>().depth = 5;
        go.AddComponent<BoxCollider>().size = new Vector3(100f, 60f, 0f);
        go.AddComponent<UIButton>();
        return go;
    }

    [Fact]
    public void U1_LoadingScene_GotoScene_FadesThroughBlankSceneToTarget()
    {
        // HomeThing belongs to the first scene so the test can prove the scene was unloaded.
        LoadUiScene("Home", root => new GameObject("HomeThing"));
        StandIn.RegisterScene("Target", () => new GameObject("TargetThing"));

        LoadingScene.GotoScene("Target");
        var scenes = new List<string>();
        float maxAlpha = 0f;
        // Stops after 600 frames, so a transition that never clears IsLoading fails the assertion
        // below rather than looping forever.
        for (int i = 0; i < 600 && LoadingScene.IsLoading; i++)
        {
            StandIn.Frame();
            scenes.Add(SceneManager.GetActiveScene().name);
            GameObject widget = GameObject.Find("LoadingScene/Widget");
            // Keeps the highest alpha seen, showing that the fade reached full cover at some
            // point.
            if (widget != null) maxAlpha = Mathf.Max(maxAlpha, widget.GetComponent<UIWidget>().alpha);
        }

        Assert.False(LoadingScene.IsLoading);
        // IndexOf gives -1 for a missing name, so this needs the blank scene to be present and to
        // come before Target.
        Assert.True(scenes.IndexOf("LoadingBlankScene") >= 0 && scenes.IndexOf("LoadingBlankScene") < scenes.IndexOf("Target"));
        Assert.Equal("Target", SceneManager.GetActiveScene().name);
        // An exact 1 shows that the widget stayed on screen long enough to finish fading in.
        Assert.Equal(1f, maxAlpha);
        Assert.NotNull(GameObject.Find("TargetThing"));
        Assert.Null(GameObject.Find("HomeThing"));
        Assert.Null(GameObject.Find("LoadingScene"));
    }

    [Fact]
    public void U1_LoadingScene_SecondGotoWhileLoadingIsIgnored()
    {
        LoadUiScene("Home");
        StandIn.RegisterScene("First", () => new GameObject("FirstThing"));
        StandIn.RegisterScene("Second", () => new GameObject("SecondThing"));

        LoadingScene.GotoScene("First");
        // Half a second is still inside the first transition, since IsLoading has not yet been
        // cleared.
        StandIn.Frames(0.5f);
        // Must be ignored: after four more seconds the active scene is still First.
        LoadingScene.GotoScene("Second");
        StandIn.Frames(4f);

        Assert.Equal("First", SceneManager.GetActiveScene().name);
        Assert.False(LoadingScene.IsLoading);
    }

    [Fact]
    public void U2_PBase_MasksInputUntilLoaded_ShowsBanner_PlaysMusic_EscapeCallsNativeBack()
    {
        // Set before the load so PBase starts while a transition is still running and raises its
        // event mask.
        LoadingScene.IsLoading = true;
        LoadUiScene("Page", root => new GameObject("Page").AddComponent<PBase>());
        StandIn.Frames(0.5f);

        GameObject mask = GameObject.Find("UI Root/Event Mask");
        Assert.NotNull(mask);
        Assert.Contains("WJSound2D.PlayBackgroundMusic(bg, 1)", Log);
        Assert.True(WJUtils.IsAdsVisible());

        // Ending the load should drop the mask within 0.2 s.
        LoadingScene.IsLoading = false;
        StandIn.Frames(0.2f);
        Assert.False(mask.activeSelf);

        // Hiding ads by hand and waiting two seconds checks that the page shows the banner again.
        WJUtils.HideAds();
        StandIn.Frames(2f);
        Assert.True(WJUtils.IsAdsVisible());

        // A key-up on Escape, once loading has ended, must reach the native back action.
        StandIn.SetKeyUp(KeyCode.Escape);
        StandIn.Frame();
        Assert.Contains("WJUtils.CallAction_Void(16", Log);
    }

    [Fact]
    public void U2_PBase_EscapeWhileLoadingDoesNothing()
    {
        LoadingScene.IsLoading = true;
        LoadUiScene("Page", root => new GameObject("Page").AddComponent<PBase>());

        StandIn.SetKeyUp(KeyCode.Escape);
        StandIn.Frame();

        Assert.DoesNotContain("CallAction_Void", Log);
    }

    [Fact]
    public void U3_MessageBox_ShowsYesNo_ClickHidesAndCallsBack()
    {
        LoadUiScene("Page");
        var results = new List<MessageBox.Result>();
        // Yes and No are flags combined into one int, so both buttons show and Ok stays absent.
        MessageBox.Popup("Quit the game?", (int)(MessageBox.Result.Yes | MessageBox.Result.No), r => results.Add(r));
        StandIn.Frames(0.5f);

        Assert.Equal("Quit the game?", GameObject.Find("Description").GetComponent<UILabel>().text);
        Assert.NotNull(GameObject.Find("Yes"));
        Assert.NotNull(GameObject.Find("No"));
        Assert.Null(GameObject.Find("Ok"));

        Click("No");
        StandIn.Frames(0.5f);

        Assert.Equal(new[] { MessageBox.Result.No }, results);
        // Clicking hides the box and then destroys it, so no MessageBox is left and the callback
        // ran exactly once.
        Assert.Null(UnityEngine.Object.FindObjectOfType<MessageBox>());
    }

    // A dialog hidden twice (two quick calls) hides once.
    [Fact]
    public void U3_MessageBox_HideTwiceHidesOnce()
    {
        LoadUiScene("Page");
        MessageBox box = MessageBox.Popup("Quit the game?");
        StandIn.Frames(0.5f);
        int hidden = 0;

        // The second Hide comes before any frame has passed, so both calls land on the same open
        // box.
        box.Hide(() => hidden++, true);
        box.Hide(() => hidden++, true);
        StandIn.Frames(0.5f);

        Assert.Equal(1, hidden);
        // Unity's overloaded == treats a destroyed object as null, which proves the box was
        // destroyed and not just hidden.
        Assert.True(box == null);
    }

    [Fact]
    public void U4_InfoDialog_ButtonsOpenPageMailRatingAndClose()
    {
        LoadUiScene("Page");
        InfoDialog.ShowDialog();
        StandIn.Frames(0.5f);

        Click("ButtonFacebook");
        Click("ButtonEmail");
        Click("ButtonRate");
        Assert.Contains("WJUtils.OpenURL(http://www.facebook.com/ExampleGameStudio)", Log);
        // The subject line carries the game name, platform and version in one string separated by
        // "|".
        Assert.Contains("WJUtils.SendEMail(contact@gamestudio.example|Feedback about Bounce Up!(Android) V1.0)", Log);
        Assert.Contains("WJUtils.PromptForRating(If you like this game", Log);

        Click("ButtonClose");
        StandIn.Frames(0.5f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<InfoDialog>());
    }

    // LBPopupMenu at the bottom-right corner with PopupMenu as its click target, as the pages hold it.
    static LBPopupMenu LoadPopupMenuScene()
    {
        LBPopupMenu menu = null;
        LoadUiScene("Page", root =>
        {
            UIAtlas atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
            // The atlas lists every sprite name the menu asks for, so each button can find its
            // sprite.
            foreach (string s in new[] { "but_menu_open", "but_home", "but_store", "but_info", "but_mgame", "but_music", "but_music_mute", "none" })
                atlas.spriteList.Add(new UISpriteData { name = s, width = 100, height = 100 });
            GameObject go = Child(root, "PopupMenu");
            // Bottom-right placement is why the horizontal buttons open to the left and the
            // vertical ones open upward.
            go.AddComponent<UIAnchor>().side = UIAnchor.Side.BottomRight;
            menu = go.AddComponent<LBPopupMenu>();
            menu.ButtonAtlas = atlas;
            menu.ButtonMain = "but_menu_open";
            menu.ButtonHorizontal = new List<string> { "but_home", "but_store" };
            menu.ButtonVertical = new List<string> { "but_info", "but_mgame", "but_music" };
            menu.ButtonHorizontalOutSide = new List<string>();
            menu.ButtonVerticalOutSide = new List<string>();
            menu.ButtonMusic = "but_music";
            menu.ButtonMusicMute = "but_music_mute";
            // Clicks are routed by method name to the PopupMenu component on the same object,
            // which carries out the actions.
            menu.ClickTarget = go;
            menu.ClickTargetMethod = "OnPopupMenuClick";
            go.AddComponent<PopupMenu>();
        });
        // Gives the anchor and menu time to place the main button before a test taps it.
        StandIn.Frames(0.2f);
        return menu;
    }

    [Fact]
    public void U5_PopupMenu_OpensButtonsOutWithMask_InfoButtonShowsDialogAndCloses()
    {
        LBPopupMenu menu = LoadPopupMenuScene();
        // The child buttons only exist while the menu is open.
        Assert.Null(GameObject.Find("but_home"));

        Click("but_menu_open");
        StandIn.Frames(0.5f);
        Vector3 main = GameObject.Find("but_menu_open").transform.localPosition;
        Assert.True(menu.IsOpened);
        // Each direction puts its first button 110 units from the main button: 110 to the left for
        // horizontal, 110 up for vertical.
        Assert.Equal(main + new Vector3(-110f, 0f, 0f), GameObject.Find("but_home").transform.localPosition);
        Assert.Equal(main + new Vector3(0f, 110f, 0f), GameObject.Find("but_info").transform.localPosition);
        // A half-transparent mask covers the page while the menu is open; tapping it closes the
        // menu, as the next test shows.
        Assert.Equal(0.3f, GameObject.Find("Mask").GetComponent<UISprite>().alpha, 3);

        Click("but_info");
        StandIn.Frames(0.5f);
        Assert.False(menu.IsOpened);
        Assert.Null(GameObject.Find("but_home"));
        Assert.Null(GameObject.Find("Mask"));
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<InfoDialog>());
    }

    [Fact]
    public void U5_PopupMenu_MoreGamesButtonAsksForTheDialog_MaskTouchCloses_MusicButtonMutes()
    {
        WJUtils.UpdateMoreGameData("YOUR_MORE_GAME_ID"); // as ApplicationScene.Initialize does at launch
        LBPopupMenu menu = LoadPopupMenuScene();
        Click("but_menu_open");
        StandIn.Frames(0.5f);
        Assert.NotNull(GameObject.Find("but_store"));
        // More games only asks for the native dialog and leaves the menu open, unlike the info
        // button.
        Click("but_mgame");
        Assert.Contains("WJUtils.ShowMoreGameDialog(YOUR_MORE_GAME_APP_ID, market://search?q=lorvaria&c=apps)", Log);
        Assert.True(menu.IsOpened);

        // Toggles the mute flag and swaps the button to its muted sprite.
        Click("but_music");
        Assert.True(WJSound2D.Mute);
        Assert.NotNull(GameObject.Find("but_music_mute"));

        // The centre of the screen is away from every button, so the tap lands on the mask.
        Player.Tap(Player.Centre);
        StandIn.Frames(0.5f);
        Assert.False(menu.IsOpened);
        Assert.Null(GameObject.Find("Mask"));
    }

    [Fact]
    public void U6_Snapshot_ShownAspectFitted_ButtonsShareMailSaveAndClose()
    {
        Snapshot snapshot = null;
        LBSnapshot panel = null;
        LoadUiScene("Page", root =>
        {
            GameObject go = Child(root, "Snapshot");
            go.AddComponent<UIPanel>();
            go.AddComponent<UIAnchor>();
            Child(go, "MaskTexture").AddComponent<UISprite>();
            GameObject bg = Child(go, "SnapshotBg");
            UITexture texture = Child(bg, "SnapshotTexture").AddComponent<UITexture>();
            // A 400×300 texture area showing a 600×600 image must give the background scale
            // checked below.
            texture.width = 400;
            texture.height = 300;
            string[] names = { "ButtonShare", "ButtonEmail", "ButtonPhotos", "ButtonClose" };
            for (int i = 0; i < names.Length; i++)
                Button(bg, names[i], -300f + 200f * i, -250f);
            snapshot = go.AddComponent<Snapshot>();
            panel = go.AddComponent<LBSnapshot>();
            panel.ButtonClickTarget = go;
            panel.ButtonClickTargetMethod = "OnSnapshotButtonClick";
        });
        bool closed = false;
        snapshot.OnClickClose += () => closed = true;

        // Only one frame is needed before the scale and mask are in place.
        panel.ShowSnapshot(new Texture2D(600, 600));
        StandIn.Frame();
        // An expected scale of 0.75 for this image and texture size shows the image is fitted
        // keeping its aspect ratio.
        Assert.Equal(0.75f, GameObject.Find("SnapshotBg").transform.localScale.x, 3);
        Assert.Equal(0.3f, GameObject.Find("MaskTexture").GetComponent<UISprite>().alpha, 3);

        Click("ButtonShare");
        Click("ButtonEmail");
        Click("ButtonPhotos");
        Click("ButtonClose");
        Assert.Contains("WJUtils.SharePhoto(" + Application.persistentDataPath + "/LastScreenshot.png, fbYOUR_FACEBOOK_APP_ID", Log);
        Assert.Contains("WJUtils.SendEMail(|Bounce Up!|Look at the best app for you!", Log);
        Assert.Contains("WJUtils.SaveLastScreenshotToSystemAlbum(BounceUp)", Log);
        Assert.Null(GameObject.Find("SnapshotBg"));
        Assert.True(closed);
    }

    [Fact]
    public void U10_JumpyNumber_LabelStepsTowardTheValue()
    {
        LoadUiScene("Page");
        var go = new GameObject("Score");
        UILabel label = go.AddComponent<UILabel>();
        JumpyNumber number = go.AddComponent<JumpyNumber>();
        number.SuffixStr = " pts";
        StandIn.Frame();
        Assert.Equal("0 pts", label.text);

        number.ResultValue = 100;
        var shown = new List<string>();
        for (int i = 0; i < 200; i++)
        {
            StandIn.Frame();
            // Records only changes of text, so the number of frames a value stays on screen does
            // not matter.
            if (shown.Count == 0 || shown[shown.Count - 1] != label.text) shown.Add(label.text);
        }

        // The expected labels match adding a fifth of the remaining gap, rounded down: 0+20=20,
        // 20+16=36, 36+12 (12.8 rounded down)=48.
        Assert.Equal(new[] { "0 pts", "20 pts", "36 pts", "48 pts" }, shown.GetRange(0, 4));
        Assert.Equal("100 pts", label.text);
        Assert.Contains("WJSound2D.PlayEffect(Common:clock)", Log);
    }

    [Fact]
    public void U10_JumpyNumber_StepsDownByAtLeastOne_SilentWhenMuted()
    {
        LoadUiScene("Page");
        var go = new GameObject("Score");
        UILabel label = go.AddComponent<UILabel>();
        JumpyNumber number = go.AddComponent<JumpyNumber>();
        StandIn.Frame();
        WJSound2D.MuteSoundEffect = true;

        // Going from 3 to 1, a fifth of the gap is below one, so each step has to move by at least
        // one or the label would never arrive.
        number.SetCurValue(3);
        number.ResultValue = 1;
        // Each 0.15 s should show one more step down.
        StandIn.Frames(0.15f);
        Assert.Equal("2", label.text);
        StandIn.Frames(0.15f);
        Assert.Equal("1", label.text);
        // With sound effects muted, the clock tick played while counting must not be sent.
        Assert.DoesNotContain("Common:clock", Log);
    }

    [Fact]
    public void U13_ButtonEffect_ClickPlaysTheButtonAnimationAndSound()
    {
        LoadUiScene("Page", root => Button(root, "Play").AddComponent<ButtonEffect>());

        Click("Play");

        // The effect plays its button animation clip on the clicked object, together with the
        // button sound.
        Assert.True(GameObject.Find("Play").GetComponent<Animation>().IsPlaying("Button(Clone)"));
        Assert.Contains("WJSound2D.PlayEffect(Common:button)", Log);
    }

    [Fact]
    public void U13_IphoneXFit_MovesTheAnchorDownOnIphoneXOnly()
    {
        // A screen of 1125×2436 counts as iPhone X for IphoneXFit; 640×1136 below does not.
        StandIn.SetScreen(1125, 2436);
        // The anchor starts disabled; IphoneXFit must shift it down by 0.05 of the screen and turn
        // it back on.
        LoadUiScene("Page", root => new GameObject("TopBar").AddComponent<UIAnchor>().enabled = false);
        GameObject.Find("TopBar").AddComponent<IphoneXFit>();
        StandIn.Frame();
        UIAnchor anchor = GameObject.Find("TopBar").GetComponent<UIAnchor>();
        Assert.Equal(new Vector2(0f, -0.05f), anchor.relativeOffset);
        Assert.True(anchor.enabled);

        StandIn.SetScreen(640, 1136);
        // A second bar on the non-iPhone-X screen must keep a zero offset.
        var other = new GameObject("BottomBar").AddComponent<UIAnchor>();
        other.gameObject.AddComponent<IphoneXFit>();
        StandIn.Frame();
        Assert.Equal(Vector2.zero, other.relativeOffset);
    }

    class Panel : DirtyObject
    {
        public int refreshes;
        /// <summary>
        /// Counts refreshes so the test can tell how many times DirtyObject ran its refresh.
        /// </summary>
        protected override void OnDoRefresh() { refreshes++; }
    }

    [Fact]
    public void U13_DirtyObject_RefreshesOncePerDirty()
    {
        LoadUiScene("Page");
        Panel panel = new GameObject("Panel").AddComponent<Panel>();
        StandIn.Frames(0.2f);
        Assert.Equal(1, panel.refreshes);

        // Two Dirty calls before the next frame must add only one refresh to the one at start.
        panel.Dirty();
        panel.Dirty();
        StandIn.Frames(0.2f);
        Assert.Equal(2, panel.refreshes);
    }

    [Fact]
    public void U13_BillBoardFacesTheCamera_GyroControllerFollowsTheGyro()
    {
        LoadUiScene("Page");
        // The MainCamera tag lets code that looks up the main camera find this one.
        var camGo = new GameObject("Main Camera") { tag = "MainCamera" };
        camGo.AddComponent<Camera>();
        camGo.transform.rotation = Quaternion.Euler(20f, 30f, 0f);
        BillBoard board = new GameObject("Board").AddComponent<BillBoard>();
        GyroController gyro = new GameObject("Gyro").AddComponent<GyroController>();
        StandIn.SetGyro(Quaternion.identity);
        StandIn.Frame();
        // Attached while the gyro reads identity; the 30° turn that follows must show up in the
        // controller's rotation.
        gyro.AttachGyro();

        StandIn.SetGyro(Quaternion.Euler(0f, 0f, 30f));
        StandIn.Frame();
        gyro.ForceUpdate();

        // The billboard must end up with the same forward direction as the tilted camera, to
        // within 0.01°.
        Assert.True(Vector3.Angle(board.transform.forward, camGo.transform.forward) < 0.01f);
        Assert.True(Quaternion.Angle(gyro.transform.rotation, Quaternion.identity) > 29f);
    }

    [Fact]
    public void U13_ShareMoreAndFacebookEventsAreSentToTheNativeSide()
    {
        // Needs no scene, because these helpers only pass their arguments on to the native side,
        // seen here as logged text.
        NCUtils.ShareMore("Play with me", "http://example.com", "/tmp/shot.png");
        FacebookEventHelper.LogCustomEvent("level_up", "level", "3");
        FacebookEventHelper.LogPurchaseEvent("0.99", "USD");

        Assert.Contains("WJUtils.SharePhoto(/tmp/shot.png, Play with me http://example.com, YOUR_FACEBOOK_APP_ID)", Log);
        Assert.Contains("eventName:level_up - parameters:level,3", Log);
        Assert.Contains("price:0.99 - currency:USD", Log);
    }
}
