/*
 * Serializes primitives, byte arrays and strings in little-endian order into a growable byte
 * buffer inherited from Octets, and reads them back through a read cursor. Writes append at the
 * end through push_back and never move the cursor. Reads start at pos and advance it, throwing
 * MarshalException when too few bytes remain. Begin saves the cursor and Rollback restores it
 * after a failed read. Commit erases bytes that have already been read once enough of them build
 * up.
 */
using System;
using System.Text;

namespace LANRAREL.Common
{
	public class OctetsStreamLE : Octets
	{
		/// <summary>
		/// Read cursor: the index of the next byte to unmarshal. Marshal calls never change it.
		/// </summary>
		int pos;
		/// <summary>
		/// Threshold for Commit: consumed bytes are erased only once the cursor reaches 16384.
		/// Below it, Commit leaves the buffer untouched.
		/// </summary>
		private static readonly int MAXSPARE = 16384;
		/// <summary>
		/// Cursor saved by Begin and restored by Rollback.
		/// </summary>
		private int tranpos;
		
		public OctetsStreamLE () : base ()
		{
		}
		
		public OctetsStreamLE (int size) : base (size)
		{
		}
		
		public OctetsStreamLE (Octets o) : base (o)
		{
		}

		/// <summary>
		/// Builds an empty stream and exchanges contents with o through swap.
		/// </summary>
		public static OctetsStreamLE wrap (Octets o)
		{
			OctetsStreamLE os = new OctetsStreamLE ();
			os.swap (o);
			return os;	
		}
		
		public Object Clone ()
		{
			OctetsStreamLE os;
			os = new OctetsStreamLE (this);
			os.pos = pos;
			// The copy's saved transaction point is set to the current cursor, so a Rollback on
			// the copy returns here.
			os.tranpos = pos;
			return os;
		}
		
		public bool eos()
		{
			return pos == this.size();
		}
		
		/// <summary>
		/// Sets the cursor without a range check. eos, remain and the unmarshal bounds checks are
		/// all computed from it.
		/// </summary>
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
		 * OctetsStreamLE set/get by byte(s)
		 */
		public OctetsStreamLE marshal (sbyte x)
		{
			push_back ((byte)x);
			return this;
		}
		
		public OctetsStreamLE marshal (byte x)
		{
			push_back (x);
			return this;
		}
		
		public OctetsStreamLE marshal (bool b)
		{
			push_back ((byte)(b ? 1 : 0));
			return this;
		}
		
		public OctetsStreamLE marshal (short x)
		{
			// The cast keeps the bit pattern, so -2 becomes 0xFFFE and is written as FE FF.
			return marshal ((ushort)x);
		}
		
		public OctetsStreamLE marshal (ushort x)
		{
			return marshal ((byte)x)
				.marshal ((byte)(x >> 8));
		}
		
		public OctetsStreamLE marshal (int x)
		{
			return marshal ((uint)x);
		}
		
		public OctetsStreamLE marshal (uint x)
		{
			// Lowest byte first: 0x12345678 is written as 78 56 34 12.
			return marshal ((byte)x)
				.marshal ((byte)(x >> 8))
				.marshal ((byte)(x >> 16))
				.marshal ((byte)(x >> 24));
		}

		public OctetsStreamLE marshal (byte[] x)
		{
			if (x != null)
				for (int i = 0; i < x.Length; i++)
					push_back (x[i]);
			return this;
		}

		public OctetsStreamLE marshal (long x)
		{
			return marshal ((ulong)x);
		}
		
		public OctetsStreamLE marshal (ulong x)
		{
			return marshal ((byte)x)
				.marshal ((byte)(x >> 8))
				.marshal ((byte)(x >> 16))
				.marshal ((byte)(x >> 24))
				.marshal ((byte)(x >> 32))
				.marshal ((byte)(x >> 40))
				.marshal ((byte)(x >> 48))
				.marshal ((byte)(x >> 56));
		}
	       
