// The NGUI root every UI scene holds: "UI Root" (UIRoot) with its orthographic UI camera ("Camera": UICamera,
// size 1, clip -10..10 as NGUI sets it up) and the nine screen-side anchors "Screen_<Side>" that src/ looks up.
using UnityEngine;

public static class NguiRoot
{
    public static GameObject Build(int manualHeight = 1136)
    {
        GameObject root = new GameObject("UI Root");
        root.AddComponent<UIRoot>().manualHeight = manualHeight;
        GameObject camGo = new GameObject("Camera");
        camGo.transform.SetParent(root.transform, false);
        Camera cam = camGo.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 1f;
        cam.nearClipPlane = -10f;
        cam.farClipPlane = 10f;
        cam.depth = 1f;
        cam.clearFlags = CameraClearFlags.Depth;
        camGo.AddComponent<UICamera>();
        foreach (UIAnchor.Side side in System.Enum.GetValues(typeof(UIAnchor.Side)))
        {
            GameObject a = new GameObject("Screen_" + side);
            a.transform.SetParent(root.transform, false);
            UIAnchor anchor = a.AddComponent<UIAnchor>();
            anchor.side = side;
            anchor.uiCamera = cam;
        }
        return root;
    }
}
