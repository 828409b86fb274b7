// Stand-in for the engine's Ray, Plane and Rect.
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 o, d;
        public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
        public Vector3 origin { get => o; set => o = value; }
        public Vector3 direction { get => d; set => d = value.normalized; }
        public Vector3 GetPoint(float distance) => o + d * distance;
    }

    public struct Plane
    {
        public Vector3 normal; public float distance;
        public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }
        public bool Raycast(Ray ray, out float enter)
        {
            float vd = Vector3.Dot(ray.direction, normal), nd = -Vector3.Dot(ray.origin, normal) - distance;
            if (Mathf.Approximately(vd, 0)) { enter = 0; return false; }
            enter = nd / vd;
            return enter > 0;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float w, float h) { this.x = x; this.y = y; width = w; height = h; }
        /// <summary>
        /// xMin and xMax are read-only here; in Unity, setting one moves that edge and resizes the
        /// rect.
        /// </summary>
        public float xMin => x; public float xMax => x + width;
        public Vector2 center => new Vector2(x + width / 2, y + height / 2);
    }
}
