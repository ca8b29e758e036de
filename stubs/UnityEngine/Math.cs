// Plain stand-in for the Unity engine: vectors, rotations about z, and the math and random helpers that
// the scripts of src/ call.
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

        public static Vector2 zero => new Vector2(0, 0);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

        public static float Distance(Vector2 a, Vector2 b) => (float)System.Math.Sqrt(Dot(a - b, a - b));

        internal static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public void Normalize()
        {
            float length = (float)System.Math.Sqrt(x * x + y * y + z * z);
            this = length > 1e-5f ? this * (1 / length) : new Vector3(0, 0, 0);
        }
    }

    /// <summary>A rotation about z alone, kept as its angle in degrees.</summary>
    public struct Quaternion
    {
        internal float angle;

        public static Quaternion identity => new Quaternion();

        /// <summary>
        /// Only z is kept: x and y are ignored, whereas Unity builds a full three-axis rotation
        /// from all three angles.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { angle = z };

        /// <summary>Turns by the shorter way, at most maxDegreesDelta.</summary>
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float delta = ((to.angle - from.angle) % 360 + 540) % 360 - 180;
            return Euler(0, 0, from.angle + System.Math.Clamp(delta, -maxDegreesDelta, maxDegreesDelta));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => Euler(0, 0, a.angle + b.angle);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            double radians = q.angle * System.Math.PI / 180;
            double cos = System.Math.Cos(radians), sin = System.Math.Sin(radians);
            return new Vector3((float)(v.x * cos - v.y * sin), (float)(v.x * sin + v.y * cos), v.z);
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / System.Math.PI);

        public static float Atan2(float y, float x) => (float)System.Math.Atan2(y, x);
    }

    public static class Random
    {
        private static readonly System.Random source = new System.Random();

        /// <summary>From min up to, but not including, max.</summary>
        public static int Range(int min, int max) => source.Next(min, max);
    }
}
