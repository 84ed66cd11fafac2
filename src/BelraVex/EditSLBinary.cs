using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// Reads and writes the compound values of the game's binary edit files through a
    /// UEBinaryFile. Each Load reads exactly what the matching Save writes:
    /// string: the writer's length-prefixed string in the file's encoding (null is saved as "");
    /// bool: one byte; Vector3: x, y, z as singles; Color: r, g, b, a as singles;
    /// AABB: Mins then Maxs as Vector3s (centre and extents are computed on load).
    /// </summary>
    public static class EditSLBinary
    {
        public static string LoadString(UEBinaryFile fs)
        {
            return fs.Reader.ReadString();
        }

        public static void SaveString(UEBinaryFile fs, string str)
        {
            fs.Writer.Write(str ?? string.Empty);
        }

        public static bool LoadBool(UEBinaryFile fs)
        {
            return fs.Reader.ReadBoolean();
        }

        public static void SaveBool(UEBinaryFile fs, bool value)
        {
            fs.Writer.Write(value);
        }

        public static Vector3 LoadVector3(UEBinaryFile fs)
        {
            float x = fs.Reader.ReadSingle();
            float y = fs.Reader.ReadSingle();
            float z = fs.Reader.ReadSingle();
            return new Vector3(x, y, z);
        }

        public static void SaveVector3(UEBinaryFile fs, Vector3 v)
        {
            fs.Writer.Write(v.x);
            fs.Writer.Write(v.y);
            fs.Writer.Write(v.z);
        }

        public static Color LoadColor(UEBinaryFile fs)
        {
            float r = fs.Reader.ReadSingle();
            float g = fs.Reader.ReadSingle();
            float b = fs.Reader.ReadSingle();
            float a = fs.Reader.ReadSingle();
            return new Color(r, g, b, a);
        }

        public static void SaveColor(UEBinaryFile fs, Color c)
        {
            fs.Writer.Write(c.r);
            fs.Writer.Write(c.g);
            fs.Writer.Write(c.b);
            fs.Writer.Write(c.a);
        }

        public static AABB LoadAABB(UEBinaryFile fs)
        {
            Vector3 mins = LoadVector3(fs);
            Vector3 maxs = LoadVector3(fs);
            return new AABB(mins, maxs);
        }

        public static void SaveAABB(UEBinaryFile fs, AABB aabb)
        {
            SaveVector3(fs, aabb.Mins);
            SaveVector3(fs, aabb.Maxs);
        }
    }
}
