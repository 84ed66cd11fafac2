/*
 * Values are written by appending them to the end of the inherited byte buffer and read by moving
 * the cursor pos forward from the start, so one stream can be filled by one side and drained by
 * the other. Every unmarshal_ method checks the remaining length before it moves pos, so a short
 * buffer throws without consuming part of a value. A reader calls Begin before a message, Rollback
 * after a MarshalException to read it again once more bytes are appended, and Commit after a whole
 * message.
 */
using System;

namespace LANRAREL.Common
{
	/// <summary>
	/// Marshal stream of the link and delivery protocols: numbers in network (big-endian) order,
	/// lengths and counts as compact_uint32. A read past the end throws MarshalException, and
	/// Begin/Rollback/Commit let a reader retry a message that has not fully arrived.
	/// </summary>
	public class OctetsStream : Octets
	{
		/// <summary>
		/// Read cursor: the index of the next unread byte; every byte before it is consumed.
		/// </summary>
		int pos;
		private static readonly int MAXSPARE = 16384;
		/// <summary>
		/// Position saved by Begin, which Rollback returns to.
		/// </summary>
		private int tranpos;

		public OctetsStream () : base ()
		{
		}

		public OctetsStream (int size) : base (size)
		{
		}

		public OctetsStream (Octets o) : base (o)
		{
		}

		public static OctetsStream wrap (Octets o)
		{
			OctetsStream os = new OctetsStream ();
			// Takes o's buffer without copying it: after the swap o holds the new stream's empty
			// buffer, and the stream reads from 0.
			os.swap (o);
			return os;
		}

		public Object Clone ()
		{
			// The copy keeps the read position and puts its rollback point there.
			OctetsStream os = new OctetsStream (this);
			os.pos = pos;
			os.tranpos = pos;
			return os;
		}

		public bool eos ()
		{
			return pos == this.size ();
		}

		public int position (int p)
		{
			this.pos = p;
			return this.pos;
		}

		public int position ()
		{
			return pos;
		}

		public int remain ()
		{
			return size () - pos;
		}

		/*
		 * OctetsStream set by byte(s), most significant byte first
		 */
		public OctetsStream marshal (sbyte x)
		{
			// The cast keeps the bit pattern, so -1 is written as 0xFF.
			push_back ((byte)x);
			return this;
		}

		public OctetsStream marshal (byte x)
		{
			push_back (x);
			return this;
		}

		public OctetsStream marshal (short x)
		{
			return marshal ((ushort)x);
		}

		public OctetsStream marshal (ushort x)
		{
			return marshal ((byte)(x >> 8))
				.marshal ((byte)x);
		}

		public OctetsStream marshal (int x)
		{
			return marshal ((uint)x);
		}

		public OctetsStream marshal (uint x)
		{
			// Example: 0x01020304 is written as the bytes 01 02 03 04.
			return marshal ((byte)(x >> 24))
				.marshal ((byte)(x >> 16))
				.marshal ((byte)(x >> 8))
				.marshal ((byte)x);
		}

		public OctetsStream marshal (long x)
		{
			// High 32 bits first, then the low ones, the order unmarshal_long reads back.
			return marshal ((uint)((ulong)x >> 32))
				.marshal ((uint)x);
		}

		public OctetsStream marshal (float x)
		{
			// Writes the float's raw bits as a big-endian int; unmarshal_float reverses the same
			// reinterpretation.
			return marshal (BitConverter.ToInt32 (BitConverter.GetBytes (x), 0));
		}

		/// <summary>
		/// A compact length followed by the bytes.
		/// </summary>
		public OctetsStream marshal (Octets o)
		{
			compact_uint32 ((uint)o.size ());
			insert (size (), o);
			return this;
		}

		public OctetsStream marshal (String str)
		{
			return marshal (str, null);
		}

		public OctetsStream marshal (String str, String charset)
		{
			// A null charset encodes as UTF-8.
			return marshal (charset == null ? new Octets (str) : Octets.wrap (str, charset));
		}

		public OctetsStream marshal (Marshal m)
		{
			return m.marshal (this);
		}

		/// <summary>
		/// Below 0x80 one byte; below 0x4000 two bytes with the top bit set; below 0x20000000 four
		/// bytes with the top two bits set; otherwise the byte 0xE0 and four bytes.
		/// </summary>
		public OctetsStream compact_uint32 (uint x)
		{
			// Example: 0x1234 is below 0x4000, so it goes out as the ushort 0x9234, the bytes 92
			// 34.
			if (x < 0x80)
				return marshal ((byte)x);
			else if (x < 0x4000)
				return marshal ((ushort)(x | 0x8000));
			else if (x < 0x20000000)
				return marshal (x | 0xC0000000);
			marshal ((byte)0xE0);
			return marshal (x);
		}

