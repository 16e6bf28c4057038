// Jobs C1-C10 and C13-C16: the reusable components driven as a scene holds them, frames run through StandIn.
using System.Collections.Generic;
using System.IO;
using TORVILOR;
using UnityEngine;
using Xunit;

public class ComponentTests
{
    // ---- scene pieces ----

    static Camera MainCamera(Vector3 position, Vector3 euler)
    {
        // The MainCamera tag is what Camera.main looks up.
        var go = new GameObject("Main Camera") { tag = "MainCamera" };
        go.transform.position = position;
        go.transform.rotation = Quaternion.Euler(euler);
        return go.AddComponent<Camera>();
    }

    // Square faces of side 2*half with Unity's clockwise winding, each face's uv running 0..1; offset puts each face
    // at half along its normal (a cube), else at the origin (a quad).
    static Mesh Faces(float half, bool offset, params Vector3[] normals)
    {
        var v = new List<Vector3>();
        var uv = new List<Vector2>();
        var tri = new List<int>();
        foreach (Vector3 n in normals)
        {
            // A face with a vertical normal takes forward as its up, because crossing a normal
            // with a parallel up would give a zero right vector. For n = up, right = Cross(up,
            // forward) = (1, 0, 0); for n = -forward, right is also (1, 0, 0).
            Vector3 up = n.y != 0 ? Vector3.forward : Vector3.up, right = Vector3.Cross(n, up), c = offset ? n * half : Vector3.zero;
            int b = v.Count;
            v.AddRange(new[] { c - (right + up) * half, c + (up - right) * half, c + (right + up) * half, c + (right - up) * half });
            uv.AddRange(new[] { Vector2.zero, new Vector2(0, 1), Vector2.one, new Vector2(1, 0) });
            // Two triangles per face share the first and third corners. For an up face, Cross(v1 -
            // v0, v2 - v0) points along +y, which is n, and the cut test relies on that.
            tri.AddRange(new[] { b, b + 1, b + 2, b, b + 2, b + 3 });
        }
        return new Mesh { vertices = v.ToArray(), uv = uv.ToArray(), triangles = tri.ToArray() };
    }

    /// <summary>
    /// A cube of side 1 centred at the origin: six separate faces, giving 24 vertices and 36
    /// indices.
    /// </summary>
    static Mesh Cube() => Faces(0.5f, true, Vector3.up, -Vector3.up, Vector3.right, -Vector3.right, Vector3.forward, -Vector3.forward);

    static Vector3 GroundUnder(Camera cam, Vector2 screen)
    {
        Ray ray = cam.ScreenPointToRay(screen);
        // The hit result is ignored, so callers must aim at ground that lies ahead of the camera.
        new Plane(Vector3.up, Vector3.zero).Raycast(ray, out float d);
        return ray.GetPoint(d);
    }

