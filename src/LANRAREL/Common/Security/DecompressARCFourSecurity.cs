using System;
using LANRAREL.IO;

namespace LANRAREL.Common.Security
{
	/// <summary>
	/// The decoder of the server's data once keys are exchanged: RC4 ("ARCFOURSECURITY") first,
	/// then decompression of the stream. The compressed stream is the bit format of RFC 2118
	/// (MPPC: literals and (offset, length) copies from the last 8192 bytes, most significant bit
	/// first), continuous across messages; a copy with offset 0 marks a flush, after which the
	/// bits resume at the next byte boundary. Bits of a symbol split across reads are kept until
	/// the rest arrives.
	/// </summary>
	public sealed class DecompressARCFourSecurity : Security
	{
		private const int HISTORY = 8192;

		private ARCFourSecurity arc4 = new ARCFourSecurity();
		private byte[] history = new byte[HISTORY];
		private int hpos;
		private Octets pending = new Octets();
		private int bitpos;

		internal DecompressARCFourSecurity()
		{
			type = 5;
		}

		public override object Clone()
		{
			DecompressARCFourSecurity sec = new DecompressARCFourSecurity();
			sec.arc4 = (ARCFourSecurity)arc4.Clone();
			return sec;
		}

		public override void SetParameter(Octets o)
		{
			arc4.SetParameter(o);
		}

		/// <summary>
		/// Deciphers the data in place and returns the bytes decompressed from it (and from bits
		/// left over by earlier calls).
		/// </summary>
		public override Octets Update(Octets o)
		{
			arc4.Update(o);
			pending.insert(pending.size(), o);
			Octets output = new Octets(o.size() * 2 + 16);
			while (true)
			{
				int mark = bitpos;
				if (!DecodeSymbol(output))
				{
					bitpos = mark;
					break;
				}
			}
			int consumed = bitpos >> 3;
			pending.erase(0, consumed);
			bitpos -= consumed << 3;
			return output;
		}

		private bool Has(int bits)
		{
			return bitpos + bits <= pending.size() * 8;
		}

		private int Bits(int n)
		{
			int v = 0;
			for (int i = 0; i < n; i++, bitpos++)
				v = (v << 1) | ((pending.getByte(bitpos >> 3) >> (7 - (bitpos & 7))) & 1);
			return v;
		}

		private void Put(Octets output, byte b)
		{
			history[hpos] = b;
			hpos = (hpos + 1) & (HISTORY - 1);
			output.push_back(b);
		}

		/// <summary>
		/// Decodes one literal, copy or flush; false (nothing consumed) when its bits have not all
		/// arrived.
		/// </summary>
		private bool DecodeSymbol(Octets output)
		{
			if (!Has(8))
				return false;
			if (Bits(1) == 0)
			{
				Put(output, (byte)Bits(7));			// 0 + 7 bits: 0x00-0x7f
				return true;
			}
			if (Bits(1) == 0)
			{
				if (!Has(7))
					return false;
				Put(output, (byte)(0x80 | Bits(7)));	// 10 + 7 bits: 0x80-0xff
				return true;
			}
			int offset;
			if (!Has(2))
				return false;
			if (Bits(1) == 0)
			{
				if (!Has(13))
					return false;
				offset = 320 + Bits(13);				// 110 + 13 bits
			}
			else if (Bits(1) == 0)
			{
				if (!Has(8))
					return false;
				offset = 64 + Bits(8);				// 1110 + 8 bits
			}
			else
			{
				if (!Has(6))
					return false;
				offset = Bits(6);					// 1111 + 6 bits
				if (offset == 0)
				{
					bitpos = (bitpos + 7) & ~7;		// flush: next byte boundary
					return true;
				}
			}
			// Length: k ones then a zero, then k+1 bits added to 2^(k+1); a lone zero is 3.
			int k = 0;
			while (true)
			{
				if (!Has(1))
					return false;
				if (Bits(1) == 0)
					break;
				if (++k > 11)
					throw new ProtocolException("bad compressed length");
			}
			int length = 3;
			if (k > 0)
			{
				if (!Has(k + 1))
					return false;
				length = (1 << (k + 1)) + Bits(k + 1);
			}
			for (int i = 0; i < length; i++)
				Put(output, history[(hpos - offset) & (HISTORY - 1)]);
			return true;
		}
	}
}
