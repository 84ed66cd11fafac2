/*
 * Provides byte-stream transforms behind a common Security base: an MD5 HMAC, a buffering MD5
 * hasher, a pass-through and a random filler. Create maps the two link cipher names to their
 * classes and throws ArgumentException for any other name. HMAC_MD5Hash feeds its inner MD5Hash
 * and, at Final, hashes the outer pad with the result in a fresh MD5Hash, so SetParameter must
 * come before Update and Final.
 */
namespace LANRAREL.Common.Security
{
	/// <summary>
	/// A transform over a byte stream (cipher, hash, random source). Update transforms the data in
	/// place and returns it (or returns the transformed data), Final ends a digest. Create gives
	/// a fresh security by the name the link setup uses.
	/// </summary>
	public abstract class Security : System.ICloneable
	{
		protected int type;

		public virtual void SetParameter(Octets param) { }
		public virtual Octets Update(Octets o) { return o; }
		public virtual Octets Final(Octets o) { return o; }
		public abstract object Clone();

		public static Security Create(string name)
		{
			switch (name)
			{
				case "ARCFOURSECURITY": return new ARCFourSecurity();
				case "DECOMPRESSARCFOURSECURITY": return new DecompressARCFourSecurity();
			}
			throw new System.ArgumentException("unknown security " + name);
		}
	}

	sealed public class HMAC_MD5Hash : Security
	{ 
		internal HMAC_MD5Hash()
        { 
			type=4;
		}

		public override object Clone() {
			HMAC_MD5Hash hs = new HMAC_MD5Hash();
			// Copies the outer pad and the inner hasher, which already holds the inner pad and any
			// data, so the clone can finish the same HMAC.
			hs.k_opad.replace(k_opad).reserve(64);
			hs.md5hash = (MD5Hash)md5hash.Clone();
			return hs;
		}

		public override void SetParameter(Octets param) {
			Octets k_ipad = new Octets(64);
			int i;
			int bytes = param.size();
			// Keys longer than the 64-byte MD5 block are hashed first, so a 100-byte key becomes a
			// 16-byte digest and only those 16 bytes are XORed below.
			if( bytes>64 )	{
				Octets digest = MD5Hash.Digest(param);
				k_ipad.replace(digest);
				k_opad.replace(digest);
				bytes = digest.size();
			} else {
				k_ipad.replace(param);
				k_opad.replace(param);
			}
			for( i=0; i<bytes; ++i ) 
			{
				k_ipad.setByte(i, (byte)(k_ipad.getByte(i) ^ 0x36));
				k_opad.setByte(i, (byte)(k_opad.getByte(i) ^ 0x5C));
			}
			// Bytes past the key take the bare pad value, the same as a zero key byte XOR the pad;
			// a 16-byte key gets 48 such bytes.
			for( ; i<64; ++i ) 
			{
				k_ipad.setByte(i, 0x36);
				k_opad.setByte(i, 0x5C);
			}
			k_ipad.resize(64);
			k_opad.resize(64);
			// The inner pad goes in first, so data from Update follows it.
			md5hash.Update(k_ipad);
		}
		public override Octets Update(Octets o) { md5hash.Update(o); return o; }
		/// <summary>
		/// The inner Final writes MD5(k_ipad || data) into digest and clears the inner context; the
		/// result is then MD5(k_opad || inner digest). Reuse needs SetParameter again.
		/// </summary>
		public override Octets Final(Octets digest) {
			md5hash.Final(digest);
			MD5Hash md5 = new MD5Hash();
			md5.Update(k_opad);
			md5.Update(digest);
			return md5.Final(digest);
		}
		Octets k_opad = new Octets(64);
		MD5Hash md5hash = new MD5Hash();
	};


	sealed public class MD5Hash : Security
	{
		private readonly System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
		internal MD5Hash()
        { 
			type=3;
		}

		public override object Clone() {
			MD5Hash hs = new MD5Hash();
			hs.context.replace(context);
			return hs;
		}

		/// <summary>
		/// Data is only buffered; Final hashes the whole buffer at once and then empties it.
		/// </summary>
		public override Octets Update(Octets o) { context.insert((context.size()), o); return o; }
		public override Octets Final(Octets digest) {
			digest.replace(md5.ComputeHash(context.getBytes()));
			context.clear();
			return digest;
		}
		
		public static Octets Digest(Octets o) {
			try {               
				return new Octets(System.Security.Cryptography.MD5.Create().ComputeHash(o.getBytes()));
			} catch(System.Exception) {
			}
			return new Octets();
		}

		Octets context = new Octets();
	};

	public sealed class NullSecurity : Security {
		internal NullSecurity() { type=1; }
		public override object Clone() { return this; }
	};

	public sealed class Random : Security {

		internal Random() { type=0; }

		/// <summary>
		/// One generator is shared by every Random instance, and Clone returns the same object.
		/// </summary>
		static System.Security.Cryptography.RandomNumberGenerator r = System.Security.Cryptography.RandomNumberGenerator.Create();
		public override Octets Update(Octets o) { r.GetBytes(o.array()); return o; }
		public override object Clone() { return this; }
	};

}