		public OctetsStreamLE marshal (float x)
		{
			// GetBytes and ToInt32 use the same machine byte order, so this yields the float's
			// IEEE bit pattern as an int. That int is then written little-endian like any other
			// int.
			return marshal (BitConverter.ToInt32 (BitConverter.GetBytes (x), 0) );
		}	
		
		public OctetsStreamLE marshal (double x)
		{
			return marshal (BitConverter.ToInt64 (BitConverter.GetBytes (x), 0) );
		}

		public OctetsStreamLE marshal (String str)
		{
			return marshal (str, null);
		}
		
		public OctetsStreamLE marshal (String str, String charset)
		{
			try
			{
				// A null charset selects Encoding.Default, so the reader must decode with the same
				// charset.
				byte[] bytes = charset == null ? 
					Encoding.Default.GetBytes(str) :
					Encoding.GetEncoding(charset).GetBytes(str);
				// The length prefix is the encoded byte count, not the character count.
				marshal ((uint)bytes.Length).marshal (bytes);
			}
			catch (Exception e)
			{
				// Any failure, including an unknown charset name, surfaces as a SystemException
				// carrying only the message.
				throw new System.SystemException (e.Message);
			}
			return this;
		}

		public OctetsStreamLE Begin ()
		{
			tranpos = pos;
			return this;
		}
	
		public OctetsStreamLE Rollback ()
		{
			pos = tranpos;
			return this;
		}
	
		public OctetsStreamLE Commit ()
		{
			// Below MAXSPARE, the consumed bytes stay in the buffer and both pos and tranpos are
			// left unchanged.
			if (pos >= MAXSPARE)
			{
				// Bytes before the cursor are erased and the cursor is reset to 0. tranpos is left
				// as it was.
				erase (0, pos);
				pos = 0;
			}
			return this;
		}

		/*
		 * OctetsStreamLE get/set by byte(s)
		 */
		public byte unmarshal_byte ()
		{
			// The bounds check comes before the read, so on failure pos is unchanged.
			if (pos + 1 > size ())
				throw new MarshalException ();
			return getByte (pos++);
		}
		
		public sbyte unmarshal_sbyte ()
		{
			if (pos + 1 > size ())
				throw new MarshalException ();
			return (sbyte)getByte (pos++);
		}
		
		public bool unmarshal_boolean ()
		{
			return unmarshal_byte () != 0 ? true : false;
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
			// The first byte is the low byte: bytes 34 12 decode to 0x1234.
			return (ushort) (((b1 & 0xff) << 8) | ((b0 & 0xff)));
		}
		
		public int unmarshal_int ()
		{
			if (pos + 4 > size ())
				throw new MarshalException ();
			byte b0 = getByte (pos++);
			byte b1 = getByte (pos++);
			byte b2 = getByte (pos++);
			byte b3 = getByte (pos++);
			return (b3 & 0xff) << 24 | (b2 & 0xff) << 16 | (b1 & 0xff) << 8 | (b0 & 0xff);
		}

		public uint unmarshal_uint ()
		{
			if (pos + 4 > size ())
				throw new MarshalException ();
			byte b0 = getByte (pos++);
			byte b1 = getByte (pos++);
			byte b2 = getByte (pos++);
			byte b3 = getByte (pos++);
			return (uint) ((b3 & 0xff) << 24 | (b2 & 0xff) << 16 | (b1 & 0xff) << 8 | (b0 & 0xff));
		}
		
		public long unmarshal_long ()
		{
			return (long)unmarshal_ulong ();
		}

		public ulong unmarshal_ulong ()
		{
			if (pos + 8 > size ())
				throw new MarshalException ();
			byte b0 = getByte (pos++);
			byte b1 = getByte (pos++);
			byte b2 = getByte (pos++);
			byte b3 = getByte (pos++);
			byte b4 = getByte (pos++);
			byte b5 = getByte (pos++);
			byte b6 = getByte (pos++);
			byte b7 = getByte (pos++);
			return ((ulong)(b7 & 0xff) << 56 | (ulong)(b6 & 0xff) << 48 | (ulong)(b5 & 0xff) << 40 | (ulong)(b4 & 0xff) << 32 |
				       (ulong)(b3 & 0xff) << 24 | (ulong)(b2 & 0xff) << 16 | (ulong)(b1 & 0xff) << 8 | (ulong)(b0 & 0xff));
		}

