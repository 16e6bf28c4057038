/*
 * Turns screen touches into paint on a render texture shown as this renderer's main texture. A
 * screen point becomes a camera ray, and each hit on this object's non-convex MeshCollider gives a
 * UV that is limited to a circle or a rectangle and then stamped with the brush texture. Each
 * stamp also marks one cell of a FillTileNum × FillTileNum grid, and IsFinishDraw compares the
 * share of marked cells with a passing rate. Awake builds the texture, grid and paint material
 * before Start's Clear uses them.
 */
using UnityEngine;

/// <summary>
/// 刮刮卡画板.
/// </summary>
public class LBDrawingboard : MonoBehaviour
{
    /// <summary>
    /// RenderTexture.
    /// </summary>
    protected RenderTexture mRenderTexture = null;
    /// <summary>
    /// 空白贴图.
    /// </summary>
    protected Texture mNoneTexture = null;
    /// <summary>
    /// 画画材质.
    /// </summary>
    protected Material mPaintMat = null;
    /// <summary>
    ///  保存是否绘制过
    /// </summary>
    protected bool[] mFillSign = null;
    /// <summary>
    /// 保存当前填充次数
    /// </summary>
    protected int mCurFillCount = 0;
    /// <summary>
    /// tile块的大小
    /// </summary>
    protected Vector2 mTileLocationSize = new Vector2(0, 0);
    /// <summary>
    /// 是否圆形区域限制.
    /// </summary>
    public bool IsCircleLimit = false;
    /// <summary>
    /// 圆形区域半径.
    /// </summary>
    public float CircleLimitRadius = 1.0f;
    /// <summary>
    /// 原形区域限制条件.
    /// </summary>
    public Vector2 LimitRange = new Vector2(0.9f, 0.9f);
    /// <summary>
    /// 点与点之间的间隔，用来平滑拖拽过程中因为polygoncollier而断层.
    /// </summary>
    public int Linegap = 8;
    /// <summary>
    /// RenderTexture的宽.
    /// </summary>
    public int TextureWith = 256;
    /// <summary>
    /// RenderTexture的高.
    /// </summary>
    public int TextureHeigth = 256;
    /// <summary>
    /// 画笔贴图.
    /// </summary>
    public Texture PaintBrush = null;
    /// <summary>
    /// Tile的数量，用来记录是否绘制过了.
    /// </summary>
    public int FillTileNum = 10;
    /// <summary>
    /// 是否无缝.
    /// </summary>
    public bool IsSeamless = false;
    /// <summary>
    /// 画笔工具的Shader.
    /// </summary>
    public string PaintShader = "LBShader/Draw Texture";
    /// <summary>
    /// 清空时颜色.
    /// </summary>
    public Color ClearColor = new Color(1, 1, 1, 0);

    // Use this for initialization
    void Awake ()
    {
        // CreateNoneTexture runs first so the brush fallback and the texture used for clearing
        // exist before drawing.
        CreateNoneTexture();
        CreateBoard();
        CreateFilledSign();
        SetPaintBrushShader(PaintShader);
    }

