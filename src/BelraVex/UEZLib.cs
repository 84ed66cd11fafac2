using System.IO;
using System.IO.Compression;

namespace BelraVex
{
    /// <summary>
    /// zlib (RFC 1950) data as the game's compressed records store it, through the framework's
    /// ZLibStream.
    /// </summary>
    public static class UEZLib
    {
        /// <summary>
        /// Inflates src into dest, which must be exactly large enough: GZ_BUF_ERROR when the data
        /// is longer or shorter than dest, GZ_DATA_ERROR when src is not zlib data.
        /// </summary>
        public static UEZLibError zLibUnCompress(byte[] dest, byte[] src)
        {
            if (dest == null || src == null)
            {
                return UEZLibError.GZ_STREAM_ERROR;
            }
            try
            {
                using (MemoryStream input = new MemoryStream(src, false))
                using (ZLibStream zs = new ZLibStream(input, CompressionMode.Decompress))
                {
                    int total = 0;
                    while (total < dest.Length)
                    {
                        int n = zs.Read(dest, total, dest.Length - total);
                        if (n <= 0)
                        {
                            break;
                        }
                        total += n;
                    }
                    if (total < dest.Length || zs.ReadByte() >= 0)
                    {
                        return UEZLibError.GZ_BUF_ERROR;
                    }
                }
            }
            catch (InvalidDataException)
            {
                return UEZLibError.GZ_DATA_ERROR;
            }
            return UEZLibError.GZ_OK;
        }
    }
}