		public float unmarshal_float ()
		{
			// Reverses marshal(float): the int read little-endian is turned back into its bit
			// pattern and reinterpreted as a float.
			return BitConverter.ToSingle (BitConverter.GetBytes (unmarshal_int ()), 0);
		}

		public double unmarshal_double ()
		{
			return BitConverter.ToDouble (BitConverter.GetBytes (unmarshal_long ()), 0);
		}

		public Octets unmarshal_Octets ()
		{
			// A length above int.MaxValue turns negative in the cast and is rejected by sz < 0. On
			// rejection, the 4 prefix bytes have already been consumed.
			int sz = (int)unmarshal_uint();
			if (sz < 0 || sz > size() - pos)
				throw new MarshalException ();
			// The result is built from this stream's sz bytes starting at pos.
			Octets o = new Octets (this, pos, sz);
			pos += sz;
			return o;
		}
		
		public byte[] unmarshal_bytes ()
		{
			int sz = (int)unmarshal_uint();
			if (sz < 0 || sz > size() - pos)
				throw new MarshalException ();
			byte[] o = new byte[sz];
			Array.Copy (array(), pos, o, 0, sz);
			pos += sz;
			return o;
		}
		
		public OctetsStreamLE unmarshal (ref byte v)
		{
			v = unmarshal_byte();
			return this;
		}
		
		public OctetsStreamLE unmarshal (ref sbyte v)
		{
			v = unmarshal_sbyte();
			return this;
		}
		
		public OctetsStreamLE unmarshal (Octets os)
		{
			int sz = (int)unmarshal_uint();
			if (sz < 0 || sz > size() - pos)
				throw new MarshalException ();
			// Uses the same length-prefixed format as unmarshal_Octets, but fills the caller's
			// Octets through replace.
			os.replace (this, pos, sz);
			pos += sz;
			return this;	
		}
		
		public OctetsStreamLE unmarshal (ref bool v)
		{
			v = unmarshal_boolean();
			return this;	
		}
		
		public OctetsStreamLE unmarshal (ref short v)
		{
			v = unmarshal_short();
			return this;	
		}
		
		public OctetsStreamLE unmarshal (ref ushort v)
		{
			v = unmarshal_ushort();
			return this;
		}
		
		public OctetsStreamLE unmarshal (ref int v)
		{
			v = unmarshal_int();
			return this;	
		}
		
		public OctetsStreamLE unmarshal (ref uint v)
		{
			v = unmarshal_uint();
			return this;
		}
		
		public OctetsStreamLE unmarshal (ref long v)
		{
			v = unmarshal_long();
			return this;	
		}
		
		public OctetsStreamLE unmarshal (ref ulong v)
		{
			v = unmarshal_ulong();
			return this;
		}
		
		public OctetsStreamLE unmarshal (ref float v)
		{
			v = unmarshal_float();
			return this;	
		}
		
		public OctetsStreamLE unmarshal (ref double v)
		{
			v = unmarshal_double();
			return this;
		}
		
		public String unmarshal_String ()
		{
			return unmarshal_String (null);
		}

		public String unmarshal_String (String charset)
		{
			try
			{
				int sz = (int)unmarshal_uint();
				if (sz < 0 || sz > size() - pos)
					throw new MarshalException ();
				int p = pos;
				pos += sz;
				return charset == null ? 
					String.Copy(getString (p, sz)) :
					String.Copy(getString (p, sz, charset));
			}
			catch (Exception e)
			{
				// A MarshalException from a short buffer is rethrown here as a SystemException, so
				// callers catching MarshalException will not see it for strings.
				throw new System.SystemException (e.Message);
			}
		}
	}
}
