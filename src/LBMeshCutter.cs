/*
 * Cuts a mesh along a plane into two meshes and closes each cut with a flat cap. CutMesh has
 * PreVertex assign every vertex to side 0 or 1 and to a slot in that side's list, then runs
 * CalcMesh once per side. CalcMesh keeps, trims or drops each triangle and appends shared cut
 * points. It then orders those points with SortEdge and fans a cap whose UVs CalcUvsFromSideVertex
 * projects from the plane. Each CutMesh call overwrites the state held in fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class LBMeshCutter
{
    /// <summary>
    /// Records where a source vertex went: Side is 0 or 1, and Index is its slot in
    /// mSideVertexInfo[Side].
    /// </summary>
    protected struct VertexMapping
    {
        public int Side;
        public int Index;

        public VertexMapping(int side, int index)
        {
            Side = side;
            Index = index;
        }
    };

    /// <summary>
    /// This is a class rather than a struct, so writing Uv.x on an element read from a List changes
    /// the stored vertex in place.
    /// </summary>
    protected class VertexInfo
    {
        public Vector3 Pos;
        public Vector2 Uv;

        public VertexInfo(Vector3 pos, Vector2 uv)
        {
            Pos = pos;
            Uv = uv;
        }
    }

    /// <summary>
    /// A cut made on one source edge. The two vertex indices refer to the source arrays and
    /// CutPointSideIndex refers to the side list, so triangles that share the edge reuse one cut
    /// vertex.
    /// </summary>
    protected class CutEdge
    {
        public int VertexIndex1;
        public int VertexIndex2;
        public int CutPointSideIndex;

        public CutEdge(int vindex1, int vindex2, int cutpointsideindex)
        {
            VertexIndex1 = vindex1;
            VertexIndex2 = vindex2;
            CutPointSideIndex = cutpointsideindex;
        }

        /// <summary>
        /// Order does not matter here: (3, 7) matches an edge stored as (7, 3).
        /// </summary>
        public bool IsEqual(int index1, int index2)
        {
            return (index1 == VertexIndex1 && index2 == VertexIndex2) || (index1 == VertexIndex2 && index2 == VertexIndex1);
        }
    }

    /// <summary>
    /// One point of the cap outline. SideVertexIndex indexes the side list, SectionPos is the
    /// point's position on the plane, and Dot is its SortEdge key.
    /// </summary>
    protected class ConvexHullPoint
    {
        public Vector2 SectionPos;
        public int SideVertexIndex;
        public float Dot;

        public ConvexHullPoint(int sideVertexIndex)
        {
            SideVertexIndex = sideVertexIndex;
            SectionPos = Vector2.zero;
        }
    }

	protected List<VertexMapping> mVertiesMappings;
	/// <summary>
	/// Vertex lists of the two output meshes. Each starts with its side's source vertices, and
	/// CalcMesh then appends cut points and cap copies.
	/// </summary>
	protected List<VertexInfo>[] mSideVertexInfo = new List<VertexInfo>[]{new List<VertexInfo>(),new List<VertexInfo>()};

    protected Vector3[] mVerties;
    protected Vector2[] mUvs;
    protected int[] mTriangles;

    /// <summary>
    /// The plane is compared directly with mesh.vertices, so it must be given in the mesh's local
    /// space.
    /// </summary>
    protected Plane mLocalPlane;

    protected void PreVertex(Mesh mesh)
    {
        mVerties = mesh.vertices;
        // UVs are read at every vertex index, so the mesh needs one UV per vertex.
        mUvs = mesh.uv;
        mTriangles = mesh.triangles;

        mVertiesMappings = new List<VertexMapping>();

        mSideVertexInfo[0].Clear();
        mSideVertexInfo[1].Clear();

        for (int i = 0; i < mVerties.Length; i++)
        {
            // GetSide is true only for a positive distance, so vertices lying on the plane go to
            // side 0.
            int index = mLocalPlane.GetSide(mVerties[i]) ? 1 : 0;
            mSideVertexInfo[index].Add(new VertexInfo(mVerties[i], mUvs[i]));

            mVertiesMappings.Add(new VertexMapping(index, mSideVertexInfo[index].Count - 1));
        }
    }

    protected Mesh CalcMesh(int side, Vector2 uvOffset, Vector2 uvSize, bool isQuad, bool isCenter)
    {
        //set triangle
        List<int> triangles;
        // cutEdges shares cut points between the triangles of this call. edges receives each new
        // cut point once and becomes the cap outline.
        List<CutEdge> cutEdges = new List<CutEdge>();
        List<ConvexHullPoint> edges = new List<ConvexHullPoint>();

        cutEdges = new List<CutEdge>();
        triangles = new List<int>();

        for (int i = 0; i < mTriangles.Length; i += 3)
        {
            int[] tmp = { mTriangles[i], mTriangles[i + 1], mTriangles[i + 2] };
            int count = 0;
            int[] sameIndex = new int[3];
            int[] differentIndex = new int[3];

            int sameCount = 0;
            int differentCount = 0;
            for (int j = 0; j < tmp.Length; j++)
            {
                if (mVertiesMappings[tmp[j]].Side == side)
                {
                    sameIndex[sameCount++] = tmp[j];
                    count++;
                }
                else
                {
                    differentIndex[differentCount++] = tmp[j];
                }
            }

            // A triangle with three kept corners is copied, two kept corners make a quad with two
            // cut corners, one makes a smaller triangle, and none drops it.
            if (count == 3)
            {
                triangles.Add(mVertiesMappings[tmp[0]].Index);
                triangles.Add(mVertiesMappings[tmp[1]].Index);
                triangles.Add(mVertiesMappings[tmp[2]].Index);
            }
            else if (count == 2)
            {
                int[] quadIndex = new int[4];
                quadIndex[0] = mVertiesMappings[sameIndex[0]].Index;
                quadIndex[1] = mVertiesMappings[sameIndex[1]].Index;
                CutEdge cutEdge;

                // Finds the cut points on the edges from each kept corner to the lone far corner;
                // an edge already cut by a neighbouring triangle reuses its vertex.
                cutEdge = QueryCutEdge(ref cutEdges, sameIndex[0], differentIndex[0]);
                if (cutEdge != null)
                {
                    quadIndex[2] = cutEdge.CutPointSideIndex;
                }
                else
                {
                    // On the first visit of this edge, add the interpolated point to the side
                    // list, record it under the edge, and add it to the outline.
                    VertexInfo cutPoint = CalcCutPoint(sameIndex[0], differentIndex[0]);
                    quadIndex[2] = mSideVertexInfo[side].Count;
                    mSideVertexInfo[side].Add(cutPoint);
                    cutEdges.Add(new CutEdge(sameIndex[0], differentIndex[0], quadIndex[2]));
                    edges.Add(new ConvexHullPoint(quadIndex[2]));
                }

                cutEdge = QueryCutEdge(ref cutEdges, sameIndex[1], differentIndex[0]);
                if (cutEdge != null)
                {
                    quadIndex[3] = cutEdge.CutPointSideIndex;
                }
                else
                {
                    VertexInfo cutPoint = CalcCutPoint(sameIndex[1], differentIndex[0]);
                    quadIndex[3] = mSideVertexInfo[side].Count;
                    mSideVertexInfo[side].Add(cutPoint);
                    cutEdges.Add(new CutEdge(sameIndex[1], differentIndex[0], quadIndex[3]));
                    edges.Add(new ConvexHullPoint(quadIndex[3]));
                }

                // The branch depends on where the far corner sat, and each branch emits two
                // triangles in the source winding. Example: source (far, s0, s1) gives (cut0, s0,
                // s1) and (cut0, s1, cut1).
                if (tmp[0] == differentIndex[0])
                {
                    triangles.Add(quadIndex[2]);
                    triangles.Add(quadIndex[0]);
                    triangles.Add(quadIndex[1]);

                    triangles.Add(quadIndex[2]);
                    triangles.Add(quadIndex[1]);
                    triangles.Add(quadIndex[3]);
                }
                else if (tmp[1] == differentIndex[0])
                {
                    triangles.Add(quadIndex[0]);
                    triangles.Add(quadIndex[2]);
                    triangles.Add(quadIndex[1]);

                    triangles.Add(quadIndex[1]);
                    triangles.Add(quadIndex[2]);
                    triangles.Add(quadIndex[3]);
                }
                else
                {
                    triangles.Add(quadIndex[0]);
                    triangles.Add(quadIndex[1]);
                    triangles.Add(quadIndex[3]);

                    triangles.Add(quadIndex[0]);
                    triangles.Add(quadIndex[3]);
                    triangles.Add(quadIndex[2]);
                }
            }
            else if (count == 1)
            {
                int[] triangleIndex = new int[3];
                triangleIndex[0] = mVertiesMappings[sameIndex[0]].Index;
                CutEdge cutEdge;

                // Both edges run from the single kept corner, one to each far corner, and give the
                // triangle's two new corners.
                cutEdge = QueryCutEdge(ref cutEdges, sameIndex[0], differentIndex[0]);
                if (cutEdge != null)
                {
                    triangleIndex[1] = cutEdge.CutPointSideIndex;
                }
                else
                {
                    VertexInfo cutPoint = CalcCutPoint(sameIndex[0], differentIndex[0]);
                    triangleIndex[1] = mSideVertexInfo[side].Count;
                    mSideVertexInfo[side].Add(cutPoint);
                    cutEdges.Add(new CutEdge(sameIndex[0], differentIndex[0], triangleIndex[1]));
                    edges.Add(new ConvexHullPoint(triangleIndex[1]));
                }

                cutEdge = QueryCutEdge(ref cutEdges, sameIndex[0], differentIndex[1]);
                if (cutEdge != null)
                {
                    triangleIndex[2] = cutEdge.CutPointSideIndex;
                }
                else
                {
                    VertexInfo cutPoint = CalcCutPoint(sameIndex[0], differentIndex[1]);
                    triangleIndex[2] = mSideVertexInfo[side].Count;
                    mSideVertexInfo[side].Add(cutPoint);
                    cutEdges.Add(new CutEdge(sameIndex[0], differentIndex[1], triangleIndex[2]));
                    edges.Add(new ConvexHullPoint(triangleIndex[2]));
                }

                // Rotates the corners so the kept corner takes its source slot, which preserves
                // the winding.
                if (tmp[0] == sameIndex[0])
                {
                    triangles.Add(triangleIndex[0]);
                    triangles.Add(triangleIndex[1]);
                    triangles.Add(triangleIndex[2]);
                }
                else if (tmp[1] == sameIndex[0])
                {
                    triangles.Add(triangleIndex[1]);
                    triangles.Add(triangleIndex[0]);
                    triangles.Add(triangleIndex[2]);
                }
                else
                {
                    triangles.Add(triangleIndex[2]);
                    triangles.Add(triangleIndex[0]);
                    triangles.Add(triangleIndex[1]);
                }
            }
        }

        //start cap
        if (edges.Count >= 3)
        {
            // Fewer than three points enclose no area, so no cap is built. The fan from the first
            // sorted point covers the section when the points form one convex loop around their
            // centroid.
            SortEdge(ref edges, side);

            // The cap uses appended copies of the outline vertices, so they can get planar UVs
            // while the side faces keep UVs interpolated from the source.
            int startIndex = mSideVertexInfo[side].Count;
            for (int i = 0; i < edges.Count; i++)
            {
                VertexInfo vertexInfo = mSideVertexInfo[side][edges[i].SideVertexIndex];
                mSideVertexInfo[side].Add(new VertexInfo(vertexInfo.Pos, vertexInfo.Uv));
            }

            CalcUvsFromSideVertex(side, startIndex, uvOffset, uvSize, isQuad, isCenter);

            //set cap triangle
            for (int i = 0; i < edges.Count - 1; i++)
            {
                // Builds fan triangle (startIndex, startIndex + i, startIndex + i + 1). Vector a
                // runs from the fan origin to point i, and b runs from point i to the next point.
                Vector3 a = mSideVertexInfo[side][startIndex + i].Pos - mSideVertexInfo[side][startIndex].Pos;
                Vector3 b = mSideVertexInfo[side][startIndex + i + 1].Pos - mSideVertexInfo[side][startIndex + i].Pos;

                // Unity's cross product is left-handed, so a positive dot means the turn looks
                // clockwise when seen from the normal's side.
                bool isClockwise = Vector3.Dot(Vector3.Cross(a, b), mLocalPlane.normal) > 0;

                int one = startIndex;
                int two = 0;
                int three = 0;

                // Side 0 always orders the pair to look clockwise from the normal's side, so its
                // cap faces along the normal. Side 1 reverses the order and faces against the
                // normal, so each cap faces toward the other piece.
                if (side == 1)
                {
                    if (isClockwise)
                    {
                        two = startIndex + i + 1;
                        three = startIndex + i;
                    }
                    else
                    {
                        two = startIndex + i;
                        three = startIndex + i + 1;
                    }
                }
                else
                {
                    if (isClockwise)
                    {
                        two = startIndex + i;
                        three = startIndex + i + 1;
                    }
                    else
                    {
                        two = startIndex + i + 1;
                        three = startIndex + i;
                    }
                }

                triangles.Add(one);
                triangles.Add(two);
                triangles.Add(three);
            }
        }

        //mesh
        int[] tris = new int[triangles.Count];
        tris = triangles.ToArray();
        Vector3[] vers;
        Vector2[] uvs;
        vers = new Vector3[mSideVertexInfo[side].Count];
        uvs = new Vector2[vers.Length];

        for (int i = 0; i < vers.Length; i++)
        {
            vers[i] = mSideVertexInfo[side][i].Pos;
            uvs[i] = mSideVertexInfo[side][i].Uv;
        }

        Mesh newMesh = new Mesh()
        {
            vertices = vers,
            triangles = tris,
            uv = uvs
        };

        return newMesh;
    }

    protected void CalcUvsFromSideVertex(int side, int startIndex, Vector2 uvOffset, Vector2 uvSize, bool isQuad, bool isCenter)
    {
        // Builds the plane basis. up × normal is zero when the normal is parallel to up, so
        // forward supplies the fallback; yAxis completes the right angle.
        Vector3 xAxis = Vector3.Cross(Vector3.up, mLocalPlane.normal);
        if (xAxis == Vector3.zero)
        {
            xAxis = Vector3.Cross(mLocalPlane.normal, Vector3.forward);
        }
        Vector3 yAxis = Vector3.Cross(mLocalPlane.normal, xAxis);
        xAxis.Normalize();
        yAxis.Normalize();

        Vector2 min = Vector2.one * float.MaxValue;
        Vector2 max = -Vector2.one * float.MaxValue;

        //calc uv from local vertex coord.
        for (int i = startIndex; i < mSideVertexInfo[side].Count; i++)
        {
            // Raw local positions are projected, so the coordinates include the plane's offset
            // from the origin; min and max bound the cap.
            mSideVertexInfo[side][i].Uv.x = Vector3.Dot(mSideVertexInfo[side][i].Pos, xAxis);
            mSideVertexInfo[side][i].Uv.y = Vector3.Dot(mSideVertexInfo[side][i].Pos, yAxis);
            min = Vector2.Min(min, mSideVertexInfo[side][i].Uv);
            max = Vector2.Max(max, mSideVertexInfo[side][i].Uv);
        }

        Vector2 size = max - min;

        // Pads the shorter axis evenly to make a square. Example: size (4, 2) gives diffOffset (0,
        // 1), so y also spans 4 and the cap keeps its proportions.
        if (isQuad)
        {
            // add quad uv offset
            float fullSize = Mathf.Max(size.x, size.y);
            Vector2 diffOffset = new Vector2(fullSize - size.x, fullSize - size.y) / 2;
            min -= diffOffset;
            max += diffOffset;
        }

        // Makes the box symmetric about the projected origin. Example: min (1, -1) and max (3, 2)
        // become (-3, -2) and (3, 2). This runs after isQuad, so it can undo the square.
        if (isCenter)
        {
            Vector2 fullSize = new Vector2(Mathf.Max(Mathf.Abs(max.x), Mathf.Abs(min.x)), Mathf.Max(Mathf.Abs(max.y), Mathf.Abs(min.y)));
            min = -fullSize;
            max = fullSize;
        }

        size = max - min;

        //scale uv 0~1
        for (int i = startIndex; i < mSideVertexInfo[side].Count; i++)
        {
            Vector2 uv = mSideVertexInfo[side][i].Uv;
            uv -= min;


            // Maps the box to 0..1 on each axis, then into a uvSize rectangle at uvOffset. An axis
            // with zero extent divides by zero here.
            uv = new Vector2(uv.x / size.x, uv.y / size.y);
            uv = new Vector2(uv.x * uvSize.x, uv.y * uvSize.y);

            uv += uvOffset;

            mSideVertexInfo[side][i].Uv = uv;
        }
    }

    protected CutEdge QueryCutEdge(ref List<CutEdge> edges, int index1, int index2)
    {
        CutEdge ret = null;
        for (int i = 0; i < edges.Count; i++)
        {
            if (edges[i].IsEqual(index1, index2))
            {
                ret = edges[i];
                break;
            }
        }

        return ret;
    }

    /// <summary>
    /// The ray distance to the plane divided by the edge length gives the lerp ratio. Example:
    /// length 4, hit at 1 gives ratio 0.25. A start vertex lying on the plane reports a miss with
    /// enter 0, which is the cut point at ratio 0. On any other miss, the position and UV stay zero.
    /// </summary>
    protected VertexInfo CalcCutPoint(int vIndex1, int vIndex2)
    {
        VertexInfo ret = new VertexInfo(Vector3.zero, Vector2.zero);

        // The ray starts at the first vertex and points at the second; callers pass the kept-side
        // vertex first.
        Vector3 normal = mVerties[vIndex2] - mVerties[vIndex1];
        float dis = normal.magnitude;
        float enter;
        if (mLocalPlane.Raycast(new Ray(mVerties[vIndex1], normal.normalized), out enter) || enter == 0)
        {
            float ratio = enter / dis;
            ret.Pos = Vector3.Lerp(mVerties[vIndex1], mVerties[vIndex2], ratio);
            ret.Uv = Vector2.Lerp(mUvs[vIndex1], mUvs[vIndex2], ratio);
        }
        else
        {
            Debug.LogError("Must hit!");
        }

        return ret;
    }
    
    #region Convex Hull

    // Sort the cut points by their angle around the section center
    protected void SortEdge(ref List<ConvexHullPoint> edges, int side)
    {
        Vector3 xAxis = Vector3.Cross(Vector3.up, mLocalPlane.normal);
        if (xAxis == Vector3.zero)
        {
            xAxis = Vector3.Cross(mLocalPlane.normal, Vector3.forward);
        }
        Vector3 yAxis = Vector3.Cross(mLocalPlane.normal, xAxis);
        xAxis.Normalize();
        yAxis.Normalize();
        Vector2 center = Vector2.zero;
        for (int i = 0; i < edges.Count; i++)
        {
            edges[i].SectionPos.x = Vector3.Dot(xAxis, mSideVertexInfo[side][edges[i].SideVertexIndex].Pos);
            edges[i].SectionPos.y = Vector3.Dot(yAxis, mSideVertexInfo[side][edges[i].SideVertexIndex].Pos);

            center += edges[i].SectionPos;
        }
        center /= edges.Count;

        for (int i = 0; i < edges.Count; i++)
        {
            Vector2 dir;
            dir = (edges[i].SectionPos - center).normalized;
            // Computes a pseudo-angle key: cos above the x axis and -2 - cos on or below it, so
            // ascending keys run in decreasing angle from +x. Example: 0°, 270°, 180° and 90° get
            // -3, -2, -1 and 0.
            if (dir.y > 0)
            {
                edges[i].Dot = Vector2.Dot(Vector2.right, dir);
            }
            else
            {
                edges[i].Dot = -2 - Vector2.Dot(Vector2.right, dir);
            }
        }

        // List.Sort is unstable, so points with equal keys may come out in either order.
        edges.Sort((x, y) =>
        {
            return x.Dot.CompareTo(y.Dot);
        }
        );
    }
    #endregion

    /// <summary>
    /// mesh1 is the side where GetSide is false and mesh2 the side where it is true. PreVertex must
    /// run first, because both CalcMesh calls read what it builds.
    /// </summary>
    public void CutMesh(Mesh mesh, Plane localPlane, out Mesh mesh1, out Mesh mesh2, Vector2 uvOffset, Vector2 uvSize, bool isQuad, bool isCenter)
    {
        mLocalPlane = localPlane;

        PreVertex(mesh);

        mesh1 = CalcMesh(0, uvOffset, uvSize, isQuad, isCenter);
        mesh2 = CalcMesh(1, uvOffset, uvSize, isQuad, isCenter);
    }
}
