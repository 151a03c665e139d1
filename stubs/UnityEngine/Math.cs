// Stand-in for the Unity engine's value types (not Unity): only the members the game calls.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0, 0); } }

        // Scales to length one; a near-zero vector becomes zero, as in Unity
        public void Normalize()
        {
            float Length = (float)System.Math.Sqrt(x * x + y * y);
            this = Length > 1e-5f ? new Vector2(x / Length, y / Length) : zero;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }

        // Equal when closer than 1e-5, as in Unity
        public static bool operator ==(Vector2 a, Vector2 b) { return ((Vector3)(a - b)).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public override bool Equals(object Other) { return Other is Vector2 && this == (Vector2)Other; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode(); }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }

        internal float sqrMagnitude { get { return x * x + y * y + z * z; } }

        // Lerp clamps t to 0..1, as in Unity
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (float)System.Math.Sqrt((a - b).sqrMagnitude);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }

        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object Other) { return Other is Vector3 && this == (Vector3)Other; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        // Unity turns around z, then x, then y
        public static Quaternion Euler(float X, float Y, float Z)
        {
            return Axis(0, 1, 0, Y) * Axis(1, 0, 0, X) * Axis(0, 0, 1, Z);
        }

        private static Quaternion Axis(float Ax, float Ay, float Az, float Degrees)
        {
            double Half = Degrees * System.Math.PI / 360.0;
            float S = (float)System.Math.Sin(Half);
            return new Quaternion(Ax * S, Ay * S, Az * S, (float)System.Math.Cos(Half));
        }

        // Angles in [0, 360), rounded so that quarter turns read as whole degrees
        public Vector3 eulerAngles
        {
            get
            {
                double M12 = 2 * (y * z - w * x);
                double M02 = 2 * (x * z + w * y);
                double M22 = 1 - 2 * (x * x + y * y);
                double M10 = 2 * (x * y + w * z);
                double M11 = 1 - 2 * (x * x + z * z);
                double Ax = System.Math.Asin(System.Math.Max(-1, System.Math.Min(1, -M12)));
                return new Vector3(Degrees(Ax), Degrees(System.Math.Atan2(M02, M22)), Degrees(System.Math.Atan2(M10, M11)));
            }
        }

        private static float Degrees(double Radians)
        {
            // Angles are rounded to three decimals, so a quarter turn reads exactly 90. Unity
            // returns unrounded values, which can read, for example, 89.99999, so an exact
            // comparison may pass here and fail in Unity.
            double Angle = System.Math.Round(Radians * 180.0 / System.Math.PI, 3);
            Angle = ((Angle % 360) + 360) % 360;
            return (float)(Angle >= 360 ? 0 : Angle);
        }

        internal Quaternion Inverse()
        {
            return new Quaternion(-x, -y, -z, w);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion P = q * new Quaternion(v.x, v.y, v.z, 0) * q.Inverse();
            return new Vector3(P.x, P.y, P.z);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1) { }

        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color white { get { return new Color(1, 1, 1); } }
    }

    // Only named by the GUI library's interfaces
    public struct Rect
    {
    }

    public static class Mathf
    {
        public static float Abs(float f) { return System.Math.Abs(f); }
        public static float Clamp(float Value, float Min, float Max) { return Value < Min ? Min : (Value > Max ? Max : Value); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
        public static float InverseLerp(float a, float b, float Value) { return a != b ? Clamp((Value - a) / (b - a), 0, 1) : 0; }
        public static float Ceil(float f) { return (float)System.Math.Ceiling(f); }
        public static float Round(float f) { return (float)System.Math.Round(f, System.MidpointRounding.ToEven); }
    }

    public static class Random
    {
        /// <summary>
        /// Numbers come from System.Random, so a given seed yields a different sequence than
        /// Unity's own generator does for the same seed.
        /// </summary>
        internal static System.Random Source = new System.Random(0);

        // The int form excludes its max, the float form includes it
        public static int Range(int Min, int Max)
        {
            return Max <= Min ? Min : Source.Next(Min, Max);
        }

        public static float Range(float Min, float Max)
        {
            return Min + (float)(Source.Next(0, 1 << 24) / (double)((1 << 24) - 1)) * (Max - Min);
        }
    }
}
