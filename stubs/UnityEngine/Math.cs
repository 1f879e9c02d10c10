// Stand-in for the engine's value types (Vector2, Vector3, Color, Mathf); Vector3 hands its maths on
// to System.Numerics.
using System.Globalization;
using V = System.Numerics.Vector3;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }

    /// <summary>
    /// Unlike Unity's Vector3, which has an == operator that tolerates tiny differences, this has
    /// none, so comparisons use the struct's exact field-by-field Equals.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => (Vector3)((V)a + (V)b);
        public static Vector3 operator -(Vector3 a, Vector3 b) => (Vector3)((V)a - (V)b);
        public static Vector3 operator *(Vector3 a, float d) => (Vector3)((V)a * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => (Vector3)V.Lerp((V)a, (V)b, Mathf.Clamp(t, 0f, 1f));

        public static explicit operator V(Vector3 v) => new V(v.x, v.y, v.z);
        public static explicit operator Vector3(V v) => new Vector3(v.X, v.Y, v.Z);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }
}
