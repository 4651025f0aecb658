// Stand-in for UnityEngine's Rect (plain .NET, no engine): a 2D rectangle from (x, y) with width and height.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Rect : IEquatable<Rect>
    {
        float x_, y_, width_, height_;

        public Rect(float x, float y, float width, float height) { x_ = x; y_ = y; width_ = width; height_ = height; }
        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }

        public static Rect zero => new Rect(0f, 0f, 0f, 0f);

        public float x { get => x_; set => x_ = value; }
        public float y { get => y_; set => y_ = value; }
        public float width { get => width_; set => width_ = value; }
        public float height { get => height_; set => height_ = value; }
        public Vector2 position { get => new Vector2(x_, y_); set { x_ = value.x; y_ = value.y; } }
        public Vector2 size { get => new Vector2(width_, height_); set { width_ = value.x; height_ = value.y; } }
        public Vector2 center { get => new Vector2(x_ + width_ / 2f, y_ + height_ / 2f); set { x_ = value.x - width_ / 2f; y_ = value.y - height_ / 2f; } }
        public Vector2 min { get => new Vector2(xMin, yMin); set { xMin = value.x; yMin = value.y; } }
        public Vector2 max { get => new Vector2(xMax, yMax); set { xMax = value.x; yMax = value.y; } }
        public float xMin { get => x_; set { float old = xMax; x_ = value; width_ = old - x_; } }
        public float yMin { get => y_; set { float old = yMax; y_ = value; height_ = old - y_; } }
        public float xMax { get => x_ + width_; set => width_ = value - x_; }
        public float yMax { get => y_ + height_; set => height_ = value - y_; }

        /// <summary>Min edges included, max edges excluded.</summary>
        public bool Contains(Vector2 p) => p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax;
        public bool Contains(Vector3 p) => Contains(new Vector2(p.x, p.y));

        public static bool operator ==(Rect a, Rect b) => a.Equals(b);
        public static bool operator !=(Rect a, Rect b) => !a.Equals(b);
        /// <summary>
        /// This compares with ==, so a NaN field makes a rect unequal to itself. Unity uses
        /// float.Equals, under which NaN matches NaN.
        /// </summary>
        public bool Equals(Rect o) => x_ == o.x_ && y_ == o.y_ && width_ == o.width_ && height_ == o.height_;
        public override bool Equals(object other) => other is Rect r && Equals(r);
        public override int GetHashCode() => HashCode.Combine(x_, y_, width_, height_);
        public override string ToString()
            => string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x_, y_, width_, height_);
    }
}
