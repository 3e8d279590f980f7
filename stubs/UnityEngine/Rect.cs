// Stand-in for UnityEngine's Rect and RectOffset (the engine is not rebuilt here).
namespace UnityEngine
{
    public struct Rect
    {
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public float x { get; }
        public float y { get; }
        public float width { get; set; }
        public float height { get; set; }
    }

    public class RectOffset { }
}
