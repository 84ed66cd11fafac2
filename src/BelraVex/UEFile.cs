/*
 * Wraps a stream, opened on a file or on a byte array, with binary or text readers and writers.
 * UEFile owns the stream and its encoding. UEBinaryFile and UETextFile call the base Open or
 * OpenMem first; only if that succeeds do they wrap the stream, with a reader for OPEN_READ or a
 * writer for every other mode. Close runs in reverse: a subclass closes its writer and reader,
 * then the base closes the stream. Open and OpenMem call the virtual Close first, so reopening an
 * instance releases whatever it had open.
 */
using System;
using System.IO;
using System.Text;
namespace BelraVex
{
    public class UEBinaryFile : UEFile
    {
        public UEBinaryFile() : base(FILE_TYPE.BINARY) { }

        public UEBinaryFile(System.Text.Encoding encode)
            : base(FILE_TYPE.BINARY, encode)
        {

        }

        /// <summary>
        /// Set by Open or OpenMem in OPEN_READ mode. It reads mStream using CurEncoding, which
        /// decides how strings are decoded.
        /// </summary>
        public System.IO.BinaryReader Reader { get; set; }

        public System.IO.BinaryWriter Writer { get; set; }


        /// <summary>
        /// Any mode other than OPEN_READ gets a Writer, including OPEN_WRITE and OPEN_WRITE_CREATE.
        /// </summary>
        public override bool Open(string path, OPEN_MODE mode)
        {
            if (!base.Open(path, mode))
            {
                return false;
            }

            if (mode == BelraVex.OPEN_MODE.OPEN_READ)
            {
                Reader = new BinaryReader(mStream, CurEncoding);
            }
            else
            {
                Writer = new BinaryWriter(mStream, CurEncoding);
            }

            return true;
        }

        public override bool OpenMem(byte[] buf, OPEN_MODE mode)
        {
            if (!base.OpenMem(buf, mode))
            {
                return false;
            }

            if (mode == BelraVex.OPEN_MODE.OPEN_READ)
            {
                Reader = new BinaryReader(mStream, CurEncoding);
            }
            else
            {
                Writer = new BinaryWriter(mStream, CurEncoding);
            }

            return true;
        }

        /// <summary>
        /// The writer is closed before the base closes the stream, so its buffered data is flushed
        /// into mStream first.
        /// </summary>
        public override void Close()
        {
            if (Writer != null)
            {
                Writer.Close();
            }

            if (Reader != null)
            {
                Reader.Close();
            }

            base.Close();
        }
    }

    public class UETextFile : UEFile
    {
        public UETextFile() : base(FILE_TYPE.TEXT) { }

        public UETextFile(System.Text.Encoding encode)
            : base(FILE_TYPE.TEXT, encode)
        {

        }

        public System.IO.StreamReader Reader { get; set; }

        public System.IO.StreamWriter Writer { get; set; }


        public override bool Open(string path, OPEN_MODE mode)
        {
            if (!base.Open(path, mode))
            {
                return false;
            }

            if (mode == BelraVex.OPEN_MODE.OPEN_READ)
            {
                Reader = new StreamReader(mStream, CurEncoding);
            }
            else
            {
                Writer = new StreamWriter(mStream, CurEncoding);
            }

            return true;
        }

        public override bool OpenMem(byte[] buf, OPEN_MODE mode)
        {
            if (!base.OpenMem(buf, mode))
            {
                return false;
            }

            if (mode == BelraVex.OPEN_MODE.OPEN_READ)
            {
                Reader = new StreamReader(mStream, CurEncoding);
            }
            else
            {
                Writer = new StreamWriter(mStream, CurEncoding);
            }

            return true;
        }

        public override void Close()
        {
            if (Writer != null)
            {
                Writer.Close();
            }

            if (Reader != null)
            {
                Reader.Close();
            }

            base.Close();
        }

