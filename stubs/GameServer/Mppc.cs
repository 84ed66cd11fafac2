// Stand-in for the game's link server: the compressor of what it sends once keys are exchanged.
// It writes the bit format the client's DecompressARCFourSecurity reads (RFC 2118, MPPC):
// literals and (offset, length) copies from the last 8192 bytes sent, most significant bit first,
// the history running on across messages. Every write ends with a flush (a copy with offset 0)
// and the bits resume at the next byte boundary, so each message can be deciphered as it arrives.
using System.Collections.Generic;

namespace GameServer
{
	sealed class Mppc
	{
		const int History = 8192;
		const int MaxLength = 8191;

		byte[] history = new byte[0];
		readonly List<byte> output = new List<byte>();
		int bits;
		int bitCount;

		/// <summary>The compressed form of data, ending with a flush.</summary>
		public byte[] Compress(byte[] data)
		{
			byte[] all = new byte[history.Length + data.Length];
			history.CopyTo(all, 0);
			data.CopyTo(all, history.Length);
			Dictionary<int, int> last = new Dictionary<int, int>();
			for (int i = 0; i + 2 < history.Length; i++)
				last[Key(all, i)] = i;
			int pos = history.Length;
			while (pos < all.Length)
			{
				int length = 0, offset = 0, at;
				if (pos + 2 < all.Length && last.TryGetValue(Key(all, pos), out at) && pos - at < History)
				{
					while (pos + length < all.Length && length < MaxLength && all[at + length] == all[pos + length])
						length++;
					offset = pos - at;
				}
				int step = length >= 3 ? length : 1;
				for (int i = pos; i < pos + step && i + 2 < all.Length; i++)
					last[Key(all, i)] = i;
				if (length >= 3)
					Copy(offset, length);
				else
					Literal(all[pos]);
				pos += step;
			}
			Put(0xF, 4);
			Put(0, 6);
			if (bitCount > 0)
				Put(0, 8 - bitCount);
			int keep = System.Math.Min(History, all.Length);
			history = new byte[keep];
			System.Array.Copy(all, all.Length - keep, history, 0, keep);
			byte[] result = output.ToArray();
			output.Clear();
			return result;
		}

		static int Key(byte[] b, int i)
		{
			return b[i] << 16 | b[i + 1] << 8 | b[i + 2];
		}

		void Literal(byte b)
		{
			if (b < 0x80)
				Put(b, 8);
			else
				Put(0x100 | (b & 0x7F), 9);
		}

		void Copy(int offset, int length)
		{
			if (offset < 64)
				Put(0x3C0 | offset, 10);
			else if (offset < 320)
				Put(0xE00 | (offset - 64), 12);
			else
				Put(0xC000 | (offset - 320), 16);
			if (length == 3)
			{
				Put(0, 1);
				return;
			}
			int k = 0;
			while (length >= 1 << (k + 2))
				k++;
			// k ones and a zero, then the k+1 low bits of the length.
			Put(((1 << k) - 1) << 1, k + 1);
			Put(length - (1 << (k + 1)), k + 1);
		}

		void Put(int value, int count)
		{
			for (int i = count - 1; i >= 0; i--)
			{
				bits = bits << 1 | (value >> i & 1);
				if (++bitCount == 8)
				{
					output.Add((byte)bits);
					bits = 0;
					bitCount = 0;
				}
			}
		}
	}
}
