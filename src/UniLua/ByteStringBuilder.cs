/*
 * Collects copies of byte ranges in append order, then builds a string by widening each byte to
 * the char with the same value (0 to 255). Multi-byte UTF-8 sequences therefore come out as
 * several chars rather than being decoded.
 */
using System.Collections.Generic;

namespace UniLua
{
    internal class ByteStringBuilder
    {
        private LinkedList<byte[]> BufList;
        private int TotalLength;

        public ByteStringBuilder()
        {
            BufList = new LinkedList<byte[]>();
            TotalLength = 0;
        }

        public override string ToString()
        {
            if (TotalLength <= 0)
            {
                return string.Empty;
            }
            char[] chars = new char[TotalLength];
            int pos = 0;
            for (LinkedListNode<byte[]> node = BufList.First; node != null; node = node.Next)
            {
                byte[] buf = node.Value;
                for (int i = 0; i < buf.Length; i++)
                {
                    chars[pos++] = (char)buf[i];
                }
            }
            return new string(chars);
        }

        /// <summary>
        /// Copies the range so later changes to the caller's array do not alter the builder. A zero
        /// length appends an empty chunk that adds nothing to the string.
        /// </summary>
        public ByteStringBuilder Append(byte[] bytes, int start, int length)
        {
            byte[] buf = new byte[length];
            System.Array.Copy(bytes, start, buf, 0, length);
            BufList.AddLast(buf);
            TotalLength += length;
            return this;
        }
    }
}
