using System;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// Math helpers of the engine: clamps, horizontal (xz) lengths, angle units, the fixed-point
    /// numbers of input messages and of the move protocol, and the one-byte directions of the
    /// protocol (0..255 mapped onto -pi..+pi of the angle atan2(z, x) in the horizontal plane).
    /// </summary>
    public static class UEMathUtil
    {
        public const float FLOAT_EPSILON = 1e-6f;

        private static System.Random msRandom = new System.Random();

        public static int Ceil(float value)
        {
            return (int)Math.Ceiling(value);
        }

        public static int Floor(float value)
        {
            return (int)Math.Floor(value);
        }

        public static void Clamp<T>(ref T value, T min, T max) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0)
            {
                value = min;
            }
            else if (value.CompareTo(max) > 0)
            {
                value = max;
            }
        }

        /// <summary>
        /// Raises value to at least floor.
        /// </summary>
        public static void ClampFloor<T>(ref T value, T floor) where T : IComparable<T>
        {
            if (value.CompareTo(floor) < 0)
            {
                value = floor;
            }
        }

        /// <summary>
        /// Lowers value to at most roof.
        /// </summary>
        public static void ClampRoof<T>(ref T value, T roof) where T : IComparable<T>
        {
            if (value.CompareTo(roof) > 0)
            {
                value = roof;
            }
        }

        public static bool FloatEqual(float a, float b)
        {
            return Math.Abs(a - b) < FLOAT_EPSILON;
        }

        /// <summary>
        /// Uniform random number in [-1, 1].
        /// </summary>
        public static float SymmetricRandom()
        {
            lock (msRandom)
            {
                return (float)(msRandom.NextDouble() * 2.0 - 1.0);
            }
        }

        public static float DegreeToRadian(float degree)
        {
            return degree * (float)Math.PI / 180.0f;
        }

        public static float RadianToDegree(float radian)
        {
            return radian * 180.0f / (float)Math.PI;
        }

        public static float Magnitude(Vector3 v)
        {
            return (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
        }

        /// <summary>
        /// Length of the horizontal (x, z) part.
        /// </summary>
        public static float MagnitudeH(Vector3 v)
        {
            return (float)Math.Sqrt(v.x * v.x + v.z * v.z);
        }

        public static float SqrMagnitudeH(Vector3 v)
        {
            return v.x * v.x + v.z * v.z;
        }

        /// <summary>
        /// Makes v unit length and returns its former length; a zero vector stays zero.
        /// </summary>
        public static float Normalize(ref Vector3 v)
        {
            float len = Magnitude(v);
            if (len > FLOAT_EPSILON)
            {
                v = v / len;
            }
            else
            {
                v = Vector3.zero;
            }
            return len;
        }

        /// <summary>
        /// The Int32 holds the bits of a single (how version 11 edit files stored those floats).
        /// </summary>
        public static float ConvertToFloat(int bits)
        {
            return BitConverter.ToSingle(BitConverter.GetBytes(bits), 0);
        }

        /// <summary>
        /// 16.16 fixed point, the form message parameters carry floats in.
        /// </summary>
        public static int FloatToFix16(float value)
        {
            return (int)Math.Round(value * 65536.0f);
        }

        public static float Fix16ToFloat(int value)
        {
            return value / 65536.0f;
        }

        /// <summary>
        /// 8.8 fixed point, the form of speeds in move commands.
        /// </summary>
        public static short FloatToFix8(float value)
        {
            return (short)Math.Round(value * 256.0f);
        }

        public static float Fix8ToFloat(short value)
        {
            return value / 256.0f;
        }

        /// <summary>
        /// One-byte direction of the horizontal vector (x, z).
        /// </summary>
        public static byte CompressDirH(float x, float z)
        {
            double angle = Math.Atan2(z, x);
            int code = (int)Math.Round((angle + Math.PI) * 256.0 / (2.0 * Math.PI));
            return (byte)(code & 0xFF);
        }

        /// <summary>
        /// Unit horizontal vector of a one-byte direction.
        /// </summary>
        public static Vector3 DecompressDirH(byte dir)
        {
            double angle = dir * (2.0 * Math.PI) / 256.0 - Math.PI;
            return new Vector3((float)Math.Cos(angle), 0.0f, (float)Math.Sin(angle));
        }

        /// <summary>
        /// A byte holds only a horizontal direction, so this is DecompressDirH.
        /// </summary>
        public static Vector3 DecompressDir(byte dir)
        {
            return DecompressDirH(dir);
        }

        /// <summary>
        /// Intersection of the 2D segments (x0,y0)-(x1,y1) and (x2,y2)-(x3,y3). r and s receive
        /// the parameters of the crossing on each segment. Returns 1 when they cross inside both
        /// segments (end points excluded, so joined segments do not count), 2 when they are
        /// parallel, 0 otherwise.
        /// </summary>
        public static int UE_2DIntersectSS(ref float r, ref float s, float x0, float y0, float x1, float y1, float x2, float y2, float x3, float y3)
        {
            float dx1 = x1 - x0;
            float dy1 = y1 - y0;
            float dx2 = x3 - x2;
            float dy2 = y3 - y2;
            float denom = dx1 * dy2 - dy1 * dx2;
            if (Math.Abs(denom) < FLOAT_EPSILON)
            {
                return 2;
            }
            float ex = x2 - x0;
            float ey = y2 - y0;
            r = (ex * dy2 - ey * dx2) / denom;
            s = (ex * dy1 - ey * dx1) / denom;
            if (r > 0.0f && r < 1.0f && s > 0.0f && s < 1.0f)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// A box is invalid while it holds nothing (a cleared box has Mins above Maxs).
        /// </summary>
        public static bool IsAABBInvalide(AABB aabb)
        {
            return aabb == null || aabb.Mins.x > aabb.Maxs.x || aabb.Mins.y > aabb.Maxs.y || aabb.Mins.z > aabb.Maxs.z;
        }
    }
}
