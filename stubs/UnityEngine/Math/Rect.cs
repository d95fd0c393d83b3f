// Stand-in for UnityEngine: Rect (x, y is the lower-left corner).
using System;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    [Serializable]
    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }

        [JsonIgnore] public float xMin => x;
        [JsonIgnore] public float yMin => y;
        [JsonIgnore] public float xMax => x + width;
        [JsonIgnore] public float yMax => y + height;
        [JsonIgnore] public Vector2 position => new Vector2(x, y);
        [JsonIgnore] public Vector2 size => new Vector2(width, height);
        [JsonIgnore] public Vector2 min => new Vector2(xMin, yMin);
        [JsonIgnore] public Vector2 max => new Vector2(xMax, yMax);
        [JsonIgnore] public Vector2 center => new Vector2(x + width / 2f, y + height / 2f);

        // Works for negative width/height too, as Unity's Contains.
        public bool Contains(Vector2 point) =>
            point.x >= Math.Min(xMin, xMax) && point.x < Math.Max(xMin, xMax) &&
            point.y >= Math.Min(yMin, yMax) && point.y < Math.Max(yMin, yMax);
        public bool Contains(Vector3 point) => Contains((Vector2)point);

        public override string ToString() => $"(x:{Fmt.F(x, "F2")}, y:{Fmt.F(y, "F2")}, width:{Fmt.F(width, "F2")}, height:{Fmt.F(height, "F2")})";
    }
}
