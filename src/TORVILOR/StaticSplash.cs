/*
 * Shows a full-view splash image through its own camera and fades it out on request. Show creates
 * a persistent object whose Awake builds a camera at depth 99 and a textured quad sized to cover
 * that camera's view. The image is a landscape or portrait PNG read from streaming assets under
 * the given subfolder. Hide starts a fade whose completion destroys the texture, mesh, material
 * and object. A second Show before Hide, or Hide before Show, only logs an error.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using DG.Tweening;
namespace TORVILOR
{
  public class StaticSplash : MonoBehaviour
  {
    /// <summary>
    /// Pairs an image name with its width and height in pixels.
    /// </summary>
    private class LaunchImage
    {
      public string Name;

      public float Width;

      public float Height;

      public LaunchImage(string name, float w, float h)
      {
        Name = name;

        Width = w;

        Height = h;
      }
    }

    /// <summary>
    /// Non-null from Show until Hide, and this is what makes a second Show fail.
    /// </summary>
    private static StaticSplash sLastStaticSplash = null;

    /// <summary>
    /// Subfolder under streaming assets that LoadSplashTexture reads during Awake.
    /// </summary>
    private static string sLastSplashPath = null;

    private GameObject mSplashQuad = null;

    public static void Show(string splashPath = "")
    {
      if (sLastStaticSplash)
      {
        Debug.LogError("仅能存在一个静态Splash!");
      }
      else
      {
        // Must be set before AddComponent, because Awake, and with it LoadSplashTexture, runs
        // inside that call.
        sLastSplashPath = splashPath;

        sLastStaticSplash = new GameObject("__StaticSplash__").AddComponent<StaticSplash>();
      }
    }

    public static void Hide()
    {
      if (sLastStaticSplash)
      {
        sLastStaticSplash.Fadeout();

        // Cleared at once, so Show can make a new splash while the old one is still fading.
        sLastStaticSplash = null;
      }
      else
      {
        Debug.LogError("需要先调用StaticSplash.Show");
      }
    }

    private void Awake()
    {
      DontDestroyOnLoad(gameObject);

      transform.position = Vector3.one * 1000f;

      Camera cam = gameObject.AddComponent<Camera>();

      // Depth-only clearing keeps what lower-depth cameras drew, and depth 99 draws after any
      // camera with lower depth.
      cam.clearFlags = CameraClearFlags.Depth;

      cam.depth = 99f;

      Mesh mesh = new Mesh();

      // A unit quad centred on the local origin, whose UV corners match its vertex order. It is
      // drawn as triangles 0-1-2 and 0-2-3.
      mesh.vertices = new Vector3[]
      {
        new Vector3(-0.5f, -0.5f, 0f),

        new Vector3(-0.5f, 0.5f, 0f),

        new Vector3(0.5f, 0.5f, 0f),

        new Vector3(0.5f, -0.5f, 0f)
      };

      mesh.triangles = new int[]
      {
        0,

        1,

        2,

        0,

        2,

        3
      };

      mesh.uv = new Vector2[]
      {
        Vector2.zero,

        new Vector2(0f, 1f),

        Vector2.one,

        new Vector2(1f, 0f)
      };

      // The viewport's top-right corner at distance 1, in camera-local space, gives half the
      // visible width and height at z=1. Doubling it gives the full size.
      Vector3 worldPoint = cam.ViewportToWorldPoint(new Vector3(1f, 1f, 1f));

      worldPoint = cam.transform.worldToLocalMatrix.MultiplyPoint(worldPoint);

      worldPoint *= 2f;

      worldPoint.z = 1f;

      mSplashQuad = new GameObject("__splashQuad");

      mSplashQuad.AddComponent<MeshFilter>().mesh = mesh;

      mSplashQuad.AddComponent<MeshRenderer>().material = new Material(Shader.Find("LBShader/Color"));

      mSplashQuad.transform.parent = transform;

      mSplashQuad.transform.localRotation = Quaternion.identity;

      mSplashQuad.transform.localPosition = new Vector3(0f, 0f, 1f);

      Texture2D splashTexture = LoadSplashTexture();

      mSplashQuad.GetComponent<MeshRenderer>().material.mainTexture = splashTexture;

      if (splashTexture)
      {
        // Max picks the scale that covers both axes, so one axis may overflow. For example, with a
        // 2.05 by 1.155 view and a 1024 by 768 texture, x gives 0.002 and wins, making the quad
        // 2.05 by 1.536.
        float scale = Mathf.Max(worldPoint.y / splashTexture.height, worldPoint.x / splashTexture.width);

        mSplashQuad.transform.localScale = new Vector3(splashTexture.width, splashTexture.height) * scale;
      }
      else
      {
        // With no texture, the quad just spans the view.
        mSplashQuad.transform.localScale = worldPoint;
      }
    }

    private Texture2D LoadSplashTexture()
    {
      int width = Screen.width;

      int height = Screen.height;

      List<LaunchImage> list = new List<LaunchImage>();

      list.Add(new LaunchImage("Default", 320f, 480f));

      list.Add(new LaunchImage("Default@2x", 640f, 960f));

      list.Add(new LaunchImage("Default-568h@2x", 640f, 1136f));

      list.Add(new LaunchImage("Default-667h@2x", 750f, 1334f));

      list.Add(new LaunchImage("Default-Landscape", 1024f, 768f));

      list.Add(new LaunchImage("Default-Landscape@2x", 2048f, 1536f));

      list.Add(new LaunchImage("Default-Landscape@3x", 2048f, 1152f));

      list.Add(new LaunchImage("Default-Portrait", 768f, 1024f));

      list.Add(new LaunchImage("Default-Portrait@2x", 1536f, 2048f));

      list.Add(new LaunchImage("Default-Portrait@3x", 1152f, 2048f));

      string filename = (width > height) ? "Default-Landscape" : "Default-Portrait";

      // LoadImage resizes this 2x2 placeholder to the decoded image.
      Texture2D texture = new Texture2D(2, 2, TextureFormat.RGB24, false);

      string imagePath = Path.Combine(Application.streamingAssetsPath, sLastSplashPath, filename + ".png");

      // Paths with a scheme are read through WWW, which busy-waits on the calling thread for up to
      // 3 seconds.
      if (imagePath.Contains("://"))
      {
        WWW www = new WWW(imagePath);

        float startTime = Time.realtimeSinceStartup;

        while (!www.isDone)
        {
          if (Time.realtimeSinceStartup - startTime > 3f)
          {
            www.Dispose();

            Destroy(texture);

            return null;
          }
        }

        texture.LoadImage(www.bytes);

        www.Dispose();

        return texture;
      }

      if (File.Exists(imagePath))
      {
        texture.LoadImage(File.ReadAllBytes(imagePath));

        return texture;
      }

      Destroy(texture);

      return null;
    }

    private void Fadeout()
    {
      Material material = mSplashQuad.GetComponent<MeshRenderer>().material;

      // The material's alpha reaches 0 in 0.3 s, after a 0.15 s delay.
      material.DOFade(0f, 0.3f).SetDelay(0.15f).SetEase(Ease.Linear).OnComplete(delegate
      {
        if (material.mainTexture)
        {
          Destroy(material.mainTexture);
        }

        // The quad's mesh and material were made in Awake, so they go with it too.
        Destroy(mSplashQuad.GetComponent<MeshFilter>().sharedMesh);

        Destroy(material);

        // Destroying the object removes the camera along with the quad.
        Destroy(base.gameObject);
      });
    }
  }
}
