/*
 * Builds a flat grid mesh for a water surface, feeds wave settings to its shared material, and
 * supplies that material with a refraction texture. Awake builds the mesh, sets the wave
 * parameters and puts the object on the Water layer; ResetMesh and ResetWave can be called again
 * after fields change. Each time the surface is about to render, OnWillRenderObject finds or
 * creates a companion camera. That camera follows the main camera, skips the Water layer and
 * renders into a texture sized from the main camera, which the material reads as _RefractionTex.
 */
using UnityEngine;

namespace TORVILOR
{
    [ExecuteInEditMode]
    public class Water : MonoBehaviour {
        public int TileWidth = 10;
        public int TileHeight = 10;
        public float TileScale = 1f;

        public float WaveAmplitude = 2f;
        public float WaveFrequency = 1f;
        public float WaveSteepness = 10f;
        public float WaveSpeed = 1f;
        public float WaveDirection = 0f;

        public float RenderTexturePrecision = 1f;

        protected Camera mRefractionCamera = null;
        protected Material mMaterial = null;
        protected Mesh mMesh = null;

        void Awake() {
            // sharedMaterial is edited in place, so every renderer using that material gets the
            // same wave and refraction values.
            mMaterial = GetComponent<MeshRenderer>().sharedMaterial;
            ResetMesh();
            ResetWave();

            // The Water layer is what the refraction camera's culling mask leaves out, so its
            // texture shows what lies behind the water.
            gameObject.layer = LayerMask.NameToLayer("Water");
            // Asks the main camera to also render a depth texture, which Unity exposes to shaders.
            Camera.main.depthTextureMode |= DepthTextureMode.Depth;
        }

        void OnDestroy() {
            if (mMesh) {
                // The mesh was made by ResetMesh for this component, so it is destroyed with it.
                DestroyImmediate(mMesh);
            }
            if (mRefractionCamera) {
                // The refraction camera and its texture are made for this surface in OnWillRenderObject.
                DestroyImmediate(mRefractionCamera.targetTexture);
                DestroyImmediate(mRefractionCamera.gameObject);
            }
        }

        //-------------------------
        // 重置水面
        public void ResetMesh() {
            // mesh filter
            var mf = GetComponent<MeshFilter>();
            if (mf == null) {
                mf = gameObject.AddComponent<MeshFilter>();
            }

            // 计算网格结点
            Vector3[] vertices;
            Vector2[] uvs;
            int[] triangles;
            // A grid of W×H tiles needs (W+1)×(H+1) vertices and two triangles per tile: 10×10
            // gives 121 vertices and 600 indices.
            int uVert = (TileHeight + 1) * (TileWidth + 1);
            vertices = new Vector3[uVert];
            triangles = new int[TileWidth * TileHeight * 2 * 3];
            uvs = new Vector2[uVert];

            Vector3 mid, size;
            Vector2 uv = new Vector2(1f / TileWidth, 1f / TileHeight);
            size = new Vector3(TileWidth, 0, TileHeight) * TileScale;
            // Starting at minus half the size centres the grid on the object's origin, with UVs
            // running 0 to 1 across it.
            mid = -size / 2.0f;

            int x, y; int traversal = 0;
            for (; traversal < uVert; traversal++) {
                // Vertices go row by row along x, each row holding TileWidth + 1 of them.
                x = traversal % (TileWidth + 1);
                y = traversal / (TileWidth + 1);
                vertices[traversal] = mid + new Vector3(x * TileScale, 0, y * TileScale);
                uvs[traversal] = new Vector2(x * uv.x, y * uv.y);
            }

            int triangleIndex = 0;
            int xStart;
            for (y = 0; y < TileHeight; y++) {
                xStart = y * (TileWidth + 1);
                for (x = 0; x < TileWidth; x++) {
                    // Each tile uses its corner at xStart, the next one, and the two matching
                    // vertices in the row above; with TileWidth 2 the first tile gives triangles
                    // (0, 4, 1) and (0, 3, 4).
                    triangles[triangleIndex++] = xStart;
                    triangles[triangleIndex++] = xStart + 2 + TileWidth;
                    triangles[triangleIndex++] = xStart + 1;

                    triangles[triangleIndex++] = xStart;
                    triangles[triangleIndex++] = xStart + 1 + TileWidth;
                    triangles[triangleIndex++] = xStart + 2 + TileWidth;

                    // Advancing per tile and resetting per row skips the last vertex of each row,
                    // which has no tile to its right.
                    xStart++;
                }
            }

            // 创建新实例
            if (mMesh == null) {
                // This component's own mesh is reused so repeated resets don't leak meshes; a mesh
                // the filter held before (an asset or shared one) is left as it is.
                mMesh = new Mesh();
            }
            mf.sharedMesh = mMesh;

            // 复位
            mf.sharedMesh.Clear();
            mf.sharedMesh.name = "_flat";
            mf.sharedMesh.vertices = vertices;
            mf.sharedMesh.uv = uvs;
            mf.sharedMesh.triangles = triangles;
            mf.sharedMesh.RecalculateNormals();
        }

