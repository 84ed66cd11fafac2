using System;
using System.Text;

namespace LANRAREL.Common
{
	/// <summary>
	/// Growable byte buffer: the first size() bytes of the internal array are the content, the
	/// rest is spare capacity. getByte/setByte address the internal array directly, so a caller may
	/// fill bytes past size() and then resize() over them (HMAC_MD5Hash pads its keys that way).
	/// </summary>
	public class Octets : ICloneable
	{
		private static readonly int DEFAULT_SIZE = 128;
		private byte[] buf;
		private int count;

		public Octets ()
		{
			buf = new byte[DEFAULT_SIZE];
			count = 0;
		}

		public Octets (int size)
		{
			buf = new byte[size];
			count = 0;
		}

		public Octets (Octets rhs)
		{
			buf = new byte[rhs.count];
			Array.Copy (rhs.buf, 0, buf, 0, rhs.count);
			count = rhs.count;
		}

		public Octets (byte[] bytes)
		{
			buf = new byte[bytes.Length];
			Array.Copy (bytes, 0, buf, 0, bytes.Length);
			count = bytes.Length;
		}

		private Octets (byte[] bytes, int pos, int size)
		{
			buf = new byte[size];
			Array.Copy (bytes, pos, buf, 0, size);
			count = size;
		}

		public Octets (Octets rhs, int pos, int size)
			: this (rhs.buf, pos, size)
		{
		}

		/// <summary>
		/// The bytes of the string in the default charset; ToString() decodes them back.
		/// </summary>
		public Octets (string str)
			: this (Encoding.UTF8.GetBytes (str))
		{
		}

		public static Octets wrap (string str, string charset)
		{
			return new Octets (charsetOf (charset).GetBytes (str));
		}

		/// <summary>
		/// Exactly the content bytes: the internal array itself when it has no spare room, a copy
		/// otherwise.
		/// </summary>
		public byte[] buffer
		{
			get { return count == buf.Length ? buf : getBytes (); }
		}

		public object Clone ()
		{
			return new Octets (this);
		}

		public int size ()
		{
			return count;
		}

		public int capacity ()
		{
			return buf.Length;
		}

		/// <summary>
		/// The internal array; only its first size() bytes are content.
		/// </summary>
		public byte[] array ()
		{
			return buf;
		}

		public byte[] getBytes ()
		{
			byte[] tmp = new byte[count];
			Array.Copy (buf, 0, tmp, 0, count);
			return tmp;
		}

		public byte getByte (int pos)
		{
			return buf[pos];
		}

		public void setByte (int pos, byte b)
		{
			buf[pos] = b;
		}

		/// <summary>
		/// Grows the capacity to at least size (doubling), keeping the content. Never shrinks.
		/// </summary>
		public Octets reserve (int size)
		{
			if (size > buf.Length)
			{
				int cap = buf.Length > 0 ? buf.Length : 1;
				while (cap < size)
					cap <<= 1;
				byte[] tmp = new byte[cap];
				Array.Copy (buf, 0, tmp, 0, count);
				buf = tmp;
			}
			return this;
		}

		/// <summary>
		/// Sets the content length; bytes already in the array past the old size are kept.
		/// </summary>
		public Octets resize (int size)
		{
			reserve (size);
			count = size;
			return this;
		}

		public Octets replace (byte[] data, int pos, int size)
		{
			reserve (size);
			Array.Copy (data, pos, buf, 0, size);
			count = size;
			return this;
		}

		public Octets replace (Octets data, int pos, int size)
		{
			return replace (data.buf, pos, size);
		}

		public Octets replace (Octets data)
		{
			return replace (data.buf, 0, data.count);
		}

		public Octets replace (byte[] data)
		{
			return replace (data, 0, data.Length);
		}

		public Octets swap (Octets rhs)
		{
			int size = count;
			count = rhs.count;
			rhs.count = size;
			byte[] tmp = rhs.buf;
			rhs.buf = buf;
			buf = tmp;
			return this;
		}

		public Octets push_back (byte data)
		{
			reserve (count + 1);
			buf[count++] = data;
			return this;
		}

		/// <summary>
		/// Removes the bytes from 'from' up to, not including, 'to'.
		/// </summary>
		public Octets erase (int from, int to)
		{
			Array.Copy (buf, to, buf, from, count - to);
			count -= (to - from);
			return this;
		}

		public Octets insert (int from, byte[] data, int pos, int size)
		{
			reserve (count + size);
			Array.Copy (buf, from, buf, from + size, count - from);
			Array.Copy (data, pos, buf, from, size);
			count += size;
			return this;
		}

		public Octets insert (int from, Octets data)
		{
			return insert (from, data.buf, 0, data.count);
		}

		public Octets insert (int from, byte[] data)
		{
			return insert (from, data, 0, data.Length);
		}

		public Octets clear ()
		{
			count = 0;
			return this;
		}

		public string getString (string charset)
		{
			return getString (0, count, charset);
		}

		public string getString (int pos, int size)
		{
			return Encoding.UTF8.GetString (buf, pos, size);
		}

		public string getString (int pos, int size, string charset)
		{
			return charsetOf (charset).GetString (buf, pos, size);
		}

		public override string ToString ()
		{
			return getString (0, count);
		}

		/// <summary>
		/// Debug print of the content as hex bytes.
		/// </summary>
		public void dump ()
		{
			StringBuilder sb = new StringBuilder ();
			for (int i = 0; i < count; i++)
				sb.Append (buf[i].ToString ("x2")).Append (' ');
			Console.WriteLine ("Octets(" + count + "): " + sb.ToString ());
		}

		/// <summary>
		/// The encoding of a charset name; the Java-style name "UTF8" is taken as UTF-8.
		/// </summary>
		private static Encoding charsetOf (string charset)
		{
			if (string.Compare (charset, "UTF8", StringComparison.OrdinalIgnoreCase) == 0)
				return Encoding.UTF8;
			return Encoding.GetEncoding (charset);
		}
	}
}
