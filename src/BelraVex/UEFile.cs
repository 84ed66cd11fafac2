using System;
using System.IO;
using System.Text;
namespace BelraVex
{
    /// <summary>
    /// After the base open succeeds, creates the Reader in read mode and the Writer in any other
    /// mode, both over mStream with the file's encoding.
    /// </summary>
    public class UEBinaryFile : UEFile
    {
        public UEBinaryFile() : base(FILE_TYPE.BINARY) { }

        public UEBinaryFile(System.Text.Encoding encode)
            : base(FILE_TYPE.BINARY, encode)
        {

        }

        public System.IO.BinaryReader Reader { get; set; }

        public System.IO.BinaryWriter Writer { get; set; }


        public override bool Open(string path, OPEN_MODE mode)
        {
            if (!base.Open(path, mode))
            {
                return false;
            }

            if (mode == BelraVex.OPEN_MODE.OPEN_READ)
            {
                // The encoding only affects strings and chars; numeric reads and writes are the
                // same under any encoding.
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

        public override void Close()
        {
            // Closing the BinaryWriter flushes its buffer and also closes mStream; this happens
            // before base.Close runs.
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

    /// <summary>
    /// Same open pattern as UEBinaryFile, with text readers and writers.
    /// </summary>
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
            // StreamWriter buffers output; closing it writes out anything still pending.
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
        /// The argument is written verbatim, not used as a composite format. Only the Writer is set
        /// in write modes.
        /// </summary>
        public void WriteLine(string format)
        {
            this.Writer.WriteLine(format);
        }

        /// <summary>
        /// Returns null at end of stream and string.Empty if the read throws. A non-empty format
        /// removes every occurrence of that text: ReadLine("\t") on "a\tb" gives "ab".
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
}
