/*
 * Fills two shared tables keyed by type with text converters for Vector2, Vector3, Quaternion and
 * Color. The public properties return those same dictionaries, so they hold entries only after
 * InitJson runs, and a later call rebuilds them in place. Writing joins the components with
 * commas; reading splits on commas and fills a float array of the needed length.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// JSON set-up of the engine. fastJSON cannot walk Unity's value types (their properties
    /// return new copies of themselves), so InitJson registers text converters for them, in
    /// the form of fastJSON's custom-type delegates: "x,y,z" style, invariant culture.
    /// </summary>
    public static class UEJsonUtil
    {
        private static Dictionary<Type, fastJSON.Serialize> msSerializers = new Dictionary<Type, fastJSON.Serialize>();
        private static Dictionary<Type, fastJSON.Deserialize> msDeserializers = new Dictionary<Type, fastJSON.Deserialize>();

        public static Dictionary<Type, fastJSON.Serialize> Serializers
        {
            get { return msSerializers; }
        }

        public static Dictionary<Type, fastJSON.Deserialize> Deserializers
        {
            get { return msDeserializers; }
        }

        public static void InitJson()
        {
            // Clearing also drops any entries others placed in the shared tables.
            msSerializers.Clear();
            msDeserializers.Clear();

            msSerializers[typeof(Vector2)] = o => { Vector2 v = (Vector2)o; return Join(v.x, v.y); };
            msDeserializers[typeof(Vector2)] = s => { float[] f = Split(s, 2); return new Vector2(f[0], f[1]); };

            msSerializers[typeof(Vector3)] = o => { Vector3 v = (Vector3)o; return Join(v.x, v.y, v.z); };
            msDeserializers[typeof(Vector3)] = s => { float[] f = Split(s, 3); return new Vector3(f[0], f[1], f[2]); };

            msSerializers[typeof(Quaternion)] = o => { Quaternion q = (Quaternion)o; return Join(q.x, q.y, q.z, q.w); };
            msDeserializers[typeof(Quaternion)] = s => { float[] f = Split(s, 4); return new Quaternion(f[0], f[1], f[2], f[3]); };

            msSerializers[typeof(Color)] = o => { Color c = (Color)o; return Join(c.r, c.g, c.b, c.a); };
            msDeserializers[typeof(Color)] = s => { float[] f = Split(s, 4); return new Color(f[0], f[1], f[2], f[3]); };
        }

        private static string Join(params float[] values)
        {
            string[] parts = new string[values.Length];
            for (int i = 0; i < values.Length; ++i)
            {
                // The "R" round-trip format writes each float so that parsing gives back the same
                // value, e.g. Vector3(1, 0.5, -2) becomes "1,0.5,-2".
                parts[i] = values[i].ToString("R", CultureInfo.InvariantCulture);
            }
            return string.Join(",", parts);
        }

        private static float[] Split(string text, int count)
        {
            float[] result = new float[count];
            string[] parts = (text ?? string.Empty).Split(',');
            // Missing parts stay 0 and extra parts are ignored: "1,2" read as a Vector3 gives (1,
            // 2, 0).
            for (int i = 0; i < count && i < parts.Length; ++i)
            {
                // A part that does not parse leaves 0, since TryParse sets its out value to zero
                // on failure; null text gives all zeros.
                float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out result[i]);
            }
            return result;
        }
    }
}