    // Use this for initialization
    void Start() {
        Clear();
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    void OnDestroy()
    {
        mRenderTexture.Release();
        Destroy(mRenderTexture);
        mNoneTexture = null;
        mRenderTexture = null;
    }

    /// <summary>
    /// 创建记录绘画区域.
    /// </summary>
    protected void CreateFilledSign()
    {
        // The grid is row-major with index y × FillTileNum + x; with 10 tiles there are 100 cells,
        // each 0.1 wide in UV.
        mFillSign = new bool[FillTileNum * FillTileNum];
        for(int i = 0; i < mFillSign.Length; ++i) {
            mFillSign[i] = false;
        }
        mTileLocationSize = new Vector2(1.0f / FillTileNum, 1.0f / FillTileNum);
    }

    /// <summary>
    /// 创建无贴图贴图.
    /// </summary>
    protected void CreateNoneTexture()
    {
        mNoneTexture = Resources.Load<Texture>("Textures/none_texture");
        if(PaintBrush == null) {
            PaintBrush = mNoneTexture;
        }
    }

    /// <summary>
    /// 生成绘画板.
    /// </summary>
    protected void CreateBoard()
    {
        mRenderTexture = new RenderTexture(TextureWith, TextureHeigth, 16, RenderTextureFormat.ARGB32);
        mRenderTexture.Create();
        // Reading material gives this renderer its own material instance, so renderers sharing the
        // original material keep their texture.
        GetComponent<Renderer>().material.mainTexture = mRenderTexture;
    }

    /// <summary>
    /// 清空贴图.
    /// </summary>
    /// <param name="rtt">指定贴图.</param>
    protected void ClearTexture(RenderTexture rtt, Color color)
    {
        RenderTexture previousRenderTexture = RenderTexture.active;
        RenderTexture.active = rtt;
        GL.PushMatrix();
        // Sets a pixel space with the origin at the top-left and y pointing down, which is why
        // callers flip UV y. The active target is saved and restored around the draw.
        GL.LoadPixelMatrix(0, rtt.width, rtt.height, 0);
        Material material = new Material(Shader.Find("LBShader/CoverDest"));
        material.color = color;
        Graphics.DrawTexture(new Rect(0, 0, rtt.width, rtt.height), mNoneTexture, material);
        Destroy(material);
        GL.PopMatrix();
        RenderTexture.active = previousRenderTexture;
    }

    /// <summary>
    /// Renders to texture.
    /// </summary>
    protected void RenderToTexture(RenderTexture dest, Texture src, Vector2 posInPixel, Color color, Vector2 scale)
    {
        Vector2 sig;
        // The brush rect is the brush texture size times scale, centred on the point; a 32×32
        // brush at scale 0.5 drawn at (100, 50) covers (92, 42, 16, 16).
        sig.x = scale.x * src.width;
        sig.y = scale.y * src.height;
        RenderTexture previousRenderTexture = RenderTexture.active;
        mPaintMat.color = color;
        RenderTexture.active = dest;
        GL.PushMatrix();
        GL.LoadPixelMatrix(0, dest.width, dest.height, 0);
        Graphics.DrawTexture(new Rect(posInPixel.x - sig.x / 2, posInPixel.y - sig.y / 2, sig.x, sig.y), src, mPaintMat);
        GL.PopMatrix();
        RenderTexture.active = previousRenderTexture;
    }

    /// <summary>
    /// 画点画.
    /// </summary>
    protected void RenderToTexture(RenderTexture dest, Texture src, Vector2 posInPixelStart, Vector2 posInPixelEnd, Color color, Vector2 scale)
    {
        // Stamps every Linegap pixels along the segment. With a length of 20 and a gap of 8,
        // stamps fall at 0, 8 and 16. A zero-length segment gets a single stamp at the start.
        float length = (posInPixelEnd - posInPixelStart).magnitude;
        Vector2 sig;
        sig.x = scale.x * src.width;
        sig.y = scale.y * src.height;
        Vector2 dir = (posInPixelEnd - posInPixelStart).normalized;
        RenderTexture previousRenderTexture = RenderTexture.active;
        mPaintMat.color = color;
        RenderTexture.active = dest;
        GL.PushMatrix();
        GL.LoadPixelMatrix(0, dest.width, dest.height, 0);
        for(float l = 0; l <= length; l += Linegap) {
            Vector2 pos = posInPixelStart + dir * l;
            Graphics.DrawTexture(new Rect(pos.x - sig.x / 2, pos.y - sig.y / 2, sig.x, sig.y), src, mPaintMat);
        }
        GL.PopMatrix();
        RenderTexture.active = previousRenderTexture;
    }

    /// <summary>
    /// 设置画笔shader.
    /// </summary>
    /// <param name="name">Name.</param>
    public void SetPaintBrushShader(string name)
    {
        mPaintMat = new Material( Shader.Find( name ) );
    }

    /// <summary>
    /// Here Linegap is a count of steps, not a pixel spacing. Each stamp goes through DrawPoint, so
    /// each does its own raycast and marks its own grid cell.
    /// </summary>
    public void DrawLine(Vector3 screenStartPos, Vector3 screenEndPos, Color color, Vector2 scale)
    {
        // The loop runs Linegap + 1 times and adds the step after drawing. With Linegap 8, stamps
        // land at 0/8 through 8/8 of the way from start to end.
        Vector3 ptOffset = (screenEndPos - screenStartPos) / Linegap;
        Vector3 ptLast = screenStartPos;
        for(float i = 0; i <= Linegap; ++i) {
            DrawPoint(ptLast, color, scale);
            ptLast += ptOffset;
        }
    }

    /// <summary>
    /// 绘制点.
    /// </summary>
    /// <param name="screenPos">Screen position.</param> 屏幕上手指的点
    /// <param name="color">Color.</param> 颜色
    public bool DrawPoint( Vector3 screenPos , Color color , Vector2 scale)
    {
        bool res = false;
        Vector3 clampPos = screenPos;
        // Placing the point on the near plane gives ScreenToWorldPoint a world point there, and
        // the ray runs from the camera through it.
        clampPos.z = Camera.main.nearClipPlane;
        Ray ray = new Ray( Camera.main.transform.position , (Camera.main.ScreenToWorldPoint( clampPos ) - Camera.main.transform.position).normalized );
        res = DrawPoint( ray, color, scale );
        return res;
    }

    public bool DrawPoint( Ray ray , Color color , Vector2 scale)
    {
        bool res = false;
        // All hits along the ray are checked, so the board is painted even behind other colliders.
        // textureCoord gives a UV only for a non-convex MeshCollider.
        RaycastHit[] hits = Physics.RaycastAll( ray );
        for(int i = 0; i < hits.Length; ++i) {
            MeshCollider collider = hits[i].collider as MeshCollider;
            if( collider != null && collider.gameObject == gameObject && !collider.convex ) {
                res = true;
                Vector2 extruePos = hits[i].textureCoord;
                if(IsCircleLimit) {
                    // A UV outside the circle is pulled onto it: with radius 0.4, (1.0, 0.5)
                    // becomes (0.9, 0.5).
                    Vector2 circleLimitCenter = new Vector2(0.5f, 0.5f);
                    Vector2 circleToPoint = extruePos - circleLimitCenter;
                    if(circleToPoint.magnitude > CircleLimitRadius) {
                        circleToPoint.Normalize();
                        circleToPoint *= CircleLimitRadius;
                        extruePos = circleToPoint + circleLimitCenter;
                    }
                }
                else {
                    // With LimitRange 0.9 the margin is 0.05, so x is clamped to [0.06, 0.94].
                    Vector2 limitOffset = new Vector2((1 - LimitRange.x) / 2, (1 - LimitRange.y) / 2);
                    extruePos.x = Mathf.Clamp(extruePos.x, limitOffset.x + 0.01f, 0.99f - limitOffset.x);
                    extruePos.y = Mathf.Clamp(extruePos.y, limitOffset.y + 0.01f, 0.99f - limitOffset.y);
                }
                // 模板渲染
                if(IsSeamless) {
                    // Draws a 3×3 grid of copies offset by one texture size, so a stamp near an
                    // edge also appears on the opposite edge. With a width of 256, UV x 0.98 gives
                    // copies at -5.12, 250.88 and 506.88.
                    Vector2 absPos = new Vector2(extruePos.x * TextureWith - TextureWith, (1 - extruePos.y) * TextureHeigth - TextureHeigth);
                    for(int x = 0; x < 3; ++x) {
                        for(int y = 0; y < 3; ++y) {
                            RenderToTexture(mRenderTexture, PaintBrush, absPos + new Vector2(TextureWith * x, TextureHeigth * y), color, scale);
                        }
                    }
                }
                else {
                    RenderToTexture(mRenderTexture, PaintBrush, new Vector2(extruePos.x * TextureWith, (1 - extruePos.y) * TextureHeigth), color, scale);
                }
                // 进行完成计算
                int tileXPos = Mathf.Min((int)(extruePos.x / mTileLocationSize.x), FillTileNum - 1);
                // Turns UV into a tile index. With 10 tiles, UV (0.25, 0.73) falls in column 2,
                // row 7, index 72. A UV of 1 on the far edge counts in the last column or row.
                int tileYPos = Mathf.Min((int)(extruePos.y / mTileLocationSize.y), FillTileNum - 1);
                int location = tileYPos * FillTileNum + tileXPos;
                // A cell is counted only the first time it is marked, so the count equals the
                // number of distinct cells.
                if(mFillSign[location] == false) {
                    mFillSign[location] = true;
                    ++mCurFillCount;
                }
            }
        }
        return res;
    }

    /// <summary>
    /// 判断是否已经绘制完成
    /// </summary>
    public bool IsFinishDraw(float passingRate)
    {
        // With 100 cells, 81 marked and a passing rate of 0.8, 0.81 ≥ 0.8 returns true.
        return (float)mCurFillCount / mFillSign.Length >= passingRate;
    }

    /// <summary>
    /// 清空缓冲区.
    /// </summary>
    public void Clear()
    {
        // Clearing also resets the grid and the count.
        if( mRenderTexture ) {
            ClearTexture( mRenderTexture, ClearColor );
        }
        if(mFillSign != null) {
            for(int i = 0; i < mFillSign.Length; ++i) {
                mFillSign[i] = false;
            }
        }
        mCurFillCount = 0;
    }
}