        /// <summary>
        /// The argument is written as given, followed by a newline; no formatting is applied to it.
        /// </summary>
        public void WriteLine(string format)
        {
            this.Writer.WriteLine(format);
        }

        /// <summary>
        /// Reads one line; any read error yields an empty string, and at end of stream the null
        /// from StreamReader is returned. When format is given, every occurrence of it is removed,
        /// e.g. the line "key=1" with format "key=" gives "1".
        /// </summary>
        public string ReadLine(string format = null)
        {
            string str = String.Empty;
            try
            {
                str = Reader.ReadLine();
            }
            catch (Exception)
            {
                str = String.Empty;
            }

            if ((string.IsNullOrEmpty(str) == false) && (string.IsNullOrEmpty(format) == false))
            {
                str = str.Replace(format, String.Empty);
            }

            return str;
        }
    }

    /// <summary>
    /// Base of the game's binary and text files: it owns the stream, opened from a path or from a
    /// byte buffer, and the encoding the readers and writers use.
    /// </summary>
    public class UEFile : UEVirtualFile
    {
        /// <summary>
        /// Shared with the subclasses, which wrap it in their readers and writers. It is null while
        /// nothing is open.
        /// </summary>
        protected Stream mStream;

        public UEFile(FILE_TYPE type)
            : this(type, Encoding.UTF8)
        {
        }

        public UEFile(FILE_TYPE type, Encoding encode)
        {
            FileType = type;
            // A null encoding falls back to UTF-8.
            CurEncoding = encode ?? Encoding.UTF8;
        }

        public FILE_TYPE FileType { get; private set; }

        public Encoding CurEncoding { get; protected set; }

        /// <summary>
        /// OPEN_READ needs an existing file, OPEN_WRITE empties an existing file, and
        /// OPEN_WRITE_CREATE creates the file (or empties it). Returns false if the file can't be
        /// opened that way.
        /// </summary>
        public virtual bool Open(string path, OPEN_MODE mode)
        {
            // Close is virtual, so in a subclass this call also closes the previous reader and
            // writer.
            Close();
            try
            {
                switch (mode)
                {
                    case OPEN_MODE.OPEN_READ:
                        // FileShare.Read lets others read the file while it is open here, but not
                        // write to it.
                        mStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                        break;
                    case OPEN_MODE.OPEN_WRITE:
                        mStream = new FileStream(path, FileMode.Truncate, FileAccess.Write, FileShare.Read);
                        break;
                    default:
                        mStream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read);
                        break;
                }
            }
            catch (Exception)
            {
                mStream = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads from, or writes into, the given buffer. Writing with no buffer writes into a new
        /// growing memory stream.
        /// </summary>
        public virtual bool OpenMem(byte[] buf, OPEN_MODE mode)
        {
            Close();
            if (mode == OPEN_MODE.OPEN_READ)
            {
                if (buf == null)
                {
                    return false;
                }
                // Read-only view over buf. The array is wrapped, not copied, so later changes to
                // buf are visible to the reader.
                mStream = new MemoryStream(buf, false);
            }
            else
            {
                // With a buffer, the stream is fixed-size, and writes past buf.Length throw
                // NotSupportedException. Without a buffer, the stream grows as needed.
                mStream = buf != null ? new MemoryStream(buf, true) : new MemoryStream();
            }
            return true;
        }

        public override void Close()
        {
            if (mStream != null)
            {
                mStream.Close();
                mStream = null;
            }
        }

        public bool OpenRead(string path)
        {
            return Open(path, OPEN_MODE.OPEN_READ);
        }

        public bool OpenRead(byte[] buf)
        {
            return OpenMem(buf, OPEN_MODE.OPEN_READ);
        }

        /// <summary>
        /// Passes mode to Open unchanged, so passing OPEN_READ opens the file for reading.
        /// </summary>
        public override bool OpenWrite(string path, OPEN_MODE mode)
        {
            return Open(path, mode);
        }
    }
}
