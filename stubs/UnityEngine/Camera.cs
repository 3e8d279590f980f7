// Stand-in for UnityEngine's Camera, Canvas and RectTransformUtility (the engine is not rebuilt here):
// with no renderer, a camera's render only clears its viewport to its background colour.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public delegate void CameraCallback(Camera cam);

        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.47058824f, 0.019607844f);
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public float fieldOfView { get; set; } = 60;
        public RenderTexture targetTexture { get; set; }
        public DepthTextureMode depthTextureMode { get; set; }

        // The first active camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindWithTag("MainCamera");
                return go ? go.GetComponent<Camera>() : null;
            }
        }

        Texture Target { get { return targetTexture ? targetTexture : RenderTexture.screen; } }

        public Rect pixelRect
        {
            get
            {
                Texture t = Target;
                float x = (float)Math.Round(rect.x * t.width), y = (float)Math.Round(rect.y * t.height);
                return new Rect(x, y, (float)Math.Round((rect.x + rect.width) * t.width) - x, (float)Math.Round((rect.y + rect.height) * t.height) - y);
            }
        }

        // Fills the viewport of the target texture (the screen when it is null) with backgroundColor.
        public void Render()
        {
            Texture t = Target;
            Rect r = pixelRect;
            Color32 c = backgroundColor;
            for (int y = (int)r.y; y < (int)(r.y + r.height); y++)
                for (int x = (int)r.x; x < (int)(r.x + r.width); x++)
                    if (t.Contains(x, y)) t.px[y * t.width + x] = c;
        }
    }

    public class Canvas : Behaviour
    {
        public delegate void WillRenderCanvases();

        public float scaleFactor { get; set; } = 1;
    }

    public static class RectTransformUtility
    {
        // No camera (an overlay canvas): world x,y are screen pixels. Otherwise a perspective projection
        // through the camera.
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
            Vector3 d = cam.transform.worldToLocalMatrix.MultiplyPoint3x4(worldPoint);
            Rect r = cam.pixelRect;
            float f = 1 / (float)Math.Tan(cam.fieldOfView * Math.PI / 360);
            return new Vector2(r.x + (1 + d.x / d.z * f * r.height / r.width) * r.width / 2, r.y + (1 + d.y / d.z * f) * r.height / 2);
        }
    }
}
