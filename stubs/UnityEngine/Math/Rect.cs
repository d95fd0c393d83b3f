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

        /// <summary>
        /// These are read-only here, while Unity's setters move one edge and keep the opposite one.
        /// </summary>
        [JsonIgnore] public float xMin => x;
        [JsonIgnore] public float yMin => y;
        [JsonIgnore] public float xMax => x + width;
        [JsonIgnore] public float yMax => y + height;
        [JsonIgnore] public Vector2 size => new Vector2(width, height);

        public override string ToString() => $"(x:{Fmt.F(x, "F2")}, y:{Fmt.F(y, "F2")}, width:{Fmt.F(width, "F2")}, height:{Fmt.F(height, "F2")})";
    }
}