		public uint uncompact_uint32 ()
		{
			if (pos == size ())
				throw new MarshalException ();
			// Peeks at the first byte without moving pos; its top three bits pick the form.
			// Tracing 92 34: 0x92 & 0xE0 is 0x80, so the ushort 0x9234 is read and masked back to
			// 0x1234.
			switch (getByte (pos) & 0xE0)
			{
			case 0xE0:
				unmarshal_byte ();
				return unmarshal_uint ();
			case 0xC0:
				return unmarshal_uint () & 0x1FFFFFFF;
			// The two-byte form sets only the top bit, so values from 0x2000 to 0x3FFF start with
			// a byte from 0xA0 to 0xBF and land here too.
			case 0xA0:
			case 0x80:
				return (uint)(unmarshal_ushort () & 0x7FFF);
			}
			return unmarshal_byte ();
		}

		public OctetsStream Begin ()
		{
			tranpos = pos;
			return this;
		}

		public OctetsStream Rollback ()
		{
			pos = tranpos;
			return this;
		}

		public OctetsStream Commit ()
		{
			// Erasing shifts every unread byte to the front, so it waits until 16384 consumed
			// bytes have built up rather than running after each message.
			if (pos >= MAXSPARE)
			{
				erase (0, pos);
				pos = 0;
			}
			return this;
		}

		/*
		 * OctetsStream get by byte(s), most significant byte first
		 */
		public byte unmarshal_byte ()
		{
			// Checking before reading leaves pos unchanged on failure.
			if (pos + 1 > size ())
				throw new MarshalException ();
			return getByte (pos++);
		}

		public sbyte unmarshal_sbyte ()
		{
			return (sbyte)unmarshal_byte ();
		}

		public bool unmarshal_boolean ()
		{
			return unmarshal_byte () != 0;
		}

		public short unmarshal_short ()
		{
			return (short)unmarshal_ushort ();
		}

		public ushort unmarshal_ushort ()
		{
			if (pos + 2 > size ())
				throw new MarshalException ();
			byte b0 = getByte (pos++);
			byte b1 = getByte (pos++);
			return (ushort)((b0 << 8) | b1);
		}

		public int unmarshal_int ()
		{
			return (int)unmarshal_uint ();
		}

		public uint unmarshal_uint ()
		{
			if (pos + 4 > size ())
				throw new MarshalException ();
			byte b0 = getByte (pos++);
			byte b1 = getByte (pos++);
			byte b2 = getByte (pos++);
			byte b3 = getByte (pos++);
			return (uint)(b0 << 24 | b1 << 16 | b2 << 8 | b3);
		}

		public long unmarshal_long ()
		{
			// All eight bytes are checked first, so a short buffer throws before the first half
			// moves pos.
			if (pos + 8 > size ())
				throw new MarshalException ();
			ulong hi = unmarshal_uint ();
			ulong lo = unmarshal_uint ();
			return (long)(hi << 32 | lo);
		}

		public float unmarshal_float ()
		{
			return BitConverter.ToSingle (BitConverter.GetBytes (unmarshal_int ()), 0);
		}

		public Octets unmarshal_Octets ()
		{
			int sz = (int)uncompact_uint32 ();
			// A length above int.MaxValue turns negative in the cast and is refused here, as is
			// one longer than the bytes that remain.
			if (sz < 0 || pos + sz > size ())
				throw new MarshalException ();
			Octets o = new Octets (this, pos, sz);
			pos += sz;
			return o;
		}

		public String unmarshal_String ()
		{
			return unmarshal_String (null);
		}

		public String unmarshal_String (String charset)
		{
			Octets o = unmarshal_Octets ();
			// A null charset decodes as UTF-8 through Octets.ToString.
			return charset == null ? o.ToString () : o.getString (charset);
		}

		public OctetsStream unmarshal (ref byte v)
		{
			v = unmarshal_byte ();
			return this;
		}

		public OctetsStream unmarshal (ref sbyte v)
		{
			v = unmarshal_sbyte ();
			return this;
		}

		public OctetsStream unmarshal (ref short v)
		{
			v = unmarshal_short ();
			return this;
		}

		public OctetsStream unmarshal (ref ushort v)
		{
			v = unmarshal_ushort ();
			return this;
		}

		public OctetsStream unmarshal (ref int v)
		{
			v = unmarshal_int ();
			return this;
		}

		public OctetsStream unmarshal (ref uint v)
		{
			v = unmarshal_uint ();
			return this;
		}

		public OctetsStream unmarshal (ref long v)
		{
			v = unmarshal_long ();
			return this;
		}

		public OctetsStream unmarshal (ref float v)
		{
			v = unmarshal_float ();
			return this;
		}

		/// <summary>
		/// Fills the given Octets in place from a compact length and the bytes.
		/// </summary>
		public OctetsStream unmarshal (Octets o)
		{
			int sz = (int)uncompact_uint32 ();
			if (sz < 0 || pos + sz > size ())
				throw new MarshalException ();
			// Overwrites o's content with a copy of the bytes, growing o's capacity when needed.
			o.replace (this, pos, sz);
			pos += sz;
			return this;
		}

		public OctetsStream unmarshal (Marshal m)
		{
			// The object reads its own fields from this stream.
			return m.unmarshal (this);
		}
	}
}
