/*
 * Plays a texture grid as a flip-book on a mesh, with optional UV scrolling and a vertical wave
 * per vertex. Start caches the MeshRenderer and MeshFilter and stores the mesh's original
 * vertices, each with a random phase. It then cuts the material's main texture into TileX × TileY
 * separate textures. Update picks the frame from elapsed time, scrolls the texture offset and
 * rewrites vertex heights from the stored originals. OnDestroy frees what Start created.
 */
using UnityEngine;

public class LBSpriteSheet : MonoBehaviour
{
    /// <summary>
    /// 网格渲染器
    /// </summary>
    protected MeshRenderer mMeshRender = null;

    /// <summary>
    /// 网格 过滤器
    /// </summary>
    protected MeshFilter mMeshFilter = null;

    /// <summary>
    /// 精灵纹理
    /// </summary>
    protected Texture2D[] mSegmentTextures = null;

    /// <summary>
    /// 当前帧索引
    /// </summary>
    protected float mSpriteSheetIndex = 0f;

    /// <summary>
    /// 顶点时间集
    /// </summary>
    protected float[] mVerticesTime = null;

    /// <summary>
    /// 顶点集
    /// </summary>
    protected Vector3[] mVertices = null;

    /// <summary>
    /// 横向切分数
    /// </summary>
    public int TileX = 8;

    /// <summary>
    /// 纵向切分数
    /// </summary>
    public int TileY = 8;

    /// <summary>
    /// X方向滚动速度
    /// </summary>
    public float RollingSpeedX = 0;

    /// <summary>
    /// Y方向滚动速度
    /// </summary>
    public float RollingSpeedY = 0;

    /// <summary>
    /// 波动幅度
    /// </summary>
    public float WaveRange = 0.1f;

    /// <summary>
    /// 波动频率
    /// </summary>
    public float WaveFrequency = 1f;

    /// <summary>
    /// 每秒播放帧数
    /// </summary>
    public float Frames = 24;

    /// <summary>
    /// 检查必要组件并切分纹理
    /// </summary>
    private void Start()
    {
        this.NecessaryPartsTest();
        this.ResetTextures();
    }

    /// <summary>
    /// Update
    /// </summary>
    private void Update()
    {
        // The index advances Frames per second and wraps by the tile count: 24 frames per second
        // over 64 tiles loops every 2.67 seconds.
        this.mSpriteSheetIndex += Time.deltaTime * this.Frames;

        int t = (int)this.mSpriteSheetIndex % this.mSegmentTextures.Length;

        this.mMeshRender.material.mainTexture = this.mSegmentTextures[t];
        this.mMeshRender.material.mainTextureOffset += new Vector2(this.RollingSpeedX, this.RollingSpeedY) * Time.deltaTime;

        // Heights come from the saved originals plus the wave, so offsets never accumulate. A
        // range of 0 skips the mesh rewrite entirely.
        if (this.WaveRange != 0.0f)
        {
            Vector3[] vertices;
            vertices = this.mMeshFilter.mesh.vertices;
            for (int i = 0; i < vertices.Length; ++i)
            {
                vertices[i] = new Vector3(this.mVertices[i].x, this.mVertices[i].y + this.WaveRange * WJUtils.HighPerformanceSin(this.mVerticesTime[i]), this.mVertices[i].z);
                // Each vertex keeps its own phase, which starts at a random value and advances by
                // WaveFrequency per second.
                this.mVerticesTime[i] += Time.deltaTime * this.WaveFrequency;
            }
            this.mMeshFilter.mesh.vertices = vertices;
        }
    }

    /// <summary>
    /// Destroys what this instance made: the frame textures cut by ResetTextures and the material
    /// and mesh copies that .material and .mesh made for this renderer and filter.
    /// </summary>
    private void OnDestroy()
    {
        if (this.mSegmentTextures == null)
        {
            return;
        }
        for (int i = 0; i < this.mSegmentTextures.Length; ++i)
        {
            Destroy(this.mSegmentTextures[i]);
        }
        Destroy(this.mMeshRender.material);
        Destroy(this.mMeshFilter.mesh);
    }

    /// <summary>
    /// 必要的零件测试
    /// </summary>
    protected void NecessaryPartsTest()
    {
        this.mMeshRender = this.gameObject.GetComponent<MeshRenderer>();
        if (this.mMeshRender == null || this.mMeshRender.material == null)
        {
            Debug.LogError("Need a MeshRender and material!!!!");
        }

        this.mMeshFilter = this.gameObject.GetComponent<MeshFilter>();
        if (this.mMeshFilter == null || this.mMeshFilter.mesh == null)
        {
            Debug.LogError("Need a mMeshFilter and mesh!!!!");
        }

        // One phase per vertex, random between 0 and 360.
        this.mVerticesTime = new float[this.mMeshFilter.mesh.vertices.Length];
        for (int i = 0; i < this.mVerticesTime.Length; ++i)
        {
            this.mVerticesTime[i] = UnityEngine.Random.Range(0f, 360f);
        }

        // Copy of the original vertices, the base that Update offsets.
        this.mVertices = new Vector3[this.mMeshFilter.mesh.vertices.Length];
        for (int i = 0; i < this.mVertices.Length; ++i)
        {
            this.mVertices[i] = this.mMeshFilter.mesh.vertices[i];
        }
    }

    /// <summary>
    /// 纹理的复位
    /// </summary>
    protected void ResetTextures()
    {
        this.mSpriteSheetIndex = 0;
        int tileCount = this.TileX * this.TileY;
        this.mSegmentTextures = new Texture2D[tileCount];

        Texture2D tex = (Texture2D)this.mMeshRender.material.mainTexture;
        // Tile size uses integer division, so spare pixels are dropped: a 500-pixel width over 8
        // tiles gives 62-pixel tiles and leaves 4 pixels unused.
        int tilePixelX = tex.width / this.TileX;
        int tilePixelY = tex.height / this.TileY;
        Color[] temp = null;
        int index;

        for (int i = 0; i < this.TileY; i++)
        {
            for (int j = 0; j < this.TileX; j++)
            {
                index = j + i * this.TileX;
                // GetPixels counts y from the bottom and needs a readable texture. Row i = 0
                // therefore reads the top strip, and frames run left to right, top to bottom. With
                // a 512-pixel texture and 8 by 8 tiles, index 0 covers x 0, y 448, 64 by 64.
                temp = tex.GetPixels(tilePixelX * j, tilePixelY * (this.TileY - i - 1), tilePixelX, tilePixelY);
                this.mSegmentTextures[index] = new Texture2D(tilePixelX, tilePixelY);
                this.mSegmentTextures[index].SetPixels(temp);
                // Apply uploads the copied pixels. Each tile is a new texture that OnDestroy
                // destroys.
                this.mSegmentTextures[index].Apply();
            }
        }
    }
}
