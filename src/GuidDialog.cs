/*
 * Shows a popup that, 1.5 seconds after it starts, loads the P001_Ipad scene on iPad or the P001
 * scene elsewhere.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GuidDialog : PopupBoxBase
{
    static public void ShowDialog()
    {
        GameObject go = Common.InstantiateDump("UI/Prefab/Dialog/GuidDialog", GameObject.Find("UI Root"), true);
        go.GetComponent<GuidDialog>().Show(null, PopupBoxBase.PopupMode.ScaleOutbackWithAlpha);
    }
    protected override void SuperAwake()
    {
        base.SuperAwake();
    }

    protected override void SuperStart()
    {
        base.SuperStart();

        // Invoke looks the method up by name, so renaming GotoNextLevel silently breaks the
        // delayed load.
        Invoke("GotoNextLevel", 1.5f);
    }

    protected void GotoNextLevel()
    {
        string sceneName = Common.IsIpad() ? "P001_Ipad" : "P001";
        SceneManager.LoadScene(sceneName);
    }
}