        public void ResetWave() {
            if (mMaterial) {
                // Converts the direction from degrees to radians and turns it into a 2D vector
                // scaled by 0.1; only the first wave slot is filled, and the second direction pair
                // is zeroed.
                float angle = Mathf.Sin(0.017453292f * WaveDirection) * 0.1f;
                float angle2 = Mathf.Cos(0.017453292f * WaveDirection) * 0.1f;
                mMaterial.SetVector("_GDirectionAB", new Vector4(angle, angle2, 0, 0));
                mMaterial.SetVector("_GDirectionCD", Vector4.zero);
                mMaterial.SetVector("_GAmplitude", new Vector4(WaveAmplitude, 0, 0, 0));
                mMaterial.SetVector("_GFrequency", new Vector4(WaveFrequency, 0, 0, 0));
                mMaterial.SetVector("_GSteepness", new Vector4(WaveSteepness, 0, 0, 0));
                mMaterial.SetVector("_GSpeed", new Vector4(WaveSpeed, 0, 0, 0));
            }
        }

        void OnWillRenderObject() {
            var main = Camera.main;

            // 尝试创建折射相机
            if (mRefractionCamera == null) {
                // The camera is looked up by a name derived from this object, so an existing one
                // is reused, and an object of that name without a Camera is replaced.
                string objName = gameObject.name + "______torvilor_refraction_camera";
                var obj = GameObject.Find(objName);
                if (obj != null) {
                    mRefractionCamera = obj.GetComponent<Camera>();
                    if (mRefractionCamera == null) {
                        Destroy(obj);
                        obj = null;
                    }
                }

                if (mRefractionCamera == null) {
                    obj = new GameObject(objName);
                    mRefractionCamera = obj.AddComponent<Camera>();
                    mRefractionCamera.clearFlags = main.clearFlags;
                    mRefractionCamera.renderingPath = RenderingPath.Forward;
                    // Renders everything in the default mask except the Water layer, copying the
                    // main camera's clear flags, field of view and clip planes.
                    mRefractionCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("Water"));

                    // 视野和裁剪
                    mRefractionCamera.fieldOfView = main.fieldOfView;
                    mRefractionCamera.nearClipPlane = main.nearClipPlane;
                    mRefractionCamera.farClipPlane = main.farClipPlane;
                }
            }

            // 创建渲染纹理
            if (mRefractionCamera.targetTexture == null) {
                ResetRefractionTexture();
            }

            // 更新折射相机位置和朝向
            mRefractionCamera.transform.position = main.transform.position;
            mRefractionCamera.transform.rotation = main.transform.rotation;

            // 设置着色器参数
            if (mRefractionCamera && mRefractionCamera.targetTexture && mMaterial) {
                mMaterial.SetTexture("_RefractionTex", mRefractionCamera.targetTexture);
            }
        }

        public void ResetRefractionTexture() {
            // The size is the main camera's pixel size times RenderTexturePrecision, so 1920×1080
            // at 0.5 gives 960×540, with a 24-bit depth buffer.
            var targetTexture = new RenderTexture(Mathf.FloorToInt(Camera.main.pixelWidth * RenderTexturePrecision),
                Mathf.FloorToInt(Camera.main.pixelHeight * RenderTexturePrecision),
                24);
            // DontSave keeps the texture out of saved scenes; OnDestroy releases it.
            targetTexture.hideFlags = HideFlags.DontSave;
            mRefractionCamera.targetTexture = targetTexture;
            // Renders once right away so the material gets a filled texture on this render.
            mRefractionCamera.Render();
        }
    }
}
