/*
 * RC4 stream cipher: SetParameter runs the key schedule into a 256-byte permutation, then Update
 * XORs data in place with keystream drawn from it. The indices and the permutation persist across
 * Update calls.
 */
using System;

namespace LANRAREL.Common.Security
{
	public sealed class ARCFourSecurity : Security
	{
		private byte index1;
		private byte index2;
		private byte[] perm;

		public override object Clone()
		{
			ARCFourSecurity sec = new ARCFourSecurity();
			Array.Copy(this.perm, 0, sec.perm, 0, 256);
			return sec;
		}

		internal ARCFourSecurity()
		{
			this.perm = new byte[256];
			this.type = 2;
		}

		public override void SetParameter(Octets o)
		{
			int len = o.size();
			byte swapIndex = 0;
			for (int i = 0; i < 256; i++)
			{
				this.perm[i] = (byte)i;
			}
			for (int j = 0; j < 256; j++)
			{
				// Byte addition wraps modulo 256, so 0 + 200 + 100 yields 44; an empty key makes j
				// % len throw.
				swapIndex += this.perm[j];
				swapIndex += o.getByte(j % len);
				byte tmp = this.perm[j];
				this.perm[j] = this.perm[swapIndex];
				this.perm[swapIndex] = tmp;
			}
			this.index2 = (this.index1 = 0);
		}

		public override Octets Update(Octets o)
		{
			int len = o.size();
			for (int i = 0; i < len; i++)
			{
				this.index1 += 1;
				this.index2 += this.perm[this.index1];
				byte tmp = this.perm[this.index1];
				this.perm[this.index1] = this.perm[this.index2];
				this.perm[this.index2] = tmp;
				byte k = (byte)(this.perm[this.index1] + this.perm[this.index2]);
				// Writes the result back into o itself, so the caller's Octets is changed.
				o.setByte(i, (byte)(o.getByte(i) ^ this.perm[k]));
			}
			return o;
		}
	}
}