    static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f) =>
        Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + " got " + actual);

    // ---- C1 camera pan and zoom ----

    static LBCameraMoveZoom ZoomCamera(out Camera cam)
    {
        // Pitched 45 degrees from (0, 20, -20), the view axis meets the ground at the origin,
        // about 28.3 units away.
        cam = MainCamera(new Vector3(0, 20, -20), new Vector3(45, 0, 0));
        var zoom = cam.gameObject.AddComponent<LBCameraMoveZoom>();
        zoom.IsUiObstacle = false;
        // With no smoothing, the one-frame checks below can read the camera's final position.
        zoom.MoveSmoothness = 0;
        // One frame lets the component start before any touch is set.
        StandIn.Frame();
        return zoom;
    }

    [Fact]
    public void C1_OneFingerDrag_KeepsTheGroundPointUnderTheFinger()
    {
        Engine.Fresh();
        ZoomCamera(out Camera cam);
        Vector3 grabbed = GroundUnder(cam, new Vector2(320, 568));
        StandIn.SetTouches(StandIn.MakeTouch(0, new Vector2(320, 568), TouchPhase.Began));
        StandIn.Frame();
        StandIn.SetTouches(StandIn.MakeTouch(0, new Vector2(400, 700), TouchPhase.Moved));
        StandIn.Frame();

        // The ground point grabbed at the first touch must lie under the finger's new position,
        // and the height must stay 20, so the pan is horizontal.
        Near(grabbed, GroundUnder(cam, new Vector2(400, 700)));
        Assert.Equal(20f, cam.transform.position.y, 3);
    }

    [Fact]
    public void C1_Pinch_MovesAlongTheViewToTheMinimumDistance_AndRaisesOnZoom()
    {
        Engine.Fresh();
        LBCameraMoveZoom zoom = ZoomCamera(out Camera cam);
        // Widening the finger spread from 200 to 600 pixels at this ratio is expected to
        // overshoot, so the distance clamps at MinCameraDis.
        zoom.ZoomInRatio = 100;
        float reported = -1;
        zoom.OnZoom += (sender, dis) => reported = dis;
        StandIn.SetTouches(StandIn.MakeTouch(0, new Vector2(220, 568), TouchPhase.Began), StandIn.MakeTouch(1, new Vector2(420, 568), TouchPhase.Began));
        StandIn.Frame();
        StandIn.SetTouches(StandIn.MakeTouch(0, new Vector2(20, 568), TouchPhase.Moved), StandIn.MakeTouch(1, new Vector2(620, 568), TouchPhase.Moved));
        StandIn.Frame();

        Assert.Equal(zoom.MinCameraDis, reported, 3);
        Assert.Equal(zoom.MinCameraDis, zoom.CalcDistanceOfPointToGround(cam.transform.position), 3);
        // The camera moves along its own view axis, so the ground point at the view centre is
        // still the origin.
        Near(new Vector3(0, 0, 0), GroundUnder(cam, new Vector2(320, 568)));
    }

    [Fact]
    public void C1_MoveToTarget_StopsAtTheGroundRegionEdge()
    {
        Engine.Fresh();
        LBCameraMoveZoom zoom = ZoomCamera(out Camera cam);
        // A 10 by 10 square around the origin, given as x, z corners.
        zoom.GroundRegionPolys = new[] { new Vector2(-5, -5), new Vector2(-5, 5), new Vector2(5, 5), new Vector2(5, -5) };
        zoom.MoveToTarget(new Vector3(3, 0, 2));
        // FixPositionToDest jumps straight to the destination, so no frames are needed.
        zoom.FixPositionToDest();
        Near(new Vector3(3, 0, 2), GroundUnder(cam, new Vector2(320, 568)));

        zoom.MoveToTarget(new Vector3(12, 0, 2));
        zoom.FixPositionToDest();
        // The target at x 12 lies outside the square, so x is clamped to the edge at 5 while z
        // keeps its value of 2.
        Near(new Vector3(5, 0, 2), GroundUnder(cam, new Vector2(320, 568)));
    }

    // ---- C2 mesh cutting ----

    [Fact]
    public void C2_CutMesh_SplitsAUnitCubeIntoTwoCappedHalves()
    {
        new LBMeshCutter().CutMesh(Cube(), new Plane(Vector3.up, Vector3.zero), out Mesh below, out Mesh above, Vector2.zero, Vector2.one, true, true);

        foreach (var (mesh, side) in new[] { (below, -1f), (above, 1f) })
        {
            Vector3[] v = mesh.vertices;
            int[] t = mesh.triangles;
            // Every vertex of a half lies on that half's side of the plane y = 0, within 1e-5.
            Assert.All(v, p => Assert.True(p.y * side >= -1e-5f));
            Vector3 capFacing = Vector3.zero;
            for (int i = 0; i < t.Length; i += 3)
                if (Mathf.Abs(v[t[i]].y) + Mathf.Abs(v[t[i + 1]].y) + Mathf.Abs(v[t[i + 2]].y) < 1e-5f)
                    capFacing += Vector3.Cross(v[t[i + 1]] - v[t[i]], v[t[i + 2]] - v[t[i]]);
            // The lower half's cap must face +y and the upper half's cap -y, each pointing out of
            // its own piece.
            Assert.True(capFacing.y * side < -0.5f, "cap faces out of the half: " + capFacing);
            // Each half spans half of the cube's unit height.
            Assert.Equal(0.5f, mesh.bounds.size.y, 4);
        }
    }

    [Fact]
    public void C2_CutMesh_PlaneThroughVertices_PutsTheCutPointsOnThoseVertices()
    {
        // The plane holds the cube's left face: its vertices fall on side 0 and their edges are cut from the plane.
        new LBMeshCutter().CutMesh(Cube(), new Plane(Vector3.right, new Vector3(-0.5f, 0, 0)), out Mesh below, out Mesh above, Vector2.zero, Vector2.one, true, true);

        // Everything on the lower side of this plane is the flat left face, so the lower piece
        // lies entirely in the plane.
        Assert.All(below.vertices, p => Assert.Equal(-0.5f, p.x, 4));
        Assert.Equal(-0.5f, above.bounds.min.x, 4);
    }

    static GameObject Cuttable(Vector3 position, float discardMinMass)
    {
        var go = new GameObject("Cake");
        go.transform.position = position;
        go.AddComponent<MeshFilter>().sharedMesh = Cube();
        go.AddComponent<MeshCollider>().sharedMesh = go.GetComponent<MeshFilter>().sharedMesh;
        var rb = go.AddComponent<Rigidbody>();
        rb.mass = 10;
        // Gravity is off, so any velocity after the cut comes only from the push the cutting tool
        // gives the pieces.
        rb.useGravity = false;
        go.AddComponent<LBCuttingTool>().DiscardMinMass = discardMinMass;
        // One frame lets the component start before Cut is called.
        StandIn.Frame();
        return go;
    }

    [Fact]
    public void C2_Cut_ReplacesTheObjectWithTwoPiecesPushedApart_WithMassByVolume()
    {
        Engine.Fresh();
        GameObject cake = Cuttable(Vector3.zero, 0.1f);
        cake.GetComponent<LBCuttingTool>().Cut(new Plane(Vector3.up, Vector3.zero), out GameObject lower, out GameObject upper);
        StandIn.Frames(0.1f);

        // Unity's overloaded equality makes a destroyed object compare equal to null.
        Assert.True(cake == null);
        // The plane halves the cube, so each piece gets half of the mass of 10 by volume.
        Assert.Equal(5f, lower.GetComponent<Rigidbody>().mass, 3);
        Assert.Equal(5f, upper.GetComponent<Rigidbody>().mass, 3);
        Assert.True(lower.GetComponent<Rigidbody>().velocity.y < 0 && upper.GetComponent<Rigidbody>().velocity.y > 0);
        Assert.All(upper.GetComponent<MeshFilter>().mesh.vertices, p => Assert.True(p.y >= -1e-5f));
    }

    [Fact]
    public void C2_DiscardedPiece_IsPushedAlongTheCutNotByItsPosition_AndRemoved()
    {
        Engine.Fresh();
        // Both halves will weigh 5, which is below DiscardMinMass 6, so both are discarded.
        // Placing the cake at x 100 means a push derived from position would have a large x part.
        GameObject cake = Cuttable(new Vector3(100, 0, 0), 6f);
        cake.GetComponent<LBCuttingTool>().Cut(new Plane(Vector3.up, Vector3.zero), out GameObject lower, out GameObject upper);
        StandIn.Frames(0.1f);

        Vector3 v = upper.GetComponent<Rigidbody>().velocity;
        // v.x stays under 1 while v.y is positive, so the push follows the plane normal rather
        // than the offset from the origin.
        Assert.True(v.x < 1f && v.y > 0, "velocity " + v);
        Assert.True(upper.GetComponent<Collider>().isTrigger);
        StandIn.Frames(2.1f);
        // Both discarded pieces must be destroyed within the further 2.1 seconds.
        Assert.True(upper == null && lower == null);
    }

    // ---- C3 drag a rigidbody ----

    // A box with a body and LBDragRigidBody at the centre of the view of a camera that takes NGUI touches.
    static LBDragRigidBody DraggableBox()
    {
        Engine.Fresh();
        // The camera sits at z -10 looking along +z, so the box at the origin lies under a touch
        // at the view centre.
        MainCamera(new Vector3(0, 0, -10), Vector3.zero).gameObject.AddComponent<UICamera>();
        var box = new GameObject("Box");
        box.AddComponent<BoxCollider>();
        box.AddComponent<Rigidbody>();
        return box.AddComponent<LBDragRigidBody>();
    }

    [Fact]
    public void C3_DragRigidBody_PullsTheBodyTowardTheFinger_AndRestoresItsSettings()
    {
        var drag = DraggableBox();
        GameObject box = drag.gameObject;
        var rb = box.GetComponent<Rigidbody>();
        rb.drag = 0.5f;
        var events = new List<string>();
        drag.OnTouchBegin += s => events.Add("begin");
        drag.OnMoving += s => events.Add("moving");
        drag.OnTouchEnd += s => events.Add("end");
        StandIn.Frame();

        StandIn.SetTouches(StandIn.MakeTouch(0, new Vector2(320, 568), TouchPhase.Began));
        StandIn.Frame();
        // While dragged, the body's drag is raised to 10 and gravity is turned off; both are
        // restored on release.
        Assert.Equal(10f, rb.drag);
        Assert.False(rb.useGravity);
        StandIn.SetTouches(StandIn.MakeTouch(0, new Vector2(420, 568), TouchPhase.Moved));
        StandIn.Frames(0.5f);
        Assert.True(box.transform.position.x > 0.5f, "box at " + box.transform.position);
        // The finger moves only along x, so the box must move toward it in x while y stays at 0.
        Assert.Equal(0f, box.transform.position.y, 2);

        StandIn.SetTouches(StandIn.MakeTouch(0, new Vector2(420, 568), TouchPhase.Ended));
        StandIn.Frame();
        // The expected list holds exactly one "moving", even though the Moved touch is set before
        // half a second of frames.
        Assert.Equal(new[] { "begin", "moving", "end" }, events);
        Assert.Equal(0.5f, rb.drag);
        Assert.True(rb.useGravity);
    }

    [Fact]
    public void C3_DragRigidBody_ASecondFingerMovingOnTheBody_LeavesTheDragToTheFirst()
    {
        GameObject box = DraggableBox().gameObject;
        StandIn.Frame();

        StandIn.SetTouches(StandIn.MakeTouch(0, new Vector2(320, 568), TouchPhase.Began));
        StandIn.Frame();
        // The second finger lands on the box while the first one is already dragging it.
        StandIn.SetTouches(StandIn.MakeTouch(0, new Vector2(420, 568), TouchPhase.Moved), StandIn.MakeTouch(1, new Vector2(320, 568), TouchPhase.Began));
        StandIn.Frame();
        StandIn.SetTouches(StandIn.MakeTouch(0, new Vector2(420, 568), TouchPhase.Moved), StandIn.MakeTouch(1, new Vector2(220, 568), TouchPhase.Moved));
        StandIn.Frames(0.5f);

        // The second finger moves left, yet the box ends up to the right, following the first
        // finger.
        Assert.True(box.transform.position.x > 0.5f, "box at " + box.transform.position);
    }

    // ---- C4 drawing board ----

    [Fact]
    public void C4_Drawingboard_StampsAtTheHitUv_CountsCoverage_AndClears()
    {
        Engine.Fresh();
        Camera cam = MainCamera(new Vector3(0, 0, -10), Vector3.zero);
        var board = new GameObject("Board");
        // Seen from the camera, the quad maps x and y in -1..1 to uv 0..1, so (0.5, -0.5, 0) lands
        // at uv (0.75, 0.25).
        board.AddComponent<MeshFilter>().sharedMesh = Faces(1, false, -Vector3.forward);
        board.AddComponent<MeshCollider>().sharedMesh = board.GetComponent<MeshFilter>().sharedMesh;
        board.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
        var draw = board.AddComponent<LBDrawingboard>();
        draw.PaintBrush = new Texture2D(16, 16);
        StandIn.Frame();
        // The material's texture after the first frame is the canvas the component draws into.
        Texture canvas = board.GetComponent<Renderer>().material.mainTexture;

        Assert.True(draw.DrawPoint(cam.WorldToScreenPoint(new Vector3(0.5f, -0.5f, 0)), Color.red, Vector2.one));
        var stamp = StandIn.drawnTextures[^1];
        Assert.Same(canvas, stamp.target);
        // uv (0.75, 0.25) is expected at (192, 192) and uv (0.25, 0.75) at (64, 64), which is a
        // 256-pixel canvas with rows counted from the top. The 16 is the brush width times the
        // scale of one.
        Near(new Vector3(192, 192, 16), new Vector3(stamp.rect.center.x, stamp.rect.center.y, stamp.rect.width));
        // A single stamp is expected to cover at least 1% but less than 2% of the board.
        Assert.True(draw.IsFinishDraw(0.01f));
        Assert.False(draw.IsFinishDraw(0.02f));

        int before = StandIn.drawnTextures.Count;
        draw.DrawLine(cam.WorldToScreenPoint(new Vector3(-0.5f, 0.5f, 0)), cam.WorldToScreenPoint(new Vector3(0.5f, 0.5f, 0)), Color.red, Vector2.one);
        // A line gives Linegap + 1 stamps: the first at its start point and the last at its end
        // point.
        Assert.Equal(draw.Linegap + 1, StandIn.drawnTextures.Count - before);
        Near(new Vector2(64, 64), StandIn.drawnTextures[before].rect.center);
        Near(new Vector2(192, 64), StandIn.drawnTextures[^1].rect.center);

        draw.Clear();
        // Clearing resets the coverage count as well as the canvas.
        Assert.False(draw.IsFinishDraw(0.01f));

        // Within the circle limit a touch on the board's top edge (uv y 1) counts in the top row of tiles.
        draw.IsCircleLimit = true;
        Assert.True(draw.DrawPoint(new Ray(new Vector3(0, 1, -10), Vector3.forward), Color.red, Vector2.one));
        Assert.True(draw.IsFinishDraw(0.01f));
    }

    // ---- C5 fluid wave ----

    [Fact]
    public void C5_FluidWave_BuildsItsBowl_AndATouchRaisesAWaveAtTheCentre()
    {
        Engine.Fresh();
        // Looking straight down from 10 units up, the view centre falls on the pool at the origin.
        MainCamera(new Vector3(0, 10, 0), new Vector3(90, 0, 0)).gameObject.AddComponent<UICamera>();
        var wave = new GameObject("Pool").AddComponent<LBFluidWave>();
        int touched = 0;
        wave.OnTouch += sender => touched++;
        StandIn.Frame();
        Mesh mesh = wave.GetComponent<MeshFilter>().mesh;
        Assert.Equal(194, mesh.vertices.Length);
        Assert.Equal(1152, mesh.triangles.Length);

        StandIn.SetTouches(StandIn.MakeTouch(0, new Vector2(320, 568), TouchPhase.Began));
        StandIn.Frames(0.25f);
        Assert.Equal(1, touched);
        float t = 14 / 60f;
        // Vertex 0 is the centre point. Its height is checked against 14 frames of 1/60 s of wave
        // time, out of the quarter second of frames run after the touch.
        Assert.Equal(wave.BaseHeight + wave.MaxRange * Mathf.Sin(t * wave.Frequency), mesh.vertices[0].y, 3);
        Vector3[] normals = mesh.normals;
        // Vertices after the first are read as rings of 12, and every vertex in each of the first
        // 15 rings must share a normal y, so the wave stays round.
        for (int ring = 0; ring < 15; ring++)
            for (int j = 2; j <= 12; j++) Assert.Equal(normals[1 + ring * 12].y, normals[j + ring * 12].y, 3);
    }

    // ---- C6 swipe scratch trail ----

    [Fact]
    public void C6_Scratch_FastSwipeAcrossTheTarget_HitsIt_AndDrawsTheTrail()
    {
        Engine.Fresh();
        var root = new GameObject("UI Root");
        root.AddComponent<UIRoot>();
        Camera cam = MainCamera(new Vector3(0, 0, -10), Vector3.zero);
        // The camera sits under a UIRoot object, as the NGUI setup in this test requires.
        cam.transform.SetParent(root.transform, true);
        cam.gameObject.AddComponent<UICamera>();
        var scratch = cam.gameObject.AddComponent<LBScratch>();
        scratch.HitTarget = new GameObject("Fruit");
        scratch.HitTarget.AddComponent<BoxCollider>();
        var events = new List<string>();
        scratch.OnScratchDragBegin += s => events.Add("begin");
        scratch.OnScratchDragEnd += s => events.Add("end");
        scratch.OnTriggerHit += (force, point, go) => events.Add("hit " + go.name);
        StandIn.Frame();

        StandIn.SetTouches(StandIn.MakeTouch(0, new Vector2(100, 568), TouchPhase.Began));
        StandIn.Frame();
        StandIn.SetTouches(StandIn.MakeTouch(0, new Vector2(150, 568), TouchPhase.Moved));
        StandIn.Frame();
        StandIn.SetTouches(StandIn.MakeTouch(0, new Vector2(160, 568), TouchPhase.Moved));
        StandIn.Frame();
        // The slow steps of 50 and 10 pixels draw no trail; only the 400-pixel jump in the next
        // frame does.
        Assert.Empty(StandIn.drawnVertices);
        StandIn.SetTouches(StandIn.MakeTouch(0, new Vector2(560, 568), TouchPhase.Moved));
        StandIn.Frame();
        Assert.NotEmpty(StandIn.drawnVertices);
        // Dividing by 640 turns the swipe's screen x into the drawn trail's 0..1 range; every
        // trail vertex must stay within 0.05 of the swipe's span.
        Assert.All(StandIn.drawnVertices, v => Assert.InRange(v.vertex.x, 100 / 640f - 0.05f, 560 / 640f + 0.05f));
        StandIn.SetTouches(StandIn.MakeTouch(0, new Vector2(560, 568), TouchPhase.Ended));
        StandIn.Frame();

        // The swipe crosses the fruit at the origin, so exactly one hit is reported between begin
        // and end.
        Assert.Equal(new[] { "begin", "hit Fruit", "end" }, events);
    }

    // ---- C7 scroll view ----

    [Fact]
    public void C7_Scrollview_GridFollowsTheDrag_ThenSpringsBackWithinTheContainer()
    {
        Engine.Fresh();
        MainCamera(new Vector3(0, 0, -10), Vector3.zero).gameObject.AddComponent<UICamera>();
        var view = new GameObject("Scroll");
        var grid = new GameObject("lsv__Grid");
        grid.transform.SetParent(view.transform, false);
        for (int i = 0; i < 4; i++)
        {
            var item = new GameObject("Item" + i);
            item.transform.SetParent(grid.transform, false);
            // The four items sit 2 units apart, at x 0, 2, 4 and 6, inside a container 4 units
            // wide.
            item.transform.localPosition = new Vector3(2 * i, 0, 0);
            item.AddComponent<BoxCollider>();
            item.AddComponent<LBScrollviewDragItem>();
        }
        var scroll = view.AddComponent<LBScrollview>();
        scroll.ContainerSize = new Vector2(4, 4);
        int scrolled = 0;
        scroll.OnScrolling += (s, delta) => scrolled++;
        StandIn.Frame();
        Assert.Equal(0f, grid.transform.localPosition.x, 4);

        StandIn.SetTouches(StandIn.MakeTouch(0, new Vector2(320, 568), TouchPhase.Began));
        StandIn.Frame();
        StandIn.SetTouches(StandIn.MakeTouch(0, new Vector2(120, 568), TouchPhase.Moved));
        StandIn.Frames(0.5f);
        // A 200-pixel drag to the left must move the grid by more than 1.5 units within half a
        // second.
        Assert.True(grid.transform.localPosition.x < -1.5f, "grid at " + grid.transform.localPosition);
        StandIn.SetTouches(StandIn.MakeTouch(0, new Vector2(120, 568), TouchPhase.Ended));
        StandIn.Frames(4f);

        // After release the grid is expected to come to rest at -4.
        Assert.Equal(-4f, grid.transform.localPosition.x, 2);
        // More than 100 OnScrolling calls across the 4.5 seconds show that it fires on frames
        // while the grid moves, not once per drag.
        Assert.True(scrolled > 100);
    }

    // ---- C8 sprite sheet ----

    [Fact]
    public void C8_SpriteSheet_CutsFramesFromTheTopLeft_CyclesThem_AndScrollsTheOffset()
    {
        Engine.Fresh();
        var sheet = new Texture2D(4, 4);
        var px = new Color[16];
        for (int i = 0; i < 16; i++)
        {
            // Texture2D.SetPixels fills rows from the bottom, so rows 2 and 3 are the top: red
            // top-left, green top-right, blue bottom-left and white bottom-right.
            bool top = i / 4 >= 2, left = i % 4 < 2;
            px[i] = top ? (left ? Color.red : Color.green) : (left ? Color.blue : Color.white);
        }
        sheet.SetPixels(px);
        var go = new GameObject("Fire");
        go.AddComponent<MeshFilter>().sharedMesh = Faces(1, false, -Vector3.forward);
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture")) { mainTexture = sheet };
        var sprite = go.AddComponent<LBSpriteSheet>();
        sprite.TileX = sprite.TileY = 2;
        sprite.Frames = 4;
        sprite.RollingSpeedX = 1;

        var seen = new List<Color>();
        var frames = new List<Texture2D>();
        for (int i = 0; i < 4; i++)
        {
            // Each 0.25 s step advances one of the 4 frames. Each cut frame is 4 / TileX = 2
            // pixels wide.
            StandIn.Frame(0.25f);
            var frame = (Texture2D)go.GetComponent<MeshRenderer>().material.mainTexture;
            Assert.Equal(2, frame.width);
            seen.Add(frame.GetPixels()[0]);
            frames.Add(frame);
        }
        // Frames are cut from the top-left, red first. After the first step green is shown, and
        // the fourth step wraps back to red.
        Assert.Equal(new[] { Color.green, Color.blue, Color.white, Color.red }, seen);
        // At RollingSpeedX 1, one second of frames scrolls the offset by 1.
        Assert.Equal(1f, go.GetComponent<MeshRenderer>().material.mainTextureOffset.x, 4);

        // Destroying the object destroys the frames it cut and its own material and mesh copies.
        Material material = go.GetComponent<MeshRenderer>().material;
        Mesh mesh = go.GetComponent<MeshFilter>().mesh;
        Object.Destroy(go);
        StandIn.Frames(0.1f);
        Assert.All(frames, f => Assert.True(f == null));
        Assert.True(material == null && mesh == null);
    }

    // ---- C9 animation wrapper ----

    [Fact]
    public void C9_Entity_LoopingClip_RaisesCompletionWithGrowingLoopCounts()
    {
        Engine.Fresh();
        var go = new GameObject("Hero");
        go.AddComponent<Animation>().AddClip(new AnimationClip { name = "run", length = 1f }, "run");
        var entity = go.AddComponent<Entity>();
        var loops = new List<int>();
        entity.OnAnimationCompletedWithName += (name, sender, count) => loops.Add(count);
        entity.PlayAnimation("run", WrapMode.Loop, 0f);
        // The clip lasts 1 s and loops, so after 1.5 s the schedule is about halfway through the
        // second pass.
        StandIn.Frames(1.5f);
        Assert.InRange(entity.AnimationSchedule, 0.45f, 0.55f);

        StandIn.Frames(2f);
        // By 3.5 s in total the clip has completed three times, and each completion reports the
        // running loop count.
        Assert.Equal(new[] { 1, 2, 3 }, loops);
    }

    // ---- C10 jelly body ----

    [Fact]
    public void C10_LorvoRoObject_BuildsPointsWithSprings_AndItsVerticesFollowThePoints()
    {
        Engine.Fresh();
        var jelly = new GameObject("Jelly");
        jelly.AddComponent<MeshFilter>().sharedMesh = Faces(1, false, -Vector3.forward);
        var body = jelly.AddComponent<LorvoRoObject>();
        StandIn.Frame();

        Transform root = body.ReferencePointRoot.transform;
        Assert.Equal("Jelly_ReferencePoints", root.name);
        // A main point and eight reference points.
        Assert.Equal(9, root.childCount);
        Assert.Equal("MainPoint", root.GetChild(0).name);
        Rigidbody main = root.GetChild(0).GetComponent<Rigidbody>();
        Assert.All(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, i => Assert.Same(main, root.GetChild(i).GetComponent<SpringJoint>().connectedBody));
        // Beyond the eight springs to the main point there are 28 more, which equals the number of
        // pairs among the eight outer points.
        Assert.Equal(8 + 28, root.GetComponentsInChildren<SpringJoint>().Length);

        // Gravity is turned off so that only the springs move the points during the checks below.
        foreach (Rigidbody rb in root.GetComponentsInChildren<Rigidbody>()) rb.useGravity = false;
        // Vertex 2 of this quad is its (1, 1, 0) corner.
        Vector3 corner = jelly.GetComponent<MeshFilter>().mesh.vertices[2];
        var places = new Vector3[9];
        for (int i = 1; i < 9; i++) places[i] = root.GetChild(i).position - main.transform.position;
        root.GetChild(2).position += new Vector3(1, 0, 0);
        StandIn.Frame();
        Vector3 moved = jelly.GetComponent<MeshFilter>().mesh.vertices[2];
        // Moving reference point 2 one unit along x is expected to carry vertex 2 more than 0.2
        // along x, with y unchanged within 0.01.
        Assert.True(moved.x - corner.x > 0.2f && Mathf.Abs(moved.y - corner.y) < 0.01f, corner + " -> " + moved);

        // The springs pull the moved point back toward its place and the body keeps its shape.
        StandIn.Frames(0.2f);
        for (int i = 1; i < 9; i++)
            Assert.True((root.GetChild(i).position - main.transform.position - places[i]).magnitude < 0.5f, "point " + i + " at " + root.GetChild(i).position);

        float y = jelly.transform.position.y;
        // After a Jump(50), the body must rise more than 0.05 within 0.1 s.
        body.Jump(50);
        StandIn.Frames(0.1f);
        Assert.True(jelly.transform.position.y > y + 0.05f, "jelly at " + jelly.transform.position);
    }

    [Fact]
    public void C10_LorvoRoObject_PlacedAtScaleTwo_KeepsItsScale()
    {
        Engine.Fresh();
        var jelly = new GameObject("Jelly");
        jelly.transform.localScale = new Vector3(2, 2, 2);
        jelly.AddComponent<MeshFilter>().sharedMesh = Faces(1, false, -Vector3.forward);
        jelly.AddComponent<LorvoRoObject>();
        StandIn.Frames(0.1f);

        // The scale given before the component starts must survive its setup and 0.1 s of frames.
        Near(new Vector3(2, 2, 2), jelly.transform.localScale);
    }

    // ---- C13 static splash ----

    // The plainest PNG: 6 x 8 pixels, 8-bit grey, one IDAT, every row filter 0.
    const string SplashPng = "iVBORw0KGgoAAAANSUhEUgAAAAYAAAAICAAAAAD/rdHkAAAADklEQVR42mNoAAMGUikAoFYYAcs3aZ0AAAAASUVORK5CYII=";

    [Fact]
    public void C13_StaticSplash_ShowsTheScreenImageOverTheView_KeepsItAcrossLoads_AndFadesOutOnHide()
    {
        Engine.Fresh();
        Directory.CreateDirectory(Application.streamingAssetsPath);
        // The image is written under the name the splash reads from StreamingAssets.
        File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, "Default-Portrait.png"), System.Convert.FromBase64String(SplashPng));
        StaticSplash.Show();
        StandIn.RegisterScene("Next", () => { });
        // Loading another scene before the first frame checks that the splash object survives the
        // load.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Next");
        StandIn.Frame();

        GameObject splash = GameObject.Find("__StaticSplash__");
        Camera cam = splash.GetComponent<Camera>();
        Assert.Equal(99f, cam.depth);
        Transform quad = splash.transform.Find("__splashQuad");
        Material material = quad.GetComponent<MeshRenderer>().material;
        var image = (Texture2D)material.mainTexture;
        Assert.Equal(new[] { 6, 8 }, new[] { image.width, image.height });
        float viewHeight = 2 * Mathf.Tan(30 * Mathf.PI / 180);
        // The expected scale makes the quad as tall as a 60-degree view is at one unit away, 2 *
        // tan(30°) ≈ 1.155, and keeps the image's 6:8 proportion, giving about (0.866, 1.155, 0).
        Near(new Vector3(6, 8, 0) * (viewHeight / 8), quad.localScale);

        StaticSplash.Hide();
        StandIn.Frames(0.3f);
        // Hide fades the quad out: after 0.3 s the alpha is part way, and by 0.6 s the splash
        // object is gone.
        Assert.InRange(material.color.a, 0.01f, 0.99f);
        StandIn.Frames(0.3f);
        Assert.True(splash == null);
    }

    // ---- C14 water ----

    [Fact]
    public void C14_Water_BuildsItsGrid_FeedsTheWave_AndFollowsTheMainCameraForRefraction()
    {
        Engine.Fresh();
        Camera main = MainCamera(new Vector3(0, 5, -10), new Vector3(20, 0, 0));
        var go = new GameObject("Lake");
        var material = new Material(Shader.Find("TORVILOR/Water"));
        go.AddComponent<MeshRenderer>().sharedMaterial = material;
        var water = go.AddComponent<Water>();
        StandIn.Frame();

        // The water builds its own 11 by 11 grid of vertices.
        Assert.Equal(11 * 11, go.GetComponent<MeshFilter>().sharedMesh.vertices.Length);
        // The shader's _GAmplitude takes WaveAmplitude in its x component.
        Assert.Equal(new Vector4(water.WaveAmplitude, 0, 0, 0), material.GetVector("_GAmplitude"));
        // The refraction camera is found by the water object's name with a fixed suffix.
        var refraction = GameObject.Find("Lake______torvilor_refraction_camera").GetComponent<Camera>();
        Assert.Equal(main.transform.position, refraction.transform.position);
        // The refraction camera leaves the Water layer out of its culling mask.
        Assert.Equal(0, refraction.cullingMask & (1 << LayerMask.NameToLayer("Water")));
        // What the refraction camera renders is the texture the material samples as
        // _RefractionTex.
        Assert.Same(refraction.targetTexture, material.GetTexture("_RefractionTex"));
        Assert.Equal(640, refraction.targetTexture.width);

        main.transform.position = new Vector3(3, 4, -8);
        StandIn.Frame();
        // After the main camera moves, the refraction camera takes the new position on the next
        // frame.
        Assert.Equal(main.transform.position, refraction.transform.position);
    }

    [Fact]
    public void C14_Water_OnAFilterHoldingASharedMesh_BuildsItsOwn_AndLeavesTheSharedOneWhole()
    {
        Engine.Fresh();
        MainCamera(new Vector3(0, 5, -10), new Vector3(20, 0, 0));
        Mesh shared = Faces(1, false, Vector3.up);
        var go = new GameObject("Lake");
        go.AddComponent<MeshFilter>().sharedMesh = shared;
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("TORVILOR/Water"));
        go.AddComponent<Water>();
        StandIn.Frame();
        // The filter ends up holding the water's own 121-vertex grid in place of the shared mesh
        // it had.
        Assert.Equal(11 * 11, go.GetComponent<MeshFilter>().sharedMesh.vertices.Length);

        Object.Destroy(go);
        StandIn.Frame();
        // Unity's implicit bool is true only while the object still exists, so the shared mesh
        // must survive the water's destruction with its 4 vertices.
        Assert.True(shared);
        Assert.Equal(4, shared.vertices.Length);
    }

    // ---- C15 camera followers ----

    [Fact]
    public void C15_CameraFollow_KeepsTheObjectAtTheCamera()
    {
        Engine.Fresh();
        Camera main = MainCamera(Vector3.zero, Vector3.zero);
        var sky = new GameObject("Sky").AddComponent<CameraFollow>();
        main.transform.position = new Vector3(4, 5, 6);
        StandIn.Frame();
        // The follower copies the main camera's position on the next frame.
        Assert.Equal(new Vector3(4, 5, 6), sky.transform.position);
    }

    [Fact]
    public void C15_AutoFollowingCamera_OrbitsItsTargetBySlide_AndStopsAtABoundary()
    {
        Engine.Fresh();
        new GameObject("UI Root").AddComponent<UIRoot>();
        Camera cam = MainCamera(Vector3.zero, Vector3.zero);
        cam.gameObject.AddComponent<UICamera>();
        var follow = cam.gameObject.AddComponent<AutoFollowingCamera>();
        follow.Target = new GameObject("Hero");
        follow.OpenSmooth = false;
        StandIn.Frame();
        // With the target at the origin, the camera starts 12 out along x and 8 up, looking
        // straight at the target.
        Near(new Vector3(12, 8, 0), cam.transform.position);
        Near(-new Vector3(12, 8, 0).normalized, cam.transform.forward);

        StandIn.SetTouches(StandIn.MakeTouch(0, new Vector2(320, 568), TouchPhase.Began));
        StandIn.Frame();
        StandIn.SetTouches(StandIn.MakeTouch(0, new Vector2(400, 568), TouchPhase.Moved));
        StandIn.Frame();
        // Here a slide of 80 pixels turns the orbit by 10 degrees about the vertical axis, keeping
        // the radius of 12 and the height of 8.
        Assert.Equal(10f, follow.Angle, 3);
        Near(new Vector3(0, 8, 0) + Quaternion.Euler(0, 10f, 0) * new Vector3(12, 0, 0), cam.transform.position);

        follow.FixCameraAngle = false;
        var wall = new GameObject("Wall").AddComponent<BoxCollider>();
        wall.transform.position = new Vector3(6, 4, 0);
        wall.size = new Vector3(0.1f, 20, 20);
        StandIn.Frame();
        // The wall's face nearer the target lies at 6 - 0.1 / 2 = 5.95, and the camera is expected
        // to stop there.
        Assert.Equal(6f - 0.05f, cam.transform.position.x, 3);
    }

    // ---- C16 spring collider gizmo ----

    [Fact]
    public void C16_SpringCollider_DrawsItsGizmoSpheresAtItsTransform()
    {
        Engine.Fresh();
        var bone = new GameObject("Bone");
        bone.transform.position = new Vector3(1, 2, 3);
        // Radius is set directly on a SpringCollider created with new, and DrawDebug is called
        // without running any frame.
        new SpringCollider { transform = bone.transform, Radius = 0.25f }.DrawDebug();

        Assert.Equal(2, StandIn.drawnGizmos.Count);
        // Both spheres sit at the bone's position with radius 0.25 and green color, and at least
        // one of them is drawn as wire.
        Assert.All(StandIn.drawnGizmos, g => Assert.True(g.center == bone.transform.position && g.radius == 0.25f && g.color == Color.green));
        Assert.Contains(StandIn.drawnGizmos, g => g.wire);
    }
}
