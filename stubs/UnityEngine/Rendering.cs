// Stands in for the frame's render callbacks: for each enabled camera (by depth) OnWillRenderObject on the objects
// whose renderer it sees by layer, then OnPostRender on the camera's object. Also the Camera members only these
// components use (targetTexture). Subscribes the physics, animation and render steps to the host's frame hooks.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public partial class Camera
    {
        RenderTexture mTargetTexture;

        // A camera drawing into a texture has that texture's pixel size.
        public RenderTexture targetTexture
        {
            get => mTargetTexture;
            set { mTargetTexture = value; m_targetWidth = value != null ? value.width : 0; m_targetHeight = value != null ? value.height : 0; }
        }
    }

    static class FrameHooks
    {
#pragma warning disable CA2255 // the stand-in library is the engine here: its hooks are set up when it loads
        [ModuleInitializer]
        internal static void Subscribe()
        {
            StandIn.onFixedStep += Rigidbody.StepAll;
            StandIn.onAfterUpdate += Physics.SendContacts;
            StandIn.onAfterUpdate += Animation.AdvanceAll;
            StandIn.onRender += Render;
        }
#pragma warning restore CA2255

        static void Render()
        {
            var cameras = new List<Camera>();
            foreach (Camera c in StandIn.AllLive<Camera>())
                if (c.enabled && c.gameObject.activeInHierarchy) cameras.Add(c);
            cameras.Sort((a, b) => a.depth.CompareTo(b.depth));
            foreach (Camera cam in cameras)
            {
                if (cam == null) continue;
                foreach (Renderer r in new List<Renderer>(StandIn.AllLive<Renderer>()))
                    if (r != null && r.gameObject.activeInHierarchy && ((1 << r.gameObject.layer) & cam.cullingMask) != 0)
                        StandIn.SendMessageTo(r.gameObject, "OnWillRenderObject", null);
                if (cam != null) StandIn.SendMessageTo(cam.gameObject, "OnPostRender", null);
            }
        }
    }
}
